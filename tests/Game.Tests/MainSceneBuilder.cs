// The game scene ("MainScene") as its scripts look it up: each object is named (or pathed) after a
// main.getObject / GameObject.Find / transform.Find call and carries the component the code casts it to.
// Art, sound and animation are blank stand-ins; inspector fields the code reads are set here.
// Use: Scene.Reset(); var m = MainScene.Build(); the next EngineHost.Frame() runs main.Start and the first
// Update (ownStart), and the new game begins (the first-day intro runs unless genericConfig says otherwise).
// Or: Scene.Reset(); var m = MainScene.NewGame(); to start where the player takes over (Cameras app installed).
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    public static class MainScene
    {
        /// <summary>Builds the game scene and returns the MainCamera's main (also set as main.@object).</summary>
        public static main Build()
        {
            SceneManager.SetActiveSceneName("MainScene");
            Make("myTime:myTime");  // first, so the game's capped frame time is set before the other scripts run
            Make("LangManager:LangController", "data:data");
            // the hunger bar sets itself up in its first Update (ownStart), which a loaded save's initFromSave (main's
            // first Update) already draws on: it runs before main, as the game's script order has it
            Make("hungerContainer:HungerController");
            var m = (main)Make("MainCamera:Camera,WindowManager,main").GetComponent(typeof(main));
            main.@object = m;
            m.fbi = false;  // inspector value: a story event (EventsManager "fbi") turns it on
            // the day-light curve: dark at night, full light from 09:00 to 17:00
            m.test = new AnimationCurve(new Keyframe(0, 0), new Keyframe(5 / 24f, 0), new Keyframe(9 / 24f, 1),
                new Keyframe(17 / 24f, 1), new Keyframe(20 / 24f, 0), new Keyframe(1, 0));

            Screen();
            Desktop();
            Sounds();
            Status();
            Kitchen();
            Door();
            Diary();
            MonitorApp();
            EmailApp();
            ChatApp();
            BrowserApp();
            PhoneApp();
            OtherApps();
            FirstDay();
            Stories();
            return m;
        }

        /// <summary>
        /// Builds the scene and plays a new game to where the player takes over: the intro, the agreement accepted,
        /// initFromScratch, and the Cameras app installed (about 16 s of game time on day 0, 09:00).
        /// </summary>
        public static main NewGame()
        {
            var m = Build();
            EngineHost.Frame();
            EngineHost.Run(3.5f);
            for (int i = 0; i < 3; i++) EngineHost.Click(main.getObject("MonitorAgreementNext"));
            EngineHost.Click(main.getObject("MonitorAgreementAcept"));
            EngineHost.Click(main.getObject("MonitorAgreementOk"));
            EngineHost.Run(12.5f);
            return m;
        }

        /// <summary>Makes each object of "path[:Component,Component]" (path "a/b" for children), active.</summary>
        public static GameObject Make(params string[] specs)
        {
            GameObject go = null;
            foreach (var spec in specs)
            {
                var parts = spec.Split(':');
                var types = parts.Length > 1 ? parts[1].Split(',').Select(TypeOf).ToArray() : Type.EmptyTypes;
                go = Scene.Obj(parts[0], types);
            }
            return go;
        }

        static Type TypeOf(string name) =>
            typeof(main).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name)
            ?? typeof(GameObject).Assembly.GetType("UnityEngine.UI." + name)
            ?? typeof(GameObject).Assembly.GetType("UnityEngine.Video." + name) ?? typeof(TextMeshPro).Assembly.GetType("TMPro." + name)
            ?? typeof(SpriteMask).Assembly.GetType(name) ?? throw new ArgumentException("no component type " + name);

        static T Get<T>(string path) where T : Component => (T)Scene.Obj(path).GetComponent(typeof(T));
        static T Get<T>(GameObject go) where T : Component => (T)go.GetComponent(typeof(T));

        /// <summary>n blank sprites named name0, name1...</summary>
        static Sprite[] Sprites(string name, int n) => Enumerable.Range(0, n).Select(i => new Sprite { name = name + i }).ToArray();

        /// <summary>Places an object where the scene keeps it while unused (panels count as shown at x = 0).</summary>
        static void Park(string path, float x, float y) => Scene.Obj(path).transform.position = new Vector3(x, y, 0);

        /// <summary>Monitor frame, black screen and summary, mouse, clock, scenery.</summary>
        static void Screen()
        {
            Make("Game", "mouse:SpriteRenderer", "clock:TextMesh", "closeAll", "toRemove", "errorSaving", "floppy:Animator",
                "statusContainer", "phoneRingAnimation", "Scenaries", "MonitorMask:SpriteMask", "popUpBlock:BoxCollider,popUpBlockUI",
                "blockTutorial", "arrowTutorial:arrowTutorial");
            Make("menu:MenuController", "menuMainOptionSurvey", "menuClickSound:AudioSource", "menuClickSlide:AudioSource",
                "menuMainOption1", "menuMainOption1Circle", "menuMainOption1Line", "menuMainOption2", "menuMainOption2Circle",
                "videoMonitor:AudioSource");
            // the pause menu's pages (showMainMenu shows "menuMain") and the monitor video behind it
            Make("menu:VideoPlayer", "MainCameraLoading", "menuCredits", "menuMain", "menuNew", "menuLoad", "menuOptions", "menuExit", "menuShortcuts");
            Get<MenuController>("menu").video = Get<UnityEngine.Video.VideoPlayer>("menu");
            Make("blackScreen/animation:SpriteRenderer", "blackScreen/blackScreenText:TextMeshPro", "blackScreen:SpriteRenderer,blackScreenInterface");
            Get<SpriteRenderer>("blackScreen/animation").color = Color.clear;
            var black = Get<blackScreenInterface>("blackScreen");
            black.peole1 = (SpriteRenderer)Make("blackScreen/peole1:SpriteRenderer").GetComponent(typeof(SpriteRenderer));
            black.peole2 = (SpriteRenderer)Make("blackScreen/peole2:SpriteRenderer").GetComponent(typeof(SpriteRenderer));
            Make("Summary:BoxCollider,closeSummary", "Summary/summaryText:TextMeshPro");
            Park("menu", 5000, 5000);
            Park("blockTutorial", 30000, 30000);
            Make("monitorTopLeft").transform.position = new Vector3(-150, 100, 0);
            Make("monitorBottonRight").transform.position = new Vector3(150, -100, 0);
        }

        /// <summary>The desktop: one installable icon per app on a grid, the taskbar, notifications, install bar.</summary>
        static void Desktop()
        {
            Make("Game/Desktop", "Game/Desktop/desktopBlock");
            Make("Game/Desktop/iconPositionsFirst").transform.position = new Vector3(-146, 94, 0);
            Make("Game/Desktop/iconPositionsLast").transform.position = new Vector3(154, -26, 0);
            foreach (var app in new[] { "Email", "Calendar", "Chat", "MonitorCameras", "Browser", "Bank", "Shop" })
            {
                var icon = Make("Game/Desktop/desktop" + app + ":SpriteRenderer,BoxCollider");
                icon.tag = "appIcon";
                Make("Game/Desktop/desktop" + app + "/icon:SpriteRenderer", "Game/Desktop/desktop" + app + "/label:TextMeshPro");
                var install = (installAppInterface)icon.AddComponent(typeof(installAppInterface));
                install.installingString = "installing";
                var button = (desktopButton)icon.AddComponent(typeof(desktopButton));
                button.type = app;
                button.barImage = new Sprite { name = app + "Bar" };
                button.barImagePushed = new Sprite { name = app + "BarPushed" };
            }
            Make("desktopEmailCircle:SpriteRenderer", "unreadMails:TextMeshPro");
            Make("desktopBar:desktopbarController", "desktopBar/desktopBarIconList", "desktopBar/desktopInfo");
            Make("desktopNotification:desktopNotificationInterface", "tpldesktopNotificationEntry:SpriteRenderer,AudioSource,notificationInterface",
                "tpldesktopNotificationEntry/desktopNotificationEntryNumberBg");
            var notice = Get<notificationInterface>("tpldesktopNotificationEntry");
            notice.image1 = notice.image2 = notice.image3 = notice.image4 = notice.image5 =
                Make("tpldesktopNotificationEntry/desktopNotificationEntryImage:SpriteRenderer").GetComponent<SpriteRenderer>();
            notice.imageText = Make("tpldesktopNotificationEntry/desktopNotificationEntryNumber:TextMeshPro").GetComponent<TextMeshPro>();
            Make("installingApp:installingAppInterface", "installingApp/installingAppBar:SpriteRenderer", "installingApp/installingAppText:TextMeshPro");
            Make("moneyText:TextMeshPro", "relojPausa:SpriteRenderer,Animator,ClockInterface", "shortcuts:ShortcutsController");
        }

        /// <summary>Mixer, background loops, music and the one-shot sources played by name.</summary>
        static void Sounds()
        {
            Make("sounds:AudioSource,mixerController,AudioController");
            Get<mixerController>("sounds").mixer = new UnityEngine.Audio.AudioMixer { name = "mixer" };
            Make("fondo1Sound:AudioSource,AudioController", "fondo2Sound:AudioSource,AudioController",
                "menufondo1Sound:AudioSource,AudioController", "menufondo2Sound:AudioSource,AudioController",
                "music:AudioSource,AudioController,MusicController", "endMusic:AudioSource", "soundContainer", "soundTemplate:AudioSource");
            var music = Get<MusicController>("music");
            music.musicsA = Enumerable.Range(0, 3).Select(i => new AudioClip { name = "musicA" + i }).ToArray();
            music.musicsB = Enumerable.Range(0, 3).Select(i => new AudioClip { name = "musicB" + i }).ToArray();
            music.coughClip = new AudioClip { name = "cough" };
            foreach (var s in new[] { "ledBrillaSound", "clickSound", "floppyDisk", "emailNotificationNoise", "chatNotificationNoise", "timeSound", "neveraSound",
                "Cerrarpop", "abrirCuadernoSound", "abrirNeveraSound", "abrirPeriodicoSound", "cerrarCuadernoSound", "cerrarNeveraSound", "cerrarPeriodicoSound",
                "comidaSound", "cuadernoEscribirSound", "mailSend", "monosFinalSonido", "popUpFinalSonido", "rasganPuerta", "romperPuertaSonido", "shocktvError", "telefonoColgarSound", "telefonoInicioSound" })
                Make(s + ":AudioSource");
            Make("timeSound:AudioController", "neveraSound:AudioController", "chatNotificationNoise:Animator", "chatNotificationNoiseRight");   // faded while sleeping or waiting for an order
        }

        /// <summary>Status icons (sleep, hunger, health, karma), money, level, and the controllers without art.</summary>
        static void Status()
        {
            Make("sleepContainer:SleepController", "sleepForeground:Image,Animator", "parpados:TiredEffectManager,blurTired,eyelidsTired,headTired", "iconoZ:SleepFeedback",
                "hungerContainer:HungerController", "hungerForeground:Image,Animator", "iconoPollo:SleepFeedback",
                "healthContainer:HealthController", "healthImageFill:Image", "hearthImage:SleepFeedback,HearthController",
                "karmaContainer:SpriteRenderer,KarmaController", "karmaContainer/karmaText:TextMesh", "iconoDinero:SleepFeedback");
            Make("parpadoSuperior", "parpadoInferior");   // the tired eyelids, and the camera blur they bring
            Make("MainCamera").AddComponent(typeof(UnityStandardAssets.ImageEffects.BlurOptimized));
            // the stomach and heart sounds and the bars' warning animations
            Make("hungerContainer:AudioSource", "healthImageFill:Animator", "hearthImage:Animator,AudioSource");
            Get<HungerController>("hungerContainer").tripasCorto = new[] { new AudioClip { name = "tripasCorto" } };
            Get<HungerController>("hungerContainer").tripasLargo = new[] { new AudioClip { name = "tripasLargo" } };
            foreach (var f in new[] { "iconoZ", "iconoPollo", "hearthImage", "iconoDinero" })   // the +/- feedback over each status icon
            {
                var fb = Get<SleepFeedback>(f);
                Make(f + ":SpriteRenderer");
                fb.text = Make(f + "/text:TextMeshPro").GetComponent<TextMeshPro>();
                fb.textShadow = Make(f + "/shadow:TextMeshPro").GetComponent<TextMeshPro>();
                fb.textChange = Make(f + "/change:TextMeshPro").GetComponent<TextMeshPro>();
            }
            Make("safetyNet:safetyNetController", "tutorialController:TutorialController", "tutorialControllerText:TextMeshPro",
                "tutorialControllerImage:SpriteRenderer", "tutorialControllerBg:SpriteRenderer", "addWordTlpPool:AddWordController",
                "uninstallContainer:UninstallController", "NeighbourController:NeighbourController", "LandlordController:LandlordController",
                "MailmanController:MailmanController", "MissionController:MissionController", "DebugObject:DebugScript",
                "endingGame:EndController");
            Park("tutorialController", 30000, 30000);
            // the safety net's hint blocks (kitchen, door, the search word, the caption word), hidden
            foreach (var hint in new[] { "tutorialKitchen", "blockTutorialKitchen", "blockTutorialDoor", "tutorialDoorMouse", "tutorialSearchMouse",
                "tutorialSearch/blockTutorialSearchLeft", "tutorialSearch/blockTutorialSearchRight", "tutorialSearch/blockTutorialSearchTop",
                "tutorialSearch/blockTutorialSearchBottom", "blockTutorialSearchClick:BoxCollider,searchClickInterface", "blockTutorialSearchLine:LineRenderer",
                "tutorialWord/blockTutorialWordLeft", "tutorialWord/blockTutorialWordRight", "tutorialWord/blockTutorialWordTop",
                "tutorialWord/blockTutorialWordBottom", "tutorialWord/blockTutorialWordLine:LineRenderer" })
                Make(hint).transform.position = new Vector3(10000, 10000, 0);
            Park("uninstallContainer", 10000, 10000);
            Park("endingGame", 20000, 20000);
            Make("prizeHolder:prizeController", "prizeHolderItems", "itemInfoPopup", "prizeHolderPopup");
            Make("MonitorRightMenuLevelImage:SpriteRenderer,levelController", "MonitorRightMenuLevel:SpriteRenderer",
                "MonitorRightMenuRec/MonitorRightMenuRecPadlock", "MonitorRightMenuNight/MonitorRightMenuNightPadlock");
            for (int i = 1; i <= 4; i++) Make("chatMyImage" + i);
        }

        /// <summary>The kitchen: fridge and food orders, bed, works and their popups.</summary>
        static void Kitchen()
        {
            Make("fridge:FridgeController", "fridgeDoorOpen", "fridgeContent", "fridgeBlock", "fridgeOrderFoodFastfoodTutorial",
                "fridgeOrderFoodFastfood", "fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton:orderButton",
                "fridgeOrderFoodMarket", "fridgeOrderFoodMarket/fridgeOrderFoodOrderButton:orderButton");
            foreach (var food in new[] { "Chinese", "Fruit", "Hotdog", "Pizza", "Chicken", "Yogurt", "Coffee" })
            {
                var slot = Get<clickFood>(Make((food == "Coffee" ? "coffeeMaker" : "fridgeContent/fridgeContent" + food) + ":SpriteRenderer,BoxCollider,clickFood"));
                slot.type = food.ToLower();
                slot.states = Sprites(food, 4);
                // the stock badge and the collider shapes for 1..4 items, which a loaded fridge sets
                var path = food == "Coffee" ? "coffeeMaker" : "fridgeContent/fridgeContent" + food;
                Make(path + "/fridgeContentBg", path + "/fridgeContentTotal:TextMeshPro");
                for (int i = 1; i <= 4; i++) Make(path + "/" + slot.name + "Collider" + i + ":BoxCollider");
            }
            foreach (var food in new[] { "Fruits", "Yogurts", "Chicken", "Coffee", "Pizza", "HotDog", "Chinese" })
                Make("fridgeOrder" + food + "/fridgeOrderFoodOrderTotal:TextMeshPro", "fridgeOrder" + food + "/offerContainer:TextMeshPro,SpriteRenderer,offerInterface");
            // the bed and its hours popup (the buttons find the bed two levels up)
            Make("bed:BoxCollider,bedController", "bed/bedOptions/bedOptionQuantity:TextMeshPro,locationText", "bed/bedOptions/bedPopupText:TextMeshPro,locationText");
            foreach (var b in new[] { "More", "Less", "Sleep", "Close" })
            {
                var button = (bedControllerInterface)Make("bed/bedOptions/bedOption" + b + ":SpriteRenderer,BoxCollider,bedControllerInterface").GetComponent(typeof(bedControllerInterface));
                button.type = b.ToLower();
                button.activeImage = new Sprite { name = "bedActive" };
                button.inactiveImage = new Sprite { name = "bedInactive" };
            }
            var hours = Get<locationText>("bed/bedOptions/bedOptionQuantity");
            hours.section = "sleep"; hours.textId = "hours"; hours.extraTextBefore = "4 ";
            Make("Works:WorksController", "Works/worksList", "workInfo", "workFeedback");
            var work = Get<workInterface>(Make("tplworksListEntry:SpriteRenderer,workInterface,changeNotifyInterface").name);
            work.yellow = Sprites("workYellow", 2); work.gray = Sprites("workGray", 2);
            work.yellowStatic = Sprites("workYellowStatic", 2); work.grayStatic = Sprites("workGrayStatic", 2);
        }

        /// <summary>The door: knocks, notes, scars, the visitor conversation.</summary>
        static void Door()
        {
            Make("door:SpriteRenderer,AudioSource,changeNotifyInterface,doorController");
            var door = Get<doorController>("door");
            door.scars = Sprites("scars", 4);
            door.audios = Enumerable.Range(0, 3).Select(i => new AudioClip { name = "knock" + i }).ToArray();
            Make("openDoor", "openDoorNumber", "openDoorImage", "doorFeedback", "doorScars:SpriteRenderer",
                "doorNotes", "doorNotes1", "doorNotes2", "doorNotes3", "knockingDoor:Animator", "knockingDoorRight:Animator");
            Make("doorConversation:DoorConversationController", "doorSoundOther:TextMeshPro,BoxCollider,TextController",
                "doorSoundMe:TextMeshPro,BoxCollider,TextController", "doorTime", "doorOptions", "doorResponse:TextMeshPro");
        }

        /// <summary>The diary (notebook) and the newspaper.</summary>
        static void Diary()
        {
            Make("diaryObject:diaryController", "diaryStory", "mainWordSelectorBlock", "blockOnOpen", "DiaryIndex",
                "DiaryTabs", "DiaryTabs/tplDiaryTabsTabIndex:SpriteRenderer,BoxCollider,diaryTabBtn");
            Make("newspapperClick:newspapperColliderController", "newspapperObject");
            // the notebook's tabs, index and menu, the templates it clones, and story1's page (a word per
            // keyword, a circle per zone, the selector's options), which keywords are written to and saved from
            Make("diary:SpriteRenderer,BoxCollider,diaryCollider,changeNotifyInterface", "diaryObject/diarySmallTabs/smallTabsBack",
                "diaryObject/blockDiary", "diaryObject/DiaryContent", "diaryObject/DiaryContacts", "diaryObject/DiaryMenu:DiaryMenuInterface",
                "templates/tplDiaryTabsTab:SpriteRenderer,BoxCollider,diaryTabBtn", "templates/tplDiaryTabsTab/tabNumber:TextMesh",
                "templates/tpldiarySmallTab:SpriteRenderer,smallTabInterface", "tplitemTextContainer:TextMeshPro");
            Park("templates", 0, -30000);
            for (int i = 1; i <= 2; i++)
                Make("DiaryIndex/indexItem" + i + ":SpriteRenderer,BoxCollider,DiaryInterfaceIndexItem", "DiaryIndex/indexItem" + i + "/snapshot:SpriteRenderer",
                    "DiaryIndex/indexItem" + i + "/favorite:BoxCollider,DiaryInterfaceAddFavorite");
            foreach (var t in new[] { "searchResults", "phone", "chat", "email" })
                ((DiaryMenuOptionInterface)Make("diaryObject/DiaryMenu/option" + t + ":BoxCollider,DiaryMenuOptionInterface")
                    .GetComponent(typeof(DiaryMenuOptionInterface))).type = t;
            var page = "diaryStory/diarystory1/";
            foreach (var w in new[] { "key", "lamp", "ann", "elmStreet", "secret", "optionA", "optionB", "optionC", "time" })
            {
                var kw = (keywordInterface)Make(page + "diaryWord" + w + ":TextMeshProUGUI,BoxCollider,dontCloseDiary,keywordInterface").GetComponent(typeof(keywordInterface));
                kw.id = w;
                kw.isMain = w == "secret";
            }
            Make(page + "circle1/circle1position", page + "circle1:SpriteRenderer", page + "circle2/circle2position", page + "circle2:SpriteRenderer",
                page + "circle2Selector:selectorPositioner", page + "circle2Selector/circle2SelectorWord:TextMeshProUGUI,BoxCollider,keywordInterfaceDiaryShow");
            main.getObject("diarystory1/circle2Selector/circle2SelectorWord");   // found once while shown, as the scene's hidden parts are
            foreach (var w in new[] { "optionA", "optionB", "optionC" })
                ((keywordInterfaceDiary)Make(page + "circle2Selector/diaryWordpalabra" + w + ":TextMeshProUGUI,BoxCollider,keywordInterfaceDiary")
                    .GetComponent(typeof(keywordInterfaceDiary))).id = w;
            var pool = Get<AddWordController>("addWordTlpPool");
            pool.words = new addWord[3];
            for (int i = 0; i < 3; i++)
            {
                pool.words[i] = (addWord)Make("addWordTlpPool/word" + i + ":addWord").GetComponent(typeof(addWord));
                for (int l = 0; l < 5; l++) Make("addWordTlpPool/word" + i + "/layer" + l + ":TextMeshPro,TextContainer");
            }
        }

        /// <summary>The Cameras app (MonitorCameras) and the camera grid it builds.</summary>
        static void MonitorApp()
        {
            App("MonitorCameras:MonitorCamerasController");
            WindowButtons("MonitorCameras", "MonitorBar");
            Make("MonitorRightMenuOptions", "MonitorRightMenuPopup", "MonitorRightMenuBuy", "MonitorRightMenuEnd",
                "MonitorRightMenuOkButton", "MonitorEndButton", "camsRecordingsBuyCamerasTextAsk", "MonitorRightMenuNight",
                "MonitorTooltip:TextMeshPro", "recItems", "lockCamBuy", "MonitorRightMenuLedsContainer");
            Make("storiesContainer", "camerasContainer", "camerasCam:Camera", "camsContainerList", "camerasContainerMesh",
                "tplCameraItemShader:OnMouseOutline");
            // templates the camera grid clones for each feed: labels, info text, padlock, LEDs, feed effect and mesh
            Make("cameraNumberText:TextMeshPro", "tplcameraInfo:TextMesh", "tplcameraID:TextMesh,MeshRenderer", "lockCam:SpriteRenderer,lockContainer",
                "emptyCamera", "tplMonitorRightMenuLed:SpriteRenderer,BoxCollider,Animator,OnMouseOutline,ledInterface", "storyEffects/effect1:Camera,postVHSPro",
                "camerasContainerMeshTpl:MeshRenderer", "tplwaitingCam", "tplwaitingCamMulti", "tplwaitingCamText");
            Make("storyEffects/effect1").AddComponent(typeof(UnityStandardAssets.ImageEffects.ColorCorrectionCurves));
            var lockFrame = Get<lockContainer>("lockCam");
            lockFrame.Matrix3 = new Sprite { name = "Matrix3" }; lockFrame.Matrix4 = new Sprite { name = "Matrix4" };
            lockFrame.Matrix5 = new Sprite { name = "Matrix5" }; lockFrame.Matrix6 = new Sprite { name = "Matrix6" };
            // the enlarged feed (its close button beside it), its caption and id, and the secondary feed
            Make("Game/MonitorCameras/camsSelectedCam:MeshRenderer,BoxCollider,selectedCameraInterface",
                "Game/MonitorCameras/camsSelectedCamClose:BoxCollider,selectedCameraInterfaceClose", "camsSelectedTopLeft",
                "camsSelectedCamId:TextMeshPro", "camsSelectedCamIdShadow:TextMeshPro", "camsSelectedCamText:TextMeshPro,synchronizeTextInterface",
                "textCameraItem:TextMeshPro", "noiseTv:Animator", "noiseTvSmall:Animator");
            const string sel = "Game/MonitorCameras/camsSelectedCam/";
            Make(sel + "textCamera:TextMeshPro,TextContainer,TextController", sel + "textCameraShadow:TextMeshPro,TextContainer,TextController");
            Make(sel + "textCameraTopLeft").transform.localPosition = new Vector3(-1000, 0, 0);
            Make(sel + "textCameraBottomRight").transform.localPosition = new Vector3(1000, 0, 0);
            Make(sel + "maxTopText").transform.localPosition = new Vector3(0, 1000, 0);
            Make("camsSecondarySelectedCam:MeshRenderer,BoxCollider,secondarySelectedCameraInterface", "secondaryCameraSelectedCam:Camera",
                "camsSecondarySelectedCamClose:BoxCollider,secondarySelectedCameraClose", "camsSecondarySelectedCamId:TextMeshPro",
                "camsSecondarySelectedCamText:TextMeshPro,synchronizeTextInterface");
            // the right menu: night and rec add-ons (padlocked), the tabs, the buy-cameras tab and the two buy popups
            Make("MonitorRightMenuNight:SpriteRenderer,BoxCollider,monkeyAppButtonInterface,nightCameraBtn", "MonitorRightMenuRec:SpriteRenderer,monkeyAppButtonInterface",
                "lockCamBuy:BoxCollider,buySecondaryCameraInterface");
            Get<nightCameraBtn>("MonitorRightMenuNight").nightMaterial = new Shader { name = "night" };
            foreach (var tab in new[] { "options", "buy" })
                Make("Game/MonitorCameras/MonitorButtons/MonitorButtons" + char.ToUpper(tab[0]) + tab.Substring(1) + ":BoxCollider,MonitorButtonInterface")
                    .GetComponent<MonitorButtonInterface>().type = tab;
            Make("camsRecordingsBuyCamerasFeedback:TextMeshPro", "camsRecordingsBuyCamerasPopup", "camsRecordingsBuyCamerasTotalCameras",
                "camsRecordingsBuyCamerasTotalCamerasTotal:TextMeshPro", "camsRecordingsBuyCamerasPrice", "camsRecordingsBuyCamerasText1",
                "camsRecordingsBuyCamerasTextAsk:TextMeshPro,locationText", "camsRecordingsBuyCamerasNum:TextMeshPro", "camsRecordingsBuyCamerasError:TextMeshPro",
                "MonitorRightMenuOkButton:SpriteRenderer,BoxCollider,okButton");
            Get<TextMeshPro>("camsRecordingsBuyCamerasNum").text = "1";
            foreach (var q in new[] { "more", "less" })
                Get<changeQButton>(Make("camsRecordingsBuyCameras" + q + ":BoxCollider,changeQButton").name).type = q;
            Make("MonitorLeftMenuPopup", "MonitorLeftMenuPopupFeedback", "MonitorLeftMenuPopupText:TextMeshPro,locationText", "MonitorLeftMenuPopupPrice:TextMeshPro",
                "MonitorLeftMenuPopupError:TextMeshPro,locationText", "MonitorLeftMenuPopupOkButton:SpriteRenderer,BoxCollider,buyItemButtonInterface",
                "MonitorRightMenuPopupFeedback", "MonitorRightMenuPopupText:TextMeshPro", "MonitorRightMenuPopupOkButton:SpriteRenderer,BoxCollider,buyItemButtonInterface");
            Get<buyItemButtonInterface>("MonitorLeftMenuPopupOkButton").type = "buy";
            Get<buyItemButtonInterface>("MonitorRightMenuPopupOkButton").type = "buy";
        }

        static void EmailApp()
        {
            App("Email:EmailController");
            Make("emailList", "emailOpen", "emailReply", "emailReply/emailReplyCancel", "emailReplyCallback", "emailRemove",
                "emailReplyContainer", "emailReplyBlock:BoxCollider");
            Get<BoxCollider>("emailReplyBlock").enabled = false;  // blocks the keys only while a reply is written
            var email = Get<EmailController>("Game/Email");
            email.scrollTop = Make("Game/Email/scrollTop").transform;
            email.scrollBottom = Make("Game/Email/scrollBottom").transform;
            email.scrollBar = Make("Game/Email/scrollBar").transform;
            for (int i = 1; i <= 8; i++)   // the inbox rows the list (and a loaded save) fills
                Make("emailList/tplemailListEntry" + i + ":BoxCollider,emailClick", "emailList/tplemailListEntry" + i + "/emailListEntryStatus:SpriteRenderer,emailStatusInterface",
                    "emailList/tplemailListEntry" + i + "/emailListEntrySubject:TextMeshPro,TextController",
                    "emailList/tplemailListEntry" + i + "/emailListEntryFrom:TextMeshPro,TextController", "emailList/tplemailListEntry" + i + "/emailListEntryDate:TextMeshPro");
        }

        static void ChatApp()
        {
            App("Chat:ChatController");
            Make("chatSelectorsCurtain", "chatSelectors", "chatConversations", "ChatSelectorScrollUp:SpriteRenderer",
                "ChatSelectorScrollDown:SpriteRenderer", "chatSkipText");
        }

        static void BrowserApp()
        {
            App("Browser:BrowserController");
            Make("buyPopUpDirs", "Metayou", "PhoneGuide", "SearchResults", "SearchScreen", "News", "Web", "Wiki", "Shop", "Maps",
                "searchButtonTermNoResults");
            // the search bar a new notebook tab clears
            Make("Game/Browser/searchBar/searchButtonSearch:SpriteRenderer,BoxCollider,searchButtonInterface", "searchButtonTermText:TextMeshPro");
        }

        static void PhoneApp()
        {
            App("Phone:PhoneController");
            Make("phoneObjectNormal", "phoneObjectCallingPhone", "phoneSoundOther:TextMeshPro,BoxCollider", "phoneSoundMe:TextMeshPro,BoxCollider",
                "phoneTemporalResponse:TextMeshPro", "phoneTime", "phoneSoundSkip:BoxCollider", "modoNocheTelefonoDescolgado",
                "modoNocheTelefonoLevantado", "phoneBlockTime:BlockPhoneInterface", "phoneVoice:AudioSource,phoneVoiceInterface",
                "phoneBlock", "phoneOptions", "phoneResponse:TextMeshPro");
            // the desk phone that rings for a story's call
            Make("phoneObjectNormal:Animator", "phoneRingAnimation:Animator", "phoneObjectBase:SpriteRenderer,changeNotifyInterface", "phoneObjectBase/exclamation",
                "telefonoRingSound:AudioSource", "phoneObjectManager:Animator,BoxCollider,phoneInterface");
            Get<phoneInterface>("phoneObjectManager").telefonoRingSound = Get<AudioSource>("telefonoRingSound");
        }

        static void OtherApps()
        {
            App("Calendar:CalendarController");
            WindowButtons("Calendar", "CalendarBar");
            Make("desktopCalendarCircle:SpriteRenderer", "unreadEvents:TextMeshPro", "caldendarCurrentDay");
            for (int d = 1; d <= 5; d++)
            {
                Make("calendarDay" + d + "text:TextMeshPro", "calendarDay" + d + "position");
                for (int slot = 1; slot <= 5; slot++) Make("calendarDay" + d + "_" + slot + ":TextMeshPro");
            }
            App("Bank:BankController");
            // the money feedback and the bank's balance and list (eight reused rows), which a bank movement updates
            var money = Get<SleepFeedback>("iconoDinero");
            money.text = Make("iconoDinero/text:TextMeshPro").GetComponent<TextMeshPro>();
            money.textShadow = Make("iconoDinero/shadow:TextMeshPro").GetComponent<TextMeshPro>();
            money.textChange = Make("iconoDinero/change:TextMeshPro").GetComponent<TextMeshPro>();
            Make("iconoDinero:SpriteRenderer", "bankTotal:TextMeshPro", "bankEntries");
            for (int i = 1; i <= 8; i++)
                Make("bankEntriesPos" + i, "tplbankEntry" + i + "/bankEntryDate:TextMeshPro,TextController",
                    "tplbankEntry" + i + "/bankEntryConcept:TextMeshPro,TextController", "tplbankEntry" + i + "/bankEntryQuantity:TextMeshPro,TextController");
            App("Newspapper:NewspapperController");
            Make("newspapperDay:TextMeshPro,locationText", "newspapperInnerDay:TextMeshPro,locationText", "newspapperBackgroundPlant", "markerTpl:SpriteRenderer", "tplenabledWord:SpriteRenderer", "tpldisabledWord:SpriteRenderer");
            for (int n = 1; n <= 4; n++)
                Make("newspapperNew" + n + "Title:TextMeshPro,TextController", "newspapperNew" + n + "TitleShadow:TextMeshPro,TextController",
                    "newspapperNew" + n + "Subtitle:TextMeshPro,TextController", "newspapperNew" + n + "Image:SpriteRenderer");
            App("Videoplayer:VideoplayerController");
            Make("videoSceneContainerCam:Camera,postVHSPro");   // the recording preview camera a loaded player switches on
        }

        /// <summary>An app window's close and minimize buttons, on its bar (the Cameras app's bar is "MonitorBar").</summary>
        static void WindowButtons(string type, string bar)
        {
            Get<closeButton>(Make("Game/" + type + "/" + bar + "/" + type + "Close:BoxCollider,closeButton")).type = type;
            Get<minimizeButton>(Make("Game/" + type + "/" + bar + "/" + type + "Minimize:BoxCollider,minimizeButton")).type = type;
        }

        /// <summary>A desktop app: a child of Game named by its type, parked closed, with its "openApp" overlay.</summary>
        static AppController App(string spec)
        {
            var type = spec.Split(':')[0];
            var go = Make("Game/" + type + "/openApp", "Game/" + spec);
            go.transform.position = new Vector3(0, 10000, 0);
            var app = (AppController)go.GetComponent(typeof(AppController));
            app.type = type;
            return app;
        }

        /// <summary>The first-day intro: the install animation and the monitor agreement.</summary>
        static void FirstDay()
        {
            Make("firstdayContainer:firstdayController", "firstdayContainer/barra:SpriteRenderer", "firstdayContainer/mono:SpriteRenderer",
                "firstdayContainer/firstdayText:TextMeshPro", "firstdayContainer/firstdayinstalling",
                "firstdayContainer/animationInstall:Animator", "firstdayBlack:SpriteRenderer");
            Make("MonitorAgreement:MonitorAgreement", "MonitorAgreement/MonitorAgreementText:TextMeshPro",
                "MonitorAgreement/MonitorAgreementAceptText:TextMeshPro", "MonitorAgreement/MonitorAgreementAceptLongText:TextMeshPro",
                "MonitorAgreement/MonitorAgreementAcept:SpriteRenderer,BoxCollider,MonitorCheckbox");
            foreach (var (name, type) in new[] { ("MonitorAgreementNext", "next"), ("MonitorAgreementPrev", "prev"), ("MonitorAgreementOk", "OK") })
                ((MonitorAgreementButton)Make("MonitorAgreement/" + name + ":SpriteRenderer,BoxCollider,MonitorAgreementButton")
                    .GetComponent(typeof(MonitorAgreementButton))).type = type;
        }

        /// <summary>The story templates ("Story" + metadata.tmpContainer) that main.addStory clones.</summary>
        static void Stories()
        {
            Make("StoryEmpty:storyController");
            // a feed's scene object ends in its camera letter (A, B), as selectedCameraInterface.close reads it
            Make("StoryStreet:storyController", "StoryStreet/camA");
            // what story1's scene uses besides its actors (opening the Cameras app on day 0 plays it at once); the lamp sits
            // where the enlarged feed's centre looks
            Make("walkingCurve:WalkingCurve", "ledBrillaSound:AudioSource");
            Scene.Obj("StoryStreet/camA/lamp").transform.localPosition = new Vector3(64, -34, 0);
            // story1's feed camera (the template's own; the monitor replaces it) and its actors: the walker and the lamp that yields its keyword
            Make("StoryStreet/camA:Camera,storyCameraInterface");
            Get<storyCameraInterface>("StoryStreet/camA").cameraObject = Get<Camera>("StoryStreet/camA");
            Make("StoryStreet/camA/man:SpriteRenderer,Animator", "StoryStreet/camA/lamp:SpriteRenderer,BoxCollider2D,StoryItemInterface");
            Make("StoryStreet/camA/man").GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController
            {
                animationClips = new[] { "idle", "walk", "walkFast" }.Select(n => new AnimationClip { name = n }).ToArray()
            };
            Make("StoryStreet/camA/lamp").GetComponent<StoryItemInterface>().wordId = "lamp";
            // story2's template: two feeds (the second is bought apart), the first with the template's own feed camera
            Make("StoryYard:storyController", "StoryYard/camA:Camera,storyCameraInterface", "StoryYard/camB");
            Get<storyCameraInterface>("StoryYard/camA").cameraObject = Get<Camera>("StoryYard/camA");
            Make("StoryYard/camA/marginLeft").transform.localPosition = new Vector3(-200, 0, 0);   // story2 pans between these
            Make("StoryYard/camA/marginRight").transform.localPosition = new Vector3(200, 0, 0);
        }
    }
}
