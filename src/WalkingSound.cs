/*
 * Loops a walking clip on one AudioSource that starts in Start. Each frame it pauses or resumes
 * that source according to isWalking, which other code sets, and keeps the volume at
 * settings.effectsVolume.
 */
using UnityEngine;
using UnityEngine.Audio;

public class WalkingSound : MonoBehaviour
{
    public AudioClip clipWalking;
    public GameSettings settings;
    public AudioMixerGroup mixerGroup;

    public bool isWalking = false;
    AudioSource source;
    // Start is called before the first frame update
    void Start()
    {
        source = gameObject.AddComponent<AudioSource>();
        source.outputAudioMixerGroup = mixerGroup;
        source.volume = settings.effectsVolume;
        AudioUtils.SetAudioSource(source);
        source.clip = clipWalking;
        source.loop = true;
        source.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (source.volume != settings.effectsVolume)
        {
            source.volume = settings.effectsVolume;
        }
        // Pausing keeps the playback position, so resuming continues the loop where it stopped
        // instead of from the start.
        if (isWalking)
        {
            source.UnPause();
        }
        else
        {
            source.Pause();
        }
    }
}
