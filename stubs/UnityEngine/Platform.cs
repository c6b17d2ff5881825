// Stand-in for the Unity engine (UnityEngine): Application, Screen, Input, PlayerPrefs (a real store in a file),
// Resources (text assets from the output's Resources/ folder, blank placeholders for art, host-registered prefabs),
// WWW (a local folder stands in for the web), the Android JNI calls (recorded) and IMGUI (recorded).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        /// <summary>
        /// Both values are fixed: the platform is always Android and the editor is never reported.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string version { get; internal set; } = "1.0";
        public static readonly List<string> OpenedURLs = new List<string>();
        public static readonly List<string> Screenshots = new List<string>();
        public static void OpenURL(string url) { OpenedURLs.Add(url); }
        /// <summary>
        /// The capture is only recorded: no file is written and superSize is ignored.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize) { Screenshots.Add(filename); }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Return = 13, Escape = 27, RightArrow = 275, LeftArrow = 276 }

    public static class Input
    {
        internal static Touch[] touchList = new Touch[0];
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void EndFrame()
        {
            down.Clear();
        }
        internal static void Reset() { EndFrame(); held.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Reload()
        {
            values = System.IO.File.Exists(File)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, JsonElement>();
        }
        /// <summary>
        /// Every set writes the file at once; Unity writes on Save or on quitting.
        /// </summary>
        static void Set(string key, object value) { World.MainThreadOnly("PlayerPrefs"); values[key] = JsonSerializer.SerializeToElement(value); Save(); }
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values)); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            World.MainThreadOnly("PlayerPrefs");
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            World.MainThreadOnly("PlayerPrefs");
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static TextAsset Text(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab) && type.IsInstanceOfType(prefab)) return prefab;
            if (type == typeof(Object) || type == typeof(TextAsset)) return Text(path);
            if (type == typeof(GameObject)) return null;
            // Art: a blank placeholder named after the path.
            var art = (Object)Activator.CreateInstance(type, true);
            art.name = Path.GetFileName(path);
            return art;
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object[] LoadAll(string path, Type type)
        {
            // Unity returns every matching asset under the folder; this gives at most one.
            Object one = Load(path, type);
            return one == null ? new Object[0] : new[] { one };
        }
        /// <summary>
        /// The request is complete as soon as it is made, with its asset already loaded.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// This unloads nothing.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    // The web: "<web root>/<host>/<path>" from a local folder that StandIn.Host names; no network.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        internal static string root;
        public WWW(string url)
        {
            this.url = url;
            var uri = new Uri(url);
            string file = root == null ? null : Path.Combine(root, uri.Host, uri.AbsolutePath.TrimStart('/'));
            if (file != null && System.IO.File.Exists(file)) bytes = System.IO.File.ReadAllBytes(file);
            else error = "Cannot resolve destination host";
        }
        public string url { get; }
        public string error { get; }
        public byte[] bytes { get; }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public void LoadImageIntoTexture(Texture2D tex) { if (bytes != null) tex.LoadImage(bytes); }
        /// <summary>
        /// The download is complete as soon as the object is built.
        /// </summary>
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
    }

    public delegate void AndroidJavaRunnable();

    // A device stand-in: the Java calls are recorded in Calls; a runnable handed over is run.
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Calls.Add("new " + className + Args(args)); }
        internal readonly string className;
        static string Args(object[] args) { return "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a?.ToString())) + ")"; }
        public void Call(string methodName, params object[] args)
        {
            Calls.Add(className + "." + methodName + Args(args));
            foreach (var r in args.OfType<AndroidJavaRunnable>()) r();
        }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Make<T>(className + "." + methodName); }
        public T GetStatic<T>(string fieldName) { Calls.Add(className + "." + fieldName); return Make<T>(className + "." + fieldName); }
        public T CallStatic<T>(string methodName, params object[] args) { Call(methodName, args); return Make<T>(className + "." + methodName); }
        internal static T Make<T>(string what)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(what);
            if (typeof(T) == typeof(string)) return (T)(object)what;
            // Any other return type gives its default (0, false or null), where a device would
            // give the Java result.
            return default(T);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class GUIStyle { public static GUIStyle none { get { return new GUIStyle(); } } }

    public static class GUI
    {
        public static readonly List<string> Drawn = new List<string>();
        // The scroll position is kept between 0 and the content's size less the view's, as in Unity.
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            scrollPosition = new Vector2(Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width)), Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height)));
            Drawn.Add("ScrollView " + scrollPosition);
            return scrollPosition;
        }
        public static void EndScrollView() { }
        public static void Box(Rect position, string text) { Drawn.Add("Box " + text); }
    }
}
