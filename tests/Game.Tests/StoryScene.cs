// The objects the story scripts (storyController, the camera script players, captions and keywords) and the
// notebook (diaryController and its tabs, pages, circles and selectors) look up, named after their getObject /
// transform.Find calls, with the real components; main stays disabled (its Start builds the whole game) and
// the clock is set here as main.updateClock keeps it. The notebook page of a story is built from the story's
// keywords and diaryConfig, as the scene holds one prebuilt page per case.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Builds the object tree that the story scripts and the notebook look up, then adds stories
    /// through main's own private addStory. Build resets the engine and statics, loads the game's
    /// JSON config, sets the clock and lays out the core objects, browser, camera feeds, notebook
    /// and word pool in that order. Each piece goes through Scene.Obj, so a path asked twice
    /// returns the same object and only missing components are added. Most controllers, main among
    /// them, are added disabled through Off, and a few have Start called by hand where later code
    /// needs their set-up. Main and Diary hold what Build made; AddStory and Select expect Build to
    /// have run first.
    /// </summary>
    public static class StoryScene
    {
        /// <summary>
        /// The disabled main on MainCamera, also stored in main.@object; AddStory invokes addStory
        /// on it.
        /// </summary>
        public static main Main;
        /// <summary>
        /// The notebook controller on diaryObject, set at the end of Notebook once the story page
        /// exists.
        /// </summary>
        public static diaryController Diary;

        /// <summary>
        /// Finds or makes the object at the name or "a/b" path and adds any of the given components
        /// it lacks.
        /// </summary>
        static GameObject O(string path, params Type[] c) => Scene.Obj(path, c);
        /// <summary>
        /// Finds or adds the behaviour and then disables it; a caller that needs its set-up calls
        /// Start itself, as Build does for blackScreenInterface, mouseController and
        /// MissionController.
        /// </summary>
        static T Off<T>(string path) where T : Behaviour
        {
            var b = Scene.Add<T>(path);
            b.enabled = false;
            return b;
        }
        // Found once while active (main.getObject keeps it), then hidden, as the scene's hidden objects are.
        static void Hidden(string path)
        {
            var go = O(path);
            main.getObject(path);
            go.SetActive(false);
        }

        /// <summary>The game at 09:00 of day 0, with the camera feeds, captions, keyword pool and notebook.</summary>
        public static main Build()
        {
            Scene.Reset();
            // Loaded before any component below is created or started, parsed the way the game
            // parses it.
            main.genericConfig = Scene.Data("genericConfig.json");
            // Day 0 at 09:00 gives time = 0 * dayConstant + 9 * hourConstant + 0 * minConstant.
            At(0, 9, 0);
            Scene.Add<myTime>("timeKeeper");
            // O on the same path finds this MainCamera object, so the Camera is added beside main
            // rather than on a second object.
            Main = Off<main>("MainCamera");
            O("MainCamera", typeof(Camera));
            main.@object = Main;
            // WindowManager shares MainCamera and stays disabled; Browser calls its Start once the
            // desktop bar objects exist.
            main.winManager = Off<WindowManager>("MainCamera");
            Main.lang = Off<LangController>("LangManager");
            // A fresh events manager and empty story tables, so no story or event from an earlier
            // build remains.
            Main.events = new EventsManager();
            main.storiesControllers = new Hashtable();
            Main.externalData = Scene.Data("externalFiles.json");
            data.newStories = new Hashtable();
            O("blackScreen/animation", typeof(SpriteRenderer));
            O("blackScreen/blackScreenText", typeof(TextMeshPro));
            O("blackScreen", typeof(SpriteRenderer)).transform.position = new Vector3(20000, 0, 0);
            Main.blackScreenInterfaceComponent = Off<blackScreenInterface>("blackScreen");
            // Called by hand because Off left the component disabled; the blackScreen children it
            // may look up are made just above.
            Main.blackScreenInterfaceComponent.Start();
            Main.worksControllerComponent = Off<WorksController>("Works");
            O("mouse", typeof(SpriteRenderer));
            // The mouse object gets its SpriteRenderer first, then its disabled controller is
            // started by hand.
            Off<mouseController>("mouse").Start();
            Scene.Add<TextMesh>("clock").text = "10:00";
            foreach (var s in new[] { "ledBrillaSound", "cuadernoEscribirSound", "abrirCuadernoSound", "cerrarCuadernoSound", "soundTemplate" })
                O(s, typeof(AudioSource));
            O("soundContainer");
            O("menu").transform.position = new Vector3(20000, 0, 0);
            O("tutorialController").transform.position = new Vector3(20000, 0, 0);
            Off<TutorialController>("tutorialController");
            Off<safetyNetController>("safetyNet");
            Off<TiredEffectManager>("parpados");
            Off<ChatController>("Chat");
            Off<PhoneController>("Phone");
            Off<newspapperColliderController>("newspapperClick");
            Off<MonitorCamerasController>("MonitorCameras");
            // The only controller in this group whose Start is run; the others are left disabled
            // and unstarted.
            Off<MissionController>("MissionController").Start();
            Off<nightCameraBtn>("MonitorRightMenuNight");
            foreach (var s in new[] { "blockTutorial", "blockTutorialSearchLeft", "blockTutorialSearchRight", "blockTutorialSearchBottom",
                "blockTutorialSearchTop", "blockTutorialSearchClick", "tutorialSearchMouse", "blockTutorialSearchLine", "Game" })
                O(s);
            // Both are looked up while active and then hidden, through Hidden.
            Hidden("emailReply");
            Hidden("firstdayContainer");
            // The rest is built in this order; Notebook adds diaryController only after the story
            // page is in place, and WordPool sets Main.addWord.
            Browser();
            Feeds();
            Notebook();
            WordPool();
            return Main;
        }

        /// <summary>The clock as main.updateClock keeps it.</summary>
        public static void At(int day, int hour, int min)
        {
            main.day = day; main.hour = hour; main.minutes = min;
            // For example day 1, hour 2, minute 30 gives dayConstant + 2 * hourConstant + 30 *
            // minConstant.
            main.time = day * main.dayConstant + hour * main.hourConstant + min * main.minConstant;
        }

        /// <summary>
        /// The browser window's sections, the desktop bar and the browser's desktop icon;
        /// desktopbarController.Start and winManager.Start run only after the objects around them
        /// exist.
        /// </summary>
        static void Browser()
        {
            foreach (var s in new[] { "buyPopUpDirs", "Metayou", "PhoneGuide", "SearchResults", "SearchScreen", "News", "Web", "Wiki", "Shop", "Maps", "searchButtonTermNoResults" })
                O("Browser/" + s);
            // The search button with the renderer, collider and interface that handle a click on
            // it.
            O("Browser/SearchScreen/searchButtonSearch", typeof(SpriteRenderer), typeof(BoxCollider), typeof(searchButtonInterface));
            O("Browser/SearchScreen/searchButtonTermText", typeof(TextMeshPro));
            foreach (var s in new[] { "phoneGuideName", "phoneGuidePhone", "phoneGuideAddress" })
                O("Browser/PhoneGuide/" + s, typeof(TextMeshPro), typeof(TextContainer), typeof(TextController));
            O("Browser/dirBar", typeof(TextMeshPro));
            O("Browser/openApp");
            // Typed "Browser", the same type the desktop button gets below.
            Scene.Add<BrowserController>("Browser").type = "Browser";
            O("clickSound", typeof(AudioSource));
            O("desktopBar/desktopBarIconList");
            O("desktopBar/desktopInfo");
            O("MonitorMask", typeof(SpriteMask));
            Off<desktopbarController>("desktopBar").Start();
            main.winManager.Start();
            // installAppInterface stays enabled with appInstalled set, and the disabled
            // desktopButton on the same object is typed "Browser".
            Scene.Add<installAppInterface>("desktopBrowser").appInstalled = true;
            Off<desktopButton>("desktopBrowser").type = "Browser";
        }

        /// <summary>The story template (one camera with a walker and a lamp that yields its keyword), the
        /// selected-feed view and its caption texts.</summary>
        static void Feeds()
        {
            O("storiesContainer");
            // The story template StoryStreet has one camera, camA; its storyCameraInterface is
            // pointed at that Camera component.
            var cam = O("StoryStreet/camA", typeof(Camera));
            Scene.Add<storyCameraInterface>("StoryStreet/camA").cameraObject = cam.GetComponent<Camera>();
            Scene.Add<storyController>("StoryStreet");
            O("StoryStreet/camA/man", typeof(SpriteRenderer), typeof(Animator));
            // A controller whose clips are named "idle", "walk" and "walkFast", so code that finds
            // a clip by name gets one.
            Scene.Add<Animator>("StoryStreet/camA/man").runtimeAnimatorController = new RuntimeAnimatorController
            {
                animationClips = new[] { "idle", "walk", "walkFast" }.Select(n => new AnimationClip { name = n }).ToArray()
            };
            O("StoryStreet/camA/lamp", typeof(SpriteRenderer), typeof(BoxCollider2D));
            // Ties the lamp to the keyword id "lamp".
            Scene.Add<StoryItemInterface>("StoryStreet/camA/lamp").wordId = "lamp";
            // Placed at (64, -34) inside the camera.
            O("StoryStreet/camA/lamp").transform.localPosition = new Vector3(64, -34, 0);
            O("StoryStreet").transform.position = new Vector3(0, -50000, 0);
            O("tplCameraItemShader", typeof(SpriteRenderer), typeof(OnMouseOutline));
            O("walkingCurve", typeof(WalkingCurve));

            O("camsSelectedCam", typeof(MeshRenderer), typeof(BoxCollider), typeof(selectedCameraInterface));
            O("camsSelectedCamClose");
            O("camsSelectedTopLeft");
            foreach (var t in new[] { "textCamera", "textCameraShadow" })
                O("camsSelectedCam/" + t, typeof(TextMeshPro), typeof(TextContainer), typeof(TextController));
            foreach (var t in new[] { "textCameraTopLeft", "textCameraBottomRight", "maxTopText" })
                O("camsSelectedCam/" + t);
            // The three caption anchors sit 1000 units left, 1000 right and 1000 up of
            // camsSelectedCam.
            O("camsSelectedCam/textCameraTopLeft").transform.localPosition = new Vector3(-1000, 0, 0);
            O("camsSelectedCam/textCameraBottomRight").transform.localPosition = new Vector3(1000, 0, 0);
            O("camsSelectedCam/maxTopText").transform.localPosition = new Vector3(0, 1000, 0);
            O("textCameraItem", typeof(TextMeshPro));   // the enlarged feed's hover label
            O("toRemove");
        }

        /// <summary>The notebook: the diary icon, pages, tabs, small tabs, index, blocks and templates.</summary>
        static void Notebook()
        {
            O("diary", typeof(SpriteRenderer), typeof(BoxCollider), typeof(diaryCollider), typeof(changeNotifyInterface));
            O("closeAll", typeof(BoxCollider), typeof(closeAll));
            O("diaryObject/diaryStory");
            O("diaryObject/DiaryTabs/tplDiaryTabsTabIndex", typeof(SpriteRenderer), typeof(BoxCollider));
            // The index tab is typed "index"; the numbered tab template under templates has no
            // type set here.
            Scene.Add<diaryTabBtn>("diaryObject/DiaryTabs/tplDiaryTabsTabIndex").type = "index";
            O("diaryObject/diarySmallTabs/smallTabsBack");
            O("diaryObject/DiaryIndex");
            // Two index entries, each with a snapshot sprite and a favourite button.
            for (int i = 1; i <= 2; i++)
            {
                O("diaryObject/DiaryIndex/indexItem" + i, typeof(SpriteRenderer), typeof(BoxCollider), typeof(DiaryInterfaceIndexItem));
                O("diaryObject/DiaryIndex/indexItem" + i + "/snapshot", typeof(SpriteRenderer));
                O("diaryObject/DiaryIndex/indexItem" + i + "/favorite", typeof(BoxCollider), typeof(DiaryInterfaceAddFavorite));
            }
            foreach (var s in new[] { "blockDiary", "blockOnOpen", "mainWordSelectorBlock", "DiaryContent", "DiaryContacts" })
                O("diaryObject/" + s);
            O("templates/tplDiaryTabsTab", typeof(SpriteRenderer), typeof(BoxCollider), typeof(diaryTabBtn));
            O("templates/tplDiaryTabsTab/tabNumber", typeof(TextMesh));
            O("templates/tpldiarySmallTab", typeof(SpriteRenderer), typeof(smallTabInterface));
            O("templates").transform.position = new Vector3(0, -30000, 0);
            O("diaryObject/DiaryMenu", typeof(DiaryMenuInterface));
            foreach (var t in new[] { "searchResults", "phone", "chat", "email" })
                O("diaryObject/DiaryMenu/option" + t, typeof(BoxCollider), typeof(DiaryMenuOptionInterface)).GetComponent<DiaryMenuOptionInterface>().type = t;
            // Only story1's page is built, before diaryController is added, so the page objects
            // exist when the controller is made.
            Page("story1");
            Diary = Scene.Add<diaryController>("diaryObject");
        }

        /// <summary>The notebook page of a story: a word per keyword, a circle per zone and, for a zone with a
        /// selector, its question and one option per selectable word.</summary>
        static void Page(string storyId)
        {
            var story = Scene.Data(storyId + ".json");
            var page = "diaryObject/diaryStory/diary" + storyId;
            // The story's diaryConfig.zones, each zone a Hashtable.
            var zones = ((story["diaryConfig"] as Hashtable)["zones"] as UnityScript.Lang.Array).Cast<Hashtable>().ToList();
            // The word of every mainWord entry of every zone; zones without mainWord are skipped.
            // The query is lazy and runs again on each Contains below.
            var mains = zones.Where(z => z["mainWord"] != null).SelectMany(z => ((UnityScript.Lang.Array)z["mainWord"]).Cast<Hashtable>()).Select(w => (string)w["word"]);
            foreach (string id in (story["keywords"] as Hashtable).Keys)
            {
                // A keyword id containing "_" gets no word object on the page.
                if (id.Contains("_")) continue;
                Scene.Obj(page + "/diaryWord" + id, typeof(TextMeshProUGUI), typeof(BoxCollider), typeof(dontCloseDiary));
                var kw = Scene.Add<keywordInterface>(page + "/diaryWord" + id);
                kw.id = id;
                // True only when the id is listed as some zone's main word.
                kw.isMain = mains.Contains(id);
            }
            foreach (var zone in zones)
            {
                var circle = (string)zone["circle"];
                // For a circle named "c", this makes "c/cposition" under the page, then gives "c"
                // its SpriteRenderer.
                O(page + "/" + circle + "/" + circle + "position");
                O(page + "/" + circle, typeof(SpriteRenderer));
                // A zone without a wordSelector gets only its circle, with no selector, options or
                // shown word.
                if (zone["wordSelector"] == null) continue;
                O(page + "/" + circle + "Selector", typeof(selectorPositioner));
                // Each selectable word w gets an option named "diaryWordpalabra" + w whose
                // keywordInterfaceDiary id is w.
                foreach (string w in (UnityScript.Lang.Array)zone["selectableWords"])
                {
                    O(page + "/" + circle + "Selector/diaryWordpalabra" + w, typeof(TextMeshProUGUI), typeof(BoxCollider));
                    Scene.Add<keywordInterfaceDiary>(page + "/" + circle + "Selector/diaryWordpalabra" + w).id = w;
                }
                O(page + "/" + circle + "Selector/" + circle + "SelectorWord", typeof(TextMeshProUGUI), typeof(BoxCollider), typeof(keywordInterfaceDiaryShow));
                // Looked up once, while still active, by the shorter path that starts at the page
                // name, as Hidden does for other objects.
                main.getObject("diary" + storyId + "/" + circle + "Selector/" + circle + "SelectorWord");
            }
        }

        /// <summary>The pool of flying words (addWordTlpPool), five text layers each, and their style template.</summary>
        static void WordPool()
        {
            var pool = Scene.Add<AddWordController>("addWordTlpPool");
            // Three pool words, each with five text layers named layer0 to layer4.
            pool.words = new addWord[3];
            for (int i = 0; i < 3; i++)
            {
                pool.words[i] = Scene.Add<addWord>("addWordTlpPool/word" + i);
                for (int l = 0; l < 5; l++) O("addWordTlpPool/word" + i + "/layer" + l, typeof(TextMeshPro), typeof(TextContainer));
            }
            Main.addWord = pool;
            O("tplitemTextContainer", typeof(TextMeshPro));
        }

        /// <summary>Adds a story the way a new game does (main.addStory), after the scene's first frame.</summary>
        public static storyController AddStory(string id)
        {
            // The story order holds just this one story before it is added.
            StoriesSort.setStories(new UnityScript.Lang.Array(new object[] { id }));
            // Only the first AddStory after Build runs this frame; once frameCount is above zero
            // later calls skip it.
            if (Time.frameCount == 0) EngineHost.Frame();
            // addStory is private, so it is found by reflection with the single string parameter;
            // an exception it throws arrives wrapped in TargetInvocationException.
            typeof(main).GetMethod("addStory", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null)
                .Invoke(Main, new object[] { id });
            // The controller main now holds for that id.
            return Main.getStory(id);
        }

        /// <summary>The story's feed is the selected one (what selectedCameraInterface.show sets).</summary>
        public static GameObject Select(storyController sc)
        {
            // The story object's first child, which in the StoryStreet template is camA.
            main.selectedCamera = sc.transform.GetChild(0).gameObject;
            return main.selectedCamera;
        }
    }
}
