/*
 * Each test builds Level1 through Play.Level, then checks level objects in the running scene. It
 * covers the hard-drive collectible and its saved flag, the exit's animator distance and the
 * switch to the next level, the camera's easing, the audio sources' volumes and their refusal of a
 * busy clip, and the point light a light tile spawns. Progress is kept in Scenes.settings, so
 * loading a scene again without a new game keeps it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.LWRP;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Xunit;

public class LevelTests
{
    [Fact]
    public void HardDriveShowsWhetherFoundAndMarksItsSlotWhenTouched()
    {
        Play.Level();
        Assert.Equal("Drive", Play.Find<HardDrivePickup>("HardDrive").GetComponent<SpriteRenderer>().sprite.name);
        Play.Touch("HardDrive");
        Engine.Step();
        Assert.True(Scenes.settings.levelProgress.levels[0].collectiblesFound[0]);
        Assert.Null(Play.Find<HardDrivePickup>("HardDrive"));

        // Loading the level again without Scenes.NewGame keeps the progress, so the drive that
        // appears again must show the collected sprite.
        SceneManager.LoadScene("Level1");
        Engine.Step(2);
        Assert.Equal("DriveCollected", Play.Find<HardDrivePickup>("HardDrive").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void LevelExitFollowsThePlayersDistanceAndFinishesTheLevel()
    {
        PlayerController player = Play.Level();
        LevelPickup exit = Play.Find<LevelPickup>("Exit");
        // The exit's animator holds the exit-to-player distance, checked to within 0.001.
        Assert.Equal(Vector3.Distance(exit.transform.position, player.transform.position), exit.GetComponent<Animator>().GetFloat("PlayerDistance"), 0.001f);
        // The single step inside Touch both marks the first level finished and makes Level2 the
        // active scene.
        Play.Touch("Exit");
        Assert.True(Scenes.settings.levelProgress.levels[0].finished);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CameraEasesTowardThePlayerBySpeedTimesDistance()
    {
        PlayerController player = Play.Level();
        Transform camera = Camera.main.transform;
        // The camera starts 5 units left of the player at the same height. After one step it must
        // have moved 2 * 0.02 * 5 = 0.2 units right, while z stays at -10.
        Play.Place(camera, player.transform.position.x - 5, player.transform.position.y);
        Engine.Step();
        Assert.Equal(player.transform.position.x - 5 + 2 * 0.02f * 5, camera.position.x, 0.001f);
        Assert.Equal(-10f, camera.position.z);
    }

    [Fact]
    public void SoundsPlayDryAtTheEffectsVolumeAndRefuseABusyClip()
    {
        PlayerController player = Play.Level();
        AudioSource[] sources = Object.FindObjectsOfType<AudioSource>();
        Assert.All(sources, source => Assert.True(source.bypassEffects && source.bypassListenerEffects && source.bypassReverbZones));
        // The base volumes 0.5, 0.5 and 1 are scaled by the effects volume, so 0.8 gives 0.4, 0.4
        // and 0.8 after one step.
        Assert.Equal(new[] { 0.5f, 0.5f, 1f }, sources.Select(source => source.volume));
        Scenes.settings.effectsVolume = 0.8f;
        Engine.Step();
        Assert.Equal(new[] { 0.4f, 0.4f, 0.8f }, sources.Select(source => source.volume));

        PlayerSound sound = player.GetComponent<PlayerSound>();
        // A play call returns false while its own clip is still playing, yet the other clip can
        // still start. After 30 steps the crowbar clip is accepted again.
        Assert.True(sound.PlayCrowbarClip());
        Assert.False(sound.PlayCrowbarClip());
        Assert.True(sound.PlayVentClip());
        Assert.False(sound.PlayVentClip());
        Engine.Step(30);
        Assert.True(sound.PlayCrowbarClip());
    }

    [Fact]
    public void LightTileSpawnsAPointLightNamedAfterItsSprite()
    {
        Play.Level();
        Light2D light = Object.FindObjectOfType<Light2D>();
        Assert.Equal("Lamp", light.gameObject.name);
        Assert.Equal(Play.Find<Tilemap>("Lights").transform, light.transform.parent);
        Assert.Equal(Light2D.LightType.Point, light.lightType);
        Assert.Equal(new Color(1, 0.8f, 0.5f, 1), light.color);
        Assert.Equal(new[] { 30f, 90f, 0f, 4f }, new[] { light.pointLightInnerAngle, light.pointLightOuterAngle, light.pointLightInnerRadius, light.pointLightOuterRadius });
    }
}
