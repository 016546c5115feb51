// The apartment objects the fridge, needs, bed and jobs-board scripts look up (names from their code), with the
// real components; main stays disabled (its Start would build the whole scene), and game time is advanced here
// as main.clock does.
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>The end screen (the endings' own job) reduced to the ending it was asked to show.</summary>
    public class EndSeen : EndController
    {
        /// <summary>
        /// Holds the last ending passed to end, and stays null until one is asked for.
        /// </summary>
        public string seen;
        /// <summary>
        /// Records the argument in place of running the end screen, so a test can read which ending
        /// was triggered.
        /// </summary>
        public override void end(string e) => seen = e;
    }

    public static class Home
    {
        /// <summary>
        /// The disabled main on MainCamera. Each Build sets it anew and also stores it as
        /// main.@object.
        /// </summary>
        public static main Main;

        /// <summary>
        /// Calling O again on a path that already exists adds components to the same object, and
        /// the pattern below relies on this: first C&lt;…&gt;(path), then O(path, …).
        /// </summary>
        static GameObject O(string path, params Type[] c) => Scene.Obj(path, c);
        /// <summary>
        /// Passing enabled false keeps Unity from calling the behaviour's Start and Update. That is
        /// how main and the other heavy controllers stay inert.
        /// </summary>
        static T C<T>(string path, bool enabled = true) where T : Behaviour
        {
            var b = Scene.Add<T>(path);
            b.enabled = enabled;
            return b;
        }
        static TextMeshPro T(string path) => Scene.Add<TextMeshPro>(path);
        /// <summary>
        /// A 4x4 sprite that carries only a name, which is enough for asserts that compare sprite
        /// names such as Pizza1.
        /// </summary>
        static Sprite S(string n) { var s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); s.name = n; return s; }

        /// <summary>
        /// Only the money feedback gets a change text. The other status icons get text and shadow
        /// only.
        /// </summary>
        static SleepFeedback Feedback(string path, bool money = false)
        {
            var f = C<SleepFeedback>(path);
            O(path, typeof(SpriteRenderer));
            f.text = T(path + "/text");
            f.textShadow = T(path + "/shadow");
            if (money) f.textChange = T(path + "/change");
            return f;
        }

        /// <summary>Builds the apartment at 10:00 of day 0 with the given money, health, hunger and sleep.</summary>
        public static void Build(float money = 100)
        {
            // Resetting comes first so that nothing from an earlier test is found by path.
            Scene.Reset();
            // The config and vars files are loaded into main's static fields, which the
            // controllers read.
            main.genericConfig = Scene.Data("genericConfig.json");
            main.genericVars = Scene.Data("vars.json");
            main.money = money;
            // 10 hour constants from time zero is 10:00 of day 0.
            SetTime(10 * main.hourConstant);
            C<myTime>("clock");
            // main stays disabled so its Start never builds the scene, and main.@object points
            // static lookups at this instance.
            Main = C<main>("MainCamera", false);
            main.@object = Main;
            O("MainCamera", typeof(UnityStandardAssets.ImageEffects.BlurOptimized));
            Main.lang = C<LangController>("LangManager");
            // A fresh EventsManager starts with no past or future events, which the offer test
            // counts on.
            Main.events = new EventsManager();
            Main.mouse = O("mouse", typeof(SpriteRenderer));
            Main.pauseClockGO = C<ClockInterface>("relojPausa");
            O("relojPausa", typeof(Animator));
            foreach (var s in new[] { "comidaSound", "abrirNeveraSound", "cerrarNeveraSound", "Cerrarpop", "soundTemplate", "rasganPuerta" })
                O(s, typeof(AudioSource));
            O("soundContainer");
            foreach (var s in new[] { "music", "fondo1Sound", "fondo2Sound", "sounds", "neveraSound", "timeSound" })
                O(s, typeof(AudioSource), typeof(AudioController));
            var music = C<MusicController>("music");
            // Music sets A and B share the same three empty clips.
            music.musicsA = music.musicsB = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
            C<mixerController>("sounds", false).mixer = new UnityEngine.Audio.AudioMixer();

            // The "empty" story is registered under the key that tests pass to getStory, and it is
            // loaded from empty.json.
            var empty = C<storyController>("emptyContainer", false);
            main.storiesControllers = new Hashtable { { "empty", empty } };
            empty.setStory(Scene.Data("empty.json"), 0, false);

            // black screen, door, popup blocker, status bars
            var black = C<blackScreenInterface>("blackScreen");
            // The black screen starts fully transparent.
            Scene.Add<SpriteRenderer>("blackScreen").color = new Color(0, 0, 0, 0);
            Scene.Add<SpriteRenderer>("blackScreen/animation").color = new Color(1, 1, 1, 0);
            T("blackScreen/blackScreenText");
            black.peole1 = Scene.Add<SpriteRenderer>("blackScreen/peole1");
            black.peole2 = Scene.Add<SpriteRenderer>("blackScreen/peole2");
            // The black screen is parked far above the view until it is used.
            black.transform.position = new Vector3(0, 20000, 0);
            Main.blackScreenInterfaceComponent = black;
            // The door gets three empty knock-sound slots.
            C<doorController>("door").audios = new AudioClip[3];
            O("door", typeof(AudioSource), typeof(SpriteRenderer), typeof(changeNotifyInterface));
            foreach (var s in new[] { "openDoor", "openDoorNumber", "openDoorImage", "doorFeedback", "doorScars", "doorNotes", "doorNotes1", "doorNotes2", "doorNotes3", "knockingDoor", "knockingDoorRight" })
                O("doorParts/" + s, typeof(SpriteRenderer), typeof(Animator));
            C<popUpBlockUI>("popUpBlock");
            C<newspapperColliderController>("newspapperClick", false);
            O("hungryGameOver", typeof(Animator));
            C<EndSeen>("endingGame", false);

            // One empty clip each for the short and long stomach sounds; the next line sets the
            // long one on the same component.
            C<HungerController>("hungerContainer").tripasCorto = new[] { new AudioClip() };
            Get("hungerContainer").GetComponent<HungerController>().tripasLargo = new[] { new AudioClip() };
            O("hungerContainer", typeof(AudioSource));
            O("hungerForeground", typeof(Image), typeof(Animator));
            Feedback("iconoPollo");
            C<HealthController>("healthContainer");
            O("healthImageFill", typeof(Image), typeof(Animator));
            Feedback("hearthImage");
            C<HearthController>("hearthImage");
            O("hearthImage", typeof(Animator), typeof(AudioSource));
            Main.sleepControllerComponent = C<SleepController>("sleepContainer");
            O("sleepForeground", typeof(Image), typeof(Animator));
            Feedback("iconoZ");
            // The karma controller gets eleven empty sprite slots.
            C<KarmaController>("karmaContainer").states = new Sprite[11];
            O("karmaContainer", typeof(SpriteRenderer));
            O("karmaContainer/karmaText", typeof(TextMesh));
            O("parpados", typeof(TiredEffectManager), typeof(blurTired), typeof(eyelidsTired), typeof(headTired));
            O("parpadoSuperior"); O("parpadoInferior");
            // The summary panel exists but starts hidden.
            O("Summary"); Get("Summary").SetActive(false);
            C<DebugScript>("DebugObject", false);
            O("menu").transform.position = new Vector3(5000, 5000, 0);
            foreach (var i in new[] { "1", "2", "3" })
            {
                // Status slot i is placed at (i, 5, 0), so "2" gives (2, 5, 0).
                C<StatusInterface>("statusContainer/statusInfo" + i).statusPosition = O("statusContainer/statusPos" + i).transform;
                O("statusContainer/statusPos" + i).transform.position = new Vector3(int.Parse(i), 5, 0);
            }
            T("statusInfo/statusInfoText");

            // bank (money movements shown in the app)
            C<BankController>("Bank");
            Feedback("iconoDinero", true);
            T("moneyText"); T("bankTotal"); O("bankEntries");
            // Eight bank rows, each with date, concept and quantity texts. Their TextControllers
            // stay disabled.
            for (int i = 1; i <= 8; i++)
            {
                O("bankEntriesPos" + i);
                foreach (var s in new[] { "bankEntryDate", "bankEntryConcept", "bankEntryQuantity" })
                {
                    T("bankTemplates/tplbankEntry" + i + "/" + s);
                    C<TextController>("bankTemplates/tplbankEntry" + i + "/" + s, false);
                }
            }
            C<MonitorCamerasController>("MonitorCameras", false);
            C<okButton>("MonitorRightMenuOkButton", false);
            O("MonitorRightMenuOkButton", typeof(SpriteRenderer), typeof(BoxCollider));
            T("camsRecordingsBuyCamerasTextAsk");
            C<locationText>("camsRecordingsBuyCamerasTextAsk");

            // The fridge, bed and works parts are built after the shared objects they look up.
            BuildFridge();
            BuildBed();
            BuildWorks();
        }

        static void BuildFridge()
        {
            // The neighbour controller exists but is disabled.
            O("NeighbourController", typeof(NeighbourController)).GetComponent<NeighbourController>().enabled = false;
            foreach (var t in new[] { "Chinese", "Fruit", "Hotdog", "Pizza", "Chicken", "Yogurt", "Coffee" })
            {
                var path = t == "Coffee" ? "coffeeMaker" : "fridgeContent/fridgeContent" + t;
                var f = C<clickFood>(path);
                // The type is the lower-cased name, for example "pizza", and it matches the
                // foodClick type "fruit" in the tests.
                f.type = t.ToLower();
                // states[n] is named food plus n, so one pizza left shows Pizza1.
                f.states = new[] { S(t + "0"), S(t + "1"), S(t + "2"), S(t + "3") };
                O(path, typeof(SpriteRenderer), typeof(BoxCollider));
                O(path + "/fridgeContentBg");
                T(path + "/fridgeContentTotal");
                O(path + "/popupPosition").transform.position = new Vector3(7, 8, 0);
                for (int i = 1; i <= 4; i++)
                {
                    // popupPosition1 to popupPosition4 sit at (i, 2, 0). The hover test expects
                    // the popup at popupPosition2's x and y.
                    O(path + "/popupPosition" + i).transform.position = new Vector3(i, 2, 0);
                    // The collider name uses the path's last segment:
                    // fridgeContent/fridgeContentPizza gives fridgeContentPizzaCollider1.
                    // coffeeMaker has no slash, so LastIndexOf returns -1 and the whole name is
                    // used.
                    O(path + "/" + path.Substring(path.LastIndexOf('/') + 1) + "Collider" + i, typeof(BoxCollider));
                }
            }
            // The food popup is parked off-screen until a hover moves it.
            O("foodPopUp").transform.position = new Vector3(20000, 20000, 0);
            O("foodPopUp/foodPopUpBg1");
            foreach (var p in new[] { "foodPopUp/foodPopUpBg2/foodPopUpText1", "foodPopUp/foodPopUpBg2/foodPopUpText2", "foodPopUp/foodPopUpBg3/foodPopUpText1", "foodPopUp/foodPopUpBg3/foodPopUpText2", "foodPopUp/foodPopUpBg3/foodPopUpText3" })
                T(p);
            // Clicking the open door closes the fridge, and clicking the closed one opens it.
            C<fridgeDoorClick>("fridgeDoorOpen").to = "close";
            C<fridgeDoorClick>("fridgeDoorClose").to = "open";
            O("fridgeDoorOpen", typeof(OnMouseOutline), typeof(SpriteRenderer));
            O("fridgeDoorClose", typeof(OnMouseOutline), typeof(SpriteRenderer));
            // The fridge starts closed, so only the closed door is active.
            Get("fridgeDoorOpen").SetActive(false);
            O("fridgeBadges"); O("fridgeOrderFoodFastfoodTutorial");
            C<fridgeOutsieClick>("fridgeBlock");
            // The prize holder starts with an empty prize list.
            C<prizeController>("prizeHolder", false).prizesList = new Hashtable();
            O("prizeHolderItems/corazon1");
            O("prizeHolderPopup").SetActive(false);
            OrderPanel("fridgeOrderFoodFastfood", "fastfood", "fridgeOrderPizza", "fridgeOrderHotDog", "fridgeOrderChinese");
            OrderPanel("fridgeOrderFoodMarket", "market", "fridgeOrderFruits", "fridgeOrderYogurts", "fridgeOrderChicken", "fridgeOrderCoffee");
            foreach (var s in new[] { "fridgeOrderFoodOrderTime", "fridgeOrderFoodOrderTime2" }) T("fridgeOrderFoodMarket/" + s);
            O("fridgeOrderFoodMarket/fridgeOrderFoodLimusine");
            T("fridgeOrderFoodMarket/fridgeOrderFoodOrderPromo");
            C<locationText>("fridgeOrderFoodMarket/fridgeOrderFoodOrderPromo");
            C<badgeInterface>("fridgeBadges/badgeFastfood").id = "fastfood";
            C<badgeInterface>("fridgeBadges/badgeMarket").id = "market";
            Main.fridgeControllerComponent = C<FridgeController>("fridge");   // after the panels: their Starts warm lookups first
            O("fridge", typeof(ShowFridgeController));
        }

        /// <summary>
        /// Every line gets a quantity starting at "0", a total, an offer text and more/less
        /// buttons. The panel has its own total and an order button that carries the panel type.
        /// </summary>
        static void OrderPanel(string panel, string type, params string[] lines)
        {
            foreach (var l in lines)
            {
                var p = panel + "/" + l;
                C<foodPriceInterface>(p);
                T(p + "/fridgeOrderFoodOrderQuantity").text = "0";
                T(p + "/fridgeOrderFoodOrderTotal");
                T(p + "/offerContainer");
                C<offerInterface>(p + "/offerContainer");
                T(p + "/fridgeOrderFoodOrderText");
                C<locationText>(p + "/fridgeOrderFoodOrderText");
                C<changeQuantityButton>(p + "/more").type = "more";
                C<changeQuantityButton>(p + "/less").type = "less";
                O(p + "/more", typeof(SpriteRenderer)); O(p + "/less", typeof(SpriteRenderer));
            }
            T(panel + "/fridgeOrderFoodOrderTotal");
            // The type, "fastfood" or "market", tells the order button which kind of order it
            // places.
            C<orderButton>(panel + "/fridgeOrderFoodOrderButton").type = type;
            O(panel + "/fridgeOrderFoodOrderButton", typeof(BoxCollider), typeof(SpriteRenderer));
        }

        static void BuildBed()
        {
            Main.bedControllerComponent = C<bedController>("bed");
            O("bed", typeof(BoxCollider));
            foreach (var b in new[] { "more", "less", "sleep", "close" })
            {
                // The option name is bedOption plus the capitalised type, so "more" gives
                // bedOptionMore.
                var p = "bed/bedOptions/bedOption" + char.ToUpper(b[0]) + b.Substring(1);
                var i = C<bedControllerInterface>(p);
                i.type = b; i.activeImage = S("active"); i.inactiveImage = S("inactive");
                O(p, typeof(SpriteRenderer));
            }
            T("bed/bedOptions/bedOptionQuantity");
            var q = C<locationText>("bed/bedOptions/bedOptionQuantity");
            // The hours label shows "4 " before the localised "hours" text.
            q.section = "sleep"; q.textId = "hours"; q.extraTextBefore = "4 ";
            T("bed/bedOptions/bedPopupText");
            C<locationText>("bed/bedOptions/bedPopupText");
        }

        static void BuildWorks()
        {
            Main.worksControllerComponent = C<WorksController>("Works");
            O("Works/worksList"); O("Works/closeAll"); O("toRemove");
            var e = C<workInterface>("templates/tplworksListEntry");
            // The animated and static arrays share the same two sprites.
            e.yellow = e.yellowStatic = new[] { S("yellow0"), S("yellow1") };
            e.gray = e.grayStatic = new[] { S("gray0"), S("gray1") };
            O("templates/tplworksListEntry", typeof(SpriteRenderer), typeof(changeNotifyInterface));
            foreach (var s in new[] { "workInfoHour", "workInfoCondition", "workInfoTitle", "workInfoMoney", "workInfoDescription", "workInfoTime" })
                T("Works/workInfo/" + s);
            foreach (var s in new[] { "workInfoAccept", "workInfoClose", "workInfoCloseFired", "workInfoFired" })
                C<workButtonInterface>("Works/workInfo/" + s).action = s == "workInfoAccept" ? "accept" : "close";
            T("Works/workFeedback/workFeedbackText");
            O("Works/workFeedback/workFeedbackImage", typeof(SpriteRenderer));
            C<workButtonInterface>("Works/workFeedback/workFeedbackClose").action = "closeFeedback";
        }

        /// <summary>Sets the game time and the clock fields main.updateClock derives from it.</summary>
        public static void SetTime(float t)
        {
            // With t equal to 10 hour constants, day is 0, rawHour is 10, hour is 10 and minutes
            // is 0. One day constant plus 9.5 hour constants gives day 1, hour 9 and minutes 30.
            main.time = t;
            main.day = (int)Mathf.Floor(t / main.dayConstant);
            main.rawHour = (t - main.day * main.dayConstant) / main.hourConstant;
            main.hour = (int)main.rawHour;
            main.minutes = (int)((main.rawHour - main.hour) * 60);
        }

        /// <summary>Runs frames while game time passes with the scaled frame time, as main.clock does.</summary>
        public static void Pass(int frames, float dt = 1f / 60f)
        {
            for (int i = 0; i < frames; i++)
            {
                // The frame runs first, so myTime.deltaTime holds this frame's value before game
                // time adds it; dt itself is never added.
                EngineHost.Frame(dt);
                SetTime(main.time + myTime.deltaTime);
                // Future events are checked against the new hour only while Time.timeScale is not
                // 0.
                if (Time.timeScale != 0) Main.events.checkFutureEvents(main.hour);
            }
        }

        /// <summary>Runs frames until the condition holds (at most n frames).</summary>
        public static void Until(Func<bool> done, int n = 5000, float dt = 1f / 60f)
        {
            // The condition is checked before each frame, so one that already holds runs no
            // frames. After n frames it returns without failing, and the caller's asserts catch
            // it.
            for (int i = 0; i < n && !done(); i++) Pass(1, dt);
        }

        /// <summary>
        /// main.getObject is tried first, and GameObject.Find only when that yields null.
        /// </summary>
        public static GameObject Get(string path) => main.getObject(path) ?? GameObject.Find(path);
    }
}
