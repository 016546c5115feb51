// The game scene ("MainScene") as the code of main.Start, ownStart, initFromScratch, updateClock, endDay and
// saveProfile looks it up: each object is named (or pathed) after a getObject/GameObject.Find/transform.Find call
// and carries the real component the code casts it to. Art, sound and animation are blank stand-ins.
// Use: Scene.Reset(); var m = MainScene.Build(); then EngineHost.Frame() runs main.Start and the first Update
// (ownStart) and the new game begins.
using System;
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
            Scene.Add<LangController>("LangManager");

            var cam = Scene.Obj("MainCamera", typeof(Camera), typeof(WindowManager));
            var m = (main)cam.AddComponent(typeof(main));
            main.@object = m;
            // the day-light curve of the scene: dark at night, full light from 09:00 to 17:00
            m.test = new AnimationCurve(new Keyframe(0, 0), new Keyframe(5 / 24f, 0), new Keyframe(9 / 24f, 1),
                new Keyframe(17 / 24f, 1), new Keyframe(20 / 24f, 0), new Keyframe(1, 0));

            Screen();
            Desktop();
            Apps();
            Kitchen();
            Status();
            FirstDay();
            Sounds();
            return m;
        }

        /// <summary>The monitor frame, the black screen, the summary, the mouse and the clock.</summary>
        static void Screen()
        {
            Scene.Obj("Game");
            Scene.Obj("mouse", typeof(SpriteRenderer));
            Scene.Obj("clock", typeof(TextMesh));
            Scene.Obj("blackScreen", typeof(SpriteRenderer), typeof(blackScreenInterface));
            Scene.Obj("Summary");
            Scene.Obj("Summary/summaryText", typeof(TextMeshPro));
            Scene.Obj("Scenaries");
            Scene.Obj("closeAll");
            Scene.Obj("MonitorMask", typeof(SpriteMask));
            Scene.Obj("monitorTopLeft").transform.position = new Vector3(-150, 100, 0);
            Scene.Obj("monitorBottonRight").transform.position = new Vector3(150, -100, 0);
            Scene.Obj("errorSaving");
            Scene.Obj("floppy", typeof(Animator));
            Scene.Obj("statusContainer");
            Scene.Obj("phoneRingAnimation");
            Scene.Obj("menu");
        }

        /// <summary>The desktop: icons (one per app, installable), the icon grid corners, the taskbar, notifications.</summary>
        static void Desktop()
        {
            Scene.Obj("Game/Desktop");
            Scene.Obj("Game/Desktop/iconPositionsFirst").transform.position = new Vector3(-146, 94, 0);
            Scene.Obj("Game/Desktop/iconPositionsLast").transform.position = new Vector3(154, -26, 0);
            Scene.Obj("Game/Desktop/desktopBlock");
            foreach (var app in new[] { "Email", "Calendar", "Chat", "MonitorCameras", "Browser", "Bank", "Shop" })
            {
                var icon = Scene.Obj("Game/Desktop/desktop" + app, typeof(SpriteRenderer), typeof(BoxCollider));
                icon.tag = "appIcon";
                Scene.Obj("Game/Desktop/desktop" + app + "/icon", typeof(SpriteRenderer));
                Scene.Obj("Game/Desktop/desktop" + app + "/label", typeof(TextMeshPro));
                var install = (installAppInterface)icon.AddComponent(typeof(installAppInterface));
                install.installingString = "installing" + app;
                var button = (desktopButton)icon.AddComponent(typeof(desktopButton));
                button.type = app;
                button.barImage = new Sprite { name = app + "Bar" };
                button.barImagePushed = new Sprite { name = app + "BarPushed" };
            }
            Scene.Obj("desktopBar", typeof(desktopbarController));
            Scene.Obj("desktopBar/desktopBarIconList");
            Scene.Obj("desktopBar/desktopInfo");
            Scene.Obj("desktopNotification", typeof(desktopNotificationInterface));
            Scene.Obj("installingApp", typeof(installingAppInterface));
            Scene.Obj("installingApp/installingAppBar", typeof(SpriteRenderer));
            Scene.Obj("installingApp/installingAppText", typeof(TextMeshPro));
            Scene.Obj("moneyText", typeof(TextMeshPro));
            Scene.Obj("relojPausa", typeof(ClockInterface));
        }

        /// <summary>The desktop apps (children of Game, named by their type), each with its "openApp" overlay.</summary>
        static void Apps()
        {
            App<MonitorCamerasController>("MonitorCameras");
            App<EmailController>("Email");
            App<CalendarController>("Calendar");
            App<ChatController>("Chat");
            App<BrowserController>("Browser");
            App<BankController>("Bank");
            App<PhoneController>("Phone");
            App<NewspapperController>("Newspapper");
            App<VideoplayerController>("Videoplayer");
        }

        static T App<T>(string type) where T : AppController
        {
            var go = Scene.Obj("Game/" + type);
            Scene.Obj("Game/" + type + "/openApp");
            go.transform.position = new Vector3(0, 10000, 0);
            var app = (T)go.AddComponent(typeof(T));
            app.type = type;
            return app;
        }

        /// <summary>The kitchen side: fridge, bed, door, works, and their popups.</summary>
        static void Kitchen()
        {
            Scene.Obj("fridge", typeof(FridgeController));
            Scene.Obj("fridgeDoorOpen");
            Scene.Obj("bed", typeof(bedController));
            Scene.Obj("door", typeof(doorController));
            Scene.Obj("doorConversation", typeof(DoorConversationController));
            Scene.Obj("Works", typeof(WorksController));
            Scene.Obj("fridgeOrderFoodFastfoodTutorial");
        }

        /// <summary>Status bars, controllers without art, stories containers.</summary>
        static void Status()
        {
            Scene.Obj("sleepContainer", typeof(SleepController));
            Scene.Obj("hungerContainer", typeof(HungerController));
            Scene.Obj("healthContainer", typeof(HealthController));
            Scene.Obj("karmaContainer", typeof(KarmaController));
            Scene.Obj("safetyNet", typeof(safetyNetController));
            Scene.Obj("tutorialController", typeof(TutorialController));
            Scene.Obj("addWordTlpPool", typeof(AddWordController));
            Scene.Obj("uninstallContainer", typeof(UninstallController));
            Scene.Obj("NeighbourController", typeof(NeighbourController));
            Scene.Obj("LandlordController", typeof(LandlordController));
            Scene.Obj("MailmanController", typeof(MailmanController));
            Scene.Obj("MissionController", typeof(MissionController));
            Scene.Obj("DebugObject", typeof(DebugScript));
            Scene.Obj("prizeHolder", typeof(prizeController));
            Scene.Obj("endingGame", typeof(EndController));
            Scene.Obj("diaryObject", typeof(diaryController));
            Scene.Obj("newspapperClick", typeof(newspapperColliderController));
            Scene.Obj("newspapperObject");
            Scene.Obj("storiesContainer");
            Scene.Obj("camerasContainer");
            Scene.Obj("camerasCam", typeof(Camera));
            Scene.Obj("MonitorRightMenuLevelImage", typeof(SpriteRenderer), typeof(levelController));
            Scene.Obj("MonitorRightMenuLevel", typeof(SpriteRenderer));
            Scene.Obj("MonitorRightMenuRecPadlock");
            Scene.Obj("MonitorRightMenuNightPadlock");
            for (int i = 1; i <= 4; i++) Scene.Obj("chatMyImage" + i);
        }

        /// <summary>The first-day intro: the install animation and the monitor agreement.</summary>
        static void FirstDay()
        {
            Scene.Obj("firstdayContainer", typeof(firstdayController));
            Scene.Obj("firstdayContainer/barra", typeof(SpriteRenderer));
            Scene.Obj("firstdayContainer/mono", typeof(SpriteRenderer));
            Scene.Obj("firstdayContainer/firstdayText", typeof(TextMeshPro));
            Scene.Obj("firstdayContainer/firstdayinstalling");
            Scene.Obj("firstdayContainer/animationInstall", typeof(Animator));
            Scene.Obj("firstdayBlack", typeof(SpriteRenderer));
            Scene.Obj("MonitorAgreement", typeof(MonitorAgreement));
            Scene.Obj("MonitorAgreement/MonitorAgreementText", typeof(TextMeshPro));
            Scene.Obj("MonitorAgreement/MonitorAgreementAceptText", typeof(TextMeshPro));
            Scene.Obj("MonitorAgreement/MonitorAgreementAceptLongText", typeof(TextMeshPro));
            Scene.Obj("MonitorAgreement/MonitorAgreementAcept", typeof(SpriteRenderer), typeof(BoxCollider), typeof(MonitorCheckbox));
            foreach (var (name, type) in new[] { ("MonitorAgreementNext", "next"), ("MonitorAgreementPrev", "prev"), ("MonitorAgreementOk", "OK") })
            {
                var b = (MonitorAgreementButton)Scene.Obj("MonitorAgreement/" + name, typeof(SpriteRenderer), typeof(BoxCollider)).AddComponent(typeof(MonitorAgreementButton));
                b.type = type;
            }
        }

        /// <summary>Sound objects: mixer, background loops, music, one-shot sources.</summary>
        static void Sounds()
        {
            Scene.Obj("sounds", typeof(AudioSource), typeof(mixerController), typeof(AudioController));
            Scene.Add<mixerController>("sounds").mixer = new UnityEngine.Audio.AudioMixer { name = "mixer" };
            Scene.Obj("chatNotificationNoise", typeof(AudioSource));
            Scene.Obj("fondo1Sound", typeof(AudioSource), typeof(AudioController));
            Scene.Obj("fondo2Sound", typeof(AudioSource), typeof(AudioController));
            Scene.Obj("music", typeof(AudioSource), typeof(AudioController), typeof(MusicController));
            Scene.Obj("soundContainer");
            Scene.Obj("soundTemplate", typeof(AudioSource));
            foreach (var s in new[] { "clickSound", "floppyDisk", "emailNotificationNoise" })
                Scene.Obj(s, typeof(AudioSource));
        }
    }
}
