// Stand-in for Unity's Time, Debug, Application, PlayerPrefs (kept in memory) and Resources (read from the Resources folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float delta, unscaledDelta;
        internal static bool inFixedStep;

        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float real)
        {
            unscaledDelta = real;
            delta = real * timeScale;
            time += delta;
            timeSinceLevelLoad += delta;
            frameCount++;
        }

        internal static void Reset()
        {
            delta = unscaledDelta = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            time = timeSinceLevelLoad = 0;
            frameCount = 0;
            inFixedStep = false;
        }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        static void Send(object message, string stack, LogType type) => Application.Raise(message?.ToString() ?? "Null", stack, type);
        public static void Log(object message) => Send(message, "", LogType.Log);
        public static void LogWarning(object message) => Send(message, "", LogType.Warning);
        public static void LogError(object message) => Send(message, "", LogType.Error);
        public static void LogException(Exception e) => Send(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>Set by the host: true runs the scripts as in the editor.</summary>
        public static bool isEditor;

        internal static void Raise(string message, string stack, LogType type)
        {
            logMessageReceived?.Invoke(message, stack, type);
            if (type == LogType.Exception || type == LogType.Error)
                Console.Error.WriteLine(type + ": " + message + (type == LogType.Exception ? "\n" + stack : ""));
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the program ends; Unity keeps
        /// PlayerPrefs on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>Where the Resources folder is; the game's build copies it beside the program.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue(type.Name + ":" + path, out Object hit) && hit)
                return hit;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            Object asset;
            // A GameObject resource is read here as a text file naming one component type per
            // line, skipping blank lines and lines starting with #, where Unity loads a prefab
            // built from the asset; other non-component types come back as fresh default objects.
            if (type == typeof(GameObject))
            {
                GameObject g = new GameObject(Path.GetFileName(path)) { isAsset = true };
                foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
                    g.AddComponent(FindType(line));
                asset = g;
            }
            else if (type == typeof(TextAsset))
                asset = new TextAsset(File.ReadAllText(file));
            else if (typeof(Component).IsAssignableFrom(type))
                return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
            else
                asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            cache[type.Name + ":" + path] = asset;
            return asset;
        }

        static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .First(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name));
    }
}
