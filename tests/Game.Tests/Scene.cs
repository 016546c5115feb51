// The tests' shared set-up: a clean engine stand-in and game statics for each test, the objects a job's code
// looks up (built by name or "a/b" path), and the game's data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Game.Tests
{
    public static class Scene
    {
        public static readonly string Root = FindRoot();
        static readonly List<(FieldInfo field, object value)> pristine = Snapshot();

        static string FindRoot([CallerFilePath] string here = "")
        {
            for (var d = new DirectoryInfo(Path.GetDirectoryName(here)); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
            throw new InvalidOperationException("repo root not found");
        }

        // The game's static fields as they are before any test runs, restored by Reset.
        static List<(FieldInfo, object)> Snapshot()
        {
            var list = new List<(FieldInfo, object)>();
            foreach (var t in typeof(main).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<")) list.Add((f, Copy(f.GetValue(null))));
            }
            return list;
        }

        static object Copy(object v) => v switch
        {
            Hashtable h => new Hashtable(h),
            UnityScript.Lang.Array a => new UnityScript.Lang.Array(a.Cast<object>().ToArray()),
            ArrayList l => new ArrayList(l),
            System.Array arr => arr.Clone(),
            _ => v,
        };

        /// <summary>A clean engine stand-in and game statics, the repo's Assets as dataPath and a fresh save folder.</summary>
        public static void Reset()
        {
            EngineHost.Reset();
            foreach (var (f, v) in pristine) f.SetValue(null, Copy(v));
            Application.dataPath = Path.Combine(Root, "Assets");
            var save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = save;
            UnityEngine.Debug.quiet = true;
        }

        /// <summary>The object at a name or "a/b/c" path, made (active) where missing, with the components asked.</summary>
        public static GameObject Obj(string path, params Type[] components)
        {
            var parts = path.Split('/');
            Transform cur = EngineHost.Roots().FirstOrDefault(t => t.name == parts[0])?.transform;
            if (cur == null) cur = new GameObject(parts[0]).transform;
            foreach (var p in parts.Skip(1))
                cur = cur.Find(p) ?? Child(cur, p);
            foreach (var c in components)
                if (!cur.gameObject.GetComponent(c)) cur.gameObject.AddComponent(c);
            return cur.gameObject;
        }

        static Transform Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        /// <summary>The component of that type on the object at the path, made where missing.</summary>
        public static T Add<T>(string path) where T : Component => (T)Obj(path, typeof(T)).GetComponent(typeof(T));

        /// <summary>A data file of Assets/Resources, parsed as the game parses it.</summary>
        public static Hashtable Data(string file) => JSONUtils.ParseJSON(File.ReadAllText(Path.Combine(Root, "Assets", "Resources", file)));

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineHost.Frame();
        }

        /// <summary>The text a TextMeshPro (or TextMesh) at the path shows.</summary>
        public static string Text(string path)
        {
            var go = main.getObject(path) ?? GameObject.Find(path);
            var tmp = go.GetComponent<TMPro.TMP_Text>();
            return tmp != null ? tmp.text : go.GetComponent<TextMesh>().text;
        }
    }
}
