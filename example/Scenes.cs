/*
 * Builds every scene in code as the engine's scene builder and holds the one GameSettings that all
 * scenes share. NewGame resets the engine, registers Build, clears the static move list, and fills
 * the settings with two unvisited levels, so it must run before any scene loads. Build runs each
 * time a load takes effect, and Level lays out the floor, player, camera, vent shaft, lamp and
 * pickups of a level. Frame steps the engine and then turns a set "jump" trigger into a
 * PlayerController.Jump call.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene's objects in code, as Unity loads them from the build, and
/// plays the jump clip's animation event.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The column of the vent grille in a level; the shaft starts right of it.
    /// </summary>
    public const int grille = 14;

    /// <summary>
    /// Static, so the same progress and volumes reach every scene through each load; NewGame
    /// replaces it.
    /// </summary>
    public static GameSettings settings;

    /// <summary>
    /// Begins a new game from an empty scene: two levels, nothing found, the base moves.
    /// </summary>
    public static void NewGame()
    {
        Engine.Reset();
        Engine.sceneBuilder = Build;
        // Moves is a static list, so moves picked up in an earlier game would otherwise carry
        // over.
        GameSettings.Moves.Clear();
        settings = ScriptableObject.CreateInstance<GameSettings>();
        settings.levelProgress = new LevelProgress();
        foreach (string level in new[] { "Level1", "Level2" })
        {
            settings.levelProgress.levels.Add(new LevelProgress.Level { name = level, thumbNail = new Sprite { name = level } });
        }
    }

    /// <summary>
    /// Every scene has the menu buttons.
    /// </summary>
    public static void Build(string scene)
    {
        // Every scene, levels included, gets ButtonClicks, so the menu actions can be found
        // wherever the game is.
        new GameObject("Buttons").AddComponent<ButtonClicks>();
        if (scene == "OptionMenu")
        {
            SettingsController options = new GameObject("Options").AddComponent<SettingsController>();
            options.settings = settings;
            options.musicSliderMaster = new GameObject("Master").AddComponent<Slider>();
            options.musicSliderMusic = new GameObject("Music").AddComponent<Slider>();
            options.musicSliderEffects = new GameObject("Effects").AddComponent<Slider>();
        }
        else if (scene == "LevelManager")
        {
            GameObject prefab = new GameObject("LevelElement");
            // While inactive, the prefab's behaviours neither wake nor run, and FindObjectsOfType
            // skips it, so only clones are listed.
            prefab.SetActive(false);
            prefab.AddComponent<Image>();
            prefab.AddComponent<LevelElement>().hardDriveImage = new Sprite { name = "HardDrive" };
            GameObject levels = new GameObject("Levels");
            // The controller's object stays inactive while its fields are set; SetActive(true)
            // then wakes it with those fields already filled. Adding it to an active object would
            // wake it at once.
            levels.SetActive(false);
            LevelController controller = levels.AddComponent<LevelController>();
            controller.contentBox = new GameObject("Content").AddComponent<RectTransform>();
            controller.levelPrefab = prefab.GetComponent<LevelElement>();
            controller.gameSettings = settings;
            levels.SetActive(true);
        }
        else if (scene != "MainMenu")
        {
            // Any other scene is taken as a level. A name not in the list gives index -1, which is
            // passed on as it is.
            Level(settings.levelProgress.levels.FindIndex(level => level.name == scene));
        }
    }

    static void Level(int index)
    {
        GameObject floor = new GameObject("Floor") { layer = LayerMask.NameToLayer("Terrain") };
        // The floor is 60 wide and centred at 20, so it spans x -10 to 50 with its top at y 0. The
        // player's 1.6-high box centred at 0.8 rests on it.
        floor.transform.position = new Vector3(20, -0.5f, 0);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(60, 1);

        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(0.5f, 0.8f, 0);
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<PlayerController>().crouchSpeed = 2;
        // Both sound components send to this one group.
        AudioMixerGroup effects = new AudioMixerGroup { name = "Effects" };
        PlayerSound sound = player.AddComponent<PlayerSound>();
        // At 44100 Hz, 22050 samples make a 0.5 s clip and 44100 samples make 1 s.
        sound.clipCrowbar = AudioClip.Create("Crowbar", 22050, 1, 44100, false);
        sound.clipVentEntraceDrop = AudioClip.Create("VentDrop", 44100, 1, 44100, false);
        sound.settings = settings;
        sound.mixerGroup = effects;
        WalkingSound walking = player.AddComponent<WalkingSound>();
        walking.clipWalking = AudioClip.Create("Steps", 44100, 1, 44100, false);
        walking.settings = settings;
        walking.mixerGroup = effects;

        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        FollowPlayer follow = camera.AddComponent<FollowPlayer>();
        follow.camera = camera.transform;
        follow.player = player.transform;
        follow.speed = 2;

        // The grille closes the shaft, which runs right, turns up and leaves one row higher.
        Tilemap vents = new GameObject("Ventilation") { layer = LayerMask.NameToLayer("Ventilation") }.AddComponent<Tilemap>();
        // The shaft runs along row 0 through columns 15 to 17, then along row 1 from column 17 to
        // 19.
        SetTile(vents, grille, 0, "VentEntrance");
        SetTile(vents, grille, 1, "VentEntrance");
        SetTile(vents, grille + 1, 0, "VentilationHorizontalLR");
        SetTile(vents, grille + 2, 0, "VentilationHorizontalLR");
        SetTile(vents, grille + 3, 0, "VentilationLU");
        SetTile(vents, grille + 3, 1, "VentilationDR");
        SetTile(vents, grille + 4, 1, "VentilationViewRL");
        SetTile(vents, grille + 5, 1, "VentilationHorizontalLR");

        LightTile lamp = ScriptableObject.CreateInstance<LightTile>();
        lamp.sprite = new Sprite { name = "Lamp" };
        lamp.lightColor = new Color(1, 0.8f, 0.5f, 1);
        lamp.innerAngle = 30;
        lamp.outerAngle = 90;
        lamp.radius = 4;
        // The lamp tile sits on its own tilemap at column 18, row 3.
        new GameObject("Lights").AddComponent<Tilemap>().SetTile(new Vector3Int(grille + 4, 3, 0), lamp);

        // All pickups sit at y 0.5: crowbar at 10.5, crawl at 13.5, hard drive at 22.5, exit at
        // 25.5.
        PickUp<MovePickUp>("Crowbar", 10.5f).type = MovePickUp.MoveType.Hit;
        PickUp<MovePickUp>("Crawl", grille - 0.5f).type = MovePickUp.MoveType.Crawl;
        HardDrivePickup drive = PickUp<HardDrivePickup>("HardDrive", grille + 8.5f);
        drive.levelIndex = index;
        drive.gameSettings = settings;
        drive.active = new Sprite { name = "Drive" };
        drive.collected = new Sprite { name = "DriveCollected" };
        LevelPickup exit = PickUp<LevelPickup>("Exit", grille + 11.5f);
        exit.gameObject.AddComponent<Animator>();
        exit.currentLevelIndex = index;
        // Level1's exit leads to Level2, and the last level's exit leads back to LevelManager.
        exit.nextLevel = index + 1 < settings.levelProgress.levels.Count ? settings.levelProgress.levels[index + 1].name : "LevelManager";
        exit.gameSettings = settings;
    }

    public static void SetTile(Tilemap tilemap, int x, int y, string name)
    {
        // A new Tile for each cell, named so that scripts and the host can recognise it by name.
        Tile tile = ScriptableObject.CreateInstance<Tile>();
        tile.name = name;
        tilemap.SetTile(new Vector3Int(x, y, 0), tile);
    }

    static T PickUp<T>(string name, float x) where T : PickUp
    {
        GameObject pickUp = new GameObject(name);
        pickUp.transform.position = new Vector3(x, 0.5f, 0);
        return pickUp.AddComponent<T>();
    }

    /// <summary>
    /// Steps one frame. A set "jump" trigger plays the jump clip, whose animation event calls
    /// PlayerController.Jump.
    /// </summary>
    public static void Frame()
    {
        Engine.Step();
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        // Menu scenes have no player, and a missing or destroyed object converts to false.
        Animator animator = player ? player.GetComponent<Animator>() : null;
        if (animator && animator.GetBool("jump"))
        {
            // The trigger is cleared before Jump, so one SetTrigger gives one jump. The check
            // comes after the frame, so a trigger set during Update is acted on at the end of that
            // frame.
            animator.ResetTrigger("jump");
            player.Jump();
        }
    }
}
