// The objects the endings look up (EndController's pre-end scenes and ending screen, the uninstall, the door the
// last visitors knock at), named after the code's getObject/Find calls, with the real components. main stays
// disabled (its Start would build the whole game); the clock is day 1, 12:00.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

namespace Game.Tests
{
    public static class EndingScene
    {
        public static main Main;
        public static EndController End;

        /// <summary>
        /// Shorthand for Scene.Obj; the same path is passed again later to add more components or
        /// act on the object, as with "fridgeDoorOpen" and "MainCamera".
        /// </summary>
        static GameObject O(string path, params Type[] c) => Scene.Obj(path, c);
        /// <summary>
        /// Adds a Behaviour and sets its enabled flag; with false Unity does not call its Start or
        /// Update, so the test drives it by hand where needed, as WindowManager.Start is driven
        /// below.
        /// </summary>
        static T C<T>(string path, bool enabled = true) where T : Behaviour
        {
            var b = Scene.Add<T>(path);
            b.enabled = enabled;
            return b;
        }
        /// <summary>
        /// Creates the object, then looks it up by its last path segment (for
        /// "endClubContainer/endClubText" that is "endClubText") while it is still active, and only
        /// then deactivates it; the tests later reach these hidden objects through main.getObject,
        /// for example to wait for endClubText to become active.
        /// </summary>
        static void Hidden(string path, params Type[] c) { O(path, c); main.getObject(path.Substring(path.LastIndexOf('/') + 1)); O(path).SetActive(false); }
        /// <summary>
        /// Sprites carry only a name, which the tests read back to tell which image a renderer
        /// shows.
        /// </summary>
        static Sprite S(string n) => new Sprite { name = n };

