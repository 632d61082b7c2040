// Stand-in for the Unity engine: Application (paths and platform, set by the host or a test), Debug
// (the log, written to a sink the host chooses), PlayerPrefs (saved to a file in
// persistentDataPath), Screen and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        public static string dataPath = Directory.GetCurrentDirectory();
        public static string streamingAssetsPath = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        /// <summary>
        /// A settable field that defaults to Android, where Unity has a read-only property.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the standard error stream unless the host or a test sets it.</summary>
        public static Action<LogType, string> Sink = (type, text) => Console.Error.WriteLine("[" + type + "] " + text);

        public static void Log(object message)
        {
            Sink(LogType.Log, message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Sink(LogType.Warning, message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Sink(LogType.Error, message == null ? "Null" : message.ToString());
        }

        public static void LogException(Exception exception)
        {
            Sink(LogType.Exception, exception.ToString());
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> sValues;
        static string sLoadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (sValues == null || sLoadedFrom != FilePath)
                {
                    sLoadedFrom = FilePath;
                    sValues = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                }
                return sValues;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Written to disk on every call; Unity keeps values in memory until PlayerPrefs.Save
            // or quit.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public struct LayerMask
    {
        static readonly string[] sLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>The built-in layers; -1 for a name that is not one.</summary>
        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(sLayers, layerName);
        }
    }
}
