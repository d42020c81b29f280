// Stand-in for the Unity engine: the player loop that the start program drives, input, time, the
// screen, the application, logging, resources and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part, driven by the start program: a new scene, Awake once it is laid out, then
    /// frames, the app going to the background and quitting. Not a Unity type.
    /// </summary>
    public static class Engine
    {
        static bool loaded;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        /// <summary>Starts the app anew: an empty scene and the preferences read back from their file.</summary>
        public static void NewScene()
        {
            loaded = false;
            GameObject.scene.Clear();
            destroyed.Clear();
            touching.Clear();
            PlayerPrefs.Load();
        }

        /// <summary>The scene is laid out and its fields set: Awake for every active object.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject gameObject in GameObject.scene.ToList())
            {
                Awaken(gameObject);
            }
        }

        internal static void Awaken(GameObject root)
        {
            if (!loaded || !GameObject.scene.Contains(root))
            {
                return;
            }
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        public static void Frame()
        {
            Input.NextFrame();
            foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Running().Where(b => b.started))
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            Triggers();
            foreach (GameObject gameObject in destroyed.Distinct())
            {
                foreach (Transform part in gameObject.transform.Tree())
                {
                    GameObject.scene.Remove(part.gameObject);
                }
                gameObject.transform.parent = null;
            }
            destroyed.Clear();
        }

        /// <summary>The app goes to the background.</summary>
        public static void Pause()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, "OnApplicationPause", true);
            }
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        /// <summary>Runs a call as the engine runs a script's: an exception is logged and the app goes on.</summary>
        public static void Call(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Exception error = (e as TargetInvocationException)?.InnerException ?? e;
                Debug.LogError(error.GetType().Name + ": " + error.Message);
            }
        }

        static List<MonoBehaviour> Behaviours() => GameObject.ActiveComponents<MonoBehaviour>().ToList();

        static List<MonoBehaviour> Running() => Behaviours().Where(b => b.enabled).ToList();

        // OnTriggerEnter goes to both objects when a pair that holds a trigger starts to overlap.
        static void Triggers()
        {
            List<Collider> colliders = GameObject.ActiveComponents<Collider>().ToList();
            List<Bounds> boxes = colliders.Select(c => c.bounds).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && boxes[i].Intersects(boxes[j]) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, "OnTriggerEnter", b);
                        foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, "OnTriggerEnter", a);
                    }
                }
            }
            touching = now;
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            (Type, string) key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method != null)
            {
                Call(() => method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : arguments));
            }
        }
    }

    public static class Time
    {
        /// <summary>The loop's fixed step.</summary>
        public static float deltaTime => 1f / 60;
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    /// <summary>One finger, which is also mouse button 0; the start program sets it before each frame.</summary>
    public static class Input
    {
        static bool held, wasHeld;
        public static bool pressed;
        public static Vector3 mousePosition;
        public static Touch[] touches { get; private set; } = new Touch[0];

        internal static void NextFrame()
        {
            wasHeld = held;
            held = pressed;
            TouchPhase phase = !wasHeld ? TouchPhase.Began : held ? TouchPhase.Moved : TouchPhase.Ended;
            touches = held || wasHeld ? new[] { new Touch { fingerId = 0, phase = phase } } : new Touch[0];
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void OpenURL(string url) => Debug.Log("Opening " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers a prefab under its path and takes it out of the scene, as an asset is. Not a Unity member.</summary>
        public static void Add(string path, GameObject prefab)
        {
            assets[path] = prefab;
            foreach (Transform part in prefab.transform.Tree())
            {
                GameObject.scene.Remove(part.gameObject);
            }
        }

        public static Object Load(string path) => assets[path];
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Held in memory; written to the file that PLAYERPREFS_PATH names on Save and at quit.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";

        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int number ? number : 0;
        public static string GetString(string key) => values.TryGetValue(key, out object value) && value is string text ? text : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void Save()
        {
            File.WriteAllLines(Path, values.Select(pair => (pair.Value is int ? "int" : "string") + "\t" + pair.Key + "\t" + pair.Value));
        }

        internal static void Load()
        {
            values.Clear();
            foreach (string[] line in File.Exists(Path) ? File.ReadAllLines(Path).Select(l => l.Split('\t', 3)) : new string[0][])
            {
                values[line[1]] = line[0] == "int" ? int.Parse(line[2]) : line[2];
            }
        }
    }
}
