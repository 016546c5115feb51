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

        static Hashtable V() => (Hashtable)typeof(main).GetField("vars", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(main.@object);
        void Dump(string tag)
        {
            var email = main.getObject("Email").GetComponent<EmailController>();
            var recv = (UnityScript.Lang.Array)email.collectData()["receivedMails"];
            email.saveEnd();
            o.WriteLine($"{tag}: day={main.day} h={main.hour} money={main.money} vars={string.Join(",", V().Keys.Cast<object>().Select(k => k + "=" + V()[k]))}");
            o.WriteLine($"  mails={string.Join(",", recv.Cast<Hashtable>().Select(m => m["mailId"] + "/" + m["scName"] + "/" + (m["storyController"] as storyController)?.getStoryId()))} unread={email.getUnread()}");
            var door = main.getObject("door").GetComponent<doorController>();
            var notes = (UnityScript.Lang.Array)door.collectData()["noteArray"];
            o.WriteLine($"  notes={string.Join(",", notes.Cast<Hashtable>().Select(n => n["text"] + "/" + n["scName"] + "/" + (n["storyController"] as storyController)?.getStoryId()))}");
            o.WriteLine($"  events={string.Join(",", main.@object.events.getFutureEvents().Cast<Hashtable>().Select(n => n["type"] + "/" + n["scName"] + "/" + (n["storyController"] as storyController)?.getStoryId()))}");
            var sc = main.@object.getStory("story1");
            o.WriteLine($"  story1 kws={string.Join(",", ((UnityScript.Lang.Array)sc.collectData(new Hashtable())["keywords"]).Cast<Hashtable>().Select(k => k["id"] + ":" + k["state"]))}");
            o.WriteLine($"  apps={JSONUtils.HashtableToJSON(new Hashtable { { "a", main.winManager.collectData() } })}");
            foreach (var b in GameObject.FindObjectsOfType<installAppInterface>()) o.WriteLine($"  {b.name} installed={b.appInstalled}");
        }

        [Fact]
        public void Scratch()
        {
            Scene.Reset();
            var m = MainScene.Build();
            EngineHost.Frame();
            Scene.Frames(210);
            var next = main.getObject("MonitorAgreementNext");
            for (int i = 0; i < 3; i++) EngineHost.Click(next);
            EngineHost.Click(main.getObject("MonitorAgreementAcept"));
            EngineHost.Click(main.getObject("MonitorAgreementOk"));
            for (int s = 0; s < 200 && main.lastSave < 1; s++)
            {
                for (int f = 0; f < 30; f++) EngineHost.Frame(0.7f);
                if (main.day >= 1) o.WriteLine($"ts={Time.timeScale} day={main.day} h={main.hour}:{main.minutes} sleep={SleepController.sleep} mode={main.@object.sleepControllerComponent.mode} lastSave={main.lastSave} lastSummary={main.lastSummary} lock={Cursor.lockState} black={main.getObject("blackScreen").transform.position}");
            }
            Dump("saved");
            var dir = Application.persistentDataPath;
            o.WriteLine("save exists " + File.Exists(dir + "/game.save") + " " + dir + " lastSave " + main.lastSave + " " + (Directory.Exists(dir) ? string.Join(",", Directory.GetFiles(dir)) : "nodir"));

            Scene.Reset();
            Application.persistentDataPath = dir;
            TitleScenes.Hook();
            SceneManager.sceneLoaded += (s, _) => { if (s.name == "MainScene") MainScene.Build(); };
            SceneManager.LoadScene("StartScene");
            Scene.Frames(3);
            EngineHost.Click(GameObject.Find("menuMainOption2")); EngineHost.Point(null); Scene.Frames(2);
            o.WriteLine($"menu: {Scene.Text("menuLoad_day")} lvl={Scene.Text("menuLoad_levelQ")} cams={Scene.Text("menuLoad_camerasQ")} money={Scene.Text("menuLoad_moneyQ")}");
            EngineHost.Click(GameObject.Find("menuLoad_load")); EngineHost.Point(null);
            for (int i = 0; i < 600 && SceneManager.GetActiveScene().name != "MainScene"; i++) EngineHost.Frame();
            o.WriteLine("scene " + SceneManager.GetActiveScene().name + " dayToLoad " + PlayerPrefs.GetInt("dayToLoad"));
            Scene.Frames(5);
            Dump("loaded");
        }
    }
}
