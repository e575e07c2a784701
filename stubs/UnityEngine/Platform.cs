// Stand-in for Unity's platform services: Time, Screen, Application, Debug, SystemInfo,
// PlayerPrefs (kept in a file), Input (keys the host presses), the immediate-mode GUI (buttons the
// host clicks by caption) and WWW / WWWForm (real HTTP; runs and tests only give it 127.0.0.1).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// These advance only by the host-set nextDeltaTime in each Engine.Frame, never by the wall
        /// clock as in Unity.
        /// </summary>
        public static float time, deltaTime;
        public static int frameCount;
        /// <summary>Set by the host: the length of each coming frame.</summary>
        public static float nextDeltaTime = 1f / 60f;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;

        /// <summary>
        /// Both answers are fixed, whatever the build.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
        /// <summary>
        /// The URL is only recorded and printed, and no browser is opened as it would be in Unity.
        /// </summary>
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Console.WriteLine("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Report(message, null, LogType.Log); }
        public static void LogWarning(object message) { Report(message, null, LogType.Warning); }
        public static void LogError(object message) { Report(message, null, LogType.Error); }
        public static void LogException(Exception exception) { Report(exception, exception.StackTrace, LogType.Exception); }

        internal static void Report(object message, string stackTrace, LogType type)
        {
            Console.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
            Application.LogCallback callback = Application.logCallback;
            if (callback != null) callback(message + "", stackTrace ?? "", type);
        }
    }

    /// <summary>
    /// Memory sizes, model and graphics name are fixed values rather than read from the hardware.
    /// </summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "dev-" + Environment.MachineName.ToLowerInvariant(); } }
        public static string deviceModel { get { return "Stand-in"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return 2048; } }
        public static string graphicsDeviceName { get { return "None"; } }
        public static int graphicsMemorySize { get { return 0; } }
    }

    /// <summary>Kept in the file named by PLAYERPREFS (else one in the temp folder), one "key\ttype\tvalue" a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "playerprefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(Path)) return values;
                foreach (string line in File.ReadAllLines(Path))
                {
                    string[] p = line.Split('\t');
                    if (p.Length < 3) continue;
                    string text = Uri.UnescapeDataString(p[2]);
                    values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(text) : p[1] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                }
                return values;
            }
        }

        /// <summary>
        /// Each set is written to the file at once, unlike Unity, which writes on Save or on
        /// quitting.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            File.WriteAllLines(Path, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Reload() { values = null; }
    }

    public enum KeyCode { LeftArrow, RightArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        internal static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedHeight, fixedWidth;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; fixedHeight = other.fixedHeight; fixedWidth = other.fixedWidth; normal.textColor = other.normal.textColor; }
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle(), textArea = new GUIStyle();
    }

    public static class GUI
    {
        /// <summary>One control drawn in the last frame.</summary>
        public struct Control
        {
            public string Kind, Caption;
            public Color Color;
            public override string ToString() { return string.Format("{0} [{1}] {2}", Kind, Caption, Color); }
        }

        internal static readonly List<Control> controls = new List<Control>();
        internal static (string caption, int nth)? clicked;

        public static GUISkin skin = new GUISkin();

        static void Add(string kind, string text, GUIStyle style) { controls.Add(new Control { Kind = kind, Caption = text, Color = style.normal.textColor }); }

        /// <summary>
        /// The rectangle and the style's layout are ignored, and nothing is drawn. The call returns
        /// true only for the caption and occurrence chosen by Host.ClickGUI.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Add("Button", text, style);
            return clicked.HasValue && clicked.Value.caption == text && controls.Count(c => c.Kind == "Button" && c.Caption == text) == clicked.Value.nth;
        }

        public static void Label(Rect position, string text, GUIStyle style) { Add("Label", text, style); }

        public static string TextArea(Rect position, string text, GUIStyle style) { Add("TextArea", text, style); return text; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
    }

    /// <summary>A real HTTP GET, or POST of the form, done in the background; a coroutine waits for it.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        readonly string url;
        byte[] bytes;
        public string error { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Fetch(form);
        }

        async Task Fetch(WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; bytes = new byte[0]; }
        }

        internal void Wait() { task.Wait(TimeSpan.FromSeconds(15)); }

        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>A PNG's own size, read from its header.</summary>
        public Texture2D texture
        {
            get
            {
                // Only the width and height are read from the header, and the pixels are never
                // decoded. Data that is not a PNG gives a plain 8 by 8 texture.
                bool png = bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                Func<int, int> at = i => bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3];
                return png ? new Texture2D(at(16), at(20)) { name = url } : new Texture2D(8, 8) { name = url };
            }
        }

        public void Dispose() { }
    }
}
