/*
 * Drives the menu scenes through their button and slider handlers, then checks which scene becomes
 * active, what the settings hold and what the level list shows. Each test starts with
 * Scenes.NewGame and steps the engine after every load, so the new scene is active and its scripts
 * have run before anything is read. The tests share static state: the settings, the move list,
 * held input and the quit flag. For that reason the assembly attribute turns off parallel test
 * runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void MainMenuButtonsLoadTheirScenesAndExitQuits()
    {
        // Each button call goes to the ButtonClicks of the scene active at that moment, found
        // again after every step.
        Scenes.NewGame();
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        Object.FindObjectOfType<ButtonClicks>().StartGame();
        Engine.Step();
        Assert.Equal("LevelManager", SceneManager.GetActiveScene().name);
        Object.FindObjectOfType<ButtonClicks>().Option();
        Engine.Step();
        Assert.Equal("OptionMenu", SceneManager.GetActiveScene().name);
        Object.FindObjectOfType<ButtonClicks>().MainMenu();
        Engine.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Exit only sets the quit flag, which is read at once without a step.
        Assert.False(Application.quitRequested);
        Object.FindObjectOfType<ButtonClicks>().Exit();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void OptionsShowAndStoreVolumesAndResetMoves()
    {
        Scenes.NewGame();
        Scenes.settings.masterVolume = 0.2f;
        Scenes.settings.musicVolume = 0.4f;
        Scenes.settings.effectsVolume = 0.6f;
        SceneManager.LoadScene("OptionMenu");
        // Two steps let the option menu load and fill its sliders before they are compared with
        // the stored 0.2, 0.4 and 0.6.
        Engine.Step(2);
        SettingsController options = Object.FindObjectOfType<SettingsController>();
        Assert.Equal(new[] { 0.2f, 0.4f, 0.6f }, new[] { options.musicSliderMaster.value, options.musicSliderMusic.value, options.musicSliderEffects.value });

        options.musicSliderMaster.value = 0.3f;
        options.musicSliderMusic.value = 0.5f;
        options.musicSliderEffects.value = 0.7f;
        // Each setter copies only its own slider's value into the settings, giving 0.3, 0.5 and
        // 0.7.
        options.SetMasterVolume();
        options.SetMusicVolume();
        options.SetEffectsVolume();
        Assert.Equal(new[] { 0.3f, 0.5f, 0.7f }, new[] { Scenes.settings.masterVolume, Scenes.settings.musicVolume, Scenes.settings.effectsVolume });

        GameSettings.Moves.Add(new HitMove());
        // ResetMoves drops the added HitMove and leaves the starting pair in their order.
        options.ResetMoves();
        Assert.Equal(new[] { typeof(HorizontalMove), typeof(JumpMove) }, GameSettings.Moves.Select(move => move.GetType()));
    }

    [Fact]
    public void LevelSelectionOpensEachLevelAfterAllEarlierOnesAreFinished()
    {
        Scenes.NewGame();
        var levels = Scenes.settings.levelProgress.levels;
        // A third level is appended to the two the new game holds. Level1 and Level3 are marked
        // finished, and Level1's second collectible is marked found.
        levels.Add(new LevelProgress.Level { name = "Level3" });
        levels[0].finished = levels[2].finished = true;
        levels[0].collectiblesFound[1] = true;
        SceneManager.LoadScene("LevelManager");
        Engine.Step(2);

        LevelElement[] entries = Object.FindObjectsOfType<LevelElement>();
        Assert.All(entries, entry => Assert.Equal(Object.FindObjectOfType<LevelController>().contentBox, entry.transform.parent));
        Assert.Equal(new[] { "Level1", "Level2", "Level3" }, entries.Select(entry => entry.levelName));
        Assert.Equal(levels[1].thumbNail, entries[1].GetComponent<Image>().sprite);
        // A level opens only when every earlier level is finished. Level2 opens because Level1 is
        // done, but Level3 stays closed even though it is itself finished, because Level2 is not.
        // Closed entries are tinted grey.
        Assert.Equal(new[] { true, true, false }, entries.Select(entry => entry.accessible));
        Assert.Equal(new[] { Color.white, Color.white, Color.grey }, entries.Select(entry => entry.GetComponent<Image>().color));
        Image[] drives = Object.FindObjectsOfType<Image>().Where(image => image.transform.parent == entries[0].transform).ToArray();
        // Level1's three drive icons are half transparent, except the found second one at full
        // alpha.
        Assert.Equal(new[] { 0.5f, 1f, 0.5f }, drives.Select(drive => drive.color.a));
        Assert.All(drives, drive => Assert.Equal("HardDrive", drive.sprite.name));

        // Starting the closed Level3 leaves the level selection active, while starting the open
        // Level2 loads it.
        entries[2].StartLevel();
        Engine.Step();
        Assert.Equal("LevelManager", SceneManager.GetActiveScene().name);
        entries[1].StartLevel();
        Engine.Step();
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }
}
