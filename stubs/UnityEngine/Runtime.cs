// Stand-in for the Unity engine's runtime services: Time, Application, SystemInfo, Screen, Shader globals,
// Debug, PlayerPrefs (kept in a file), Resources (text assets from the output's Resources/ folder), Input
// (keys the host presses) and JsonUtility.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Spanish, ChineseSimplified, Unknown }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>The language of the machine's culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.EnglishName;
                return Enum.GetValues<SystemLanguage>().FirstOrDefault(l => culture.StartsWith(l.ToString()), SystemLanguage.Unknown);
            }
        }
    }

    public static class SystemInfo
    {
        public static int processorCount = Environment.ProcessorCount;
        public static string deviceModel = Environment.MachineName;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Shader
    {
        private static readonly Dictionary<string, float> Globals = new Dictionary<string, float>();
        public static void SetGlobalFloat(string name, float value) { Globals[name] = value; }
        public static float GetGlobalFloat(string name) { return Globals.GetValueOrDefault(name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Kept in a file under the user's data folder; every change is written through.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string _path = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityStandIn", "PlayerPrefs.json");

        /// <summary>The file; setting it reads the prefs kept there.</summary>
        public static string Path
        {
            get { return _path; }
            set { _path = value; _values = null; }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                return _values ??= File.Exists(_path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_path))
                    : new Dictionary<string, JsonElement>();
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/name.* beside the program; null when there is none.</summary>
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new T { name = path, text = File.ReadAllText(file) };
        }
    }

    public enum KeyCode { Escape, Return, Mouse0, JoystickButton0, JoystickButton7 }

    public static class Input
    {
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>(), _next = new HashSet<KeyCode>();

        /// <summary>The host presses a key; it reads as down during the next frame.</summary>
        public static void PressKey(KeyCode key) { _next.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

        internal static void NextFrame()
        {
            _down = _next;
            _next = new HashSet<KeyCode>();
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), Options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options); }
    }
}
