// Stand-in for the game engine's application services: Application, Resources, PlayerPrefs, Debug, Screen,
// Cursor, QualitySettings and scene loading. Written from the scripts' calls; PlayerPrefs live in memory.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, LinuxPlayer = 13 }

    public static partial class Application
    {
        static string dataPathValue, persistentPathValue;
        /// <summary>The Assets folder found from the working folder upwards, unless set.</summary>
        public static string dataPath
        {
            get
            {
                if (dataPathValue != null) return dataPathValue;
                // Unity derives dataPath from where the game runs and it cannot be set; this stub
                // searches upwards from the working folder for Assets/Resources, keeps the first
                // match, and otherwise uses Assets under the working folder.
                for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return dataPathValue = Path.Combine(d.FullName, "Assets");
                return dataPathValue = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
            }
            set => dataPathValue = value;
        }
        public static string persistentDataPath
        {
            get
            {
                if (persistentPathValue == null)
                {
                    persistentPathValue = Path.Combine(Path.GetTempPath(), "game-persistent");
                    Directory.CreateDirectory(persistentPathValue);
                }
                return persistentPathValue;
            }
            set { persistentPathValue = value; if (value != null) Directory.CreateDirectory(value); }
        }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isFocused { get; set; } = true;
        /// <summary>URLs asked to open, in order (nothing is opened).</summary>
        public static readonly List<string> openedURLs = new List<string>();
        /// <summary>True once the game asked to quit.</summary>
        public static bool quitRequested { get; private set; }
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        [Obsolete] public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        [Obsolete] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        internal static void ResetAll() { openedURLs.Clear(); quitRequested = false; isFocused = true; }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public static partial class Resources
    {
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };
        public static Object Load(string path) => Load(path, typeof(Object));
        /// <summary>Text assets come from Assets/Resources/&lt;path&gt;; art, sound, fonts and materials are blank
        /// placeholders named after the path. Null when there is no such text file.</summary>
        public static Object Load(string path, Type type)
        {
            string root = Path.Combine(Application.dataPath, "Resources");
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (var ext in textExtensions)
                {
                    var f = Path.Combine(root, path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            var name = Path.GetFileName(path);
            if (type == typeof(Object)) return Placeholder(path, name);
            if (type == typeof(GameObject)) return new GameObject(name, true);
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Component).IsAssignableFrom(type))
            {
                var o = (Object)Activator.CreateInstance(type);
                o.name = name;
                return o;
            }
            return null;
        }
        // With no type asked, the path's folder tells what kind of asset the scripts expect.
        static Object Placeholder(string path, string name)
        {
            var p = path.ToLowerInvariant();
            if (p.StartsWith("sonidos") || p.Contains("sound") || p.Contains("music") || p.Contains("voice")) return new AudioClip { name = name };
            return new Texture2D(4, 4) { name = name };
        }
        /// <summary>Every object of the type in the scene, inactive ones included, as an array of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            // Unity's FindObjectsOfTypeAll also returns loaded assets and hidden objects; this
            // stub returns only the scene objects it registered, leaving out destroyed ones.
            var found = EngineHost.FindAll(type, true);
            var arr = System.Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
    }

    public static partial class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static partial class Debug
    {
        public static bool quiet;
        public static void Log(object message) { if (!quiet) Console.WriteLine(message); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static partial class Screen
    {
        /// <summary>
        /// Unity lists the display's real modes; this stub always offers these three, whatever the
        /// screen.
        /// </summary>
        static readonly Resolution[] all =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static Resolution[] resolutions => (Resolution[])all.Clone();
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        [Obsolete] public static bool lockCursor { get; set; }
        /// <summary>
        /// Unity applies a resolution change when the frame ends; here width and height change at
        /// once, and the overload with a refresh rate drops the rate.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        public static void SetResolution(int w, int h, bool full, int rate) => SetResolution(w, h, full);
        internal static void ResetAll() { width = 1920; height = 1080; fullScreen = true; lockCursor = false; Cursor.lockState = CursorLockMode.None; Cursor.visible = true; }
    }

    public enum CursorLockMode { None, Locked }
    public static partial class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static partial class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1 : 0.9f;
        /// <summary>
        /// allowSceneActivation is ignored here and the load still runs, whereas Unity holds a load
        /// with it false at 0.9 progress, with isDone false, until it is set true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;
        public string name => sceneName ?? "";
    }
    public enum LoadSceneMode { Single }

    public static partial class SceneManager
    {
        static Scene active = new Scene { sceneName = "" };
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(string name, LoadSceneMode mode) => EngineHost.LoadScene(() => DoLoad(name, mode));
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            EngineHost.LoadScene(() => { DoLoad(name, mode); op.isDone = true; });
            return op;
        }
        /// <summary>
        /// Unlike Unity, loading creates no objects of the named scene: it only removes the current
        /// root objects, renames the active scene and raises sceneLoaded.
        /// </summary>
        static void DoLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) EngineHost.UnloadScene();
            active = new Scene { sceneName = name };
            sceneLoaded?.Invoke(active, mode);
        }
        /// <summary>Sets the active scene without loading (the host's first scene).</summary>
        public static void SetActiveSceneName(string name) => active = new Scene { sceneName = name };
        internal static void ResetAll() { active = new Scene { sceneName = "" }; sceneLoaded = null; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
}
