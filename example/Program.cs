using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.LWRP;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Object = UnityEngine.Object;

// Plays the game as a player would, one frame at a time, and prints what the scripts computed.
Scenes.NewGame();
// LoadScene only marks the scene as pending, and the Step below builds it at the end of that
// frame.
SceneManager.LoadScene("MainMenu");
Step(1);
Object.FindObjectOfType<ButtonClicks>().Option();
Step(1);
// The options scene was built at the end of the previous frame, and the next Step runs its Start
// methods before the sliders are read.
SettingsController options = Object.FindObjectOfType<SettingsController>();
Step(1);
Console.WriteLine($"sliders show master {options.musicSliderMaster.value}, music {options.musicSliderMusic.value}, effects {options.musicSliderEffects.value}");
options.musicSliderEffects.value = 0.8f;
options.SetEffectsVolume();
Console.WriteLine($"effects volume stored: {Scenes.settings.effectsVolume}");
Object.FindObjectOfType<ButtonClicks>().MainMenu();
Step(1);
Object.FindObjectOfType<ButtonClicks>().StartGame();
// Two frames: one for the pending load to take effect, one so the new scene's behaviours get their
// Start and Update before the list is read.
Step(2);
ShowLevels();
Object.FindObjectsOfType<LevelElement>()[0].StartLevel();
Step(1);

PlayerController player = Object.FindObjectOfType<PlayerController>();
Rigidbody2D body = player.GetComponent<Rigidbody2D>();
Light2D light = Object.FindObjectOfType<Light2D>();
Console.WriteLine($"light tile spawned {light.gameObject.name} at {light.transform.position.x}, {light.transform.position.y}: {light.lightType}, radius {light.pointLightOuterRadius}, angles {light.pointLightInnerAngle} to {light.pointLightOuterAngle}");
Input.SetAxis("Horizontal", 1);
Until(() => player.transform.position.x >= 1.5f);
Console.WriteLine($"walking: x {player.transform.position.x:0.00}, speed {body.velocity.x:0.00}, facing left {player.GetComponent<SpriteRenderer>().flipX}, sounds playing: {Playing()}");
Input.SetAxis("Jump", 1);
// Jump is released once the body moves up, so a held axis does not trigger a second jump on
// landing.
Until(() => body.velocity.y > 0);
Input.SetAxis("Jump", 0);
float top = 0;
// The assignment inside the lambda records the highest y seen. The player starts at 0.8, so this
// ends only after rising above 1 and then stopping vertically, which means it has landed.
Until(() => (top = Math.Max(top, player.transform.position.y)) > 1 && body.velocity.y == 0);
Console.WriteLine($"jumped to y {top:0.00}, landed at x {player.transform.position.x:0.00}, y {player.transform.position.y:0.00}");
Until(() => GameSettings.Moves.Any(move => move is HitMove));
Console.WriteLine($"crowbar picked up at x {player.transform.position.x:0.00}");

Tilemap vents = Object.FindObjectsOfType<Tilemap>().First(tilemap => tilemap.gameObject.layer == LayerMask.NameToLayer("Ventilation"));
Until(() => Mathf.RoundToInt(player.transform.position.x) == Scenes.grille - 1);
Input.Click(new Vector3(700, 300, 0));
Step(1);
// The grille fills cells (14, 0) and (14, 1), and both must now be empty.
Console.WriteLine($"grille broken: {vents.GetTile<Tile>(new Vector3Int(Scenes.grille, 0, 0)) == null && vents.GetTile<Tile>(new Vector3Int(Scenes.grille, 1, 0)) == null}, sounds playing: {Playing()}");
Until(() => GameSettings.Moves.Any(move => move is CrawlMove));
Console.WriteLine($"crawling picked up at x {player.transform.position.x:0.00}");
Until(() => player.transform.position.x >= Scenes.grille - 1);
Input.SetKey(KeyCode.LeftShift, true);
Until(() => player.gameObject.layer == LayerMask.NameToLayer("Ventilation"));
Console.WriteLine($"in the shaft at {Cell()}: scale {player.transform.localScale.x}, physics {body.simulated}, collider {player.GetComponent<BoxCollider2D>().enabled}");
Until(() => !player.GetComponent<SpriteRenderer>().enabled);
Console.WriteLine($"hidden in the shaft at {Cell()}");
// The match is case-sensitive on tile names: "VentilationLU" at column 17 is the first cell with
// an upper-case U, and "VentilationDR" above it is the next one with an R.
Until(() => Cell().Contains("U"));
Input.SetAxis("Horizontal", 0);
Input.SetAxis("Vertical", 1);
Until(() => Cell().Contains("R"));
Console.WriteLine($"turned up into {Cell()}, visible {player.GetComponent<SpriteRenderer>().enabled}");
Input.SetAxis("Vertical", 0);
Input.SetAxis("Horizontal", 1);
Until(() => player.gameObject.layer == 0);
Console.WriteLine($"out of the shaft at x {player.transform.position.x:0.00}, y {player.transform.position.y:0.00}: scale {player.transform.localScale.x}, physics {body.simulated}, collider {player.GetComponent<BoxCollider2D>().enabled}");
Input.SetKey(KeyCode.LeftShift, false);
Until(() => Scenes.settings.levelProgress.levels[0].collectiblesFound[0]);
Console.WriteLine($"hard drive found at x {player.transform.position.x:0.00}, y {player.transform.position.y:0.00}");
Until(() => SceneManager.GetActiveScene().name != "Level1");
Console.WriteLine($"level 1 finished {Scenes.settings.levelProgress.levels[0].finished}");
Object.FindObjectOfType<ButtonClicks>().StartGame();
Step(2);
ShowLevels();
Object.FindObjectOfType<ButtonClicks>().Exit();
Console.WriteLine($"quit asked {Application.quitRequested}");

string Playing()
{
    // The clip names of the sources playing this frame, separated by spaces; this is empty when
    // none play.
    return string.Join(" ", Object.FindObjectsOfType<AudioSource>().Where(source => source.isPlaying).Select(source => source.clip.name));
}

string Cell()
{
    // A cell with no tile gives "", so the Contains checks above stay false there.
    return vents.GetTile<Tile>(vents.WorldToCell(player.transform.position))?.name ?? "";
}

void Step(int frames)
{
    string scene = SceneManager.GetActiveScene().name;
    for (int i = 0; i < frames; i++)
    {
        Scenes.Frame();
    }
    if (scene != SceneManager.GetActiveScene().name)
    {
        Console.WriteLine($"scene loaded: {SceneManager.GetActiveScene().name}");
    }
}

void Until(Func<bool> done)
{
    // The condition is tested before each frame, so no frame is stepped when it already holds. At
    // 1000 frames, 20 s of game time at 0.02 s each, the run fails.
    for (int frame = 0; !done(); frame++)
    {
        if (frame == 1000)
        {
            throw new Exception("the player got stuck");
        }
        Step(1);
    }
}

void ShowLevels()
{
    foreach (LevelElement level in Object.FindObjectsOfType<LevelElement>())
    {
        // One mark per Image whose parent is this level element: X for full alpha, - otherwise.
        string drives = string.Concat(Object.FindObjectsOfType<UnityEngine.UI.Image>().Where(image => image.transform.parent == level.transform).Select(image => image.color.a == 1 ? "X" : "-"));
        Console.WriteLine($"{level.levelName}: {(level.accessible ? "open" : "locked")}, drives {drives}");
    }
}
