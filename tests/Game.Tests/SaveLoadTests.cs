// Save and load: main.saveProfile writes the day into persistentDataPath/game.save when a new day starts; the title
// menu's load option lists the saved days and loads one (PlayerPrefs "dayToLoad", then the game scene, whose
// main.Start runs initFromSave).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class SaveLoadTests
    {
        readonly ITestOutputHelper o;
        public SaveLoadTests(ITestOutputHelper o) { this.o = o; }

        static void Until(Func<bool> done, float dt = 0.7f, int max = 20000)
        {
            for (int i = 0; i < max && !done(); i++) EngineHost.Frame(dt);
            Assert.True(done());
        }

        static void Click(string name)
        {
            EngineHost.Click(main.getObject(name) ?? GameObject.Find(name));
            EngineHost.Point(null);
        }

        /// <summary>The game quits; the title menu of a new run offers the load option and loads the chosen day.</summary>
        static void Restart()
        {
            var dir = Application.persistentDataPath;
            Scene.Reset();
            Application.persistentDataPath = dir;
            TitleScenes.Hook();
            SceneManager.sceneLoaded += (s, _) => { if (s.name == "MainScene") MainScene.Build(); };
            SceneManager.LoadScene("StartScene");
            Scene.Frames(3);
        }

        static storyController Story1 => main.@object.getStory("story1");

        void Dump(string tag)
        {
            var email = main.getObject("Email").GetComponent<EmailController>();
            var recv = (UnityScript.Lang.Array)email.collectData()["receivedMails"];
            email.saveEnd();
            o.WriteLine($"{tag}: day={main.day} h={main.hour} money={main.money} {Scene.Text("moneyText")} started={main.@object.getVar("story1_started")}");
            o.WriteLine($"  mails={string.Join(",", recv.Cast<Hashtable>().Select(m => m["mailId"] + "/" + m["scName"] + "/" + (m["storyController"] as storyController)?.getStoryId()))} unread={email.getUnread()} {Scene.Text("unreadMails")}");
            for (int i = 1; i <= 3; i++) o.WriteLine($"  row{i} {main.getObject("tplemailListEntry" + i + "/emailListEntrySubject").GetComponent<TMPro.TMP_Text>().text}");
            var door = main.getObject("door").GetComponent<doorController>();
            var notes = (UnityScript.Lang.Array)door.collectData()["noteArray"];
            o.WriteLine($"  notes={string.Join(",", notes.Cast<Hashtable>().Select(n => n["text"] + "/" + n["scName"] + "/" + (n["storyController"] as storyController)?.getStoryId()))} doorNotes1={main.getObject("doorNotes1").activeSelf}");
            o.WriteLine($"  events={string.Join(",", main.@object.events.getFutureEvents().Cast<Hashtable>().Select(n => n["type"] + "/" + n["scName"] + "/" + (n["storyController"] as storyController)?.getStoryId()))}");
            o.WriteLine($"  story1 kws={string.Join(",", ((UnityScript.Lang.Array)Story1.collectData(new Hashtable())["keywords"]).Cast<Hashtable>().Select(k => k["id"] + ":" + k["state"]))}");
            o.WriteLine($"  lamp word active={main.getObject("diarystory1/diaryWordlamp").activeInHierarchy} ann={main.getObject("diarystory1/diaryWordann").activeInHierarchy}");
            o.WriteLine($"  apps={JSONUtils.HashtableToJSON(new Hashtable { { "a", main.winManager.collectData() } })}");
            foreach (var b in GameObject.FindObjectsOfType<installAppInterface>()) o.WriteLine($"  {b.name} installed={b.appInstalled} {b.transform.localPosition}");
            o.WriteLine($"  sleeping={main.@object.bedControllerComponent.isSleeping} mode={main.@object.sleepControllerComponent.mode} ts={Time.timeScale}");
        }

        [Fact]
        public void Scratch()
        {
            Scene.Reset();
            MainScene.NewGame();
            main.@object.events.processEvents(new UnityScript.Lang.Array(JSONUtils.ParseJSON("{\"type\":\"addMoney\",\"q\":25,\"concept\":\"gift\"}")), Story1);
            Until(() => main.day == 1 && main.hour >= 1);
            Click("bed");
            for (int i = 0; i < 4; i++) Click("bedOptionMore");
            o.WriteLine("bed " + Scene.Text("bedOptionQuantity"));
            Click("bedOptionSleep");
            Until(() => main.lastSave == 1);
            Dump("saved");
            o.WriteLine("save exists " + File.Exists(Application.persistentDataPath + "/game.save"));

            Restart();
            Click("menuMainOption2");
            o.WriteLine($"menu: {Scene.Text("menuLoad_day")} lvl={Scene.Text("menuLoad_levelQ")} cams={Scene.Text("menuLoad_camerasQ")} money={Scene.Text("menuLoad_moneyQ")}");
            Click("menuLoad_load");
            Until(() => SceneManager.GetActiveScene().name == "MainScene", 1 / 60f);
            o.WriteLine("scene " + SceneManager.GetActiveScene().name + " dayToLoad " + PlayerPrefs.GetInt("dayToLoad"));
            foreach (var mc in GameObject.FindObjectsOfType<MusicController>()) o.WriteLine($"music {mc.name} A={mc.musicsA?.Length} same={main.getObject("music") == mc.gameObject}");
            Scene.Frames(5);
            Dump("loaded");
        }
    }
}
