// Save and load: at 09:00 of a new day main.saveProfile writes the game into persistentDataPath/game.save; the title
// menu's load option lists the saved days from their metadata and loads one (PlayerPrefs "dayToLoad", then the game
// scene, whose main runs initFromSave).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
    public class SaveLoadTests
    {
        /// <summary>
        /// Advances the engine one frame of dt seconds at a time until done returns true, for at
        /// most 20000 frames. The final assert makes a condition that is never reached fail the
        /// test instead of passing silently. With the default 0.7 that cap is 14000 seconds of
        /// engine time.
        /// </summary>
        static void Until(Func<bool> done, float dt = 0.7f)
        {
            for (int i = 0; i < 20000 && !done(); i++) EngineHost.Frame(dt);
            Assert.True(done());
        }

        static void Click(string name)
        {
            // Looks the name up through main.getObject first and falls back to GameObject.Find
            // when that gives null. After the click, the pointer is set back to null.
            EngineHost.Click(main.getObject(name) ?? GameObject.Find(name));
            EngineHost.Point(null);
        }

        static string SaveFile => Path.Combine(Application.persistentDataPath, "game.save");
        static storyController Story(string id) => main.@object.getStory(id);
        static void Event(string json, string story = "empty") =>
            main.@object.events.processEvents(new Arr(JSONUtils.ParseJSON(json)), Story(story));
        static T Comp<T>(string name) where T : Component => main.getObject(name).GetComponent<T>();
        /// <summary>
        /// First throws when no queued event has the given type, so a missing event fails the test.
        /// </summary>
        static Hashtable Queued(string type) => main.@object.events.getFutureEvents().Cast<Hashtable>().First(e => (string)e["type"] == type);
        /// <summary>
        /// Reads the first entry of the door's noteArray as the door itself reports it through
        /// collectData.
        /// </summary>
        static Hashtable Note() => (Hashtable)((Arr)Comp<doorController>("door").collectData()["noteArray"])[0];

        /// <summary>
        /// A new game: story1 pays 25$, the player opens the Cameras app at noon and goes to bed at 01:00 for the
        /// hours given; once awake (if before 09:00) <paramref name="morning"/> runs. Returns when day 1 is saved.
        /// </summary>
        static void PlayToFirstSave(int hours = 8, Action morning = null)
        {
            Scene.Reset();
            MainScene.NewGame();
            Event("{\"type\":\"addMoney\",\"q\":25,\"concept\":\"reward\"}", "story1");
            Until(() => main.hour >= 12);
            Click("desktopMonitorCameras");
            Until(() => main.day == 1 && main.hour >= 1);
            Click("bed");
            // The bed popup starts at 5 hours and each bedOptionMore click adds one. The default
            // of 8 makes three clicks; passing 5 makes none.
            for (int i = 5; i < hours; i++) Click("bedOptionMore");   // the popup opens at 5 hours
            Click("bedOptionSleep");
            if (morning != null)
            {
                // The morning callback runs only once sleep has ended, so it acts on the awake
                // game before the 09:00 save.
                Until(() => !main.@object.bedControllerComponent.isSleeping);
                morning();
            }
            // lastSave reaching 1 marks day 1 as written, so the file check after it sees the
            // finished save.
            Until(() => main.lastSave == 1);
            Assert.True(File.Exists(SaveFile));
        }

        /// <summary>The game is quit and run again (statics and scene gone, the save kept) with the title menu.</summary>
        static void Restart()
        {
            // The directory is kept before Scene.Reset and put back after it, so the restarted
            // game reads the same game.save.
            var dir = Application.persistentDataPath;
            Scene.Reset();
            Application.persistentDataPath = dir;
            TitleScenes.Hook();
            // Whenever MainScene loads, its contents are built, as in a fresh run of the game.
            SceneManager.sceneLoaded += (s, _) => { if (s.name == "MainScene") MainScene.Build(); };
            SceneManager.LoadScene("StartScene");
            // Gives the title scene a few frames to set up its menu before the test clicks it.
            Scene.Frames(3);
        }

        /// <summary>What the menu's load leads to: the day index in PlayerPrefs, then the game scene.</summary>
        static void Load(int dayToLoad)
        {
            Restart();
            PlayerPrefs.SetInt("dayToLoad", dayToLoad);
            SceneManager.LoadScene("MainScene");
            // Small 1/60 frames are used so loading is not stepped past in large jumps of time.
            Until(() => main.gameStart, 1 / 60f);
        }

        [Fact]
        public void SavedDay_LoadsBackFromTheTitleMenu()
        {
            PlayToFirstSave();
            // The count of queued future events at save time, compared after loading to show that
            // nothing was queued twice.
            int queued = main.@object.events.getFutureEvents().length;

            Restart();
            Click("menuMainOption2");                                 // "Load"
            // The menu shows the saved day index plus one, so day 1 reads as "Day: 2". The 125$
            // includes the 25$ that story1 paid.
            Assert.Equal(("Day: 2", "125$", "1"), (Scene.Text("menuLoad_day"), Scene.Text("menuLoad_moneyQ"), Scene.Text("menuLoad_camerasQ")));
            Click("menuLoad_load");
            Assert.Equal("Loading...", Scene.Text("blackScreenTextMenu"));
            Until(() => main.gameStart, 1 / 60f);

            Assert.Equal((1, 125f, "$125"), (main.day, main.money, Scene.Text("moneyText")));
            Assert.Equal("true", main.@object.getVar("story1_started"));
            // Entries under diarystory1 show which of story1's keywords were given before the
            // save.
            Assert.True(main.getObject("diarystory1/diaryWordlamp").activeInHierarchy);    // the keyword story1 gave
            Assert.False(main.getObject("diarystory1/diaryWordann").activeInHierarchy);
            Assert.True(Comp<installAppInterface>("desktopMonitorCameras").appInstalled);
            Assert.True(Comp<MonitorCamerasController>("MonitorCameras")._isOpen);
            Assert.True(main.getObject("doorNotes1").activeSelf);                           // the landlady's note
            // Both checks show that restored notes and mails are linked to the same
            // storyController objects that main returns for their story ids.
            Assert.Same(Story("empty"), Note()["storyController"]);
            Assert.Equal("2", Scene.Text("unreadMails"));
            var mails = (Arr)Comp<EmailController>("Email").collectData()["receivedMails"];
            Comp<EmailController>("Email").saveEnd();
            Assert.Equal(new[] { "welcome", "hello" }, mails.Cast<Hashtable>().Select(m => (string)m["mailId"]));
            Assert.Same(Story("story1"), ((Hashtable)mails[1])["storyController"]);
            Assert.Equal(queued, main.@object.events.getFutureEvents().length);          // story start events not queued again
            Assert.Same(Story("story1"), Queued("phoneCall")["storyController"]);
        }

        [Fact]
        public void LoadMenu_StepsThroughTheSavedDaysAndLoadsTheChosenOne()
        {
            Scene.Reset();
            // Three days are written, with indexes 0 to 2 and money of 91.5, 92.5 and 93.5. Only
            // index 1 has easyMode set to true.
            var save = new SaveClass();
            for (int day = 1; day <= 3; day++)
                save.addDay("{}", day - 1, "{\"profile\":\"" + day + "\",\"day\":" + day + ",\"level\":1,\"totalCameras\":" + day +
                    ",\"money\":" + (90 + day) + ".5,\"easyMode\":" + (day == 2 ? "true" : "false") + "}", new Hashtable());
            Directory.CreateDirectory(Application.persistentDataPath);
            // Serializing the SaveClass straight into game.save produces the file the title menu
            // will read.
            using (var file = File.Create(SaveFile)) new BinaryFormatter().Serialize(file, save);

            Restart();
            Click("menuMainOption2");
            // The menu opens on the last day, index 2. It shows "Day: 4", 93.5$ and 3 cameras,
            // with no next button, and with no disclaimer or easy-mode mark because that day's
            // easyMode is false.
            Assert.Equal(("Day: 4", "93.5$", "3"), (Scene.Text("menuLoad_day"), Scene.Text("menuLoad_moneyQ"), Scene.Text("menuLoad_camerasQ")));
            Assert.True(GameObject.Find("menuLoad_profile3") && GameObject.Find("menuLoad_prev"));
            Assert.False(GameObject.Find("menuLoad_next") || GameObject.Find("menuLoad_disclaimer") || GameObject.Find("menuLoad_easyMode"));
            Click("menuLoad_prev");
            Assert.Equal(("Day: 3", "92.5$"), (Scene.Text("menuLoad_day"), Scene.Text("menuLoad_moneyQ")));
            // Index 1 is the day with easyMode true, so the disclaimer and the easy-mode mark
            // appear together with next.
            Assert.True(GameObject.Find("menuLoad_next") && GameObject.Find("menuLoad_disclaimer") && GameObject.Find("menuLoad_easyMode"));
            Click("menuLoad_prev");
            Assert.Equal("Day: 2", Scene.Text("menuLoad_day"));
            // Index 0 is the first day, so there is no prev button.
            Assert.False(GameObject.Find("menuLoad_prev"));
            Click("menuLoad_next");
            Click("menuLoad_load");
            // Going back with next and then loading stores index 1, the day that was chosen.
            Assert.Equal(1, PlayerPrefs.GetInt("dayToLoad"));
        }

        [Fact]
        public void Load_PastTheLastSavedDayTakesTheLastOne_AndTheMailmanKeepsHisPrizes()
        {
            PlayToFirstSave();
            // The mailman's failPrizes pool as it was saved, taken before the game is restarted.
            var pool = ((Arr)Comp<MailmanController>("MailmanController").collectData()["failPrizes"]).Cast<string>().ToList();
            Load(1);                                                  // one day saved: index 1 is past the end
            Assert.Equal((1, 125f), (main.day, main.money));
            Event("{\"type\":\"forceMailman\"}");                   // a story sends the mailman with a prize
            var prize = (string)((Hashtable)((Arr)main.@object.events.getFutureEvents().Cast<Hashtable>()
                .Last(e => (string)e["type"] == "mailmanFail")["events"])[0])["id"];
            // The prize must come from the saved pool with its last entry left out.
            Assert.Contains(prize, pool.Take(pool.Count - 1));
        }

        [Fact]
        public void Load_DuringAKnockOutResumesItAsAKnockOut()
        {
            // Five hours of sleep from 01:00 wake the player before 09:00, so the callback can
            // still act before the save.
            PlayToFirstSave(5, () =>
            {
                Until(() => main.hour >= 7);
                // A four-hour knock-out starting at 07:00 runs past the 09:00 save, so the save is
                // written while the player is knocked out.
                Event("{\"type\":\"setDizzy\",\"hours\":4}");     // the player passes out until 11:00
            });
            Load(0);
            Assert.True(main.@object.bedControllerComponent.isSleeping);
            Assert.Equal("Resting...", Scene.Text("blackScreen/blackScreenText"));
            // knockOut is what collectData reports, so a save made after loading keeps the
            // knock-out.
            Assert.Equal(true, main.@object.bedControllerComponent.collectData()["knockOut"]);   // what the next save keeps
        }

        [Fact]
        public void Load_WithAnOrderOnItsWayDeliversItWhenDue()
        {
            float due = 0;
            PlayToFirstSave(5, () =>
            {
                // An order placed at 08:55 and due an hour later is still on its way when the
                // 09:00 save is written.
                Until(() => main.hour == 8 && main.minutes >= 55);
                // what the market's order button hands the fridge: two fruits for 6$, due in an hour
                Comp<FridgeController>("fridge").setBuyingInMaket(new Arr(JSONUtils.ParseJSON("{\"type\":\"addFood\",\"shopId\":\"Fruit\",\"q\":2,\"price\":6}")), -6, 2);
                // isBuyingTo is the delivery time, kept so it can be compared with main.time after
                // the load.
                due = Comp<FridgeController>("fridge").isBuyingTo;
            });
            Assert.True(Comp<FridgeController>("fridge").isBuying);
            Load(0);
            var fridge = Comp<FridgeController>("fridge");
            Until(() => !fridge.isBuying, 1 / 60f);
            // The order must not be delivered before the time saved for it.
            Assert.True(main.time >= due);
            Assert.Equal(2, fridge.collectData()["Fruit"]);
        }

        [Fact]
        public void StoryStartEventsAreQueuedWithTheirStoryId()
        {
            Scene.Reset();
            MainScene.NewGame();
            // Events from a story's start carry scName, the id of the story that queued them.
            Assert.Equal("story1", Queued("addEmail")["scName"]);    // story1's first mail, due at 10:00
        }
    }
}
