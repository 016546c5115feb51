// Phone calls (phoneInterface rings, PhoneController talks) and door visitors (doorController knocks,
// DoorConversationController talks): landlord, neighbour, mailman, police.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds its own scene through Game() and then only the builders it needs (Phone,
    /// Door, Bank, Prizes, Calendar). Game is always called first because it starts with
    /// Scene.Reset, and the later builders add objects beside the ones it made. Time moves in two
    /// ways: EngineHost runs frames, and At moves main's clock and drains the event queue by hand.
    /// </summary>
    public class PhoneDoorTests
    {
        // ---- set-up: main (its own Update off), the event queue, the "empty" story and the objects the jobs find ----
        static storyController Game()
        {
            // Every test passes through here first, so the objects below are built on a freshly
            // reset scene.
            Scene.Reset();
            Scene.Add<myTime>("myTime");
            // main is added and then disabled so its own Update never runs. Instead, At sets the
            // clock and polls the event queue the way that Update would.
            var m = Scene.Add<main>("MainCamera");
            m.enabled = false;
            m.fbi = false;
            // The static main.@object is the handle that Run, Var and At reach main's instance
            // through. It must be set before any of them run.
            main.@object = m;
            // Each test gets a new EventsManager. Counts such as the two re-queued calls in the
            // missed-call test therefore start from an empty future-event list.
            m.events = new EventsManager();
            // Both tables are read from the game's JSON data files through Scene.Data, so tests
            // see the real config and variables rather than hand-made ones.
            main.genericConfig = Scene.Data("genericConfig.json");
            main.genericVars = Scene.Data("vars.json");
            // Story() registers each loaded story here under its metadata id, which is where
            // story-scoped events and variables are looked up.
            main.storiesControllers = new Hashtable();
            m.externalData = new Hashtable();
            m.lang = Scene.Add<LangController>("LangManager");
            // The four audio controllers each sit on their own object next to an AudioSource,
            // because each is added together with one.
            m.background1AudioController = Scene.Obj("fondo1Sound", typeof(AudioSource), typeof(AudioController)).GetComponent<AudioController>();
            m.background2AudioController = Scene.Obj("fondo2Sound", typeof(AudioSource), typeof(AudioController)).GetComponent<AudioController>();
            m.musicController = Scene.Obj("music", typeof(AudioSource), typeof(AudioController)).GetComponent<AudioController>();
            m.soundsAudioController = Scene.Obj("sounds", typeof(AudioSource), typeof(AudioController)).GetComponent<AudioController>();
            // The blackScreen children are created before blackScreenInterface is added to their
            // parent, so they already exist when the component arrives.
            Scene.Obj("blackScreen/animation", typeof(SpriteRenderer));
            Scene.Obj("blackScreen/blackScreenText", typeof(TextMeshPro));
            m.blackScreenInterfaceComponent = Scene.Add<blackScreenInterface>("blackScreen");
            m.blackScreenInterfaceComponent.transform.position = new Vector3(20000, 0, 0);
            // WorksController, diaryController, BrowserController and the rest are added through
            // Off, so they can be looked up but do not update on their own.
            m.worksControllerComponent = Off<WorksController>("Works");
            Off<diaryController>("diaryObject");
            Scene.Obj("DiaryTabs"); Scene.Obj("closeAll");
            Off<BrowserController>("Browser");
            Scene.Obj("searchButtonSearch", typeof(SpriteRenderer), typeof(BoxCollider));
            Off<searchButtonInterface>("searchButtonSearch");
            Scene.Obj("soundContainer"); Scene.Obj("toRemove");
            // The clock label is made a TextMesh with a starting value of "10:00".
            Scene.Obj("clock", typeof(TextMesh)).GetComponent<TextMesh>().text = "10:00";
            // Each sound the phone and door code may play gets its own object with an AudioSource.
            foreach (var s in new[] { "telefonoInicioSound", "telefonoColgarSound", "telefonoRingSound", "cuadernoEscribirSound", "rasganPuerta", "romperPuertaSonido", "abrirCuadernoSound", "cerrarCuadernoSound", "soundTemplate" })
                Scene.Obj(s, typeof(AudioSource));
            // The game starts at day 0, hour 12. Door tests later move it with At.
            main.day = 0; main.hour = 12;
            // The returned controller is the "empty" story. Tests that need events not tied to
            // story1 keep it as `empty` and pass it to Run.
            return Story("empty.json");
        }

        /// <summary>
        /// Adds a behaviour and switches it off at once. This gives an object that other code can
        /// find and call directly, without it running its own per-frame logic. The Behaviour
        /// constraint is what makes enabled available.
        /// </summary>
        static T Off<T>(string path) where T : Behaviour
        {
            var c = Scene.Add<T>(path);
            c.enabled = false;
            return c;
        }

        /// <summary>
        /// Loads a story file, reads its metadata id and places the controller at
        /// stories/&lt;id&gt;, with a cam1 child made first. It calls setStory with 0 and false and
        /// registers the controller in main.storiesControllers under the same id. Variables set by
        /// that story's events are then read back with the id as a prefix, as in story1_annCalled.
        /// </summary>
        static storyController Story(string file)
        {
            var data = Scene.Data(file);
            var id = (string)((Hashtable)data["metadata"])["id"];
            Scene.Obj("stories/" + id + "/cam1");
            var sc = Off<storyController>("stories/" + id);
            sc.setStory(data, 0, false);
            main.storiesControllers[id] = sc;
            return sc;
        }

        /// <summary>
        /// Returns the TextMeshPro on an object that main.getObject finds by name, for reading
        /// dialogue and label text.
        /// </summary>
        static TextMeshPro Tmp(string path) => main.getObject(path).GetComponent<TextMeshPro>();

        /// <summary>
        /// Makes an object with SpriteRenderer and changeNotifyInterface, plus an inactive
        /// "exclamation" child. The phone tests expect that child to turn on while a call rings and
        /// to be off again after a missed call.
        /// </summary>
        static GameObject Lit(string path)
        {
            var go = Scene.Obj(path, typeof(SpriteRenderer), typeof(changeNotifyInterface));
            Scene.Obj(path + "/exclamation").SetActive(false);
            return go;
        }

        // An option template: text, collider, click handler, the highlight child.
        static void Template(string path)
        {
            Scene.Obj(path, typeof(TextMeshPro), typeof(BoxCollider), typeof(phoneOptionClick));
            // The highlight child hangs under the template as "hl", next to the template's text,
            // collider and phoneOptionClick.
            Scene.Obj(path + "/hl", typeof(SpriteRenderer));
        }

        /// <summary>
        /// Creates every object PhoneController and phoneInterface look up: the night-mode phone
        /// states, the text lines, the skip button, the block timer, the voice source, the generic
        /// response and the end-call button. PhoneController is added last, and one frame runs so
        /// its start-up has happened before the test uses it.
        /// </summary>
        static PhoneController Phone()
        {
            foreach (var s in new[] { "phoneObjectCallingPhone", "modoNocheTelefonoColgado", "modoNocheTelefonoDescolgado", "modoNocheTelefonoLevantado", "desktopBlock", "phoneBlock", "Phone/phoneOptions", "phoneTime" })
                Scene.Obj(s);
            Scene.Obj("phoneObjectNormal", typeof(Animator));
            Scene.Obj("phoneRingAnimation", typeof(Animator));
            Lit("phoneObjectBase");
            Scene.Obj("Phone/phoneSoundOther", typeof(TextMeshPro), typeof(TextController), typeof(BoxCollider));
            Scene.Obj("Phone/phoneSoundMe", typeof(TextMeshPro), typeof(BoxCollider));
            foreach (var s in new[] { "phoneTemporalResponse", "phoneSoundCalling", "phoneResponse" })
                Scene.Obj(s, typeof(TextMeshPro));
            // The skip button under Phone is typed "other", which is the same side string the
            // tests pass to startConversation.
            Scene.Obj("Phone/phoneSoundSkip", typeof(BoxCollider), typeof(PhoneSkipText)).GetComponent<PhoneSkipText>().type = "other";
            Scene.Obj("phoneBlockTime", typeof(BoxCollider), typeof(BlockPhoneInterface));
            Scene.Obj("phoneVoice", typeof(AudioSource), typeof(phoneVoiceInterface));
            Scene.Obj("phoneAuxiliar", typeof(AudioSource));
            Scene.Obj("phoneGenericResponse", typeof(TextMeshPro), typeof(BoxCollider), typeof(phoneGenericResponse));
            Scene.Obj("phoneEndCall", typeof(BoxCollider), typeof(phoneEndCall));
            Template("tplphoneOption");
            // The generic-response template carries a main keyword whose id is "none" and whose
            // text is empty.
            var kw = Scene.Obj("templates/tplphoneGenericResponse").AddComponent<keywordInterface>();
            kw.id = "none"; kw.alternativeId = ""; kw.isMain = true; kw.text = "";
            // phoneInterface on phoneObjectManager is the ringing part. The first phone test
            // clicks this object to answer and expects telefonoRingSound to be playing while it
            // rings.
            var ring = Scene.Obj("phoneObjectManager", typeof(Animator), typeof(BoxCollider), typeof(phoneInterface)).GetComponent<phoneInterface>();
            ring.telefonoRingSound = Scene.Obj("telefonoRingSound").GetComponent<AudioSource>();
            // The start-of-call sound is given a named clip with a length of 2.
            Scene.Obj("telefonoInicioSound").GetComponent<AudioSource>().clip = new AudioClip { name = "ring", length = 2 };
            var phone = Scene.Add<PhoneController>("Phone");
            Scene.Frames(1);
            return phone;
        }

        /// <summary>
        /// Builds the door, the three door visitors' controllers and DoorConversationController,
        /// following the same pattern as Phone: children and dependencies first, the controller
        /// last, then one frame.
        /// </summary>
        static doorController Door()
        {
            foreach (var s in new[] { "openDoor", "openDoorNumber", "doorNotes", "doorNotes1", "doorNotes2", "doorNotes3", "workFeedback", "uiBlock", "doorTime", "doorConversation/doorOptions" })
                Scene.Obj(s);
            foreach (var s in new[] { "openDoorImage", "doorScars", "mouse", "door/doorFeedback/popUpBg" })
                Scene.Obj(s, typeof(SpriteRenderer));
            Scene.Obj("knockingDoor", typeof(Animator));
            Scene.Obj("knockingDoorRight", typeof(Animator));
            Scene.Obj("popUpBlock", typeof(popUpBlockUI));
            Scene.Obj("door/doorFeedback/doorPopupButton", typeof(BoxCollider), typeof(doorPopupButton));
            Scene.Obj("door/doorFeedback/doorFeedbackText", typeof(TextMeshPro), typeof(TextController));
            Off<bedController>("bed"); Off<FridgeController>("fridge"); Off<safetyNetController>("safetyNet");
            Scene.Add<LandlordController>("LandlordController");
            Scene.Add<NeighbourController>("NeighbourController");
            Scene.Add<MailmanController>("MailmanController");
            Scene.Obj("doorConversation/doorSoundOther", typeof(TextMeshPro), typeof(TextController), typeof(BoxCollider));
            Scene.Obj("doorConversation/doorSoundMe", typeof(TextMeshPro), typeof(BoxCollider));
            Scene.Obj("doorResponse", typeof(TextMeshPro));
            Scene.Obj("doorGenericResponse", typeof(TextMeshPro));
            Scene.Obj("doorConversation/doorSkip", typeof(BoxCollider), typeof(PhoneSkipText)).GetComponent<PhoneSkipText>().type = "other";
            Scene.Add<DoorConversationController>("doorConversation");
            // The option template and the calendar are only built here if they are missing. A test
            // that already called Phone or Calendar therefore keeps its own copies and gets no
            // duplicates.
            if (!main.getObject("tplphoneOption")) Template("tplphoneOption");
            if (!main.getObject("Calendar")) Calendar();
            // The door object gets both the notify exclamation from Lit and an AudioSource. The
            // missed-landlord test counts the knocks played on that source.
            Lit("door").AddComponent<AudioSource>();
            var door = Scene.Add<doorController>("door");
            // Three knock clips are supplied. The missed-landlord test expects a playCount of 3 on
            // the door's source by the time the door stops being busy.
            door.audios = new[] { new AudioClip { name = "knock1" }, new AudioClip { name = "knock2" }, new AudioClip { name = "knock3" } };
            // A single scars sprite is supplied, whose name is "scars0".
            door.scars = new[] { new Sprite { name = "scars0" } };
            Scene.Frames(1);
            return door;
        }

        // The bank app, its money label and list rows; the karma the rent changes.
        static void Bank()
        {
            // BankController goes on "Bank". The money labels and eight entry rows follow, because
            // the landlord and neighbour tests read main.money and moneyText after a payment.
            Scene.Add<BankController>("Bank");
            // SleepFeedback stays disabled but is wired to a text and a shadow text under
            // iconoDinero.
            var fb = Off<SleepFeedback>("iconoDinero");
            fb.text = NewText("iconoDinero/text"); fb.textShadow = NewText("iconoDinero/shadow");
            NewText("moneyText"); NewText("bankTotal"); Scene.Obj("bankEntries");
            // Eight bank entry slots are built, numbered 1 to 8. Each has a position object and a
            // template holding date, concept and quantity texts.
            for (int i = 1; i <= 8; i++)
            {
                Scene.Obj("bankEntriesPos" + i);
                foreach (var f in new[] { "bankEntryDate", "bankEntryConcept", "bankEntryQuantity" })
                    Scene.Obj("tplbankEntry" + i + "/" + f, typeof(TextMeshPro), typeof(TextController));
            }
            // MonitorCamerasController, DebugScript and KarmaController are added switched off, so
            // the bank and rent code can find them.
            Off<MonitorCamerasController>("MonitorCameras");
            Scene.Obj("MonitorRightMenuOkButton", typeof(BoxCollider), typeof(SpriteRenderer), typeof(okButton));
            Scene.Obj("camsRecordingsBuyCamerasTextAsk", typeof(TextMeshPro), typeof(locationText));
            Off<DebugScript>("DebugObject"); Off<KarmaController>("karmaContainer");
        }

        // The prize shelf and its popup.
        static prizeController Prizes()
        {
            // One shelf slot is made for each key under "prizes" in empty.json, so the shelf holds
            // exactly the prize ids the game data lists.
            foreach (string id in ((Hashtable)Scene.Data("empty.json")["prizes"]).Keys)
                Scene.Obj("prizeHolder/prizeHolderItems/" + id, typeof(SpriteRenderer), typeof(prizeInterface));
            Scene.Obj("itemInfoPopup");
            Scene.Obj("prizeHolderPopup/popUpBg", typeof(SpriteRenderer));
            NewText("prizeHolderPopup/prizeHolderPopupText"); NewText("prizeHolderPopup/prizeHolderPopupDescription");
            Scene.Obj("prizeHolderPopup/prizeHolderPopupPrice", typeof(TextMeshPro), typeof(TextController));
            foreach (var s in new[] { "CloseInfo", "Close", "Sell" }) Scene.Obj("prizeHolderPopup/prizeHolderPopup" + s);
            // prizeController is added after its slots and popup parts, then one frame runs. The
            // mailman test reads its prizesList and popup text.
            var prizes = Scene.Add<prizeController>("prizeHolder");
            Scene.Frames(1);
            return prizes;
        }

        /// <summary>
        /// Creates an object at the path with a TextMeshPro and returns that component.
        /// </summary>
        static TextMeshPro NewText(string path) => Scene.Obj(path, typeof(TextMeshPro)).GetComponent<TextMeshPro>();

        // The calendar app: five day columns with five entries each.
        static CalendarController Calendar()
        {
            // The current-day object keeps the name "caldendarCurrentDay", spelled as it stands.
            Scene.Obj("caldendarCurrentDay"); Scene.Obj("desktopCalendarCircle", typeof(SpriteRenderer)); NewText("unreadEvents");
            // The five days by five entries give names from calendarDay1_1 to calendarDay5_5. The
            // missed-landlord test reads calendarDay2_1.
            for (int d = 1; d <= 5; d++)
            {
                Scene.Obj("calendarDay" + d + "position"); NewText("calendarDay" + d + "text");
                for (int k = 1; k <= 5; k++) NewText("calendarDay" + d + "_" + k);
            }
            var cal = Scene.Add<CalendarController>("Calendar");
            Scene.Frames(1);
            return cal;
        }

        // The clock as main.updateClock keeps it; the event queue checked as main's Update does, one event a call.
        static void At(int day, int hour)
        {
            // Minutes are zeroed, so At always lands on the full hour.
            main.day = day; main.hour = hour; main.minutes = 0;
            // main.time is rebuilt from day and hour in main's own units. At(2, 16), for example,
            // gives 2 * dayConstant + 16 * hourConstant.
            main.time = day * main.dayConstant + hour * main.hourConstant;
            // The queue length is taken once, before the loop. With two queued events,
            // checkFutureEvents runs three times at the current hour, which is enough for every
            // event already queued to fire. Events added during the loop are not counted in n.
            int n = main.@object.events.getFutureEvents().length;
            for (int i = 0; i <= n; i++) main.@object.events.checkFutureEvents(main.hour);
        }

        /// <summary>
        /// A visitor is knocking while the knockingDoor object is active.
        /// </summary>
        static bool Knocking() => Scene.Obj("knockingDoor").activeSelf;

        static Hashtable Ev(string json) => JSONUtils.ParseJSON(json);
        /// <summary>
        /// Wraps one parsed event in an array and processes it against the given story. The story
        /// decides which prefix any setVar in the event gets.
        /// </summary>
        static void Run(storyController sc, string json) => main.@object.events.processEvents(new Arr(Ev(json)), sc);
        static object Var(string name) => main.@object.getVar(name);
        /// <summary>
        /// Option rows are counted as children of their holder object, so this returns how many
        /// options are on screen.
        /// </summary>
        static int Options(string holder) => main.getObject(holder).transform.childCount;
        /// <summary>
        /// Option rows show their text with a leading "-", so the search compares against "-" +
        /// text. It returns null when no row matches, which lets Until poll for an option that has
        /// not appeared yet.
        /// </summary>
        static GameObject Find(string holder, string text)
        {
            var t = main.getObject(holder).transform;
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).GetComponent<TextMeshPro>().text == "-" + text) return t.GetChild(i).gameObject;
            return null;
        }
        /// <summary>
        /// Unlike Find, this throws when the option is missing, and the message lists the texts
        /// that are present.
        /// </summary>
        static GameObject Option(string holder, string text) => Find(holder, text) ?? throw new InvalidOperationException("no option " + text + " in " + string.Join("|", main.getObject(holder).GetComponentsInChildren<TextMeshPro>().Select(t => t.text)));
        /// <summary>
        /// Makes a diary object named after the keyword. Its keywordInterface is a main keyword
        /// whose id and text are both that name and whose alternative id is empty.
        /// </summary>
        static keywordInterface Keyword(string id)
        {
            var kw = Scene.Obj("diary/" + id).AddComponent<keywordInterface>();
            kw.id = id; kw.alternativeId = ""; kw.isMain = true; kw.text = id;
            return kw;
        }
        /// <summary>
        /// Fetches the "annCall" entry from the story's phoneCalls table, for tests that start that
        /// conversation directly instead of through a ringing event.
        /// </summary>
        static Hashtable AnnCall(storyController story) => (Hashtable)((Hashtable)story.getStoryData()["phoneCalls"])["annCall"];

        // Runs frames until the condition holds (at most the given seconds of game time).
        static void Until(Func<bool> done, float seconds = 120)
        {
            // Each loop step counts 1/60 of a second, so the default 120 seconds allows at most
            // 7200 frames. The condition is checked before every frame and once more in the
            // assertion.
            for (float t = 0; t < seconds && !done(); t += 1 / 60f) EngineHost.Frame();
            Assert.True(done(), "timed out");
        }

        // ---- phone ----

        [Fact]
        public void PhoneCallRingsIsAnsweredAndEndsWithItsEvents()
        {
            // Game must come before Story, because Story adds its controller into the scene that
            // Game built.
            Game();
            var story = Story("story1.json");
            var phone = Phone();
            // The queued phoneCall is processed against story1. The test then expects the ring
            // sound playing and the phone's exclamation on.
            Run(story, "{\"type\":\"phoneCall\",\"id\":\"annCall\"}");
            Assert.True(Scene.Obj("telefonoRingSound").GetComponent<AudioSource>().isPlaying);
            Assert.True(Scene.Obj("phoneObjectBase/exclamation").activeSelf);

            // Clicking the ringing phone answers it, and the conversation becomes active at once.
            EngineHost.Click(Scene.Obj("phoneObjectManager"));
            Assert.True(phone.conversationActive);
            Until(() => Options("phoneOptions") == 2);
            Assert.Equal("Can you keep an eye on the street tonight?", Tmp("phoneSoundOther").text);

            // Choosing an option copies its row text, with the "-" prefix, into the player's line.
            EngineHost.Click(Option("phoneOptions", "Sure."));
            Assert.Equal("-Sure.", Tmp("phoneSoundMe").text);
            Until(() => !phone.conversationActive);
            Assert.Equal("Thanks. Bye.", Tmp("phoneSoundOther").text);
            // The variable is stored with story1's prefix as the string "true".
            Assert.Equal("true", Var("story1_annCalled"));
            Assert.True(Scene.Obj("phoneObjectNormal").activeSelf);
            // After the call ends, the test expects the Phone object at y 20000.
            Assert.Equal(20000, Scene.Obj("Phone").transform.position.y);
        }

        [Fact]
        public void PhoneKeywordReplyFromTheDiary()
        {
            Game();
            var story = Story("story1.json");
            var phone = Phone();
            // startConversation is called with the call table, the story and "other", skipping the
            // ring and answer steps.
            phone.startConversation(AnnCall(story), story, "other");
            Until(() => Options("phoneOptions") == 2);
            // This option leads to a generic response. The test waits for that line, shown with a
            // red "(Hang up)" tag in front of "Bye.".
            EngineHost.Click(Option("phoneOptions", "Who gave you this number?"));
            Until(() => Tmp("phoneGenericResponse").text != "");
            Assert.Equal("<color=red>(Hang up)</color> Bye.", Tmp("phoneGenericResponse").text);
            Scene.Add<diaryController>("diaryObject").keywordClick(Keyword("key"));
            Assert.Equal("I saw a key.", Tmp("phoneSoundMe").text);
            Until(() => !phone.conversationActive);
            Assert.Equal("Thanks. Bye.", Tmp("phoneSoundOther").text);
        }

        [Fact]
        public void PhoneTimerPicksAnOptionAfterAGotoTextsReply()
        {
            Game();
            var story = Story("story1.json");
            var phone = Phone();
            ((Hashtable)story.getStoryData()["phoneCalls"])["quiz"] = Ev(@"{""1"":{""text"":""Red or blue?"",
                ""texts"":[{""text"":""Let me think."",""gotoTexts"":""2""},{""text"":""Neither."",""goto"":""3""}],
                ""onCallEnd"":[{""type"":""setVar"",""name"":""quizEnd"",""value"":""yes""}]},
                ""2"":{""texts"":[{""text"":""Red."",""goto"":""3""},{""text"":""Blue."",""goto"":""3""}]},""3"":{""text"":""Noted.""}}");
            // callTo is the outgoing case, so the calling indicator is expected instead of a ring.
            Run(story, "{\"type\":\"callTo\",\"id\":\"quiz\"}");
            Assert.True(Scene.Obj("phoneSoundCalling").activeSelf);
            Until(() => Options("phoneOptions") == 2);
            EngineHost.Click(Option("phoneOptions", "Let me think."));
            // Once node 2's options are up, nothing is clicked. Within 70 seconds the timer is
            // expected to pick "Blue.", the second of the two.
            Until(() => Find("phoneOptions", "Blue.") != null);
            Until(() => Tmp("phoneSoundMe").text == "-Blue.", 70);
            Until(() => !phone.conversationActive);
            Assert.Equal("Noted.", Tmp("phoneSoundOther").text);
            // The onCallEnd setVar lands as story1_quizEnd.
            Assert.Equal("yes", Var("story1_quizEnd"));
        }

        [Fact]
        public void PhoneTimerAndHangUpAnswerForThePlayer()
        {
            Game();
            var story = Story("story1.json");
            var phone = Phone();
            phone.startConversation(AnnCall(story), story, "other");
            Until(() => Options("phoneOptions") == 2);
            // After this choice the generic response appears, and nothing more is clicked. Within
            // 90 seconds the test expects the player's line to read "Bye.", without the hang-up
            // tag.
            EngineHost.Click(Option("phoneOptions", "Who gave you this number?"));
            Until(() => Tmp("phoneSoundMe").text == "Bye.", 90);
            Until(() => !phone.conversationActive);

            // A second call starts once the first has ended. This one is cut short with the
            // end-call button.
            phone.startConversation(AnnCall(story), story, "other");
            Until(() => Options("phoneOptions") == 2);
            EngineHost.Click(Scene.Obj("phoneEndCall"));
            Assert.Equal("Sorry, I have to hang up.", Tmp("phoneSoundMe").text);
            Until(() => !phone.conversationActive);
            Assert.Equal("Thanks. Bye.", Tmp("phoneSoundOther").text);
        }

        [Fact]
        public void MissedCallsComeBackAndTheThirdRunsOnMissingCall()
        {
            var empty = Game();
            var story = Story("story1.json");
            Phone();
            var ring = Scene.Obj("phoneObjectManager").GetComponent<phoneInterface>();
            // Lists the queued phoneCall events, which are the retries of missed calls.
            Func<List<Hashtable>> calls = () => main.@object.events.getFutureEvents().Cast<Hashtable>().Where(e => (string)e["type"] == "phoneCall").ToList();
            // The phone rings three times with no answer. Before each ring, story1_missedCall is
            // still the bool false, not a string.
            for (int miss = 1; miss <= 3; miss++)
            {
                Assert.Equal(false, Var("story1_missedCall"));
                Run(story, "{\"type\":\"phoneCall\",\"id\":\"annCall\"}");
                // Each ring is left until phoneInterface is no longer busy, for up to 40 seconds.
                // The test expects the exclamation to be off afterwards.
                Until(() => !ring.isBusy(), 40);
                Assert.False(Scene.Obj("phoneObjectBase/exclamation").activeSelf);
            }
            Assert.Equal("true", Var("story1_missedCall"));
            // After three misses, two retries are queued and the variable is "true". The first
            // retry carries whenHome = true.
            Assert.Equal(2, calls().Count);
            Assert.Equal(true, calls()[0]["whenHome"]);

            ((Hashtable)empty.getStoryData())["phoneCalls"] = Ev("{\"hello\":{\"1\":{\"text\":\"Hello.\"}}}");
            Run(empty, "{\"type\":\"phoneCall\",\"id\":\"hello\"}");
            Until(() => !ring.isBusy(), 40);
            Assert.Equal(3, calls().Count);
            // The third queued retry, which comes from the "hello" call, has no whenHome entry.
            Assert.Null(calls()[2]["whenHome"]);
        }

        [Fact]
        public void SkipAndSpaceShowTheWholeLine()
        {
            Game();
            var story = Story("story1.json");
            var phone = Phone();
            // ChatController is added switched off and ShortcutsController is added live, so a
            // Space key press reaches the conversation.
            Off<ChatController>("Chat");
            Scene.Add<ShortcutsController>("shortcuts");
            phone.startConversation(AnnCall(story), story, "other");
            // Three frames in, the first line is expected to be only partly typed.
            Scene.Frames(3);
            var other = Tmp("phoneSoundOther");
            Assert.True(other.maxVisibleCharacters < other.text.Length);
            // The first skip click is expected to reveal the whole line.
            EngineHost.Click(main.getObject("phoneSoundSkip"));
            Assert.True(other.maxVisibleCharacters >= other.text.Length);
            // After a second skip and one more frame, the same line is on screen but again only
            // partly visible. Space then reveals it fully, as the skip button did.
            EngineHost.Click(main.getObject("phoneSoundSkip"));
            Scene.Frames(1);
            Assert.Equal("Can you keep an eye on the street tonight?", other.text);
            Assert.True(other.maxVisibleCharacters < other.text.Length);
            EngineHost.Key(KeyCode.Space);
            Assert.True(other.maxVisibleCharacters >= other.text.Length);
        }

        [Fact]
        public void ShortLinesWithPunctuationAtTheStartAreTyped()
        {
            Game();
            var story = Story("story1.json");
            var phone = Phone();
            // The first line is only "?!" and one option is only ".". The test expects both to be
            // typed and the call to reach node 2.
            phone.startConversation(Ev(@"{""1"":{""text"":""?!"",""texts"":[{""text"":""."",""goto"":""2""},{""text"":""Hm?"",""goto"":""2""}]},
                ""2"":{""text"":""Bye.""}}"), story, "other");
            Until(() => Options("phoneOptions") == 2);
            EngineHost.Click(Option("phoneOptions", "."));
            Until(() => !phone.conversationActive);
            Assert.Equal("Bye.", Tmp("phoneSoundOther").text);
        }

        // ---- door ----

        static DoorConversationController Talk() => Scene.Obj("doorConversation").GetComponent<DoorConversationController>();
        /// <summary>
        /// The visitor is identified by the texture name of the sprite on openDoorImage, such as
        /// "Ann" or a name starting with "Casera".
        /// </summary>
        static string Visitor() => Scene.Obj("openDoorImage").GetComponent<SpriteRenderer>().sprite.texture.name;

        [Fact]
        public void LandlordTakesTheRentFromTheBankOnRentDay()
        {
            Game(); Bank(); Door();
            // Six seconds of frames run before the clock moves. Every door test does this after
            // Door().
            EngineHost.Run(6);
            // The clock is set to noon on day 2 and one frame runs. Only then does it jump to
            // 16:00, when the landlord is expected to be knocking.
            At(2, 12);
            Scene.Frames(1);
            At(2, 16);
            Assert.True(Knocking());
            EngineHost.Click(Scene.Obj("door"));
            Assert.StartsWith("Casera", Visitor());
            Until(() => Tmp("doorSoundOther").text != "");
            // One skip click shows the current line whole, so maxVisibleCharacters matches its
            // length.
            EngineHost.Click(main.getObject("doorSkip"));
            Assert.Equal(Tmp("doorSoundOther").text.Length, Tmp("doorSoundOther").maxVisibleCharacters);
            Until(() => !Talk().conversationActive);
            // The test expects 10 left after the rent, both in main.money and as "$10" on the
            // money label.
            Assert.Equal(10, main.money);
            Assert.Equal("$10", Tmp("moneyText").text);
            Assert.Equal("Thank you. See you in three days.", Tmp("doorSoundOther").text);
            Assert.False(Scene.Obj("openDoor").activeSelf);
        }

        /// <summary>
        /// Builds a knockDoor event by concatenating the image name into JSON, so the name must not
        /// contain quotes. The parsed conversation table is then set under "conversation".
        /// </summary>
        static Hashtable Visit(string image, string conversation)
        {
            var ev = Ev("{\"type\":\"knockDoor\",\"image\":\"" + image + "\"}");
            ev["conversation"] = Ev(conversation);
            return ev;
        }

        [Fact]
        public void VisitorKnocksIsLetInAndAnswersADiaryKeyword()
        {
            Game();
            var story = Story("story1.json");
            var door = Door();
            EngineHost.Run(6);
            // "[my key=key]" marks a keyword in the visitor's line. Her keywords table maps "key"
            // to the reply, and onCallEnd sets annVisited.
            main.@object.events.processEvents(new Arr(Visit("Ann", @"{""1"":{""text"":""I lost [my key=key]."",""keywords"":{""key"":{""text"":""Is this it?"",""goto"":""2""}},
                ""onCallEnd"":[{""type"":""setVar"",""name"":""annVisited"",""value"":""yes""}]},""2"":{""text"":""Yes! Thanks.""}}")), story);
            Assert.True(Knocking());
            EngineHost.Click(Scene.Obj("door"));
            Assert.Equal("Ann", Visitor());
            // The test expects the diary to open by itself once the door conversation has started.
            Until(() => Scene.Add<diaryController>("diaryObject").diaryOpen);
            // Hovering a main keyword she has no answer for leaves the player's line empty.
            Scene.Add<diaryController>("diaryObject").keywordOver(Keyword("lamp"));   // a main word she has no answer for
            Assert.Equal("", Tmp("doorSoundMe").text);
            Scene.Add<diaryController>("diaryObject").keywordClick(Keyword("key"));
            Assert.Equal("Is this it?", Tmp("doorSoundMe").text);
            Until(() => !Talk().conversationActive);
            Assert.Equal("Yes! Thanks.", Tmp("doorSoundOther").text);
            Assert.Equal("yes", Var("story1_annVisited"));
            // After the visit ends, the door is expected to be free again.
            Assert.False(door.isBusy());
        }

        [Fact]
        public void DoorTimerPicksAnOptionAfterAGotoTextsReply()
        {
            Game();
            var story = Story("story1.json");
            Door();
            EngineHost.Run(6);
            main.@object.events.processEvents(new Arr(Visit("Ann", @"{""1"":{""text"":""Hi."",
                ""texts"":[{""text"":""Go away."",""goto"":""3""},{""text"":""Come in."",""gotoTexts"":""2""}]},
                ""2"":{""texts"":[{""text"":""Tea?"",""goto"":""3""},{""text"":""Coffee?"",""goto"":""3""}]},""3"":{""text"":""Bye then.""}}")), story);
            EngineHost.Click(Scene.Obj("door"));
            Until(() => Options("doorOptions") == 2);
            // "Come in." uses gotoTexts, so node 2's options replace the current ones.
            EngineHost.Click(Option("doorOptions", "Come in."));
            Until(() => Find("doorOptions", "Tea?") != null);
            // Nothing is clicked. Within 70 seconds the timer is expected to choose "Tea?", the
            // first option.
            Until(() => Tmp("doorSoundMe").text == "-Tea?", 70);
            Until(() => !Talk().conversationActive);
            Assert.Equal("Bye then.", Tmp("doorSoundOther").text);
        }

        // A texts entry that is only gotoKeywords shows no options; its timer runs out and a diary keyword still answers.
        [Fact]
        public void DoorGotoKeywordsTurnOutlastsItsTimerAndTakesADiaryKeyword()
        {
            Game();
            var story = Story("story1.json");
            Door();
            EngineHost.Run(6);
            main.@object.events.processEvents(new Arr(Visit("Ann", @"{""1"":{""text"":""Hi."",""texts"":[{""gotoKeywords"":""2""}]},
                ""2"":{""keywords"":{""key"":{""text"":""Is this it?"",""goto"":""3""}}},""3"":{""text"":""Yes! Thanks.""}}")), story);
            EngineHost.Click(Scene.Obj("door"));
            var diary = Scene.Add<diaryController>("diaryObject");
            Until(() => diary.diaryOpen);
            // With only a gotoKeywords entry, no option rows are shown.
            Assert.Equal(0, Options("doorOptions"));
            // Seventy seconds pass, and the conversation is expected to still be active.
            EngineHost.Run(70);
            Assert.True(Talk().conversationActive);
            diary.keywordClick(Keyword("key"));
            Assert.Equal("Is this it?", Tmp("doorSoundMe").text);
            Until(() => !Talk().conversationActive);
            Assert.Equal("Yes! Thanks.", Tmp("doorSoundOther").text);
        }

        [Fact]
        public void MissedLandlordLeavesANoteAndAReminderWithTheEasyRent()
        {
            Game();
            // easyMode is set before Bank and Door are built and before the rent day comes.
            main.@object.easyMode = true;
            Bank();
            var door = Door();
            EngineHost.Run(6);
            At(2, 12);
            Scene.Frames(1);
            At(2, 16);
            Assert.True(Knocking());
            // The knock is left unanswered until the door stops being busy, which is expected
            // within 20 seconds.
            Until(() => !door.isBusy(), 20);
            Assert.Equal(3, door.GetComponent<AudioSource>().playCount);
            // The missed visit leaves doorNotes1 on and writes "Rent\n(afternoon)" into
            // calendarDay2_1.
            Assert.True(Scene.Obj("doorNotes1").activeSelf);
            Assert.Equal("Rent\n(afternoon)", Tmp("calendarDay2_1").text);

            // Clicking the door after the miss opens the feedback popup instead of a visit. The
            // popup asks for 45$ the next day, and doorPopupButton closes it.
            EngineHost.Click(Scene.Obj("door"));
            Until(() => main.getObject("doorFeedback").activeSelf);
            Assert.Equal("The landlady came for the rent. Have 45$ ready tomorrow.", Tmp("doorFeedbackText").text);
            EngineHost.Click(main.getObject("doorPopupButton"));
            Assert.False(main.getObject("doorFeedback").activeSelf);
        }

        [Fact]
        public void ThirdMissedRentBringsThePolice()
        {
            Game();
            Bank();
            Door();
            EngineHost.Run(6);
            // The landlord's state is loaded as if two payments had already been missed, with a
            // debt of 90 and the last check on day 3.
            Scene.Add<LandlordController>("LandlordController").setData(Ev("{\"lastDayChecked\":3,\"missingPayments\":2,\"noteStatus\":2,\"originalDebtPayment\":90,\"debtPayment\":90}"));
            // With no money, the day 4 visit cannot be paid.
            main.money = 0;
            At(4, 12);
            Scene.Frames(1);
            At(4, 16);
            EngineHost.Click(Scene.Obj("door"));
            Until(() => !Talk().conversationActive);
            Assert.Equal("That's enough. The police are on their way.", Tmp("doorSoundOther").text);
            // One hour later, at 17:00, the police are expected to knock, shown with the image
            // "PoliciaCasera".
            At(4, 17);
            Assert.True(Knocking());
            EngineHost.Click(Scene.Obj("door"));
            Assert.Equal("PoliciaCasera", Visitor());
            Until(() => Tmp("doorSoundOther").text.StartsWith("Police."));
        }

        [Fact]
        public void NeighbourComesAndBorrowsMoney()
        {
            Game();
            Bank();
            Door();
            EngineHost.Run(6);
            At(3, 12);
            // force() is called at noon on day 3. The test does not fix the hour of the visit, so
            // the loops below step through days 3 to 5 and hours 10 to 20, stopping at the first
            // knock.
            Scene.Add<NeighbourController>("NeighbourController").force();
            for (int d = 3; d <= 5 && !Knocking(); d++)
                for (int h = 10; h <= 20 && !Knocking(); h++) At(d, h);
            EngineHost.Click(Scene.Obj("door"));
            Assert.Equal("Vecino", Visitor());
            Until(() => Options("doorOptions") == 2);
            // The opening line is expected to be one of two greetings.
            Assert.Contains(Tmp("doorSoundOther").text, new[] { "Nice weather today.", "The lift is broken again." });
            EngineHost.Click(Option("doorOptions", "What do you need?"));
            Until(() => Find("doorOptions", "Here, take 5$.") != null);
            EngineHost.Click(Option("doorOptions", "Here, take 5$."));
            Until(() => !Talk().conversationActive);
            Assert.Equal("Thank you, you are very kind!", Tmp("doorSoundOther").text);
            // After handing over 5$, the test expects main.money to be 95.
            Assert.Equal(95, main.money);
        }

        [Fact]
        public void MailmanBringsAPrizeAfterTheNightlyCheck()
        {
            var empty = Game();
            Bank();
            Door();
            var prizes = Prizes();
            EngineHost.Run(6);
            // init() is called as for a new game, so deliveries would normally begin on day 3.
            Scene.Add<MailmanController>("MailmanController").init();                 // new game: deliveries from day 3
            At(2, 9);
            // forceMailman is processed at 9:00 on day 2, and the mailman is expected to knock by
            // 17:00 that day.
            Run(empty, "{\"type\":\"forceMailman\"}");
            At(2, 17);
            Assert.True(Knocking());
            EngineHost.Click(Scene.Obj("door"));
            Assert.Equal("Cartero", Visitor());
            Until(() => !Talk().conversationActive);
            Assert.Equal("Here you are.", Tmp("doorSoundOther").text);
            // Exactly one prize is expected on the shelf. It must not be "coca", and its name is
            // shown in the popup title.
            var prize = (Hashtable)Assert.Single(prizes.prizesList.Values.Cast<object>());
            Assert.NotEqual("coca", prize["id"]);
            Assert.Equal(prize["name"], Tmp("prizeHolderPopupText").text);
        }

        // Sent after 19:00, the mailman comes the next day between 10 and 13; the calendar marks that day and hour.
        [Fact]
        public void MailmanSentInTheEveningIsMarkedOnTheDayAndHourHeComes()
        {
            var empty = Game();
            var calendar = Calendar();
            Door();
            At(2, 20);
            // The mailman event is sent at 20:00 on day 2.
            Run(empty, "{\"type\":\"mailman\"}");
            // The hour of the queued mailman event is stored as a string and parsed.
            var hour = int.Parse((string)main.@object.events.getFutureEvents().Cast<Hashtable>().Single(e => (string)e["type"] == "mailman")["hour"]);
            // The hour picks the calendar half for day "3". An hour of 11 goes to "morning", while
            // 13 goes to "afternoon".
            var marks = (Arr)((Hashtable)calendar.collectData()["3"])[hour < 13 ? "morning" : "afternoon"];
            Assert.Equal("misc2_cartero~", ((Hashtable)Assert.Single(marks))["text"]);
        }
    }
}
