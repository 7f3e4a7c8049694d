// Stand-in for Unity's small services: Time, Application, PlayerPrefs (a JSON file), SystemInfo, Debug (printed),
// JsonUtility (System.Text.Json), Handheld, Screen, inspector attributes and the SceneManagement namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        private static float _deltaTime, _time;

        public static float deltaTime { get { return Loop.InFixed ? fixedDeltaTime : _deltaTime; } }
        public static float time { get { return _time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return StandIn.Host.FrameCount; } }

        internal static void BeginFrame(float dt)
        {
            StandIn.Host.FrameCount++;
            _deltaTime = dt * timeScale;
            _time += _deltaTime;
        }

        internal static void Reset()
        {
            _deltaTime = _time = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed here, unlike Unity, which returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0.0"; } }

        public static string persistentDataPath
        {
            get
            {
                // The folder comes from StandIn.Settings.DataPath, unlike Unity, which picks a
                // per-platform folder.
                string path = Path.GetFullPath(StandIn.Settings.DataPath);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            // Only sets a host flag and prints, unlike Unity, which closes the player.
            StandIn.Host.QuitRequested = true;
            StandIn.Host.Print("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            // Records and prints the URL instead of opening it as Unity does.
            StandIn.Host.OpenedUrls.Add(url);
            StandIn.Host.Print("OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store _store;
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Store Data
        {
            get
            {
                if (_store == null)
                {
                    _store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), _options) : null;
                    _store = _store ?? new Store();
                }
                return _store;
            }
        }

        internal static void Reset() { _store = null; }

        public static int GetInt(string key, int defaultValue = 0) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// The whole file is written on every set, unlike Unity, which writes prefs to disk on Save
        /// or on quit.
        /// </summary>
        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, _options)); }

        private static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // A random id kept in a file under the data path, unlike Unity, which derives the
                // id from the device.
                string file = Path.Combine(Application.persistentDataPath, "device_id.txt");
                if (!File.Exists(file)) { File.WriteAllText(file, Guid.NewGuid().ToString("N")); }
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message) { StandIn.Host.Print("[Warning] " + message); }
        public static void LogError(object message) { StandIn.Host.Print("[Error] " + message); }
    }

    /// <summary>Fields only, as Unity's: public ones and [SerializeField] ones.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _options = Make();

        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), _options); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, _options); }

        private static JsonSerializerOptions Make()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            return new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
        }

        private static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) { return; }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (info.Properties[i].AttributeProvider is PropertyInfo) { info.Properties.RemoveAt(i); }
            }
            foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (!f.IsDefined(typeof(SerializeField), false)) { continue; }
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = o => f.GetValue(o);
                p.Set = (o, v) => f.SetValue(o, v);
                info.Properties.Add(p);
            }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Counts and prints instead of vibrating the device.
            StandIn.Host.VibrateCount++;
            StandIn.Host.Print("Vibrate");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Empty here, unlike Unity's SceneManager, which loads and manages scenes.
    /// </summary>
    public static class SceneManager
    {
    }
}
