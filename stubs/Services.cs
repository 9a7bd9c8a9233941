// Stand-in for the engine's services: Debug (to a log file, as the player log), Application,
// PlayerPrefs (kept in the data folder), Resources, input set by the host, Screen, and scene
// loading through builders the host registers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Debug
    {
        static StreamWriter log;

        static void Write(string kind, object message)
        {
            if (log == null)
            {
                if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
                Directory.CreateDirectory(Application.persistentDataPath);
                log = new StreamWriter(Path.Combine(Application.persistentDataPath, "Player.log"), true) { AutoFlush = false };
            }
            log.WriteLine(kind + message);
        }

        internal static void Close()
        {
            log?.Dispose();
            log = null;
        }

        public static void Flush() => log?.Flush();

        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e) => Write("Exception: ", e);
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";

        public static void OpenURL(string url) => Engine.Output.WriteLine("[browser] " + url);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reload()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('=');
                if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }

        static void Store(string key, string value)
        {
            values[key] = value;
            // Each set writes the whole file at once, unlike Unity, which keeps changes in memory
            // until Save or quit.
            Save();
        }

        public static void Save() => File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));

        public static void SetInt(string key, int value) => Store(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Store(key, value.ToString(CultureInfo.InvariantCulture));

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Art is not shipped: a sprite is a blank placeholder one unit square.</summary>
    public class Sprite : Object
    {
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
    }

    /// <summary>Art is not shipped: a clip is a blank placeholder that lasts one second.</summary>
    public class AudioClip : Object
    {
        public float length => 1f;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>The host's prefabs, by path.</summary>
        public static void AddPrefab(string path, GameObject prefab) => prefabs[path] = Engine.MakePrefab(prefab);

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            // Any path gives a new blank sprite or clip, even one with no asset behind it, where
            // Unity would return null.
            if (type == typeof(Sprite)) return new Sprite { name = path };
            if (type == typeof(AudioClip)) return new AudioClip { name = path };
            if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file != null) return new TextAsset { name = path, text = File.ReadAllText(file) };
            return null;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input as the host sets it: the fingers on the screen and the mouse.</summary>
    public static class Input
    {
        static readonly bool[] buttons = new bool[3];

        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => buttons[button];
        public static void SetMouseButton(int button, bool down) => buttons[button] = down;

        internal static void Clear()
        {
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            Array.Clear(buttons, 0, buttons.Length);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 here, whereas Unity reports the real window or
        /// display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static int pending = -1;

        /// <summary>The host registers one builder per scene, in build order.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => active;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int buildIndex) => pending = buildIndex;
        /// <summary>
        /// A name that was never registered gives -1, so nothing is loaded and no error is logged,
        /// whereas Unity reports an error.
        /// </summary>
        public static void LoadScene(string name) => pending = scenes.FindIndex(s => s.name == name);

        internal static void Clear()
        {
            scenes.Clear();
            active = new Scene { name = "", buildIndex = -1 };
            pending = -1;
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.transform.parent == null && !go.persistent) Engine.DestroyNow(go);
            active = new Scene { name = scenes[index].name, buildIndex = index };
            Engine.Build(scenes[index].build);
        }
    }
}
