// Stand-in for the game engine's services used in src/: Application (paths and system language
// from the host), PlayerPrefs (kept in a file in the persistent data folder), Debug (an in-memory
// log the host prints), Screen, SystemInfo, Handheld, and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23,
        Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30,
        SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37,
        Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = "persistent";
        public static string dataPath { get { return Resources.DataFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(Resources.DataFolder, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        /// <summary>
        /// Unity reads the language and platform from the device. Here they are defaults that the
        /// host can set.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Chinese;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// These are fixed values. Unity reports whether the player runs in the editor and whether
        /// it is playing.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        // The host prints the address (no browser here) and learns of the quit request.
        public static event Action<string> UrlOpened;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            UrlOpened?.Invoke(url);
        }

        /// <summary>
        /// Unity closes the player. This stub only raises the quit flag once and saves the
        /// preferences, so execution continues after the call.
        /// </summary>
        public static void Quit()
        {
            if (EngineRuntime.QuitRequested) return;
            EngineRuntime.QuitRequested = true;
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Store
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, string>();
                loadedFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each change is written to the file at once. Unity writes preferences only on Save or on
        /// quit.
        /// </summary>
        static void Set(string key, string value) { Store[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Store.TryGetValue(key, out string v) && v.StartsWith("i:") ? int.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Store.TryGetValue(key, out string v) && v.StartsWith("f:") ? float.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Store.TryGetValue(key, out string v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        }
        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteKey(string key) { Store.Remove(key); Save(); }
        public static void DeleteAll() { Store.Clear(); Save(); }

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            var sb = new StringBuilder();
            foreach (var p in values) sb.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public struct Entry
        {
            public LogType type;
            public string message;
            public int frame;
            public override string ToString() { return "[" + frame + "] " + (type == LogType.Log ? "" : type + ": ") + message; }
        }

        static readonly List<Entry> log = new List<Entry>();
        public static IReadOnlyList<Entry> Entries { get { return log; } }
        public static event Action<Entry> Logged;
        public static bool isDebugBuild { get { return true; } }

        static void Add(LogType type, object message)
        {
            var e = new Entry { type = type, message = message == null ? "Null" : message.ToString(), frame = Time.frameCount };
            log.Add(e);
            // Past 20000 entries the oldest 5000 are dropped, so Entries holds only the recent
            // part of the log.
            if (log.Count > 20000) log.RemoveRange(0, 5000);
            Logged?.Invoke(e);
        }

        public static void Log(object message) { Add(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored here. Unity uses it to point at that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Add(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Add(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Add(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Add(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Add(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Add(LogType.Error, message); }
        public static void LogError(object message, Object context) { Add(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Add(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Add(LogType.Exception, exception.ToString()); }
        public static void LogException(Exception exception, Object context) { Add(LogType.Exception, exception.ToString()); }
        /// <summary>
        /// The Draw calls and Break do nothing here. Unity draws these lines in the Scene view and
        /// pauses the editor on Break.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Break() { }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// This is a fixed dpi. Unity reports the dpi of the device's screen.
        /// </summary>
        public static float dpi { get { return 320f; } }
        public static bool fullScreen { get; set; } = true;
    }

    public static class SystemInfo
    {
        // Set by the host: the phone this game runs on has a gyroscope unless the host says not.
        public static bool supportsGyroscope { get; set; } = true;
        /// <summary>
        /// These are fixed strings. Unity reports the identifier and model of the actual device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "host-device"; } }
        public static string deviceModel { get { return "host"; } }
    }

    public static class Handheld
    {
        public static int VibrationCount { get; private set; }
        /// <summary>
        /// Nothing vibrates here. The call is only counted so the host can read it.
        /// </summary>
        public static void Vibrate() { VibrationCount++; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8f; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
