// Set-up shared by the desktop-app tests (browser, shop, bank, calendar, newspaper): main with its language and
// events, the stories, and the named objects the apps look up through main.getObject.
using System;
using System.Collections;
using UnityEngine;

namespace Game.Tests
{
    static class DeskBuilder
    {
        /// <summary>The object at the path (made where missing), registered under its name as the scene's objects are.</summary>
        public static GameObject Reg(string path, params Type[] types)
        {
            var go = Scene.Obj(path, types);
            main.setObject(go.name, go);
            return go;
        }

        /// <summary>A component whose own Start/Update the job does not use (only its calls), kept from running.</summary>
        public static T Off<T>(string path) where T : Behaviour
        {
            var c = (T)Reg(path, typeof(T)).GetComponent(typeof(T));
            c.enabled = false;
            return c;
        }

        public static Sprite Spr(string name) => Sprite.Create(main.loadImage(name), new Rect(0, 0, 1, 1), Vector2.zero);

        /// <summary>A story loaded from its data file as main.addStory does, its cameras kept still.</summary>
        public static storyController Story(string file)
        {
            var data = Scene.Data(file);
            var id = (string)((Hashtable)data["metadata"])["id"];
            Scene.Obj(id + "Container/cam1").SetActive(false);
            var sc = Scene.Add<storyController>(id + "Container");
            sc.enabled = false;
            main.storiesControllers[id] = sc;
            sc.setStory(data, 1, false);
            return sc;
        }

        /// <summary>A clean scene with main (language, events, config, sounds) and the empty story and story1.</summary>
        public static storyController Main()
        {
            Scene.Reset();
            var m = Scene.Add<main>("main");
            m.enabled = false;
            main.@object = m;
            m.lang = Scene.Add<LangController>("LangManager");
            m.events = new EventsManager();
            m.externalData = new Hashtable();
            main.storiesControllers = new Hashtable();
            main.genericConfig = Scene.Data("genericConfig.json");
            Reg("soundContainer");
            Reg("soundTemplate", typeof(AudioSource));
            foreach (var s in new[] { "clickSound", "abrirCuadernoSound", "cerrarCuadernoSound", "abrirPeriodicoSound", "cerrarPeriodicoSound", "toRemove", "markerTpl", "tplenabledWord", "tpldisabledWord" })
                Reg(s, typeof(AudioSource), typeof(SpriteRenderer));
            Reg("closeAll");
            Off<desktopbarController>("desktopBar");
            Story("empty.json");
            return Story("story1.json");
        }

        /// <summary>The bank app with its labels, its eight list rows and what a movement refreshes.</summary>
        public static BankController Bank()
        {
            var fb = Reg("iconoDinero", typeof(SpriteRenderer), typeof(SleepFeedback)).GetComponent<SleepFeedback>();
            fb.text = Scene.Add<TMPro.TextMeshPro>("iconoDinero/text");
            fb.textShadow = Scene.Add<TMPro.TextMeshPro>("iconoDinero/textShadow");
            foreach (var t in new[] { "moneyText", "bankTotal", "bankEntries" }) Reg(t, typeof(TMPro.TextMeshPro));
            for (int i = 1; i <= 8; i++)
            {
                Reg("bankEntriesPos" + i).transform.localPosition = new Vector3(0, -i, 0);
                foreach (var t in new[] { "Date", "Concept", "Quantity" }) Scene.Obj("tplbankEntry" + i + "/bankEntry" + t, typeof(TMPro.TextMeshPro), typeof(TextController));
                Reg("tplbankEntry" + i);
            }
            Off<MonitorCamerasController>("MonitorCameras");
            Reg("MonitorRightMenuOkButton", typeof(SpriteRenderer), typeof(BoxCollider), typeof(okButton));
            Reg("camsRecordingsBuyCamerasTextAsk", typeof(TMPro.TextMeshPro), typeof(locationText));
            Reg("Bank/openApp");
            var bank = Reg("Bank", typeof(BankController)).GetComponent<BankController>();
            bank.type = "Bank";
            return bank;
        }
    }
}
