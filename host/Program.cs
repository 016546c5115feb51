// The start: does the engine's part and no more. It sets the data folder, builds the first scene (the object
// with ResolutionManager), runs frames, builds each scene's objects when it loads (TitleScenes), prints what the
// title menu shows, then clicks the objects named as arguments, in order, printing what changed after each
// click and the scene it ends in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            // Each start folder is walked upward, first the working directory, then the
            // executable's folder, then this source file's folder. The first ancestor whose Assets
            // folder contains Resources wins. Run from host/bin/Debug, this reaches the repository
            // root and yields root/Assets. If no start has such a folder, First throws and nothing
            // loads.
            Application.dataPath = new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, Here() }
                .SelectMany(start => Up(new DirectoryInfo(start))).Select(d => Path.Combine(d.FullName, "Assets"))
                .First(a => Directory.Exists(Path.Combine(a, "Resources")));
            UnityEngine.Debug.quiet = true;
            SceneManager.sceneLoaded += (s, m) => Console.WriteLine("-- scene " + s.name);
            // Handlers run in the order they were added, so each load prints its scene name before
            // this one builds the scene. Build returns false for every scene except Video and the
            // two title scenes, and those are reported instead of built.
            SceneManager.sceneLoaded += (s, m) => { if (!TitleScenes.Build(s.name)) Console.WriteLine("   (the engine's scene " + s.name + " is not built by the host)"); };
            // TitleScenes.Hook is not also called here, because it would subscribe Build a second
            // time and every scene would be built twice.
            TitleScenes.Boot();
            // The wait is capped at 3600 frames. If the title scene never becomes active, the loop
            // just ends and the rest runs on whatever scene is current.
            for (int i = 0; i < 60 * 60 && !IsTitle(); i++) EngineHost.Frame();
            EngineHost.Run(0.5f);
            var before = Snapshot();
            foreach (var kv in before.Where(kv => kv.Value.text != null)) Console.WriteLine("  " + Name(kv.Key) + ": " + kv.Value.text);
            Console.WriteLine("  clickable: " + string.Join(" ", Clickable()));
            foreach (var name in args)
            {
                var go = GameObject.Find(name);
                Console.WriteLine("> click " + name);
                // A missing object is reported and the run moves on, leaving the previous snapshot
                // as the baseline.
                if (go == null) { Console.WriteLine("  no active object named " + name); continue; }
                // The scene is recorded before the click so a scene switch can be detected
                // afterwards.
                var scene = SceneManager.GetActiveScene().name;
                EngineHost.Click(go);
                EngineHost.Point(null);
                EngineHost.Run(0.5f);
                var after = Snapshot();
                // After a scene switch every object is new, so no diff is printed, but the new
                // snapshot still becomes the baseline for the next click.
                if (scene == SceneManager.GetActiveScene().name) PrintChanges(before, after);
                before = after;
                // The check comes after printing, so the quitting click's changes still appear.
                if (Application.quitRequested) { Console.WriteLine("  Application.Quit"); break; }
            }
            if (!Application.quitRequested)
            {
                var scene = SceneManager.GetActiveScene().name;
                // The eight extra seconds give later changes, such as timed ones, a chance to show
                // in the final diff.
                EngineHost.Run(8);
                if (scene == SceneManager.GetActiveScene().name) PrintChanges(before, Snapshot());
            }
            Console.WriteLine("ends in scene " + SceneManager.GetActiveScene().name);
            return 0;
        }

        /// <summary>
        /// CallerFilePath is filled in when compiling with this source file's path, so this yields
        /// the host folder on the building machine.
        /// </summary>
        static string Here([System.Runtime.CompilerServices.CallerFilePath] string file = "") => Path.GetDirectoryName(file);
        /// <summary>
        /// Yields the folder itself first, then every parent up to the root.
        /// </summary>
        static IEnumerable<DirectoryInfo> Up(DirectoryInfo d) { for (; d != null; d = d.Parent) yield return d; }

        static bool IsTitle() => SceneManager.GetActiveScene().name is "StartScene" or "DemoScene";

        /// <summary>
        /// With no '/', LastIndexOf returns -1 and the whole string comes back. For example,
        /// "menu/menuMain/menuMainOption1" gives "menuMainOption1".
        /// </summary>
        static string Name(string path) => path.Substring(path.LastIndexOf('/') + 1);

        /// <summary>Every active object: its text (TMP or TextMesh, with its font when not the menu's), check box state or position.</summary>
        static Dictionary<string, (string text, Vector3 pos)> Snapshot()
        {
            // Keys are slash paths starting at the root's name. Siblings with the same name share
            // one key, and the later one overwrites.
            var all = new Dictionary<string, (string, Vector3)>();
            void Walk(Transform t, string path)
            {
                // Returning here also skips every descendant of an inactive object.
                if (!t.gameObject.activeSelf) return;
                string text = null;
                var tmp = (TMP_Text)t.GetComponent(typeof(TMP_Text));
                var mesh = (TextMesh)t.GetComponent(typeof(TextMesh));
                // Trailing newlines are trimmed before the rest become " | ", so "New\nGame\n"
                // reads "New | Game". The font suffix appears only when a font is set and it is
                // not the menu font.
                if (tmp != null) text = tmp.text.TrimEnd('\n').Replace("\n", " | ") + (tmp.font && tmp.font.name != TitleScenes.MenuFont ? "  [font " + tmp.font.name + "]" : "");
                else if (mesh != null) text = mesh.text.TrimEnd('\n').Replace("\n", " | ");
                // The tick's visibility overrides any text, and the tick itself is never walked as
                // an entry.
                bool box = t.childCount > 0 && t.GetChild(0).name == "check";   // a check box: its first child is the tick
                if (box) text = t.GetChild(0).gameObject.activeSelf ? "[x]" : "[ ]";
                // The position is stored for every entry, but PrintChanges only looks at it for
                // entries with no text.
                all[path] = (text, t.localPosition);
                foreach (Transform c in t) if (!box || c.name != "check") Walk(c, path + "/" + c.name);
            }
            foreach (var root in EngineHost.Roots()) Walk(root.transform, root.name);
            return all;
        }

        static void PrintChanges(Dictionary<string, (string text, Vector3 pos)> a, Dictionary<string, (string text, Vector3 pos)> b)
        {
            // A root path has parent "". That is never a key, so roots always count as parentless.
            string Parent(string p) => p.Contains('/') ? p.Substring(0, p.LastIndexOf('/')) : "";
            foreach (var kv in b)
                if (!a.TryGetValue(kv.Key, out var old))
                {
                    // A "+" line appears only for the topmost new object, one whose parent is not
                    // in the new snapshot or was already in the old one. When menuOptions appears,
                    // only "+ menu/menuOptions" is printed, followed by the texts of its
                    // descendants.
                    if (!b.ContainsKey(Parent(kv.Key)) || a.ContainsKey(Parent(kv.Key))) Console.WriteLine("  + " + kv.Key);
                    if (kv.Value.text != null) Console.WriteLine("    " + Name(kv.Key) + ": " + kv.Value.text);
                }
                else if (old.text != kv.Value.text) Console.WriteLine("  ~ " + Name(kv.Key) + ": " + kv.Value.text);
                else if (old.text == null && old.pos != kv.Value.pos) Console.WriteLine("  ~ " + kv.Key + " moved to x " + kv.Value.pos.x);
            // Removals follow the same topmost-only rule as additions.
            foreach (var k in a.Keys.Where(k => !b.ContainsKey(k) && (!a.ContainsKey(Parent(k)) || b.ContainsKey(Parent(k)))))
                Console.WriteLine("  - " + k);
        }

        /// <summary>Names of the active objects a click acts on (a script with OnMouseOver).</summary>
        static IEnumerable<string> Clickable()
        {
            // GetMethod without flags finds public methods only.
            var paths = Snapshot().Keys.Where(p => GameObject.Find(p) is GameObject go &&
                go.GetComponents(typeof(MonoBehaviour)).Any(c => c.GetType().GetMethod("OnMouseOver") != null)).ToList();
            // Names repeated across the tree are printed with their parent. The ten
            // "section0".."section9" of each volume bar, for example, come out as
            // "menuOption4_1/section0".
            return paths.Select(p => paths.Count(q => Name(q) == Name(p)) == 1 ? Name(p) : p.Substring(p.LastIndexOf('/', p.LastIndexOf('/') - 1) + 1));
        }
    }
}
