// Stands in for Unity (UnityEngine): the player loop, time, input, camera, log and resources. A
// plain stand-in written from the scripts' calls, not Unity itself. Engine, Input's setters and
// Application.quitRequested are the host's part: the start and the tests step frames and play.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Object> destroying = new List<Object>();

        /// <summary>
        /// Builds a scene's objects when its load takes effect, as Unity loads them from the build.
        /// </summary>
        public static Action<string> sceneBuilder;

        internal static IEnumerable<T> Live<T>()
        {
            return scene.Where(go => go.activeSelf && !go.destroyed).SelectMany(go => go.components).OfType<T>();
        }

        /// <summary>
        /// Begins from an empty scene, at time 0, with no input.
        /// </summary>
        public static void Reset()
        {
            scene.ForEach(Kill);
            scene.Clear();
            destroying.Clear();
            Time.time = 0;
            Input.axes.Clear();
            Input.keys.Clear();
            Input.mouseDown = false;
            SceneManager.active = "";
            SceneManager.pending = null;
            Application.quitRequested = false;
        }

        /// <summary>
        /// A frame: Start where due, FixedUpdate, the physics step, Update, coroutines; then
        /// destroyed objects go and a pending scene load takes effect.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                List<MonoBehaviour> behaviours = Live<MonoBehaviour>().Where(b => b.enabled).ToList();
                foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
                behaviours.ForEach(b => b.Send("FixedUpdate"));
                Live<Rigidbody2D>().ToList().ForEach(body => body.Step());
                behaviours.ForEach(b => b.Send("Update"));
                behaviours.ForEach(b => b.coroutines.RemoveAll(routine => !routine.MoveNext()));
                Input.mouseDown = false;
                Time.time += Time.deltaTime;

                destroying.ForEach(Kill);
                destroying.Clear();
                scene.RemoveAll(go => go.destroyed);
                if (SceneManager.pending != null)
                {
                    scene.ForEach(Kill);
                    scene.Clear();
                    SceneManager.active = SceneManager.pending;
                    SceneManager.pending = null;
                    sceneBuilder?.Invoke(SceneManager.active);
                }
            }
        }

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                go.components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// One fixed step a frame, so FixedUpdate and Update both see 0.02 s.
        /// </summary>
        public static float deltaTime => 0.02f;

        internal static float time;
    }

    public enum KeyCode
    {
        LeftShift,
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        /// <summary>
        /// A left click at this screen position, seen during the next frame.
        /// </summary>
        public static void Click(Vector3 position)
        {
            mousePosition = position;
            mouseDown = true;
        }
    }

    /// <summary>
    /// A fixed 800 x 600 screen, 10 world units tall, centred on the camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 400) / 60, (position.y - 300) / 60, position.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// No assets here: a blank placeholder prefab named after the path, kept inactive.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            GameObject placeholder = new GameObject(path);
            placeholder.SetActive(false);
            return placeholder as T;
        }
    }
}
