/*
 * Level-select entry. Start adds one hard-drive image per collectible, at half alpha when not
 * found; StartLevel loads the level's scene only when accessible.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelElement : MonoBehaviour
{
    public string levelName;
    public bool[] collectibles;
    public Sprite hardDriveImage;
    public bool accessible;

    void Start()
    {
        // collectibles must be set before Start runs, as LevelController does right after
        // instantiating.
        for (int i = 0; i < collectibles.Length; i++)
        {
            GameObject driveGO = new GameObject($"HardDrive {i}");
            Image driveImage = driveGO.AddComponent<Image>();
            driveImage.sprite = hardDriveImage;
            driveImage.color = collectibles[i] ? Color.white : new Color(1f, 1f, 1f, .5f);
            driveGO.transform.SetParent(transform);
        }
    }

    public void StartLevel()
    {
        if (accessible)
        {
            SceneManager.LoadScene(levelName);
        }
    }
}
