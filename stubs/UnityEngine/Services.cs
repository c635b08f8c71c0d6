// Stand-in for the Unity engine's services: Time, Input, PlayerPrefs, Resources, assets, Application, Screen, Debug, device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
        internal static void Reset() { time = deltaTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        internal static HashSet<string> buttons = new HashSet<string>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static bool mousePresent = true;
        /// <summary>
        /// A button name that was never set up gives false here, whereas Unity throws an
        /// ArgumentException for it.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        internal static void EndFrame() { buttons.Clear(); keys.Clear(); }
        internal static void Reset() { EndFrame(); touches.Clear(); mousePosition = Vector3.zero; mousePresent = true; }
    }

    /// <summary>Kept in memory; read from and written on Save to PlayerPrefs.txt in the folder the program runs from.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath { get { return Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string v = Uri.UnescapeDataString(p[2]);
                        prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? (object)int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return prefs;
            }
        }

        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return Prefs.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Prefs.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
                Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Reset()
        {
            prefs = null;
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        /// <summary>
        /// The rect always covers the whole texture from 0, 0, whereas a Unity sprite's rect is its
        /// own region, which may be part of a larger texture.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }
    }

    public class AudioClip : Object { }

    /// <summary>Loads &lt;dataPath&gt;/Resources/&lt;path&gt;.&lt;any extension&gt;; a missing file gives null.</summary>
    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.Name;
            Object asset;
            if (cache.TryGetValue(key, out asset)) return asset;
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileName(path);
            bool image = ext == ".png" || ext == ".jpg", sound = ext == ".mp3" || ext == ".wav" || ext == ".ogg";
            if (systemTypeInstance == typeof(Sprite) && image)
                asset = new Sprite { name = name, texture = (Texture2D)Load(path, typeof(Texture2D)) };
            else if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) && image)
            {
                byte[] png = File.ReadAllBytes(file);
                int w = 0, h = 0;
                // Only a PNG header gives a size here, so a .jpg texture loads as 0 by 0, whereas
                // Unity reports the decoded image's real width and height.
                if (png.Length >= 24 && png[1] == 'P')
                {
                    w = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
                    h = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
                }
                asset = new Texture2D { name = name, width = w, height = h };
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip)) && sound)
                asset = new AudioClip { name = name };
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && !image && !sound)
                asset = new TextAsset { name = name, text = File.ReadAllText(file) };
            if (asset != null) cache[key] = asset;
            return asset;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Arabic, Chinese, Czech, Dutch, English, French, German, Italian, Japanese, Korean, Polish, Portuguese,
        Russian, Spanish, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    /// <summary>Values marked "host" are set by the host program.</summary>
    public static class Application
    {
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string identifier = "com.example.hiddenobjects";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;
        /// <summary>
        /// The URL is only printed to the console, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen = true;
        public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720, refreshRate = 60 } };
        /// <summary>
        /// The resolution reported here just mirrors width and height at 60 Hz. Unity reports the
        /// display's current mode, which in windowed mode can differ from the window size.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset() { width = 1280; height = 720; fullScreen = true; }
    }

    public static class Debug
    {
        public static bool isDebugBuild;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception, Object context = null) { Console.WriteLine("Exception: " + exception); }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    /// <summary>The device's activity indicator: nothing to show here.</summary>
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    /// <summary>Answers just the Java calls the game makes, from the host's dpi and installed packages.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        /// <summary>
        /// The constructor arguments are ignored and no Java object is created, unlike Unity, which
        /// passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Get<T>(string fieldName) { object v; return fields.TryGetValue(fieldName, out v) ? (T)v : default(T); }

        public T GetStatic<T>(string fieldName)
        {
            return fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject("android.app.Activity") : default(T);
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getWindowManager": return (T)(object)new AndroidJavaObject("android.view.WindowManager");
                case "getDefaultDisplay": return (T)(object)new AndroidJavaObject("android.view.Display");
                case "getPackageManager": return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
                case "getMetrics":
                    var metrics = (AndroidJavaObject)args[0];
                    metrics.fields["xdpi"] = Host.Dpi;
                    metrics.fields["ydpi"] = Host.Dpi;
                    return default(T);
                case "getLaunchIntentForPackage":
                    return Host.InstalledPackages.Contains((string)args[0]) ? (T)(object)new AndroidJavaObject("android.content.Intent") : default(T);
            }
            throw new Exception("AndroidJavaObject stand-in: no answer for " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
