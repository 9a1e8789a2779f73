// Stand-in for UnityEngine.Application, Debug, Screen, PlayerPrefs and GUIUtility (the Unity engine). The host
// sets the folders and the platform; PlayerPrefs are kept in a file under the persistent folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

        public static event LogCallback logMessageReceived;
        public static event LowMemoryCallback lowMemory;
        public static event Action<string> deepLinkActivated;
        public static event Action quitting;

        public static string persistentDataPath { get; internal set; }
        public static string streamingAssetsPath { get; internal set; }
        public static string dataPath { get; internal set; }
        /// <summary>
        /// Unlike Unity, which gives a cache folder of the app's own, this stub returns the system
        /// temp folder itself.
        /// </summary>
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string productName { get; internal set; } = "EyeYogaV2";
        public static string companyName { get; internal set; } = "";
        public static string identifier { get; internal set; } = "";
        public static string version { get; internal set; } = "1.0";
        /// <summary>
        /// A fixed value, unlike Unity, which gives the full version of the engine that is running.
        /// </summary>
        public static string unityVersion { get { return "2021.3"; } }
        /// <summary>
        /// Both are fixed here: isPlaying is always true and isEditor always false, whatever runs
        /// the code.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isFocused { get { return true; } }
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.ChineseSimplified;
        public static string absoluteURL { get { return ""; } }

        /// <summary>URLs the program asked the system to open.</summary>
        internal static readonly List<string> openedUrls = new List<string>();

        public static void Quit()
        {
            Quit(0);
        }

        /// <summary>
        /// The exit code is ignored and the process does not end here, unlike Unity's player, which
        /// exits; the host is only told through QuitRequested.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (quitting != null) quitting();
            Host.Broadcast("OnApplicationQuit");
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            // Nothing is opened, unlike Unity, which hands the URL to the system; here the URL is
            // only recorded and logged.
            Debug.Log("OpenURL " + url);
        }

        [Obsolete]
        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        [Obsolete]
        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        internal static void RaiseLowMemory()
        {
            if (lowMemory != null) lowMemory();
        }

        internal static void RaiseDeepLink(string url)
        {
            if (deepLinkActivated != null) deepLinkActivated(url);
        }

        internal static void ResetEvents()
        {
            logMessageReceived = null;
            lowMemory = null;
            deepLinkActivated = null;
            quitting = null;
            openedUrls.Clear();
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void Assert(bool condition)
        {
            if (!condition) Write(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) Write(LogType.Assert, message);
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Host.AddLog(type, text);
            // Listeners always get an empty stack trace, where Unity passes one with the message.
            Application.RaiseLog(text, "", type);
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(object message);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;

        public void Log(object message)
        {
            if (logEnabled) Debug.Log(message);
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static float dpi { get; internal set; } = 96f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }

        public static Resolution currentResolution
        {
            // The refresh rate is fixed at 60, and resolutions below offers only this one, unlike
            // Unity, which reports the display's own modes.
            get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
        }

        public static Resolution[] resolutions
        {
            get { return new[] { currentResolution }; }
        }

        /// <summary>
        /// Always the whole screen here; Unity gives a smaller area on devices with notches or
        /// cutouts.
        /// </summary>
        public static Rect safeArea
        {
            get { return new Rect(0, 0, width, height); }
        }

        public static void SetResolution(int w, int h, bool full)
        {
            // The new size takes effect at once, while Unity applies it when the current frame
            // ends.
            width = w;
            height = h;
            fullScreen = full;
        }

        public static void SetResolution(int w, int h, FullScreenMode mode)
        {
            width = w;
            height = h;
            fullScreenMode = mode;
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath ?? Path.GetTempPath(), "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    var stored = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath));
                    foreach (var pair in stored)
                    {
                        object v = pair.Value;
                        if (v is long) v = (int)(long)v;
                        else if (v is double) v = (float)(double)v;
                        values[pair.Key] = v;
                    }
                }
                return values;
            }
        }

        internal static void Forget()
        {
            values = null;
        }

        /// <summary>
        /// Every change is written to the file at once, where Unity writes to disk on Save or on
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }

    /// <summary>The system clipboard, kept in memory.</summary>
    public static class GUIUtility
    {
        public static string systemCopyBuffer = "";
    }
}
