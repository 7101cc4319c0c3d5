// Stand-in for the Unity engine's services: Time, Input, Screen, Debug, Resources, Application,
// PlayerPrefs (kept in a file), AsyncOperation, WWW (read from files) and TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { English = 10, Korean = 23, Unknown = 42 }
    public enum RuntimePlatform { Android, IPhonePlayer }
    public enum KeyCode { Escape }
    public enum TouchPhase { Began }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        static float s_Delta;
        internal static bool s_InFixed;
        internal static void Advance(float dt)
        {
            realtimeSinceStartup += dt;
            s_Delta = dt * timeScale; time += s_Delta;
        }
        internal static void Reset() { time = 0; s_Delta = 0; realtimeSinceStartup = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> s_Touches = new List<Touch>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static bool s_MouseDown;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch GetTouch(int i) { return s_Touches[i]; }
        /// <summary>
        /// Only the left button (0) is ever down here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

        /// <summary>A touch and a mouse press at the screen point, for the next frame (the host's tap).</summary>
        public static void Tap(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            s_MouseDown = true;
            s_Touches.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
        }
        /// <summary>A key press for the next frame (the host's key command).</summary>
        public static void PressKey(KeyCode key) { s_Keys.Add(key); }
        internal static void Clear() { s_Touches.Clear(); s_Keys.Clear(); s_MouseDown = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, unlike Unity, which reports the real screen's size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the host prints it.</summary>
        public static TextWriter Out = Console.Out;
        public static void Log(object message) { Out.WriteLine(message); }
        public static void LogWarning(object message) { Out.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Out.WriteLine("Error: " + message); }
        /// <summary>
        /// Does nothing, while Unity pauses the editor here.
        /// </summary>
        public static void Break() { }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        /// <summary>The folder that holds the game's Resources (text files).</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Makes a prefab loadable under the path (the host's prefabs).</summary>
        public static void RegisterPrefab(string path, GameObject prefab) { s_Prefabs[path] = prefab; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        /// <summary>
        /// The type is ignored, so a registered prefab comes back whatever type is asked for. Unity
        /// returns only an asset of that type.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (s_Prefabs.TryGetValue(path, out GameObject p)) return p;
            string file = Path.Combine(Root, path + ".txt");
            if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            // Textures/ and Sound/ paths give a placeholder even when no such asset exists, where
            // Unity returns null.
            if (path.StartsWith("Textures/")) return new Texture2D(1, 1) { name = path };
            if (path.StartsWith("Sound/")) return new AudioClip { name = path };
            return null;
        }
        /// <summary>
        /// Does nothing, while Unity frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        internal static string s_LoadedLevel = "";
        static string s_DataPath;
        /// <summary>Set when the game calls Quit; the host stops.</summary>
        public static bool QuitRequested;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get { return s_LoadedLevel; } }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    s_DataPath = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
                    Directory.CreateDirectory(s_DataPath);
                }
                return s_DataPath;
            }
        }
        public static SystemLanguage systemLanguage
        {
            get
            {
                string l = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                // Taken from GAME_LANGUAGE, parsed case-insensitively, and English when unset or
                // unparseable. Unity reports the device's language.
                return !string.IsNullOrEmpty(l) && Enum.TryParse(l, true, out SystemLanguage v) ? v : SystemLanguage.English;
            }
        }
        internal static void Reset() { s_DataPath = null; QuitRequested = false; s_LoadedLevel = ""; }

        public static void LoadLevel(string name) { Engine.s_PendingLevel = name; Engine.s_PendingAdditive = false; }
        public static void LoadLevelAdditive(string name) { Engine.s_PendingLevel = name; Engine.s_PendingAdditive = true; }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            AsyncOperation op = new AsyncOperation();
            Engine.s_PendingOps.Add(op);
            return op;
        }
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }
        /// <summary>
        /// Only prints the address, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Texture2D.BlankPng);
            Debug.Log("Screenshot: " + path);
        }
    }

    public static class PlayerPrefs
    {
        // the game stores ints only: a "key<TAB>value" line each
        static Dictionary<string, int> s_Values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        internal static void Reset() { s_Values = null; }

        static Dictionary<string, int> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.LastIndexOf('\t');
                        if (tab > 0) s_Values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1), CultureInfo.InvariantCulture);
                    }
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int v) ? v : defaultValue;
        }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in Values) lines.Add(kv.Key + "\t" + kv.Value.ToString(CultureInfo.InvariantCulture));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class WWW : IDisposable
    {
        /// <summary>
        /// The scheme and query are dropped, and the rest is read at once as a file under
        /// GAME_WWW_ROOT. Unity downloads the address asynchronously over the network.
        /// </summary>
        public WWW(string url)
        {
            string root = Environment.GetEnvironmentVariable("GAME_WWW_ROOT");
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            string rel = scheme < 0 ? url : url.Substring(scheme + 3);
            string file = string.IsNullOrEmpty(root) ? null : Path.Combine(root, rel.Split('?')[0]);
            if (file != null && File.Exists(file)) { text = File.ReadAllText(file); }
            else { text = ""; error = "Could not resolve host: " + url; }
        }
        public bool isDone { get { return true; } }
        public string text { get; private set; }
        public string error { get; private set; }
        public void Dispose() { }
    }
}
