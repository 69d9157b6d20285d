// Stand-in for Unity's runtime services (see Object.cs): Time, Debug, Application, Screen, PlayerPrefs,
// JsonUtility, Resources and the asset types the scripts load (TextAsset, Sprite).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => EngineHost.FrameStep;
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write("[log] " + message);
        public static void LogError(object message) => EngineHost.Write("[error] " + message);
        public static void LogException(Exception exception) => EngineHost.Write("[exception] " + exception);
    }

    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    /// <summary>Platform from UNITY_PLATFORM (a RuntimePlatform name), else a desktop player.</summary>
    public static class Application
    {
        public static RuntimePlatform platform =>
            Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform platform) ? platform : RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url) => EngineHost.Write("[open-url] " + url);
    }

    /// <summary>Size and dpi from UNITY_SCREEN_WIDTH, UNITY_SCREEN_HEIGHT and UNITY_SCREEN_DPI.</summary>
    public static class Screen
    {
        public static int width => (int)Setting("UNITY_SCREEN_WIDTH", 1920);
        public static int height => (int)Setting("UNITY_SCREEN_HEIGHT", 1080);
        public static float dpi => Setting("UNITY_SCREEN_DPI", 96);

        static float Setting(string name, float fallback) =>
            float.TryParse(Environment.GetEnvironmentVariable(name), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : fallback;
    }

    /// <summary>
    /// Keeps its values in the file UNITY_PREFS_FILE names (else playerprefs.json in the working
    /// folder), read on first use and written on Save, on pause and on quit.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE");
                return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
            }
        }

        static Store Data => store ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), JsonUtility.options)
            : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Data.ints[key] = value;

        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetString(string key, string value) => Data.strings[key] = value;

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, FileOptions));

        static readonly JsonSerializerOptions FileOptions = new JsonSerializerOptions(JsonUtility.options)
        {
            WriteIndented = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>Drops the values held in memory; the next use reads the file again.</summary>
        internal static void Forget() => store = null;
    }

    /// <summary>Writes and reads the public fields of serializable classes, as Unity's does.</summary>
    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>Text assets come from the Resources folder beside the build; there is no art, so anything else is null.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(folder)) return null;
            var file = Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
                Path.ChangeExtension(Path.GetRelativePath(folder, f), null).Replace('\\', '/') == path);
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    /// <summary>Art is not here: a sprite is a named blank.</summary>
    public sealed class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }
}
