// Stands in for Unity (UnityEngine, UnityEngine.Audio, UnityEngine.UI,
// UnityEngine.SceneManagement): sprites, animator, audio, UI and scene loading. A plain stand-in
// written from the scripts' calls, not Unity itself: nothing is drawn or heard, and the animator
// and scene manager record what they are asked, for the host to read.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void ResetTrigger(string name)
        {
            bools[name] = false;
        }

        public float GetFloat(string name)
        {
            return floats.GetValueOrDefault(name);
        }

        /// <summary>
        /// Reads a bool or a trigger that is set.
        /// </summary>
        public bool GetBool(string name)
        {
            return bools.GetValueOrDefault(name);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Plays from Play until the clip's length has passed (always while looping), not while paused.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool bypassEffects;
        public bool bypassListenerEffects;
        public bool bypassReverbZones;
        public AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1;
        public AudioClip clip;
        public bool loop;

        bool playing;
        bool paused;
        float startTime;

        public bool isPlaying => playing && !paused && (loop || Time.time - startTime < clip.length);

        public void Play()
        {
            playing = true;
            paused = false;
            startTime = Time.time;
        }

        public void Pause()
        {
            paused = true;
        }

        public void UnPause()
        {
            paused = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// A load takes effect at the end of the frame: the scene's objects go, the active scene's
    /// name changes and the host builds the new scene.
    /// </summary>
    public static class SceneManager
    {
        internal static string active = "";
        internal static string pending;

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active };
        }
    }
}
