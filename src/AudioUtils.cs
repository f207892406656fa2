/*
 * Turns off effect, listener-effect and reverb-zone processing on the given AudioSource, so it
 * plays without them.
 */
using UnityEngine;
using UnityEngine.Audio;

public static class AudioUtils
{
    public static void SetAudioSource(AudioSource audioSource)
    {
        audioSource.bypassEffects = true;
        audioSource.bypassListenerEffects = true;
        audioSource.bypassReverbZones = true;
    }
}
