/*
 * Plays two player sound effects, a crowbar clip and a vent drop clip, each on its own AudioSource
 * added in Start, so either can sound while the other plays. Both sources route to mixerGroup and
 * follow half of settings.effectsVolume.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PlayerSound : MonoBehaviour
{
    public AudioClip clipCrowbar;
    public AudioClip clipVentEntraceDrop;
    public GameSettings settings;
    public AudioMixerGroup mixerGroup;

    AudioSource sourceCrowbar;
    AudioSource sourceVent;
    // Start is called before the first frame update
    void Start()
    {
        sourceCrowbar = gameObject.AddComponent<AudioSource>();
        sourceVent = gameObject.AddComponent<AudioSource>();
        sourceCrowbar.outputAudioMixerGroup = mixerGroup;
        sourceVent.outputAudioMixerGroup = mixerGroup;
        sourceCrowbar.volume = settings.effectsVolume / 2;
        sourceVent.volume = settings.effectsVolume / 2;
        AudioUtils.SetAudioSource(sourceCrowbar);
        AudioUtils.SetAudioSource(sourceVent);
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so a volume change in settings also reaches sources that already
        // exist.
        if (sourceCrowbar.volume != (settings.effectsVolume / 2))
        {
            sourceCrowbar.volume = (settings.effectsVolume / 2);
        }
        if (sourceVent.volume != (settings.effectsVolume / 2))
        {
            sourceVent.volume = (settings.effectsVolume / 2);
        }
    }

    public bool PlayCrowbarClip()
    {
        // A clip that is still playing is not restarted. The bool tells the caller whether
        // playback began.
        if (!sourceCrowbar.isPlaying)
        {
            sourceCrowbar.clip = clipCrowbar;
            sourceCrowbar.Play();
            return true;
        }
        return false;
    }

    public bool PlayVentClip()
    {
        if (!sourceVent.isPlaying)
        {
            sourceVent.clip = clipVentEntraceDrop;
            sourceVent.Play();
            return true;
        }
        return false;
    }
}
