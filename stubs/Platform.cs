/*
 * Stand-in for Unity's platform services: Time (fixed 1/30 s step), Screen (fixed size), Input
 * (mouse/touch and keys handed in by the host for the next frame), Debug (standard output),
 * PlayerPrefs (a key=value file under Application.persistentDataPath), Resources (src/Resources
 * as copied beside the game assembly), Application (scene loading through the host, OpenURL
 * printed), WWW (file:// read here, other URLs fetched for real) and the Android bridge (calls
 * printed, never run).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale = 1;
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
        internal static void Reset() { time = 0; deltaTime = Host.FrameTime; }
        /// <summary>
        /// deltaTime is the host's fixed frame time scaled by timeScale, not the measured time
        /// between frames as in Unity.
        /// </summary>
        internal static void Advance() { deltaTime = Host.FrameTime * timeScale; time += deltaTime; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size and dpi are fixed values here, whereas Unity reports the actual screen.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 96; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static Vector3 mousePosition { get; private set; }
        static bool held, down, up;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// Only button 0 is ever reported, and GetKeyDown sees only keys the host passed in; Unity
        /// also reports the other mouse buttons and the real keyboard.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>Host side: the mouse for the next frame ("down", "move" or "up" at x, y).</summary>
        public static void SetMouse(string action, float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            if (action == "down") { down = true; held = true; }
            if (action == "up") { up = true; held = false; }
        }
        /// <summary>Host side: a key pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }
        internal static void EndFrame() { down = up = false; keys.Clear(); }
        internal static void Reset() { EndFrame(); held = false; mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
            }
        }
        /// <summary>'%', '=' and line breaks are written as %XX, so each key and value reads back as written.</summary>
        static string Escape(string s) { return s.Replace("%", "%25").Replace("=", "%3D").Replace("\r", "%0D").Replace("\n", "%0A"); }
        public static void Save() { File.WriteAllLines(FilePath, values.Select(kv => Escape(kv.Key) + "=" + Escape(kv.Value))); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { int i; return values.TryGetValue(key, out string v) && int.TryParse(v, out i) ? i : 0; }
        public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        /// <summary>Every key with its value, as the host's "prefs" command lists them.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All() { return values; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>A picture asked for as a Sprite comes as a sprite of the whole texture, as for a sprite texture.</summary>
        static Object LoadFile(string file, Type asked)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object o = null;
            // Only .png, .xml and .txt files load, and any other file gives null; Unity's
            // Resources.Load handles many more asset types.
            if (ext == ".png") o = Texture2D.FromPng(File.ReadAllBytes(file));
            else if (ext == ".xml" || ext == ".txt") o = new TextAsset { text = File.ReadAllText(file) };
            if (o != null) o.name = Path.GetFileNameWithoutExtension(file);
            if (o is Texture2D t && asked == typeof(Sprite)) o = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            return o;
        }

        public static Object Load(string path, Type asked = null)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : LoadFile(file, asked);
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation(index);
            Host.loads.Add(op);
            return op;
        }
        /// <summary>
        /// The name is parsed as a scene index, so a non-numeric scene name throws FormatException,
        /// unlike Unity, which loads a scene by name.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(int.Parse(name)); }
        /// <summary>
        /// The URL is only printed and nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly int scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        internal AsyncOperation(int scene) { this.scene = scene; }
        internal void Step()
        {
            if (progress < 0.9f) progress = 0.9f;
            else { progress = 1; isDone = true; }
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>
        /// The request runs to completion inside the constructor, so isDone is already true when it
        /// returns; Unity's WWW loads asynchronously.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    string path = "/" + url.Substring("file://".Length).TrimStart('/');
                    bytes = File.ReadAllBytes(path);
                }
                else
                {
                    HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult();
                    bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception ex)
            {
                error = ex.GetBaseException().Message;
            }
            isDone = true;
        }
        public void LoadImageIntoTexture(Texture2D tex) { if (bytes != null) tex.LoadPng(bytes); }
        public void Dispose() { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void Call(string methodName, params object[] args)
        {
            // The call is only printed and no Java method runs, unlike Unity, which calls through
            // JNI.
            Console.WriteLine("AndroidJavaObject.Call: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            // No static field is read; a new object is named after the field instead.
            return (T)new AndroidJavaObject(className + "." + fieldName);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
