// Stand-in for the game engine's application services: Application, Resources, PlayerPrefs, Debug, Screen,
// Cursor, QualitySettings and scene loading. Written from the scripts' calls; PlayerPrefs live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13, OSXEditor = 0, WindowsEditor = 7, LinuxEditor = 16 }
    public enum SystemLanguage { English = 10, Spanish = 34, Russian = 30, Chinese = 6, German = 15, Korean = 23, Unknown = 42 }

    public static partial class Application
    {
        static string dataPathValue, persistentPathValue;
        /// <summary>The Assets folder found from the working folder upwards, unless set.</summary>
        public static string dataPath
        {
            get
            {
                if (dataPathValue != null) return dataPathValue;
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
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isFocused { get; set; } = true;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>URLs asked to open, in order (nothing is opened).</summary>
        public static readonly List<string> openedURLs = new List<string>();
        /// <summary>True once the game asked to quit.</summary>
        public static bool quitRequested { get; private set; }
        public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void Quit(int code) => Quit();
        [Obsolete] public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        [Obsolete] public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        [Obsolete] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        [Obsolete] public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        internal static void ResetAll() { openedURLs.Clear(); quitRequested = false; isFocused = true; }
    }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static partial class Resources
    {
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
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
        public static T[] LoadAll<T>(string path) where T : Object => System.Array.Empty<T>();
        public static Object[] LoadAll(string path, Type type) => System.Array.Empty<Object>();
        public static void UnloadUnusedAssets() { }
        /// <summary>Every object of the type in the scene, inactive ones included, as an array of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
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
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
        public static void Save() { }
    }

    public static partial class Debug
    {
        public static bool quiet;
        public static void Log(object message) { if (!quiet) Console.WriteLine(message); }
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception e) => Log("Exception: " + e);
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
        public static void Break() { }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static partial class Screen
    {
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
        public static FullScreenMode fullScreenMode { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        [Obsolete] public static bool lockCursor { get; set; }
        public static bool showCursor { get; set; } = true;
        public static float dpi => 96;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        public static void SetResolution(int w, int h, bool full, int rate) => SetResolution(w, h, full);
        internal static void ResetAll() { width = 1920; height = 1080; fullScreen = true; lockCursor = false; Cursor.lockState = CursorLockMode.None; Cursor.visible = true; }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static partial class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
    }
    public enum CursorMode { Auto, ForceSoftware }

    public static partial class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
        public static void SetQualityLevel(int level) { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        internal Action onDone;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1 : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName; internal int index;
        public string name => sceneName ?? "";
        public int buildIndex => index;
        public bool isLoaded => true;
        public bool IsValid() => sceneName != null;
        public GameObject[] GetRootGameObjects() => EngineHost.AllObjects().Where(g => g.transform.parent == null).ToArray();
    }
    public enum LoadSceneMode { Single, Additive }

    public static partial class SceneManager
    {
        static Scene active = new Scene { sceneName = "", index = 0 };
        /// <summary>The build's scene order; a scene loaded by index takes its name from here.</summary>
        public static readonly List<string> buildScenes = new List<string>();
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => buildScenes.Count;
        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(int index) => LoadScene(index < buildScenes.Count ? buildScenes[index] : index.ToString());
        public static void LoadScene(string name, LoadSceneMode mode) => EngineHost.LoadScene(() => DoLoad(name, mode));
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(index < buildScenes.Count ? buildScenes[index] : index.ToString());
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            EngineHost.LoadScene(() => { DoLoad(name, mode); op.isDone = true; });
            return op;
        }
        static void DoLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) EngineHost.UnloadScene();
            int idx = buildScenes.IndexOf(name);
            active = new Scene { sceneName = name, index = idx < 0 ? 0 : idx };
            sceneLoaded?.Invoke(active, mode);
        }
        /// <summary>Sets the active scene without loading (the host's first scene).</summary>
        public static void SetActiveSceneName(string name) => active = new Scene { sceneName = name, index = Math.Max(0, buildScenes.IndexOf(name)) };
        internal static void ResetAll() { active = new Scene { sceneName = "", index = 0 }; sceneLoaded = null; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public partial class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
    public partial class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 v) { foreach (var l in listeners.ToList()) l(v); }
    }
}
