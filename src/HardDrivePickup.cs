/*
 * Collectible that shows the collected or active sprite from the saved flag for its level and
 * slot, and sets that flag when picked up.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class HardDrivePickup : PickUp
{
    public int levelIndex;
    public int hardDriveIndex;
    public Sprite active;
    public Sprite collected;
    public GameSettings gameSettings;

    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = gameSettings.levelProgress.levels[levelIndex].collectiblesFound[hardDriveIndex] ? collected : active;
    }

    public override void PickIt()
    {
        gameSettings.levelProgress.levels[levelIndex].collectiblesFound[hardDriveIndex] = true;
    }
}
