// Stand-in for the Unity engine (UnityEngine): time, input, log, the app's folders, PlayerPrefs, Resources and scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time => (float)FrameRunner.time;
        /// <summary>
        /// This stub gives a fixed 1/60 of a second whatever timeScale is, where Unity's deltaTime
        /// is the measured frame time scaled by timeScale.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float unscaledDeltaTime => 1f / 60;
        /// <summary>
        /// Reads the same frame clock as time here, while in Unity it is real elapsed time,
        /// unaffected by timeScale.
        /// </summary>
        public static float realtimeSinceStartup => (float)FrameRunner.time;
        public static int frameCount => FrameRunner.frameCount;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        /// <summary>Set by the host, as the pointer would move it.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => FrameRunner.keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void LogException(Exception ex) => Console.WriteLine(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
    }

    public static class Application
    {
        public static string dataPath { get; internal set; }
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath { get; internal set; }
        public static void Quit() { Debug.Log("Application.Quit"); FrameRunner.QuitRequested = true; }
        /// <summary>
        /// Only logs the address, where Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    /// <summary>Kept in PlayerPrefs.txt under persistentDataPath, written at each change, so the next start sees them.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)Uri.UnescapeDataString(p[2]);
            }
        }

        public static void Save() => File.WriteAllLines(FilePath, values.Select(kv =>
            (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t" +
            (kv.Value is string s ? Uri.EscapeDataString(s) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));

        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        static void Set(string key, object value) { values[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class RuntimeAnimatorController : Object { public RuntimeAnimatorController(string name) { this.name = name; } }
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        internal static void Clear() => assets.Clear();
        /// <summary>The host registers its prefabs here, as they would lie under a Resources folder.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) FrameRunner.Prefab(go);
            assets[path] = asset;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out Object asset)) return type.IsInstanceOfType(asset) ? asset : null;
            // Files on disk are found here only as TextAsset, and any other type that was not
            // registered gives null; Unity loads any asset type under a Resources folder.
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class Handheld
    {
        public static int vibrations;
        /// <summary>
        /// Only counts and logs, where Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { vibrations++; Debug.Log("Handheld.Vibrate"); }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing, unlike Unity's GUI.Label.
        /// </summary>
        public static void Label(Rect position, string text) { }
        /// <summary>
        /// Gives back value as passed, so no drag can change it as one can in Unity.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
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
        /// <summary>Loads at the end of the frame: all not kept by DontDestroyOnLoad goes, then the scene is built.</summary>
        public static void LoadScene(int sceneBuildIndex) => FrameRunner.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName)
        {
            int index = Enumerable.Range(0, FrameRunner.SceneCount).FirstOrDefault(i => FrameRunner.SceneName(i) == sceneName, -1);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else FrameRunner.LoadScene(index);
        }
        public static Scene GetActiveScene() => new Scene { name = FrameRunner.SceneName(FrameRunner.activeScene), buildIndex = FrameRunner.activeScene };
    }
}
