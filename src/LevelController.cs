/*
 * Builds the level-select list on Awake: one element per saved level, given its name, collectible
 * flags and thumbnail.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
    public RectTransform contentBox;
    public LevelElement levelPrefab;
    public GameSettings gameSettings;

    void Awake()
    {
        bool previousWasCompleted = true;

        for (int i = 0; i < gameSettings.levelProgress.levels.Count; i++)
        {
            LevelProgress.Level level = gameSettings.levelProgress.levels[i];
            LevelElement levelInstance = Instantiate(levelPrefab, contentBox);
            levelInstance.collectibles = level.collectiblesFound;
            levelInstance.levelName = level.name;
            Image levelImage = levelInstance.GetComponent<Image>();
            levelImage.sprite = level.thumbNail;
            levelImage.color = previousWasCompleted ? Color.white : Color.grey;
            levelInstance.accessible = previousWasCompleted;
            // A level is playable only when every earlier level is finished. Finished flags true,
            // false, true make levels one and two playable and grey out level three.
            previousWasCompleted = previousWasCompleted && level.finished;
        }
    }
}
