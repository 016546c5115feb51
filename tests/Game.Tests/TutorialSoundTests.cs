// Tutorial pop-ups (TutorialController, closeTutorialInterface, TutorialFoodClose, arrowTutorial, wordTutorial),
// the safety net's hints (safetyNetController) and the sound (MusicController, FxController, AudioController,
// mixerController, phoneVoiceInterface). The apartment is HomeScene's; the tutorial panel, the hint blocks and the
// lookups the checks make are added here by the names the code finds them.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
    /// <summary>
    /// xUnit facts that drive the tutorial pop-up, the safety-net hints and the sound components
    /// through EngineHost frames, runs and clicks, then read the results back through Home.Get,
    /// GameObject.Find or component fields; each fact builds its scene from scratch with
    /// Home.Build, StoryScene.Build or Scene.Reset.
    /// </summary>
    public class TutorialSoundTests
    {
        static GameObject O(string path, params Type[] c) => Scene.Obj(path, c);
        /// <summary>
        /// Adds the behaviour at the path and turns its enabled flag off, so the code under test
        /// can still find the component while its own updates stay switched off.
        /// </summary>
        static T Off<T>(string path) where T : Behaviour
        {
            var b = Scene.Add<T>(path);
            b.enabled = false;
            return b;
        }
        /// <summary>
        /// The tutorial panel's current message; the facts compare it after each pop-up opens or
        /// chains to the next one.
        /// </summary>
        static string Text => Scene.Text("tutorialControllerText");
        /// <summary>
        /// Reads the AudioSource on a Home object, for the isPlaying and playCount checks.
        /// </summary>
        static AudioSource Sound(string path) => Home.Get(path).GetComponent<AudioSource>();

        /// <summary>The apartment at 10:00 of day 0 with the tutorial panel (parked) and the overlays its checks read.</summary>
        static TutorialController Tutorial()
        {
            Home.Build();
            // The close button's click is heard through this source; the first fact expects
            // exactly one play after one click.
            O("clickSound", typeof(AudioSource));
            // The overlays below are present but disabled: the tutorial's checks look them up by
            // name, and the third fact opens the diary through its diaryOpen field.
            Off<installingAppInterface>("installingApp");
            Off<ChatController>("Chat");
            Off<PhoneController>("Phone");
            Off<diaryController>("diaryObject");
            O("tutorialControllerText", typeof(TextMeshPro));
            O("tutorialControllerImage", typeof(SpriteRenderer));
            O("tutorialControllerBg", typeof(SpriteRenderer));
            // The close button is a child of tutorialController, so clicking it reaches
            // closeTutorialInterface under the panel it closes.
            O("tutorialController/tutorialClose", typeof(BoxCollider), typeof(closeTutorialInterface));
            // The panel starts parked at 30000; once closed it sits at x 10000 instead, which is
            // how the first fact tells a closed panel from one that never opened.
            O("tutorialController").transform.position = new Vector3(30000, 30000, 0);
            return Scene.Add<TutorialController>("tutorialController");
        }

        /// <summary>
        /// A one-word array for addWords; what opens the pop-up is the running total of the counts
        /// passed alongside it, not the array.
        /// </summary>
        static Arr Words() => new Arr(new object[] { new GameObject("word") });

        [Fact]
        public void Tutorial_WordsPopUpFadesInItsBackdropPopsInAndClosesForGood()
        {
            var t = Tutorial();
            EngineHost.Frame();
            t.addWords(2, Words());                                    // main.addText: two clickable words
            // Two words are not enough: the words pop-up waits for a total of three, and the next
            // call's 1 brings 2 + 1 to 3.
            Assert.False(t.status());
            t.addWords(1, Words());                                    // the third
            Assert.Equal("Click the highlighted words.", Text);
            Assert.True(t.status());
            // Opening a pop-up plays the pop sound from the sound container.
            Assert.True(Sound("soundContainer/alpha_Suck Pop Message1").isPlaying);

            // 0.3 s in 0.04 s steps leaves the backdrop partway (alpha 0.3 to 0.8) while the
            // picture's scale is still 0, so the two animations run one after the other.
            EngineHost.Run(0.3f, 0.04f);                              // the backdrop fades in first
            Assert.InRange(Home.Get("tutorialControllerBg").GetComponent<SpriteRenderer>().color.a, 0.3f, 0.8f);
            Assert.Equal(0f, Home.Get("tutorialControllerImage").transform.localScale.x);
            EngineHost.Run(0.9f, 0.04f);                              // then the picture and text pop in
            // The backdrop settles at alpha 0.82; the 1 to 1.1 ranges on the picture and text let
            // the pop's scale end at or just above 1.
            Assert.Equal(0.82f, Home.Get("tutorialControllerBg").GetComponent<SpriteRenderer>().color.a, 4);
            Assert.InRange(Home.Get("tutorialControllerImage").transform.localScale.x, 1f, 1.1f);
            Assert.InRange(Home.Get("tutorialControllerText").transform.localScale.y, 1f, 1.1f);

            // One click closes the pop-up for good: status goes false, the panel moves to x 10000
            // and the click sound plays once.
            EngineHost.Click(Home.Get("tutorialClose"));
            Assert.False(t.status());
            Assert.Equal(10000f, t.transform.position.x);
            Assert.Equal(1, Sound("clickSound").playCount);
            // A fresh total of three does not reopen the words topic once it has been shown.
            t.addWords(3, Words());
            Assert.False(t.status());                                  // shown once
        }

        [Fact]
        public void Tutorial_CirclesChainIntoContactsSearchShowsPartTwoAfterClosingAndOffCountsAsSeen()
        {
            var t = Tutorial();
            EngineHost.Frame();
            var close = Home.Get("tutorialClose");
            // Both topics are switched on before showCircleContact, so it shows circles first and
            // queues contacts behind them.
            t.enableCircle();                                          // diaryController: a circle and a contact to show
            t.enableContact();
            t.showCircleContact();
            Assert.Equal("Circles fill in when you find enough words.", Text);
            EngineHost.Click(close);
            Assert.Equal("Some words let you chat or call.", Text);  // closing circles opens contacts
            Assert.True(t.status());
            EngineHost.Click(close);
            // With both topics already seen, asking again opens nothing.
            t.showCircleContact();
            Assert.False(t.status());

            t.showSearchFull();                                        // installAppInterface: the browser installed
            Assert.Equal("Search a word in the browser.", Text);
            EngineHost.Click(close);
            // Part two appears one frame after part one is closed, not in the click itself.
            EngineHost.Frame();
            Assert.Equal("Search two words together.", Text);
            Assert.True(t.status());
            EngineHost.Click(close);

            // With the box unticked, three words keep the panel closed.
            PlayerPrefs.SetInt("tutorialEnabled", 0);                  // the menu's tutorial box unticked
            t.addWords(3, Words());
            Assert.False(t.status());
            PlayerPrefs.SetInt("tutorialEnabled", 1);
            // Ticking it again does not bring the words topic back: reaching the trigger while the
            // tutorial was off used it up.
            t.addWords(3, Words());
            Assert.False(t.status());
        }

        [Fact]
        public void Tutorial_KitchenHintComesAfter80UncoveredSecondsOnceTheLandlordCame()
        {
            var t = Tutorial();
            // Without the landlord flag even 100 seconds bring no hint.
            EngineHost.Run(100, 0.5f);
            Assert.False(t.status());
            main.@object.setVar("empty_landlordFirstTime", true);
            var diary = Home.Get("diaryObject").GetComponent<diaryController>();
            diary.diaryOpen = true;
            EngineHost.Run(100, 0.5f);
            // The 100 seconds with the diary open leave the timer where it was, so only the
            // uncovered seconds that follow are counted.
            Assert.False(t.status());                                  // time with the diary open does not count
            diary.diaryOpen = false;
            // 79 uncovered seconds stay short of 80; the next 3, in half-second steps, cross it at
            // 82.
            EngineHost.Run(79, 0.5f);
            Assert.False(t.status());
            EngineHost.Run(3, 0.5f);
            Assert.Equal("You are hungry. Go to the kitchen.", Text);
            Assert.True(t.status());
        }

        [Fact]
        public void TutorialFoodClose_ClosesTheFastFoodTutorialAndLiftsTheBlock()
        {
            Home.Build();
            EngineHost.Frame();                                        // the fridge starts with its pop-ups hidden
            var popup = Home.Get("fridgeOrderFoodFastfoodTutorial");
            // The close button is created under the fast-food pop-up, so the click below reaches
            // TutorialFoodClose.
            O("fridgeOrderFoodFastfoodTutorial/close", typeof(BoxCollider), typeof(TutorialFoodClose));
            var block = Home.Get("popUpBlock").GetComponent<popUpBlockUI>();
            // The block is raised first so the fact can see the close lift it.
            block.block();                                             // the order panel's block, left by orderButton
            popup.SetActive(true);
            EngineHost.Click(Home.Get("fridgeOrderFoodFastfoodTutorial/close"));
            Assert.False(popup.activeSelf);
            // Closing hides the pop-up, parks the block at x 20000 and plays the second pop sound.
            Assert.Equal(20000f, block.transform.position.x);
            Assert.True(Sound("soundContainer/alpha_Suck Pop Message2").isPlaying);
        }

        [Fact]
        public void ArrowTutorial_PlayShowsTheArrowAndBobsItDown()
        {
            Home.Build();
            var arrow = O("arrowTutorial", typeof(SpriteRenderer), typeof(arrowTutorial));
            // The arrow starts hidden at y 20, so showing it and its movement can both be
            // measured.
            arrow.GetComponent<SpriteRenderer>().enabled = false;
            arrow.transform.localPosition = new Vector3(10, 20, -1);
            arrow.GetComponent<arrowTutorial>().play();                // main.setTutorial over a word
            Assert.True(arrow.GetComponent<SpriteRenderer>().enabled);
            EngineHost.Run(0.25f);
            // 0.25 s at 3 units a second is 0.75 down: 20 - 0.75 = 19.25, inside 19 to 19.4.
            Assert.InRange(arrow.transform.localPosition.y, 19f, 19.4f);  // 3 units a second down
            EngineHost.Run(0.35f);
            // By 0.6 s the arrow sits between 19.4 and 20, so the bob has turned back upward
            // rather than carrying on down.
            Assert.InRange(arrow.transform.localPosition.y, 19.4f, 20f);  // back up after half a second
        }

        [Fact]
        public void WordTutorial_LoopsAWordFlyingIntoTheDiaryAndLightsIt()
        {
            Home.Build();
            var diary = O("diary", typeof(SpriteRenderer), typeof(changeNotifyInterface));
            // The diary gets an outline material and a hidden exclamation, the parts
            // changeNotifyInterface switches when the word lands.
            diary.GetComponent<changeNotifyInterface>().outline = new Material { name = "outline" };
            O("diary/exclamation").SetActive(false);
            // The diary sits at x 100; the flying word's x is checked on its way there.
            diary.transform.position = new Vector3(100, -50, 0);
            var word = O("tutorialWord/tutorialWordGO", typeof(SpriteRenderer));
            word.transform.localPosition = new Vector3(0, 10, 0);
            // The word rests hidden at local (0, 10); the end of each loop puts it back there.
            word.GetComponent<SpriteRenderer>().enabled = false;
            var anim = O("tutorialWord/mouseTutorial", typeof(SpriteRenderer), typeof(wordTutorial)).GetComponent<wordTutorial>();
            anim.frame1 = new Sprite { name = "up" };
            anim.frame2 = new Sprite { name = "down" };
            var frame = anim.GetComponent<SpriteRenderer>();

            // The hand's frame shows the click: "down" at 0.6 s, back to "up" by 1.5 s.
            EngineHost.Run(0.6f);
            Assert.Equal("down", frame.sprite.name);                  // the click
            EngineHost.Run(0.9f);
            Assert.Equal("up", frame.sprite.name);
            Assert.True(word.GetComponent<SpriteRenderer>().enabled);  // the word flies to the diary
            // At 1.5 s the word is visible and between x 30 and 70, on its way from the word's
            // spot to the diary at 100.
            Assert.InRange(word.transform.position.x, 30f, 70f);
            EngineHost.Run(1f);
            // At 2.5 s the diary's exclamation is lit; at 3.5 s it is off again and the word is
            // hidden back at its start, ready for the next loop.
            Assert.True(Home.Get("diary/exclamation").activeSelf);
            EngineHost.Run(1f);
            Assert.False(Home.Get("diary/exclamation").activeSelf);
            Assert.Equal(new Vector3(0, 10, 0), word.transform.localPosition);
            Assert.False(word.GetComponent<SpriteRenderer>().enabled);
        }

        // ---- the safety net ----

        static safetyNetController SafetyNet()
        {
            Home.Build();
            Off<ChatController>("Chat");
            Off<PhoneController>("Phone");
            Off<diaryController>("diaryObject");
            // Each hint object is parked at (10000, 10000), so the facts can see it move into
            // place and go back.
            foreach (var s in new[] { "tutorialKitchen", "blockTutorialKitchen", "blockTutorialDoor", "tutorialDoorMouse" })
                O(s).transform.position = new Vector3(10000, 10000, 0);
            main.gameStart = true;                                     // the Cameras app installed
            // The safety net is added last, after the objects it looks up by name.
            return Scene.Add<safetyNetController>("safetyNet");
        }

        [Fact]
        public void SafetyNet_KitchenHintBlocksTheScreenAfter80SecondsUntilThePlayerGoesThere()
        {
            var net = SafetyNet();
            main.@object.setVar("empty_landlordFirstTime", true);
            // With the landlord flag set, 79 seconds keep the net idle and 3 more, reaching 82,
            // open the kitchen hint.
            EngineHost.Run(79, 0.5f);
            Assert.Equal("idle", net.status());
            EngineHost.Run(3, 0.5f);
            Assert.Equal("enabled", net.status());                    // main pauses the game while it is
            // The kitchen hint moves to (167, 90) and its block to the origin, where it covers the
            // screen, and the debug data reports the kitchen hint as on.
            Assert.Equal(new Vector3(167, 90, 0), Home.Get("tutorialKitchen").transform.position);
            Assert.Equal(Vector3.zero, Home.Get("blockTutorialKitchen").transform.position);
            Assert.Equal(true, net.getDebugData()["kitchen"]);

            // Going to the kitchen ends the hint: the hint returns to x 10000 and the block to y
            // 10000.
            net.moveToKitchen();                                       // main.moveBackground("right")
            Assert.Equal("idle", net.status());
            Assert.Equal(10000f, Home.Get("tutorialKitchen").transform.position.x);
            Assert.Equal(10000f, Home.Get("blockTutorialKitchen").transform.position.y);
        }

        [Fact]
        public void SafetyNet_DoorHintAfterKitchenVisitsAndWordHintUntilTheWordIsClicked()
        {
            var net = SafetyNet();
            // The door's exclamation and outline are what the door hint lights; work1 is the
            // computer entry the hint dims and makes unclickable.
            O("door/exclamation").SetActive(false);
            Home.Get("door").GetComponent<changeNotifyInterface>().outline = new Material();
            var work = O("Works/worksList/work1", typeof(SpriteRenderer), typeof(BoxCollider));
            main.@object.setVar("empty_landlordFirstTime", true);
            EngineHost.Frame();
            for (int i = 0; i < 3; i++) net.moveToKitchen();          // the landlord came, then three kitchen visits
            // Three kitchen visits are not enough while the view faces the computer.
            EngineHost.Run(1);
            Assert.Equal("idle", net.status());                       // not while looking at the computer
            // camDirection is private on main, so reflection turns the view to the right, the
            // state the door hint waits for.
            typeof(main).GetField("camDirection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main.@object, "right");
            EngineHost.Frame(); EngineHost.Frame();                    // two checks in a row
            Assert.Equal("enabled", net.status());
            // The door comes forward to z -800, its block covers the screen, its exclamation
            // lights, and work1 loses its collider and is tinted to red 0.4.
            Assert.Equal(-800f, Home.Get("door").transform.position.z);
            Assert.Equal(Vector3.zero, Home.Get("blockTutorialDoor").transform.position);
            Assert.True(Home.Get("door/exclamation").activeSelf);
            Assert.False(work.GetComponent<BoxCollider>().enabled);
            Assert.Equal(0.4f, work.GetComponent<SpriteRenderer>().color.r, 3);
            // Opening the door undoes all of it: z back to 0, work1 clickable again and the block
            // parked at x 10000.
            net.openDoor();                                            // doorController on the player's click
            Assert.Equal("idle", net.status());
            Assert.Equal(0f, Home.Get("door").transform.position.z);
            Assert.True(work.GetComponent<BoxCollider>().enabled);
            Assert.Equal(10000f, Home.Get("blockTutorialDoor").transform.position.x);

            // the word hint: a third clickable word on the cameras, left unclicked, is framed
            typeof(main).GetField("camDirection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main.@object, "left");
            // The five pieces of the word frame are parked at x 5000, so the fact can see them
            // placed around the word and sent back.
            foreach (var s in new[] { "Left", "Right", "Top", "Bottom", "Line" })
                O("tutorialWord/blockTutorialWord" + s).transform.position = new Vector3(5000, 0, 0);
            O("tutorialWord/blockTutorialWordLine", typeof(LineRenderer));
            O("arrowTutorial", typeof(SpriteRenderer), typeof(arrowTutorial));
            // The word sits at (40, 20) with scale (30, 10); the frame positions below are worked
            // from these.
            var word = O("textCamera/container/wordKey", typeof(BoxCollider));
            word.transform.position = new Vector3(40, 20, 0);
            word.transform.localScale = new Vector3(30, 10, 1);
            // As with the tutorial pop-up, 2 then 1 adds up to the three words that open the hint.
            net.addWords(2, new Arr(new object[] { word }));
            Assert.False(net.clickInWordEnabled());
            net.addWords(1, new Arr(new object[] { word }));
            Assert.Equal("enabled", net.status());
            Assert.True(net.clickInWordEnabled());                    // the view does not pan away from it
            // The frame sits one x-scale to each side and two y-scales above and below: 40 - 30 =
            // 10 and 40 + 30 = 70 across, 20 + 20 = 40 and 20 - 20 = 0 up and down.
            Assert.Equal(new Vector3(10, 20, 0), Home.Get("blockTutorialWordLeft").transform.position);
            Assert.Equal(new Vector3(70, 20, 0), Home.Get("blockTutorialWordRight").transform.position);
            Assert.Equal(40f, Home.Get("blockTutorialWordTop").transform.position.y);
            Assert.Equal(0f, Home.Get("blockTutorialWordBottom").transform.position.y);
            // Clicking the word ends the hint: idle again, the arrow hidden and the frame pieces
            // back at x 5000.
            net.clickedWord();                                         // TextController.addKeyword
            Assert.Equal("idle", net.status());
            Assert.False(Home.Get("arrowTutorial").activeSelf);
            Assert.Equal(5000f, Home.Get("blockTutorialWordLeft").transform.position.x);
        }

        [Fact]
        public void SafetyNet_SearchHintFramesTheFirstKeywordOnTheThirdDiaryViewFromDayOne()
        {
            // A story scene with story1 selected supplies the diary the search hint frames.
            StoryScene.Build();
            var sc = StoryScene.AddStory("story1");
            StoryScene.Select(sc);
            O("selectorWordAnimator", typeof(Animator));
            main.gameStart = true;
            PlayerPrefs.SetInt("tutorialEnabled", 0);                  // the hints come with the tutorial pop-ups off too
            var net = Scene.Add<safetyNetController>("safetyNet");
            // The net is switched on here, with the tutorial setting left at 0.
            net.enabled = true;
            // The search hint's pieces and the browser's search screen parts are created for the
            // net to move or read.
            O("tutorialSearch");
            O("tutorialSearchMouse");
            O("blockTutorialSearchClick", typeof(BoxCollider), typeof(searchClickInterface));
            O("blockTutorialSearchLine", typeof(LineRenderer));
            foreach (var s in new[] { "searchButtonRemoveTerms", "searchButtonTxt", "searchTextBg" }) O("Browser/SearchScreen/" + s);
            // Five addKeyword events put five words into story1's diary, key first.
            main.@object.events.processEvents(JSONUtils.ParseJSON("{\"e\":[{\"type\":\"addKeyword\",\"id\":\"key\"},{\"type\":\"addKeyword\",\"id\":\"lamp\"},"
                + "{\"type\":\"addKeyword\",\"id\":\"ann\"},{\"type\":\"addKeyword\",\"id\":\"secret\"},{\"type\":\"addKeyword\",\"id\":\"time\"}]}")["e"] as Arr, sc);
            // Day 1, 10:00.
            StoryScene.At(1, 10, 0);
            for (int i = 0; i < 3; i++)
            {
                // The diary is opened three times; the first two views leave the net idle and are
                // shut through closeAll, and the third turns the search hint on.
                EngineHost.Click(GameObject.Find("diary"));
                EngineHost.Run(0.3f);
                Assert.Equal(i < 2 ? "idle" : "enabled", net.status());
                if (i < 2) { EngineHost.Click(GameObject.Find("closeAll")); EngineHost.Run(0.3f); }
            }
            // The framed word is the diary's first keyword: the click block holds it as wordGO and
            // sits at its height.
            var key = main.getObject("diarystory1/diaryWordkey");
            Assert.Equal(key, GameObject.Find("blockTutorialSearchClick").GetComponent<searchClickInterface>().wordGO);
            Assert.Equal(key.transform.position.y, GameObject.Find("blockTutorialSearchClick").transform.position.y);
            Assert.True(GameObject.Find("blockTutorialSearchLine").GetComponent<LineRenderer>().enabled);

            // Clicking the framed word ends the hint and parks the click block at x 30000.
            EngineHost.Click(GameObject.Find("blockTutorialSearchClick"));  // the framed word's search
            Assert.Equal("idle", net.status());
            Assert.Equal(30000f, GameObject.Find("blockTutorialSearchClick").transform.position.x);
        }

        // ---- sound ----

        static void At(int day, int hour, int min)
        {
            // Sets main's clock fields together so they agree; for 8:40, rawHour is 8 + 40/60,
            // about 8.67, with float division keeping the minutes.
            main.day = day; main.hour = hour; main.minutes = min;
            main.rawHour = hour + min / 60f;
            // The absolute time adds day, hour and minute each scaled by main's constants.
            main.time = day * main.dayConstant + hour * main.hourConstant + min * main.minConstant;
        }

        /// <summary>
        /// A named clip with a set length, so the facts know when a track ends and can check which
        /// clip plays.
        /// </summary>
        static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

        [Fact]
        public void Music_CoughsInTheMorningAlternatesPoolsByDayAndFadesOutAtNight()
        {
            Scene.Reset();
            // The clock object is added first; the music and audio facts move it with At.
            Scene.Add<myTime>("clock");
            var music = O("music", typeof(AudioSource), typeof(AudioController), typeof(MusicController)).GetComponent<MusicController>();
            music.musicsA = new[] { Clip("A0", 5), Clip("A1", 5), Clip("A2", 5) };
            music.musicsB = new[] { Clip("B0", 5), Clip("B1", 5), Clip("B2", 5) };
            music.coughClip = Clip("cough", 2);
            var source = music.GetComponent<AudioSource>();
            // At 8:10 on day 1, the first frame starts the cough clip.
            At(1, 8, 10);
            EngineHost.Frame();
            Assert.Equal("cough", source.clip.name);                  // the day's first cough
            EngineHost.Run(5);
            // Five seconds later nothing plays, since music waits for half past.
            Assert.False(source.isPlaying);                            // no music before half past
            At(1, 8, 40);
            // At 8:40 an A track starts within 1.1 s.
            EngineHost.Run(1.1f);
            Assert.StartsWith("A", source.clip.name);
            Assert.True(source.isPlaying);
            // A 5 s track and 10 s of quiet, plus 0.2 s, bring the next track, from the B pool.
            EngineHost.Run(5 + 10.2f);                                 // the track, then ten seconds of quiet
            Assert.StartsWith("B", source.clip.name);

            At(1, 23, 0);
            // At 23:00 the volume is between 0.05 and 0.25 half a second in, and the source has
            // stopped by 1.5 s.
            EngineHost.Run(0.5f);
            Assert.InRange(source.volume, 0.05f, 0.25f);               // fading out
            EngineHost.Run(1);
            Assert.False(source.isPlaying);
        }

        [Fact]
        public void Music_LoadedFbiSaveSwitchesToTheClassicalPoolsAndForgetsTheOldConsumedSets()
        {
            Scene.Reset();
            Scene.Add<myTime>("clock");
            var music = O("music", typeof(AudioSource), typeof(AudioController), typeof(MusicController)).GetComponent<MusicController>();
            music.musicsA = Enumerable.Range(0, 5).Select(i => Clip("A" + i, 5)).ToArray();
            music.musicsB = Enumerable.Range(0, 5).Select(i => Clip("B" + i, 5)).ToArray();
            music.musicsClassicalA = new[] { Clip("classicalA0", 5), Clip("classicalA1", 5), Clip("classicalA2", 5) };
            music.musicsClassicalB = new[] { Clip("classicalB0", 5), Clip("classicalB1", 5), Clip("classicalB2", 5) };
            music.coughClip = Clip("cough", 2);
            var source = music.GetComponent<AudioSource>();
            // Marks indices 0, 1 and 2 as consumed, the shape setData reads for each pool.
            Hashtable played() => new Hashtable { ["0"] = true, ["1"] = true, ["2"] = true };
            // The loaded data marks the first three A and B tracks as played and zeroes the
            // counters and the last cough.
            music.setData(new Hashtable
            {
                ["musicsAConsumed"] = played(), ["musicsBConsumed"] = played(),
                ["lastCough"] = 0, ["countA"] = 0, ["countB"] = 0, ["lastPlayedA"] = 0, ["lastPlayedB"] = 0,
            });
            music.setFBI();                                            // main's load of a save with fbi set
            At(1, 8, 40);
            // Each run is made on a task with a five-second wait; if it takes longer, Wait returns
            // false and the assertion fails instead of the fact hanging.
            Assert.True(System.Threading.Tasks.Task.Run(() => EngineHost.Run(2 + 1.1f)).Wait(TimeSpan.FromSeconds(5)));   // the cough, then a second's quiet
            // A classical A track plays even though the old data marks indices 0 to 2, every
            // classical index, as consumed, so the switch does not carry those marks over.
            Assert.StartsWith("classicalA", source.clip.name);
            Assert.True(System.Threading.Tasks.Task.Run(() => EngineHost.Run(5 + 10.2f)).Wait(TimeSpan.FromSeconds(5)));
            Assert.StartsWith("classicalB", source.clip.name);
        }

        [Fact]
        public void Fx_AmbientClipEveryTwoGameHoursAndAlarmEveryFive()
        {
            Home.Build();
            var fx = O("fxSound", typeof(AudioSource), typeof(FxController)).GetComponent<FxController>();
            fx.fxs = new[] { Clip("dog", 3), Clip("car", 3) };
            fx.alarm = Clip("alarm", 4);
            var source = fx.GetComponent<AudioSource>();
            // Just under two game hours, in half-second steps, plays nothing; 2 more seconds cross
            // the mark and an ambient clip starts.
            EngineHost.Run(2 * main.hourConstant - 1, 0.5f);
            Assert.Equal(0, source.playCount);
            EngineHost.Run(2, 0.5f);
            Assert.Contains(source.clip.name, new[] { "dog", "car" });
            EngineHost.Run(2 * main.hourConstant, 0.5f);
            Assert.Contains(source.clip.name, new[] { "dog", "car" });
            // By this point 5 game hours plus 14 seconds have run in total.
            Assert.Equal(2, source.playCount);                         // both clips, none twice in a row
            EngineHost.Run(main.hourConstant + 13, 0.5f);              // five hours, put back twice by the clips
            Assert.Equal("alarm", source.clip.name);
        }

        [Fact]
        public void AudioController_FadesDownAndStopsPausesAndFollowsTheHourCurve()
        {
            Scene.Reset();
            Scene.Add<myTime>("clock");
            var fondo = O("fondo1Sound", typeof(AudioSource), typeof(AudioController)).GetComponent<AudioController>();
            var source = fondo.GetComponent<AudioSource>();
            // A looping source that is already playing, as the background sounds are.
            source.loop = true;
            source.Play();
            EngineHost.Run(1.1f);                                      // a second's grace after it appears
            Assert.Equal(0.3f, source.volume, 3);
            // fullDownStop fades to a stop over about a second: at 0.5 s the volume is near half
            // of 0.3, and by 1.1 s it is 0 and stopped.
            fondo.addModify("fullDownStop");                           // e.g. MusicController.setFbiKnock
            EngineHost.Run(0.5f);
            Assert.InRange(source.volume, 0.12f, 0.18f);
            EngineHost.Run(0.6f);
            Assert.False(source.isPlaying);
            Assert.Equal(0f, source.volume);

            source.Play();
            // up brings the volume back to 0.3 within 1.1 s.
            fondo.addModify("up");
            EngineHost.Run(1.1f);
            Assert.Equal(0.3f, source.volume, 3);
            // Pause stops the source, and UnPause resumes it at the same 0.3.
            fondo.Pause();                                             // a phone call
            EngineHost.Run(1.1f);
            Assert.False(source.isPlaying);
            fondo.UnPause();
            EngineHost.Run(1.1f);
            Assert.True(source.isPlaying);
            Assert.Equal(0.3f, source.volume, 3);

            fondo.applyCurve = true;                                   // the day and night backgrounds
            // A curve from 0 at hour 0 to 1 at hour 24, scaled into the range set next.
            fondo.volume = new AnimationCurve(new Keyframe(0, 0), new Keyframe(24, 1));
            fondo.setValues(0.2f, 0.6f);
            At(0, 12, 0);
            EngineHost.Frame();
            // At noon the curve gives 0.5, and the asserted 0.4 matches 0.2 + 0.5 × (0.6 - 0.2).
            Assert.Equal(0.4f, source.volume, 3);
        }

        [Fact]
        public void Mixer_VolumesFromTheMenuSnapshotsByViewAndFadeUpAtStart()
        {
            Scene.Reset();
            Scene.Add<myTime>("clock");
            // The mixer pans this source when the view moves.
            O("chatNotificationNoise", typeof(AudioSource));
            var mixer = O("sounds", typeof(mixerController)).GetComponent<mixerController>();
            mixer.mixer = new AudioMixer { name = "mixer" };
            // Menu levels 4 and 9 are read from PlayerPrefs by updateVolumes.
            PlayerPrefs.SetInt("musicVol", 4);
            PlayerPrefs.SetInt("fxVol", 9);
            mixer.updateVolumes();                                     // main.Start and the menu's volume arrows
            mixer.mixer.GetFloat("musicVolume", out var music);
            mixer.mixer.GetFloat("fxVolume", out var fx);
            // Level 4 gives 20 × ln 0.5, about -13.86 dB, and level 9 gives 0 dB.
            Assert.Equal(20 * Mathf.Log(0.5f), music, 3);
            Assert.Equal(0f, fx, 3);

            // toUp raises inGameVolume from low: -45 to -30 dB after 0.5 s, and 0 dB by 1.2 s.
            mixer.toUp();                                              // main.Start
            EngineHost.Run(0.5f);
            mixer.mixer.GetFloat("inGameVolume", out var up);
            Assert.InRange(up, -45f, -30f);
            EngineHost.Run(0.7f);
            mixer.mixer.GetFloat("inGameVolume", out up);
            Assert.Equal(0f, up);

            // Turning right moves to the Derecha snapshot and pans the notification fully left
            // (-1); turning left restores Original and centre pan.
            mixer.move("right");                                       // main.moveBackground: the kitchen
            EngineHost.Run(0.2f);
            Assert.Equal("Derecha", mixer.mixer.currentSnapshot.name);
            Assert.Equal(-1f, Sound("chatNotificationNoise").panStereo);
            mixer.move("left");
            EngineHost.Run(0.2f);
            Assert.Equal("Original", mixer.mixer.currentSnapshot.name);
            Assert.Equal(0f, Sound("chatNotificationNoise").panStereo);
        }

        [Fact]
        public void PhoneVoice_PlaysAndFadesOutBeforeStopping()
        {
            Scene.Reset();
            Scene.Add<myTime>("clock");
            var voice = O("phoneVoice", typeof(AudioSource), typeof(phoneVoiceInterface)).GetComponent<phoneVoiceInterface>();
            // One frame runs the voice's start before a clip is set.
            EngineHost.Frame();
            voice.setClip(Clip("masculina1_3", 10));                  // PhoneController: the caller's line
            voice.Play();
            Assert.True(voice.isPlaying());
            voice.Stop();                                              // the player skips it
            // Eight frames of 0.005 s each sample the volume after Stop.
            var volumes = Enumerable.Range(0, 8).Select(_ => { EngineHost.Frame(0.005f); return Sound("phoneVoice").volume; }).ToList();
            // The samples never rise, start falling at once (the second is between 0.5 and 0.95)
            // and reach 0 within the eight frames, after which the voice has stopped.
            Assert.Equal(volumes.OrderByDescending(v => v), volumes);
            Assert.InRange(volumes[1], 0.5f, 0.95f);
            Assert.Equal(0f, volumes.Last());
            Assert.False(voice.isPlaying());

            voice.Play();
            // Pausing right after Play leaves the voice silent 0.1 s later.
            voice.Pause();
            EngineHost.Run(0.1f);
            Assert.False(voice.isPlaying());
        }
    }
}