        /// <summary>
        /// Order matters: Scene.Reset clears the previous test's objects first, and the config and
        /// clock are set before any component is added that might read them.
        /// </summary>
        public static EndController Build()
        {
            Scene.Reset();
            main.genericConfig = Scene.Data("genericConfig.json");
            // The time value uses the same formula as EventsTests.At with zero minutes: day 1 at
            // 12:00 gives 1 * dayConstant + 12 * hourConstant.
            main.day = 1; main.hour = 12; main.time = main.dayConstant + 12 * main.hourConstant;
            O("time", typeof(myTime));
            // main is added disabled on MainCamera and stored in main.@object, the instance the
            // tests and game code reach through main.@object.
            Main = C<main>("MainCamera", false);
            main.@object = Main;
            // Same path as main, so the camera and blur effect sit on the MainCamera object beside
            // it.
            O("MainCamera", typeof(Camera), typeof(UnityStandardAssets.ImageEffects.BlurOptimized));
            // WindowManager stays disabled, so its Start is called directly to run its setup once.
            main.winManager = C<WindowManager>("MainCamera", false);
            main.winManager.Start();
            Main.lang = C<LangController>("LangManager");
            Main.events = new EventsManager();
            Main.game = O("Game");
            // The "empty" story is registered under that key so getStory("empty") finds it;
            // DoorTalk reads its chats, and the tests queue events against it.
            var empty = C<storyController>("emptyContainer", false);
            main.storiesControllers = new Hashtable { { "empty", empty } };
            empty.setStory(Scene.Data("empty.json"), 0, false);

            var black = C<blackScreenInterface>("blackScreen");
            O("blackScreen", typeof(SpriteRenderer));
            // The animation renderer starts fully transparent.
            O("blackScreen/animation", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = Color.clear;
            O("blackScreen/blackScreenText", typeof(TextMeshPro));
            // The renderers are assigned to fields named peole1 and peole2 on the black screen
            // component.
            black.peole1 = Scene.Add<SpriteRenderer>("blackScreen/peole1");
            black.peole2 = Scene.Add<SpriteRenderer>("blackScreen/peole2");
            Main.blackScreenInterfaceComponent = black;
            O("mouse", typeof(SpriteRenderer));
            O("Summary", typeof(closeSummary), typeof(BoxCollider));
            O("Summary/summaryText", typeof(TextMeshPro));
            O("toRemove"); O("soundContainer"); O("soundTemplate", typeof(AudioSource));
            O("closeAll", typeof(closeAll), typeof(BoxCollider));
            O("menu").transform.position = new Vector3(5000, 5000, 0);
            Hidden("workFeedback");
            // the prize popup the last mailman's parcel opens
            C<popUpBlockUI>("popUpBlock");
            C<prizeController>("prizeHolder");
            C<prizeInterface>("prizeHolderItems/pastel");
            O("itemInfoPopup");
            O("prizeHolderPopup/popUpBg", typeof(SpriteRenderer));
            foreach (var s in new[] { "prizeHolderPopupText", "prizeHolderPopupDescription", "prizeHolderPopupPrice" })
                O("prizeHolderPopup/" + s, typeof(TextMeshPro));
            C<TextController>("prizeHolderPopup/prizeHolderPopupPrice");
            // The "close" type makes this the button that closes the prize popup; the good-ending
            // test clicks it.
            C<prizeButtonInterface>("prizeHolderPopup/prizeHolderPopupCloseInfo").type = "close";
            O("prizeHolderPopup/prizeHolderPopupClose"); O("prizeHolderPopup/prizeHolderPopupSell");

            // the room: kitchen side, door, phone, newspaper, notifications, diary, sleep effects
            Main.bedControllerComponent = C<bedController>("bed", false);
            Main.worksControllerComponent = C<WorksController>("Works", false);
            Main.fridgeControllerComponent = C<FridgeController>("fridge", false);
            O("fridgeDoorOpen");
            O("fridgeDoorOpen").SetActive(false);
            var door = C<doorController>("door", false);
            // Three null slots in the door's audio array.
            door.audios = new AudioClip[3];
            O("door", typeof(AudioSource));
            // knockingDoor is the object the tests check to see that a visitor is at the door.
            O("knockingDoor", typeof(Animator)); O("knockingDoorRight", typeof(Animator));
            C<phoneInterface>("phoneObjectManager", false);
            O("desktopNotification", typeof(desktopNotificationInterface));
            C<diaryController>("diaryObject", false);
            C<NewspapperController>("Newspapper", false);
            C<newspapperColliderController>("newspapperClick");
            O("parpados", typeof(TiredEffectManager), typeof(blurTired), typeof(eyelidsTired), typeof(headTired));
            O("parpadoSuperior"); O("parpadoInferior");
            O("sleepForeground", typeof(Animator));
            O("sounds", typeof(AudioSource));
            C<mixerController>("sounds", false).mixer = new UnityEngine.Audio.AudioMixer();
            O("chatNotificationNoise", typeof(AudioSource));
            C<moveScreen>("moveController", false);
            O("camerasContainer");
            O("blockTutorialKitchen"); O("tutorialKitchen"); O("worksList");
            C<selectedCameraInterface>("camsSelectedCam", false);
            C<secondarySelectedCameraInterface>("camsSecondarySelectedCam", false);
            Main.tutorialComponent = C<TutorialController>("tutorialController", false);
            // safetyNetComponent is a non-public instance field of main, so it is set by
            // reflection; if the name did not match, GetField would return null and SetValue would
            // throw a NullReferenceException.
            typeof(main).GetField("safetyNetComponent", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(Main, C<safetyNetController>("safetyNet", false));
            foreach (var s in new[] { "music", "fondo1Sound", "fondo2Sound", "endMusic" })
                O(s, typeof(AudioSource), typeof(AudioController));
            // The music object gets MusicController in addition to the AudioSource and
            // AudioController the loop above gave it.
            O("music", typeof(MusicController));
            foreach (var s in new[] { "popUpFinalSonido", "clickSound", "monosFinalSonido", "abrirPeriodicoSound", "cerrarPeriodicoSound" })
                O(s, typeof(AudioSource));

            // the pre-end popup (the club's ban, the FBI, the mailman's verdict)
            O("endClubContainer");
            O("endClubContainer/endClubImage", typeof(SpriteRenderer));
            // Built hidden; the tests wait for this text to become active as the sign that the
            // pre-end popup is up.
            Hidden("endClubContainer/endClubText", typeof(TextMeshPro), typeof(locationText));
            O("endClubContainer/endClubButton", typeof(SpriteRenderer), typeof(BoxCollider), typeof(unsuscribeOkInterface));
            // The sprite is named "fbi", and the FBI test expects endClubImage to show a sprite
            // with that name.
            O("endClubImageFbi", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = S("fbi");

            // the ending screen
            End = C<EndController>("endingGame");
            O("endingGame/endingContainer");
            O("endingGame/endingContainerButtons");
            O("endingGame/endingTextEnd", typeof(TextMeshPro), typeof(TextController));
            O("endingGame/endingText2", typeof(TextMeshPro), typeof(TextController));
            O("endingGame/endingTextHeader2", typeof(TextMeshPro));
            // Both texts start with alpha 0; the bad-ending test waits for endingText2 to reach
            // alpha 1 after the show-text button is clicked.
            foreach (var s in new[] { "endingText2", "endingTextHeader2" })
                O("endingGame/" + s).GetComponent<TextMeshPro>().color = Color.clear;
            // The fade starts black; Screen waits for its Animator to reach "toWhite" and then
            // clears it by hand.
            O("endingGame/endingBgFundido", typeof(SpriteRenderer), typeof(Animator)).GetComponent<SpriteRenderer>().color = Color.black;
            O("endingGame/endingBack", typeof(SpriteRenderer), typeof(BoxCollider), typeof(endButtonBack));
            O("endingGame/endingBackShowEndText", typeof(SpriteRenderer), typeof(BoxCollider), typeof(endButtonShowEndText));
            foreach (var s in new[] { "endingBackText", "endingSurvey", "endingSurveyText", "endingExit", "endingExitText" })
                O("endingGame/" + s);
            O("endingTemplates/endingContainerTpl", typeof(SpriteRenderer));
            // Each button template gets three sprites named big, med and small; the tests read
            // those names to see which size a button shows.
            foreach (var s in new[] { "endingContainerButtonTpl", "endingContainerButtonTplStory" })
            {
                var b = C<endButton>("endingTemplates/" + s);
                O("endingTemplates/" + s, typeof(SpriteRenderer), typeof(BoxCollider));
                b.bigImage = S("big"); b.medImage = S("med"); b.smallImage = S("small");
            }

            // the uninstall
            Main.uninstallControllerComponent = C<UninstallController>("uninstallContainer");
            O("uninstallContainer/animationInstall", typeof(Animator));
            O("uninstallContainer/animationInstall/barra", typeof(SpriteRenderer));
            O("uninstallContainer/animationInstall/mono", typeof(SpriteRenderer));
            O("uninstallContainer/uninstallBlack", typeof(SpriteRenderer));
            O("uninstallContainer/uninstallinstalling", typeof(TextMeshPro), typeof(locationText));
            O("firstdayinstalling");
            // The checkbox and the uninstall button get named on and off sprites, so the uninstall
            // test can read which one is showing.
            var box = C<MonitorEndCheckbox>("MonitorCameras/camsEndCheckbox");
            box.sprActive = S("checked"); box.sprInactive = S("unchecked");
            var endButton = C<MonitorEndGame>("MonitorCameras/MonitorEndButton");
            endButton.enabledSpr = S("uninstallOn"); endButton.disabledSpr = S("uninstallOff");
            O("MonitorCameras/camsEndText", typeof(TextMeshPro), typeof(locationText));
            foreach (var s in new[] { "MonitorCameras/camsEndCheckbox", "MonitorCameras/MonitorEndButton" })
                O(s, typeof(SpriteRenderer), typeof(BoxCollider));
            // The yes and no buttons of the uninstall question are told apart only by their type
            // strings.
            C<UninstallActionButton>("uninstallAsk/uninstallYes").type = "yes";
            C<UninstallActionButton>("uninstallAsk/uninstallNo").type = "no";
            // One frame runs so that the enabled components get their first Start/Update before
            // the test acts.
            Scene.Frames(1);
            return End;
        }

        /// <summary>The ending screen once the fade has cleared and its buttons have grown in: the frame ids in order.</summary>
        public static string[] Screen()
        {
            // Screen waits in two stages: first for the fade's Animator state to be "toWhite",
            // then for buttons to be created and the last one to grow to an x scale of 35 or more.
            var fade = main.getObject("endingBgFundido");
            Until(() => fade.GetComponent<Animator>().currentState == "toWhite");
            // The Animator does not move the colour here, so the cleared end state is set
            // directly.
            fade.GetComponent<SpriteRenderer>().color = Color.clear;         // the fade animation ends clear
            var buttons = main.getObject("endingContainerButtons").transform;
            Until(() => buttons.childCount > 0 && buttons.GetChild(buttons.childCount - 1).localScale.x >= 35);
            // The ids are read in child order, which is the order the ending screen lists its
            // frames.
            return Enumerable.Range(0, buttons.childCount).Select(i => buttons.GetChild(i).GetComponent<endButton>().id).ToArray();
        }

        /// <summary>A visitor's conversation ends as DoorConversationController.endConversation ends it: its onCallEnd events.</summary>
        public static void DoorTalk(string chat)
        {
            // The chat is looked up in the story data as chats[chat]["1"], and that entry's
            // onCallEnd events are passed to processEvents.
            var empty = main.@object.getStory("empty");
            var first = (Hashtable)((Hashtable)((Hashtable)empty.getStoryData()["chats"])[chat])["1"];
            // forceEvents is converted with Boo's ToBool before being passed as processEvents'
            // flag.
            main.@object.events.processEvents((UnityScript.Lang.Array)first["onCallEnd"], empty, Boo.Lang.Runtime.RuntimeServices.ToBool(first["forceEvents"]));
        }

        /// <summary>The text a TextMeshPro at the path shows.</summary>
        public static string Text(string path) => main.getObject(path).GetComponent<TextMeshPro>().text;

        /// <summary>Runs frames until the condition holds (at most the given seconds of game time).</summary>
        public static void Until(Func<bool> done, float seconds = 20)
        {
            // Each frame counts as 1/60 s, so the default 20 s allows up to 1200 frames; done is
            // tested before each frame and once more by the assert, which fails the test with the
            // time in the message.
            for (float t = 0; t < seconds && !done(); t += 1 / 60f) EngineHost.Frame();
            Xunit.Assert.True(done(), "condition not reached in " + seconds + " s");
        }
    }
}
