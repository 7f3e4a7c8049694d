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
        private static float _deltaTime, _unscaledDeltaTime, _time, _unscaledTime;

        public static float deltaTime { get { return Loop.InFixed ? fixedDeltaTime : _deltaTime; } }
        public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }
        public static float time { get { return _time; } }
        public static float unscaledTime { get { return _unscaledTime; } }
        public static float realtimeSinceStartup { get { return _unscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return StandIn.Host.FrameCount; } }

        internal static void BeginFrame(float dt)
        {
            StandIn.Host.FrameCount++;
            _unscaledDeltaTime = dt;
            _deltaTime = dt * timeScale;
            _time += _deltaTime;
            _unscaledTime += dt;
        }

        internal static void Reset()
        {
            _deltaTime = _unscaledDeltaTime = _time = _unscaledTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        public static string version { get { return "1.0.0"; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.GetFullPath(StandIn.Settings.DataPath);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            StandIn.Host.QuitRequested = true;
            StandIn.Host.Print("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            StandIn.Host.OpenedUrls.Add(url);
            StandIn.Host.Print("OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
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
        public static float GetFloat(string key, float defaultValue = 0f) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { DeleteKey(key, false); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { DeleteKey(key, false); Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { DeleteKey(key, false); Data.strings[key] = value; Save(); }
        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { DeleteKey(key, true); }
        public static void DeleteAll() { _store = new Store(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, _options)); }

        private static void DeleteKey(string key, bool save)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
            if (save) { Save(); }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id.txt");
                if (!File.Exists(file)) { File.WriteAllText(file, Guid.NewGuid().ToString("N")); }
                return File.ReadAllText(file).Trim();
            }
        }

        public static string deviceModel { get { return "StandIn"; } }
        public static string operatingSystem { get { return "Android (stand-in)"; } }
    }

    public static class Debug
    {
        public static void Log(object message) { StandIn.Host.Print(Convert.ToString(message)); }
        public static void LogWarning(object message) { StandIn.Host.Print("[Warning] " + message); }
        public static void LogError(object message) { StandIn.Host.Print("[Error] " + message); }
        public static void LogException(Exception e) { StandIn.Host.ReportException(e); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    }

    /// <summary>Fields only, as Unity's: public ones and [SerializeField] ones.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _options = Make(false), _pretty = Make(true);

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? _pretty : _options); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, _options); }

        private static JsonSerializerOptions Make(bool pretty)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            return new JsonSerializerOptions { IncludeFields = true, WriteIndented = pretty, TypeInfoResolver = resolver };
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
            StandIn.Host.VibrateCount++;
            StandIn.Host.Print("Vibrate");
        }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public readonly float height;
        public SpaceAttribute() { height = 8f; }
        public SpaceAttribute(float height) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
