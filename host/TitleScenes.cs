// The engine's part of the start: the objects of the first scene, the intro video scene and the title scene
// ("StartScene", or "DemoScene" in demo mode), built on each sceneLoaded with the names and components the
// scripts look up (ResolutionManager, VideoController, main, LangController, MenuController, StartSceneSound,
// mixerController and the menu's option scripts). Art, sound and video assets are blank placeholders.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

namespace Host
{
    /// <summary>
    /// The font field is shared: Title sets it before any Text call uses it, so Text must only run
    /// within or after Title.
    /// </summary>
    public static class TitleScenes
    {
        /// <summary>The font asset of the menu's texts; the per-language holders are "Fonts&lt;LANG&gt;/" + this name.</summary>
        public const string MenuFont = "Menu SDF";
        /// <summary>Seconds the intro video lasts.</summary>
        public const float IntroLength = 5;
        static TMP_FontAsset font;

        /// <summary>Builds each scene's objects when the engine loads it.</summary>
        public static void Hook() => SceneManager.sceneLoaded += (s, m) => Build(s.name);

        /// <summary>The first scene: the object with ResolutionManager.</summary>
        public static GameObject Boot()
        {
            // The active scene is named before the object is created, so the object comes into
            // being under "Boot".
            SceneManager.SetActiveSceneName("Boot");
            return new GameObject("ResolutionManager", typeof(ResolutionManager));
        }

        /// <summary>
        /// Returns false, building nothing, for any scene other than Video, StartScene and
        /// DemoScene.
        /// </summary>
        public static bool Build(string scene)
        {
            if (scene == "Video") Video();
            else if (scene == "StartScene" || scene == "DemoScene") Title();
            else return false;
            return true;
        }

        static void Video()
        {
            var go = new GameObject("Video");
            var player = (VideoPlayer)go.AddComponent(typeof(VideoPlayer));
            // The clip carries only a name and IntroLength as its length.
            player.clip = new VideoClip { name = "intro", length = IntroLength };
            go.AddComponent(typeof(AudioSource));
            go.AddComponent(typeof(VideoController));
        }

