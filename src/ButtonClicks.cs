/*
 * UI button handlers: each method loads a scene by its name, or quits the application (the editor
 * ignores the quit).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonClicks : MonoBehaviour
{
    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void StartGame()
    {
        SceneManager.LoadScene("LevelManager");
    }

    public void Option()
    {
        SceneManager.LoadScene("OptionMenu");
    }
}
