using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void MainMenuButtonsLoadTheirScenesAndExitQuits()
    {
        Scenes.NewGame();
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        ButtonClicks buttons = Object.FindObjectOfType<ButtonClicks>();
        buttons.StartGame();
        Engine.Step();
        Assert.Equal("LevelManager", SceneManager.GetActiveScene().name);
        Object.FindObjectOfType<ButtonClicks>().Option();
        Engine.Step();
        Assert.Equal("OptionMenu", SceneManager.GetActiveScene().name);
        Object.FindObjectOfType<ButtonClicks>().MainMenu();
        Engine.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.False(Application.quitRequested);
        Object.FindObjectOfType<ButtonClicks>().Exit();
        Assert.True(Application.quitRequested);
    }
}
