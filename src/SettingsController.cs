/*
 * Options screen: Start copies the stored volumes into the three sliders, and each Set method
 * writes one slider back into the settings asset.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    public GameSettings settings;

    public Slider musicSliderMaster;
    public Slider musicSliderMusic;
    public Slider musicSliderEffects;

    void Start()
    {
        musicSliderMaster.value = settings.masterVolume;
        musicSliderMusic.value = settings.musicVolume;
        musicSliderEffects.value = settings.effectsVolume;
    }

    public void SetMasterVolume()
    {
        settings.masterVolume = musicSliderMaster.value;
    }

    public void SetMusicVolume()
    {
        settings.musicVolume = musicSliderMusic.value;
    }

    public void SetEffectsVolume()
    {
        settings.effectsVolume = musicSliderEffects.value;
    }

    /// <summary>
    /// The next access to Moves then rebuilds the set with walking and jumping only, dropping
    /// abilities picked up since.
    /// </summary>
    public void ResetMoves()
    {
        GameSettings.Moves.Clear();
    }
}
