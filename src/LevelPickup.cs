/*
 * Level exit pickup: each frame it passes its distance to the player to the animator, and on
 * pickup it loads the next scene and marks this level finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelPickup : PickUp
{
    public string nextLevel;
    public int currentLevelIndex;
    public GameSettings gameSettings;

    void Update()
    {
        GetComponent<Animator>().SetFloat("PlayerDistance", Vector3.Distance(transform.position, playerController.transform.position));
    }

    public override void PickIt()
    {
        SceneManager.LoadScene(nextLevel);
        gameSettings.levelProgress.levels[currentLevelIndex].finished = true;
    }
}
