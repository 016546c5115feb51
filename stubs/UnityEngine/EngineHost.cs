// Stand-in for the game engine's player loop, time and input. EngineHost is this stand-in's own API: the host
// program and the tests drive frames, the pointer and keys through it (see DESIGN.md "The engine stand-in").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(float at, Action action)> scheduled = new();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new();
        static GameObject pointed, lastPointed;
        static bool inFrame;
        internal static Action pendingSceneLoad;

        // ---- registry ----
        internal static void Register(GameObject go) => objects.Add(go);
        /// <summary>The scene's root objects, inactive ones included.</summary>
        public static GameObject[] Roots() => objects.Where(o => !o.destroyed && o.transform.parent == null).ToArray();
        internal static List<Object> FindAll(Type type, bool includeInactive = false)
        {
            var list = new List<Object>();
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components) if (Object.Alive(c) && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list;
        }
        internal static GameObject FindByPath(string path)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[0]) continue;
                if (rooted && go.transform.parent != null) continue;
                var t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        static readonly Dictionary<string, Type> typeCache = new();
        internal static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
                if (t != null) break;
            }
            return typeCache[name] = t;
        }

        // ---- messages ----
        static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0 && !x.IsGenericMethod);
            return methodCache[key] = m;
        }
        /// <summary>Calls a message by name; an IEnumerator result (a coroutine message) is started.</summary>
        static object Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, System.Array.Empty<object>()); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }
        static void Message(Behaviour b, string name)
        {
            if (b is not MonoBehaviour mb || FindMethod(mb.GetType(), name) == null) return;
            var r = Call(mb, name);
            if (r is IEnumerator e) StartCoroutine(mb, e);
        }

        // ---- lifecycle ----
        internal static void Added(Behaviour b)
        {
            behaviours.Add(b);
            if (b.gameObject.activeInHierarchy) Wake(b);
        }
        static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
            if (b.enabled && !b.enabledCalled && Object.Alive(b) && b.gameObject.activeInHierarchy) { b.enabledCalled = true; Message(b, "OnEnable"); }
        }
        static void Sleep(Behaviour b)
        {
            if (b.enabledCalled) { b.enabledCalled = false; Message(b, "OnDisable"); }
            StopCoroutines(b as MonoBehaviour);
        }
        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var t in Descendants(go.transform))
            {
                if (t.gameObject != go && !t.gameObject.activeSelf) continue;
                foreach (var c in t.gameObject.components.OfType<Behaviour>().ToList())
                    if (active && t.gameObject.activeInHierarchy) Wake(c); else if (!active) Sleep(c);
            }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b); else if (b.enabledCalled) { b.enabledCalled = false; Message(b, "OnDisable"); }
        }
        static IEnumerable<Transform> Descendants(Transform t)
        {
            yield return t;
            foreach (var c in t.children.ToList()) foreach (var d in Descendants(c)) yield return d;
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var t in Descendants(go.transform).Reverse().ToList())
                {
                    foreach (var c in t.gameObject.components.ToList()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                    if (pointed == t.gameObject) pointed = null;
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject?.components.Remove(c); }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.enabledCalled) { b.enabledCalled = false; Message(b, "OnDisable"); }
                if (b.awoken) Message(b, "OnDestroy");
                StopCoroutines(b as MonoBehaviour);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if (original is Component comp)
                return ((GameObject)Clone(comp.gameObject, pos, rot, parent)).GetComponent(comp.GetType());
            if (original is not GameObject src)
            {
                var copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var made = new List<(GameObject go, GameObject from)>();
            GameObject CloneTree(GameObject from, Transform newParent)
            {
                var go = new GameObject(from.name, false) { tag = from.tag, layer = from.layer };
                go.activeSelfFlag = from.activeSelfFlag;
                map[from] = go; map[from.transform] = go.transform;
                go.transform.localPosition = from.transform.localPosition;
                go.transform.localRotation = from.transform.localRotation;
                go.transform.localScale = from.transform.localScale;
                if (newParent != null) { newParent.children.Add(go.transform); SetParentField(go.transform, newParent); }
                foreach (var c in from.components.Skip(1))
                {
                    if (c.destroyed) continue;
                    var cc = (Component)c.CloneShallow();
                    cc.gameObject = go;
                    if (cc is Behaviour b) { b.awoken = b.started = b.enabledCalled = false; }
                    go.components.Add(cc);
                    map[c] = cc;
                }
                made.Add((go, from));
                foreach (var child in from.transform.children.ToList()) CloneTree(child.gameObject, go.transform);
                return go;
            }
            var root = CloneTree(src, null);
            root.name = src.name + "(Clone)";
            // references to objects inside the copied tree point at their copies, as in the engine
            foreach (var (go, _) in made)
                foreach (var c in go.components.Skip(1))
                    for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.GetValue(c) is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
            if (parent != null) root.transform.SetParent(parent, false);
            if (pos.HasValue) root.transform.position = pos.Value;
            if (rot.HasValue) root.transform.rotation = rot.Value;
            foreach (var (go, _) in made) objects.Add(go);
            foreach (var (go, _) in made)
                if (go.activeInHierarchy)
                    foreach (var b in go.components.OfType<Behaviour>().ToList()) { behaviours.Add(b); Wake(b); }
                else
                    foreach (var b in go.components.OfType<Behaviour>()) behaviours.Add(b);
            return root;
        }
        static readonly FieldInfo parentField = typeof(Transform).GetField("parentT", BindingFlags.Instance | BindingFlags.NonPublic);
        static void SetParentField(Transform t, Transform p) => parentField.SetValue(t, p);

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var c = new Coroutine { Owner = owner };
            c.Stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner is null) return;
            foreach (var c in coroutines.Where(c => c.Owner == (object)owner).ToList()) { c.Done = true; coroutines.Remove(c); }
        }
        static bool Ready(Coroutine c)
        {
            switch (c.Waiting)
            {
                case Coroutine other: return other.Done;
                case AsyncOperation op: return op.isDone;
                // Any other yielded value, such as a WaitForSeconds, resumes the coroutine in the
                // next frame, where Unity would wait out the time or the event.
                default: return true;
            }
        }
        static void Step(Coroutine c)
        {
            while (c.Stack.Count > 0)
            {
                var top = c.Stack.Peek();
                if (!top.MoveNext()) { c.Stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                c.Waiting = y;
                return;
            }
            c.Done = true;
            coroutines.Remove(c);
        }
        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.Done || !coroutines.Contains(c)) continue;
                if (!Object.Alive(c.Owner) || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; coroutines.Remove(c); continue; }
                if (Ready(c)) Step(c);
            }
        }
        internal static void Schedule(float delay, Action action) => scheduled.Add((Time.time + delay, action));

        // ---- the frame ----
        /// <summary>Runs one frame: time, pending Starts, Update, coroutines, LateUpdate, pointer messages.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                Input.BeginFrame();
                // No FixedUpdate is ever sent and no physics step runs; Unity calls FixedUpdate in
                // fixedDeltaTime steps before Update, while here fixedDeltaTime is only stored.
                foreach (var b in behaviours.ToList())
                    if (!b.started && b.isActiveAndEnabled && b.awoken) { b.started = true; Message(b, "Start"); }
                PointerMessages();
                foreach (var b in behaviours.ToList()) if (b.started && b.isActiveAndEnabled) Message(b, "Update");
                RunCoroutines();
                foreach (var s in scheduled.ToList()) if (s.at <= Time.time) { scheduled.Remove(s); s.action(); }
                foreach (var b in behaviours.ToList()) if (b.started && b.isActiveAndEnabled) Message(b, "LateUpdate");
            }
            finally { inFrame = false; }
            var load = pendingSceneLoad; pendingSceneLoad = null;
            load?.Invoke();
        }
        /// <summary>Runs frames until the given game time (seconds, scaled) has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.time + seconds;
            for (int guard = 0; Time.time < end && guard < 1_000_000; guard++) Frame(deltaTime);
        }

        static void PointerMessages()
        {
            // The target is only what Point named; mousePosition and colliders play no part,
            // whereas Unity finds the object under the mouse by raycast.
            var target = pointed != null && !pointed.destroyed && pointed.activeInHierarchy ? pointed : null;
            if (lastPointed != target)
            {
                if (lastPointed != null && !lastPointed.destroyed) Send(lastPointed, "OnMouseExit");
                if (target != null) Send(target, "OnMouseEnter");
                lastPointed = target;
            }
            if (target == null) return;
            if (Input.GetMouseButtonDown(0)) Send(target, "OnMouseDown");
            Send(target, "OnMouseOver");
            if (Input.GetMouseButton(0)) Send(target, "OnMouseDrag");
            // OnMouseUpAsButton follows every release here; Unity sends it only when the button is
            // released over the same object it was pressed on.
            if (Input.GetMouseButtonUp(0)) { Send(target, "OnMouseUp"); Send(target, "OnMouseUpAsButton"); }
        }
        static void Send(GameObject go, string message)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                if (c.isActiveAndEnabled && !c.destroyed) Message(c, message);
        }

        /// <summary>Names the object under the pointer; the next frames send it the pointer messages.</summary>
        public static void Point(GameObject target) => pointed = target;
        /// <summary>Points at the target, holds mouse button 0 for one frame and releases it the next.</summary>
        public static void Click(GameObject target, int button = 0)
        {
            Point(target);
            Input.Press(button);
            Frame();
            Input.Release(button);
            Frame();
        }
        /// <summary>
        /// Points at the target and presses button 0 with the mouse at from, moves the mouse to to in even steps over
        /// the given frames while the button is held, then releases it there the next frame.
        /// </summary>
        public static void Drag(GameObject target, Vector3 from, Vector3 to, int frames = 10)
        {
            Point(target);
            Input.mousePosition = from;
            Input.Press(0);
            Frame();
            for (int i = 1; i <= frames; i++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, i / (float)frames);
                Frame();
            }
            Input.Release(0);
            Frame();
        }
        /// <summary>Presses a key for one frame and releases it the next.</summary>
        public static void Key(KeyCode key)
        {
            Input.PressKey(key);
            Frame();
            Input.ReleaseKey(key);
            Frame();
        }

        /// <summary>Destroys every object and clears time, input, PlayerPrefs and the stand-in's statics.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); scheduled.Clear();
            pointed = lastPointed = null; pendingSceneLoad = null;
            Time.ResetAll(); Input.ResetAll(); PlayerPrefs.DeleteAll(); Application.ResetAll();
            SceneManagement.SceneManager.ResetAll();
            Screen.ResetAll();
        }

        // ---- scenes ----
        internal static void UnloadScene()
        {
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
        }
        internal static void LoadScene(Action load)
        {
            // A load asked for during a frame runs after that frame's LateUpdate, and one asked
            // for between frames runs at once, so LoadSceneAsync can return an operation that is
            // already done. Unity never finishes a load within the call.
            if (inFrame) pendingSceneLoad = load; else load();
        }
    }

    public static partial class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            // Time advances only by the step the host passes; Unity's maximumDeltaTime cap is not
            // applied.
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            time += deltaTime; unscaledTime += dt; frameCount++;
        }
        internal static void ResetAll() { timeScale = 1; deltaTime = unscaledDeltaTime = time = unscaledTime = 0; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public static partial class Input
    {
        static readonly HashSet<int> buttons = new(), buttonsDown = new(), buttonsUp = new();
        static readonly HashSet<KeyCode> keys = new(), keysDown = new();
        static readonly HashSet<int> pressQ = new(), releaseQ = new();
        static readonly HashSet<KeyCode> keyPressQ = new(), keyReleaseQ = new();
        public static Vector3 mousePosition { get; set; }
        public static float scrollWheel { get; set; }
        internal static void Press(int b) => pressQ.Add(b);
        internal static void Release(int b) => releaseQ.Add(b);
        internal static void PressKey(KeyCode k) => keyPressQ.Add(k);
        internal static void ReleaseKey(KeyCode k) => keyReleaseQ.Add(k);
        internal static void BeginFrame()
        {
            buttonsDown.Clear(); buttonsUp.Clear(); keysDown.Clear();
            foreach (var b in pressQ) if (buttons.Add(b)) buttonsDown.Add(b);
            foreach (var b in releaseQ) if (buttons.Remove(b)) buttonsUp.Add(b);
            foreach (var k in keyPressQ) if (keys.Add(k)) keysDown.Add(k);
            foreach (var k in keyReleaseQ) keys.Remove(k);
            pressQ.Clear(); releaseQ.Clear(); keyPressQ.Clear(); keyReleaseQ.Clear();
        }
        internal static void ResetAll()
        {
            buttons.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); keys.Clear(); keysDown.Clear();
            pressQ.Clear(); releaseQ.Clear(); keyPressQ.Clear(); keyReleaseQ.Clear();
            mousePosition = Vector3.zero; scrollWheel = 0;
        }
        public static bool GetMouseButton(int b) => buttons.Contains(b);
        public static bool GetMouseButtonDown(int b) => buttonsDown.Contains(b);
        public static bool GetMouseButtonUp(int b) => buttonsUp.Contains(b);
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        public static bool GetKeyDown(string name) => GetKeyDown(ToKey(name));
        /// <summary>
        /// Every axis but the scroll wheel reads 0, where Unity would give Horizontal, Vertical and
        /// the mouse axes. scrollWheel also keeps its value across frames until it is set again,
        /// while Unity's resets each frame.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scrollWheel : 0;
        /// <summary>The engine's key names ("a", "3", "f5", "space", "return", "escape", "[+]") as key codes.</summary>
        public static KeyCode ToKey(string name)
        {
            name = name.ToLowerInvariant();
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name == "[+]") return KeyCode.KeypadPlus;
            if (name == "enter") return KeyCode.Return;
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode))) if (k.ToString().ToLowerInvariant() == name) return k;
            // Names of keys missing from the short KeyCode list below, such as "c" or "f1", throw
            // here although Unity knows them.
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    public enum KeyCode
    {
        Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha2 = 50, Alpha3, Alpha4,
        A = 97, B, D = 100, E, J = 106, K, M = 109, N, Q = 113, S = 115, T, U, Y = 121, Z,
        KeypadPlus = 270,
        F4 = 285, F5, F10 = 291
    }
}