        /// <summary>
        /// SetParent with false keeps local values, so a child starts at its parent's local origin.
        /// A null parent leaves the object at the root. Components are added in the order given.
        /// </summary>
        static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        /// <summary>A menu text; with an id "section_textId" it is a localised label (locationText).</summary>
        static GameObject Text(string name, Transform parent, string id, params Type[] components)
        {
            // Every text gets the shared font, size 10, and a BoxCollider, and the extra
            // components are added last. So a script added here finds the text, its locationText
            // and the collider already present.
            var go = Obj(name, parent);
            var tmp = (TextMeshPro)go.AddComponent(typeof(TextMeshPro));
            tmp.font = font;
            tmp.fontSize = 10;
            if (id != null)
            {
                var loc = (locationText)go.AddComponent(typeof(locationText));
                // The id is split at '_', and only its first two parts are used. For example,
                // "menu_continue" gives section "menu" and textId "continue".
                loc.section = id.Split('_')[0];
                loc.textId = id.Split('_')[1];
            }
            go.AddComponent(typeof(BoxCollider));
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        static GameObject Button(string name, Transform parent, Type script, string type, string id = null)
        {
            // With an id the button is a localised text; without one it is a sprite with a
            // collider. Either way the script must declare a public field named "type", or
            // GetField returns null and the SetValue call throws.
            var go = id != null ? Text(name, parent, id, script) : Obj(name, parent, typeof(SpriteRenderer), typeof(BoxCollider), script);
            script.GetField("type").SetValue(go.GetComponent(script), type);
            return go;
        }

        static GameObject CheckBox(string name, Transform parent, Type script)
        {
            var go = Obj(name, parent, typeof(SpriteRenderer), typeof(BoxCollider));
            // The tick is made as the first child, the layout Snapshot reads as a check box,
            // before the script is added.
            Obj("check", go.transform, typeof(SpriteRenderer));
            go.AddComponent(script);
            return go;
        }

        static void Arrows(string prefix, Transform parent, string what)
        {
            // The type is "prev" or "next" plus what. For example, Arrows("menuOption1", …,
            // "Resolution") makes menuOption1_prev with type "prevResolution".
            Button(prefix + "_prev", parent, typeof(menuImageOption), "prev" + what);
            Button(prefix + "_next", parent, typeof(menuImageOption), "next" + what);
        }

        static void Volume(string name, Transform parent, string type)
        {
            var bar = Obj(name, parent);
            // The arrow is the bar's first child, followed by ten sections.
            Obj("arrow", bar.transform, typeof(SpriteRenderer));
            for (int i = 0; i < 10; i++)
            {
                var s = Button("section" + i, bar.transform, typeof(menuSectionClick), type);
                // Sections sit 0.5 apart from x 0, so section9 is at x 4.5. All ten carry the same
                // type, "music" or "fx".
                s.transform.localPosition = new Vector3(i * 0.5f, 0, 0);
            }
        }

        static void Title()
        {
            // Each title load makes a new menu font. Each language gets a root object, such as
            // FontsRU, with a child named MenuFont whose FontInterface holds a font named, for
            // example, "Menu SDF RU".
            font = new TMP_FontAsset(MenuFont);
            foreach (var lang in new[] { "RU", "CH", "KO" })
            {
                var holder = Obj(MenuFont, Obj("Fonts" + lang, null).transform, typeof(FontInterface));
                ((FontInterface)holder.GetComponent(typeof(FontInterface))).font = new TMP_FontAsset(MenuFont + " " + lang);
            }
            Obj("LangManager", null, typeof(LangController));
            Obj("main", null, typeof(main));
            Obj("MainCamera", null, typeof(Camera), typeof(ownCamera));
            Obj("mouse", null, typeof(SpriteRenderer));
            // This looping player is handed to MenuController once the menu is complete.
            var video = Obj("videoMonitor", null, typeof(VideoPlayer), typeof(AudioSource));
            ((VideoPlayer)video.GetComponent(typeof(VideoPlayer))).isLooping = true;
            Obj("menuClickSound", null, typeof(AudioSource));
            Obj("menuClickSlide", null, typeof(AudioSource));
            var sounds = Obj("sounds", null);
            ((mixerController)sounds.AddComponent(typeof(mixerController))).mixer = new AudioMixer { name = "mixer" };
            var music = Obj("music", null, typeof(AudioSource));
            // music2 and music3 are children of music, so they are found under it rather than at
            // the root.
            Obj("music2", music.transform, typeof(AudioSource));
            Obj("music3", music.transform, typeof(AudioSource));
            ((StartSceneSound)music.AddComponent(typeof(StartSceneSound))).christmasMusic = new AudioClip { name = "christmasMusic" };

            var menu = Obj("menu", null, typeof(AudioSource)).transform;

            var mainMenu = Obj("menuMain", menu).transform;
            Button("menuMainOption1", mainMenu, typeof(menuTextOption), "continue", "menu_continue");
            Obj("menuMainOption1Circle", mainMenu, typeof(SpriteRenderer));
            Obj("menuMainOption1Line", mainMenu, typeof(SpriteRenderer));
            Button("menuMainOption2", mainMenu, typeof(menuTextOption), "load", "menu_load");
            Obj("menuMainOption2Circle", mainMenu, typeof(SpriteRenderer));
            Button("menuMainOptionNew", mainMenu, typeof(menuTextOption), "new", "menu_new");
            Button("menuMainOptionOptions", mainMenu, typeof(menuTextOption), "options", "menu_options");
            Button("menuMainOptionCredits", mainMenu, typeof(menuTextOption), "credits", "menu_credits");
            Button("menuMainOptionShortcuts", mainMenu, typeof(menuTextOption), "shortcuts", "menu_shortcuts");
            Button("menuMainOptionExit", mainMenu, typeof(menuTextOption), "exit", "menu_exit");
            Button("menuMainOptionSurvey", mainMenu, typeof(menuTextOption), "survey", "menu_survey");

            var options = Obj("menuOptions", menu).transform;
            Text("menuOption1", options, "menu_resolution");
            // Without an id, this text gets no locationText.
            Text("menuOption1_1", options, null);
            Arrows("menuOption1", options, "Resolution");
            Text("menuOption2", options, "menu_fullscreen");
            CheckBox("menuOption2_1", options, typeof(menuCheckBox));
            Text("menuOption3", options, "menu_vsync");
            CheckBox("menuOption3_1", options, typeof(menuCheckBox));
            Text("menuOption4", options, "menu_music");
            Volume("menuOption4_1", options, "music");
            Arrows("menuOption4", options, "Music");
            Text("menuOption5", options, "menu_effects");
            Volume("menuOption5_1", options, "fx");
            Arrows("menuOption5", options, "Fx");
            Text("menuOption6", options, "menu_language");
            // The language's name is itself a localised label.
            Text("menuOption6_1", options, "menu_languageName");
            Arrows("menuOption6", options, "Lang");
            Text("menuOption7", options, "menu_tutorial");
            CheckBox("menuOption7_1", options, typeof(menuCheckBoxTutorial));
            Button("menuOptionApply", options, typeof(menuTextOption), "apply", "menu_apply");
            Text("menuOptionVersion", options, null);
            Button("menuOptionsBack", options, typeof(menuImageOption), "back", "menu_back");

            var newGame = Obj("menuNew", menu).transform;
            Text("menuNewTitle", newGame, "menu_chooseProfile");
            // The four profile buttons are sprites with types "newGame1".."newGame4" and no text.
            for (int i = 1; i <= 4; i++) Button("menuNewOption" + i, newGame, typeof(menuImageOption), "newGame" + i);
            Text("menuNewOptionEasyMode", newGame, "menu_easyMode");
            CheckBox("menuNewOptionEasyMode_check", newGame, typeof(menuCheckBoxEasyMode));
            Text("menuNewOption_disclaimer", newGame, "menu_newDisclaimer");
            Button("menuNewBack", newGame, typeof(menuImageOption), "back", "menu_back");

            var load = Obj("menuLoad", menu).transform;
            for (int i = 1; i <= 4; i++) Obj("menuLoad_profile" + i, load, typeof(SpriteRenderer));
            // These four load-page texts have no id, so none is localised.
            foreach (var n in new[] { "menuLoad_day", "menuLoad_levelQ", "menuLoad_camerasQ", "menuLoad_moneyQ" }) Text(n, load, null);
            Text("menuLoad_easyMode", load, "menu_easyMode");
            Text("menuLoad_disclaimer", load, "menu_newDisclaimer");
            Button("menuLoad_prev", load, typeof(menuLoadOption), "prevDay");
            Button("menuLoad_next", load, typeof(menuLoadOption), "nextDay");
            Button("menuLoad_load", load, typeof(menuLoadOption), "load", "menu_load");
            Button("menuLoadBack", load, typeof(menuImageOption), "back", "menu_back");

            var credits = Obj("menuCredits", menu).transform;
            Text("menuCreditsTextHeader", credits, null);
            Text("menuCreditsText", credits, null);
            var prev = Button("menuCredits_prev", credits, typeof(menuCreditsArrow), "prev");
            var next = Button("menuCredits_next", credits, typeof(menuCreditsArrow), "next");
            ((menuCreditsArrow)prev.GetComponent(typeof(menuCreditsArrow))).theOther = (menuCreditsArrow)next.GetComponent(typeof(menuCreditsArrow));
            ((menuCreditsArrow)next.GetComponent(typeof(menuCreditsArrow))).theOther = (menuCreditsArrow)prev.GetComponent(typeof(menuCreditsArrow));
            Button("menuCreditsBack", credits, typeof(menuImageOption), "back", "menu_back");

            var shortcuts = Obj("menuShortcuts", menu).transform;
            Text("menuShortcutsText", shortcuts, "menu_shortcutsList");
            Button("menuShortcutsBack", shortcuts, typeof(menuImageOption), "back", "menu_back");

            var exit = Obj("menuExit", menu).transform;
            Text("menuExitText", exit, "menu_exitQuestion");
            ((MenuExit)Text("menuExitYes", exit, "menu_yes", typeof(MenuExit)).GetComponent(typeof(MenuExit))).action = "yes";
            ((MenuExit)Text("menuExitNo", exit, "menu_no", typeof(MenuExit)).GetComponent(typeof(MenuExit))).action = "no";

            // The loading camera and its tip are children of menu.
            var loading = Obj("MainCameraLoading", menu, typeof(Camera)).transform;
            var tip = Obj("tipBackground", loading, typeof(SpriteRenderer));
            var moveTip = (MoveTip)tip.AddComponent(typeof(MoveTip));
            // MoveTip's two texts are the TextMeshPro components of the tip's own children.
            moveTip.text1 = (TextMeshPro)Text("blackScreenTextMenu", tip.transform, "misc_generando").GetComponent(typeof(TextMeshPro));
            moveTip.text2 = (TextMeshPro)Text("blackScreenTipMenu", tip.transform, null).GetComponent(typeof(TextMeshPro));

            // The controller is added after the whole menu tree exists. Its video is assigned only
            // after AddComponent, so the field is unset at the moment the component is added.
            var controller = (MenuController)menu.gameObject.AddComponent(typeof(MenuController));
            controller.video = (VideoPlayer)video.GetComponent(typeof(VideoPlayer));
        }
    }
}
