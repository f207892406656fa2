using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each test begins from an empty scene with a new game, built by the example's Scenes.
/// </summary>
static class Play
{
    public static PlayerController Level()
    {
        Scenes.NewGame();
        SceneManager.LoadScene("Level1");
        Engine.Step(2);
        return Object.FindObjectOfType<PlayerController>();
    }

    public static T Find<T>(string name) where T : Component
    {
        return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);
    }

    /// <summary>
    /// Moves a pickup onto the player, who touches it in the next physics step.
    /// </summary>
    public static void Touch(string pickUp)
    {
        Find<PickUp>(pickUp).transform.position = Object.FindObjectOfType<PlayerController>().transform.position;
        Engine.Step();
    }

    public static void Place(Component component, float x, float y)
    {
        component.transform.position = new Vector3(x, y, component.transform.position.z);
    }
}
