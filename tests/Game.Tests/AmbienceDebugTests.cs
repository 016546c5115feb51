// The scenery on the camera feeds (LightController, CarController, VacaController, HumoController, LobaController,
// CameraScrollController), the story panels (marqueeController, naveController, operadoraController), the
// "peole" black-screen event (peoleController), and the debug tools (DebugScript, debug, the debug keys of the
// bank, needs, fridge, neighbour and tiredness). Feeds are built under storiesContainer as the stories'
// scenes sit; the apartment is HomeScene's and the stories StoryScene's.
using System;
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a fresh scene through Scene.Reset, StoryScene.Build or Home.Build. It
    /// wires only the objects its controllers look up, drives game time with EngineHost.Frame, Run
    /// and Key, and then checks what the controllers changed.
    /// </summary>
    public class AmbienceDebugTests
    {
        /// <summary>
        /// Tests call O again with a path they already built to reach that same object. For
        /// example, Sr(cam + "day") both wires the day layer and later reads its alpha.
        /// </summary>
        static GameObject O(string path, params Type[] c) => Scene.Obj(path, c);
        static T Get<T>(string path) => O(path).GetComponent<T>();
        static SpriteRenderer Sr(string path) => O(path, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        /// <summary>
        /// The event list is wrapped as the value of key "e" so that a JSON object is parsed. It is
        /// then taken back out as a script Array and run by the events object against the given
        /// story.
        /// </summary>
        static void Events(string json, storyController sc) =>
            main.@object.events.processEvents(JSONUtils.ParseJSON("{\"e\":" + json + "}")["e"] as Arr, sc);

        [Fact]
        public void Ambience_FeedLayersFollowTheLightAndTheSceneryMoves()
        {
            Scene.Reset();
            Scene.Add<myTime>("clock");
            const string cam = "storiesContainer/StoryPark/camA/";
            main.hour = 21;
            // The layers follow this light level: the day layer takes 0.25 as its alpha, and the
            // night layer takes the rest, 0.75.
            main.lightMod = 0.25f;

            // day and night layers and the lamp's night tint
            var light = Scene.Add<LightController>("storiesContainer/StoryPark/camA");
            light.dayLayers = new[] { Sr(cam + "day").gameObject };
            light.nightLayers = new[] { Sr(cam + "night").gameObject };
            light.nightLayersTint = new[] { Sr(cam + "lamp").gameObject };
            light.nightLayersTintColor = new Color32(0, 0, 100, 255);
            // Empty arrays leave the night-vision and variable-activation groups with nothing to
            // switch.
            light.nightVisionLayers = light.nightVisionVisibleLayers = light.variableActivation = new GameObject[0];
            // traffic: five lanes, 55 vehicles with their headlights
            for (int i = 1; i <= 55; i++) { O(cam + "vehiculo" + i + "/body/shadow"); Sr(cam + "vehiculo" + i + "/body/light").enabled = false; }
            O(cam + "carStart").transform.position = new Vector3(-100, 0, 0);
            O(cam + "carEnd").transform.position = new Vector3(100, 10, 0);
            var lanes = Enumerable.Range(1, 5).Select(i => Scene.Add<CarController>(cam + "carril" + i)).ToArray();
            // Only the first lane runs. The other four are disabled and handed to it as otherCar1
            // to otherCar4, and its start and end points sit at x −100 and x 100.
            foreach (var lane in lanes.Skip(1)) lane.enabled = false;
            (lanes[0].otherCar1, lanes[0].otherCar2, lanes[0].otherCar3, lanes[0].otherCar4) = (lanes[1], lanes[2], lanes[3], lanes[4]);
            lanes[0].startPoint = O(cam + "carStart");
            lanes[0].endPoint = O(cam + "carEnd");
            // the cow, the she-wolf's double and the panning background
            var cow = O(cam + "vaca", typeof(Animator), typeof(VacaController)).GetComponent<Animator>();
            Sr(cam + "woman").sprite = new Sprite { name = "woman1" };
            var loba = O(cam + "loba", typeof(SpriteRenderer), typeof(LobaController)).GetComponent<SpriteRenderer>();
            // pan sits at x 100 so that the background's world x and local x differ by 100, which
            // the last check uses.
            O("pan").transform.position = new Vector3(100, 0, 0);
            O("pan/bg/leftLimit").transform.localPosition = new Vector3(-4, 0, 0);
            var bg = O("pan/bg", typeof(CameraScrollController)).transform;

            EngineHost.Frame();
            Assert.Equal(0.25f, Sr(cam + "day").color.a, 3);
            Assert.Equal(0.75f, Sr(cam + "night").color.a, 3);
            Assert.InRange(Sr(cam + "lamp").color.r, 0.24f, 0.26f);      // three quarters of the way to the night tint
            // Blue blends from white toward 100/255: 1 + 0.75 × (100/255 − 1) ≈ 0.544. Red gives 1
            // − 0.75 = 0.25.
            Assert.InRange(Sr(cam + "lamp").color.b, 0.54f, 0.55f);
            // Exactly one vehicle must be at z −25, and that is the car the rest of the test
            // follows.
            var car = Enumerable.Range(1, 55).Select(i => O(cam + "vehiculo" + i)).Single(v => v.transform.position.z == -25);
            Assert.True(car.transform.Find("body/light").GetComponent<SpriteRenderer>().enabled);  // 21:00, lights on
            Assert.Equal("woman1", loba.sprite.name);

            light.fullLight();                                         // nightCameraBtn: night vision on
            EngineHost.Run(1);
            Assert.Equal(1f, Sr(cam + "day").color.a);
            Assert.Equal(0f, Sr(cam + "night").color.a);
            Assert.InRange(car.transform.position.x, 5f, 70f);        // a 1.2-1.8 s crossing
            Assert.InRange(bg.localPosition.x, -1.1f, -0.9f);          // panning left at one unit a second
            // normal() returns the layers to lightMod, so the night layer is back at 0.75 after
            // the next wait.
            light.normal();
            Sr(cam + "woman").sprite = new Sprite { name = "woman2" };
            // This wait ends 2.5 s after the first frame. At one unit a second the background
            // would be at −2.5, so an exact −2 shows that it stopped there.
            EngineHost.Run(1.5f);
            Assert.Equal(0.75f, Sr(cam + "night").color.a, 3);
            Assert.Equal(-2f, bg.localPosition.x);                     // the margin, halfway to leftLimit
            Assert.Equal("woman2", loba.sprite.name);
            // Five seconds have now passed. The background reached −2 at 2 s and waited until 4 s,
            // and one second moving right brings it near −1.
            EngineHost.Run(2.5f);
            Assert.InRange(bg.localPosition.x, -1.2f, -0.85f);         // two seconds' wait, then back right
            // The world x is pan's 100 plus the local x, because pan is neither rotated nor
            // scaled.
            Assert.Equal(100 + bg.localPosition.x, bg.position.x, 3);

            // Only membership in the cow's set of state names is checked, so any of those states
            // reached after 55 s passes.
            EngineHost.Run(55);
            Assert.Contains(cow.currentState, new[] { "seTumba", "respira", "cola", "dePie", "muge", "seLevanta" });
        }

        [Fact]
        public void StoryPanels_MarqueeBoardsShipCountdownAndOperatorIdles()
        {
            StoryScene.Build();
            var sc = StoryScene.AddStory("story1");
            // snMarquee: one lit billboard a day
            var names = Enumerable.Range(1, 8).Select(i => "luminosovota" + i).Concat(Enumerable.Range(1, 9).Select(i => "luminosocine" + i))
                .Concat(Enumerable.Range(1, 7).Select(i => "luminosomusica" + i)).ToArray();
            foreach (var n in names) O("StorySn/camA/" + n);
            var marquee = Scene.Add<marqueeController>("StorySn/camA");
            // lostInSpace: the ship's panel on its first camera, the day on its second
            foreach (var t in new[] { "textoPrimerPlano1", "textoPrimerPlano2", "textoPrimerPlano3" }) O("StoryShip/camA/" + t, typeof(TextMeshPro));
            O("StoryShip/camB/textoDia", typeof(TextMeshPro), typeof(locationText));
            O("StoryShip/camB/capaRoja");
            var nave = Scene.Add<naveController>("StoryShip/camA/camera1Bg");
            // callCenter's operator, on story1's feed
            var feed = sc.transform.GetChild(0);
            var blue = new GameObject("blueScreen");
            blue.transform.SetParent(feed, false);
            ((SpriteRenderer)blue.AddComponent(typeof(SpriteRenderer))).enabled = false;
            var op = new GameObject("teleoperadora");
            op.transform.SetParent(feed, false);
            foreach (var t in new[] { typeof(SpriteRenderer), typeof(Animator), typeof(operadoraController) }) op.AddComponent(t);

            // StoryScene.At sets the story clock that the panels read, and the frame after it
            // applies the new time.
            StoryScene.At(0, 9, 30);
            EngineHost.Frame();
            var lit = names.Where(n => O("StorySn/camA/" + n).activeSelf).ToArray();
            Assert.Single(lit);
            // The lit billboard is the one named "luminoso" followed by the first entry of the
            // marquee's saved messages list.
            Assert.Equal("luminoso" + ((Arr)marquee.collectData()["messages"])[0], lit[0]);
            Assert.Equal("Próxima comunicación: 3 Horas", Get<TextMeshPro>("StoryShip/camA/textoPrimerPlano2").text);
            Assert.Equal("estado4_alegreQuieta", op.GetComponent<Animator>().currentState);

            EngineHost.Run(1.5f);
            // After 1.5 s the operator may be in any of its estado4_alegre states, so only the
            // prefix is checked.
            Assert.StartsWith("estado4_alegre", op.GetComponent<Animator>().currentState);   // the idle queue plays
            StoryScene.At(0, 11, 40);
            EngineHost.Frame();
            Assert.Equal("Comuniación inminente", Get<TextMeshPro>("StoryShip/camA/textoPrimerPlano2").text);
            StoryScene.At(14, 10, 0);
            EngineHost.Frame();
            Assert.Equal(new[] { "luminosovota8" }, names.Where(n => O("StorySn/camA/" + n).activeSelf));  // election day

            // A disabled storyController on StoryShip is registered as lostInSpace and its rescued
            // flag is set. The naveRescued event is then run against story1 and rewrites the
            // ship's panels.
            var ship = (storyController)O("StoryShip").AddComponent(typeof(storyController));
            ship.enabled = false;
            main.storiesControllers["lostInSpace"] = ship;
            main.@object.setVar("lostInSpace_rescatada", true);
            Events("[{\"type\":\"naveRescued\"}]", sc);
            Assert.Equal("Escotilla abiera", Get<TextMeshPro>("StoryShip/camA/textoPrimerPlano2").text);
            Assert.Equal("Oxigeno vacio", Get<TextMeshPro>("StoryShip/camA/textoPrimerPlano1").text);
            Assert.Equal("", Get<TextMeshPro>("StoryShip/camB/textoDia").text);
        }

        [Fact]
        public void StoryPanels_MarqueeMakesAFreshListWhenLoadedDataHoldsNone()
        {
            StoryScene.Build();
            var names = Enumerable.Range(1, 8).Select(i => "luminosovota" + i).Concat(Enumerable.Range(1, 9).Select(i => "luminosocine" + i))
                .Concat(Enumerable.Range(1, 7).Select(i => "luminosomusica" + i)).ToArray();
            foreach (var n in names) O("StorySn/camA/" + n);
            var marquee = Scene.Add<marqueeController>("StorySn/camA");
            StoryScene.At(0, 9, 30);
            EngineHost.Frame();
            var first = (Arr)marquee.collectData()["messages"];
            // The list holds 16 entries, fewer than the 24 billboards.
            Assert.Equal(16, first.length);

            // Loading data that has no messages key must make the marquee build a new list on the
            // next frame.
            marquee.setData(new Hashtable());                          // data without "messages"
            StoryScene.At(1, 9, 30);
            // The frame runs on a worker task with a five-second limit. A frame that never returns
            // fails the test instead of blocking the whole run.
            Assert.True(System.Threading.Tasks.Task.Run(() => EngineHost.Frame()).Wait(TimeSpan.FromSeconds(5)));
            var fresh = (Arr)marquee.collectData()["messages"];
            Assert.NotSame(first, fresh);
            Assert.Equal(16, fresh.length);
            // With the clock's first argument at 1, the lit billboard follows entry 1 of the fresh
            // list, just as entry 0 did at 0.
            Assert.Equal(new[] { "luminoso" + fresh[1] }, names.Where(n => O("StorySn/camA/" + n).activeSelf));
        }

        [Fact]
        public void SmokeAndPeoleEvents_DriftTheSmokeAndRunTheWhippedBlackScreen()
        {
            Home.Build();
            var empty = main.@object.getStory("empty");
            var smoke = Scene.Add<HumoController>("Humo/humo1");
            Scene.Add<HumoController>("Humo/humo2").transform.position = new Vector3(300, 0, 0);
            Events("[{\"type\":\"startSmoke\"}]", empty);
            Assert.InRange(smoke.speed, 4, 14);
            // startSmoke gives each smoke a random speed between 4 and 14. Pinning it to 10 makes
            // the positions below computable: about 10 after one second.
            smoke.speed = 10;
            EngineHost.Run(1);
            Assert.InRange(smoke.transform.position.x, 9.5f, 11f);
            // 81 s at 10 units a second is 810, past the 800 turn point, so the smoke has gone
            // back and moved on about 10 units.
            EngineHost.Run(80);
            Assert.InRange(smoke.transform.position.x, 0f, 20f);      // back to its start past x 800
            // endSmoke stops the drift, so the x no longer changes, and lifts the whole Humo group
            // to y 20000.
            Events("[{\"type\":\"endSmoke\"}]", empty);
            var x = smoke.transform.position.x;
            EngineHost.Run(1);
            Assert.Equal(x, smoke.transform.position.x);
            Assert.Equal(20000f, Home.Get("Humo").transform.position.y);

            O("latigoSound", typeof(AudioSource), typeof(AudioController));
            Scene.Add<peoleController>("peoleController");
            // The empty story is also registered as autumnPlace for the peole event.
            main.storiesControllers["autumnPlace"] = empty;
            Events("[{\"type\":\"peoleEvent\",\"events\":[{\"type\":\"setVar\",\"name\":\"peoleDone\",\"value\":\"true\"}]}]", empty);
            // The screen goes black at once: the cursor is locked and the mouse object is hidden.
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Home.Get("mouse").activeSelf);
            EngineHost.Run(2);
            Assert.Equal(12f, Time.timeScale);                          // black, the whip, the hours fly
            Assert.True(Home.Get("latigoSound").GetComponent<AudioSource>().isPlaying);
            Scene.Frames(420);                                          // 5 s of real time, then back from black
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Home.Get("mouse").activeSelf);
            // By now the nested setVar has run. The variable is stored with the story's name in
            // front, as empty_peoleDone.
            Assert.Equal("true", main.@object.getVar("empty_peoleDone"));
        }

        [Fact]
        public void DebugKeys_OnlyInDebugMode()
        {
            Home.Build();
            HungerController.hunger = 50;
            var overlay = Home.Get("DebugObject").GetComponent<DebugScript>();
            overlay.enabled = true;
            Home.Get("NeighbourController").GetComponent<NeighbourController>().enabled = true;
            EngineHost.Frame();
            // The values are read after one frame so that the checks below measure only what the
            // keys change.
            float hunger = HungerController.hunger, sleep = SleepController.sleep;
            // Without debugMode every debug key is ignored. Money stays 100, hunger and sleep move
            // by at most one, the overlay stays shown and the tiredness effect stays off.
            foreach (var k in new[] { KeyCode.Alpha3, KeyCode.Alpha2, KeyCode.A, KeyCode.K, KeyCode.M, KeyCode.B, KeyCode.Alpha4 }) EngineHost.Key(k);
            Assert.Equal(100f, main.money);
            Assert.InRange(HungerController.hunger - hunger, -1f, 1f);
            Assert.InRange(SleepController.sleep - sleep, -1f, 1f);
            Assert.True(overlay.showGUI);
            Assert.False(Home.Get("parpados").GetComponent<TiredEffectManager>().activated);

            main.@object.debugMode = true;                              // genericConfig "debug", as main.ownStart reads it
            main.genericConfig["debug"] = true;
            main.genericConfig["demoMode"] = true;
            // The fridge's last offer is kept to show that B replaces it.
            var offer = Home.Get("fridge").GetComponent<FridgeController>().collectData()["lastOffer"];
            EngineHost.Key(KeyCode.Alpha3);
            EngineHost.Key(KeyCode.E);
            Assert.Equal(150f, main.money);                             // +100, -50
            EngineHost.Key(KeyCode.Alpha2);
            // Alpha2 adds about 10 hunger and A takes about 10 sleep, both measured from the
            // values read before the keys.
            Assert.InRange(HungerController.hunger - hunger, 9f, 11f);
            EngineHost.Key(KeyCode.A);
            Assert.InRange(SleepController.sleep - sleep, -11f, -9f);
            EngineHost.Key(KeyCode.K);
            Assert.False(overlay.showGUI);                              // the overlay off, and on again
            EngineHost.Key(KeyCode.K);
            Assert.True(overlay.showGUI);
            EngineHost.Key(KeyCode.B);
            Assert.NotEqual(offer, Home.Get("fridge").GetComponent<FridgeController>().collectData()["lastOffer"]);
            EngineHost.Key(KeyCode.M);
            // M starts the tiredness: the eyelid effect switches on, and the sleep foreground
            // plays its aviso state.
            Assert.True(Home.Get("parpados").GetComponent<TiredEffectManager>().activated);
            Assert.Equal("aviso", Home.Get("sleepForeground").GetComponent<Animator>().currentState);
            EngineHost.Key(KeyCode.Alpha4);                             // the neighbour's knock, in demo mode
            // Alpha4 only queues the knock, so the future events must hold a knockDoor entry whose
            // image is Vecino.
            Assert.Contains(main.@object.events.getFutureEvents().Cast<Hashtable>(), e => (string)e["type"] == "knockDoor" && (string)e["image"] == "Vecino");
        }

        [Fact]
        public void DebugZ_UnlocksTheSmallZonesWordsOfTheSelectedFeed()
        {
            StoryScene.Build();
            var sc = StoryScene.AddStory("story1");
            StoryScene.Select(sc);
            O("selectorWordAnimator", typeof(Animator));
            PlayerPrefs.SetInt("tutorialEnabled", 0);
            Scene.Add<debug>("debugTools");
            EngineHost.Frame();
            EngineHost.Key(KeyCode.Z);
            // Z unlocks nothing before debugMode is set.
            Assert.False(sc.checkKeyword("key"));
            main.@object.debugMode = true;
            EngineHost.Key(KeyCode.Z);
            // With debugMode set, Z unlocks each of the four small-zone words of the selected
            // feed.
            Assert.True(new[] { "key", "ann", "elmStreet", "lamp" }.All(sc.checkKeyword));
            Assert.False(sc.checkKeyword("optionA"));                   // the selector's options are left to pick
            Assert.False(Cursor.visible);
        }
    }
}
