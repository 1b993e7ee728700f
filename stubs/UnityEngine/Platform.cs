// Stand-in for Unity's Application, Debug, PlayerPrefs, Resources, Caching, Screen, Input, Time and the Android bridge (no Unity, no device here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The folder in the setting UNITY_DATA (default ".unity-data" in the working folder), created when asked.</summary>
        public static string persistentDataPath
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("UNITY_DATA");
                string p = Path.GetFullPath(string.IsNullOrEmpty(v) ? ".unity-data" : v);
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>
        /// This is a fixed answer: the network always reads as reachable over a local network,
        /// unlike Unity, which reports the device's real state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>At the end of the frame: destroys the scene's roots (not those kept) and makes a root NAME with the component Scene+NAME.</summary>
        public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }

        public static void Quit() { EngineHost.quitRequested = true; }

        /// <summary>
        /// This only logs the address, unlike Unity, which opens it in a browser or a matching app.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
    }

    /// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> prefs;
        static string file;

        static Dictionary<string, string[]> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                    prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
                }
                return prefs;
            }
        }

        internal static void Reload() { prefs = null; }

        static string Get(string key, string type) { return Prefs.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null; }

        static void Set(string key, string type, string value)
        {
            Prefs[key] = new[] { type, value ?? "" };
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { string s = Get(key, "i"); return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue = 0) { string s = Get(key, "f"); return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, "s", value); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save() { File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Prefs)); }
    }

    public static class Caching
    {
        /// <summary>Empties the download cache folder (persistentDataPath/Cache).</summary>
        public static bool CleanCache()
        {
            string p = Path.Combine(Application.persistentDataPath, "Cache");
            if (Directory.Exists(p)) Directory.Delete(p, true);
            Directory.CreateDirectory(p);
            return true;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>A file under the setting UNITY_RESOURCES (path, .xml, .txt, .bytes) is a TextAsset; anything else is a blank AudioClip (the untyped loads are sounds).</summary>
        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object Load(string path, Type type)
        {
            string dir = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
            if (!string.IsNullOrEmpty(dir) && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
            {
                foreach (string ext in new[] { "", ".xml", ".txt", ".bytes" })
                {
                    string f = Path.Combine(dir, path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
                }
            }
            // A path not found as a file gives a blank object here, unlike Unity, where
            // Resources.Load returns null for a missing resource.
            type = type ?? typeof(AudioClip);
            string key = type.FullName + ":" + path;
            if (!cache.TryGetValue(key, out Object o) || o == null) cache[key] = o = EngineHost.Blank(type, Path.GetFileName(path));
            return o;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes, unlike Unity, which reports the real screen or window size in
        /// pixels.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>No touch screen or keyboard here.</summary>
    public static class Input
    {
        public static int touchCount { get { return 0; } }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>No Android here: calls are logged and do nothing; the SDKs answer through the player's send.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject.Call " + methodName); }

        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
