// Recording a clip from the enlarged feed (recCameraBtn, storyController.setRecordedVideo/stopRecording), the
// video player app (VideoplayerController and its buttons, videoEmailInterface) and the prize shelf
// (prizeController, prizeInterface, prizeButtonInterface). The scene is StoryScene's with story1 on its feed,
// plus the monitor's right menu, the player app and the shelf, named as their code looks them up.
using System;
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Xunit.Abstractions;
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
    public class RecordingPrizeTests
    {
        readonly ITestOutputHelper o;
        public RecordingPrizeTests(ITestOutputHelper o) { this.o = o; }

        static GameObject O(string path, params Type[] c) => Scene.Obj(path, c);
        static T Get<T>(string path) where T : Component => (T)Scene.Obj(path).GetComponent(typeof(T));
        // Found once while shown (main.getObject keeps it), then hidden, as the scene's hidden objects are.
        static GameObject Hidden(string path, params Type[] c)
        {
            var go = O(path, c);
            main.getObject(go.name);
            go.SetActive(false);
            return go;
        }

        /// <summary>story1 at 09:00 with its feed enlarged and the REC add-on bought.</summary>
        static storyController Monitor(bool padlocked = false)
        {
            StoryScene.Build();
            var rec = O("MonitorRightMenuRec", typeof(SpriteRenderer), typeof(BoxCollider), typeof(monkeyAppButtonInterface), typeof(recCameraBtn));
            var padlock = O("MonitorRightMenuRec/MonitorRightMenuRecPadlock", typeof(SpriteRenderer));
            main.getObject("MonitorRightMenuRecPadlock");
            padlock.SetActive(padlocked);
            O("MonitorRightMenuNight", typeof(SpriteRenderer), typeof(monkeyAppButtonInterface));
            O("MonitorRightMenuNight/MonitorRightMenuNightPadlock");
            O("MonitorRightMenuOkButton", typeof(SpriteRenderer), typeof(BoxCollider), typeof(okButton));
            O("MonitorEndButton", typeof(SpriteRenderer), typeof(MonitorEndGame));
            Hidden("recItems");
            O("recElement", typeof(Animator));
            O("camsSelectedCamText", typeof(TextMeshPro), typeof(synchronizeTextInterface));
            O("tmpVideo", typeof(SpriteRenderer), typeof(RecCameraInterface));
            O("MonitorRightMenuPopup"); O("MonitorRightMenuPopupText", typeof(TextMeshPro));
            O("MonitorRightMenuPopupOkButton", typeof(SpriteRenderer), typeof(BoxCollider), typeof(buyItemButtonInterface));
            O("MonitorRightMenuPopupFeedback");
            Player();
            Shelf("medal");
            var sc = StoryScene.AddStory("story1");
            sc.textContainer = O("cameraInfo", typeof(TextMesh), typeof(cameraInfoInterface)).GetComponent<TextMesh>();
            sc.effectName = "storyEffects/effect1";
            O("storyEffects/effect1", typeof(Camera), typeof(postVHSPro), typeof(ColorCorrectionCurves));
            O("diaryObject/diaryStory/diarystory1/diaryWordvideo", typeof(SpriteRenderer), typeof(BoxCollider), typeof(dontCloseDiary));
            var kw = Scene.Add<keywordInterface>("diaryObject/diaryStory/diarystory1/diaryWordvideo");
            kw.id = "video"; kw.isImage = true;
            O("tplrecordPlayButton/icon", typeof(SpriteRenderer));
            StoryScene.Select(sc);
            EngineHost.Frame();
            rec.GetComponent<monkeyAppButtonInterface>().setAvailable();   // what clicking the feed does
            return sc;
        }

        /// <summary>The video player app: its scene container and camera, captions, timer, buttons and send panel.</summary>
        static void Player()
        {
            O("Game/Videoplayer/openApp");
            var app = Scene.Add<VideoplayerController>("Game/Videoplayer");
            app.type = "Videoplayer";
            app.transform.position = new Vector3(0, 10000, 0);
            var icon = O("desktopVideoplayer", typeof(installAppInterface), typeof(desktopButton)).GetComponent<desktopButton>();
            icon.type = "Videoplayer";
            icon.enabled = false;
            O("desktopVideoplayer").GetComponent<installAppInterface>().appInstalled = true;
            O("videoSceneContainer");
            O("videoSceneContainerCam", typeof(Camera), typeof(postVHSPro), typeof(ColorCorrectionCurves));
            O("videoplayerScene", typeof(MeshRenderer));
            foreach (var t in new[] { "videoplayertextCamera", "videoplayertextCameraShadow" })
                O("Game/Videoplayer/" + t, typeof(TextMeshPro), typeof(TextContainer), typeof(TextController));
            O("videotextCameraTopLeft").transform.localPosition = new Vector3(-1000, 0, 0);
            O("videotextCameraBottomRight").transform.localPosition = new Vector3(1000, 0, 0);
            O("maxTopTextVideo").transform.localPosition = new Vector3(0, 1000, 0);
            O("videoplayertextCameraTime", typeof(TextMeshPro));
            foreach (var b in new[] { "play", "stop", "send", "sendYes", "sendNo" })
                O("videoplayer" + char.ToUpper(b[0]) + b.Substring(1) + "Button", typeof(SpriteRenderer), typeof(BoxCollider), typeof(videoplayerButtonInterface))
                    .GetComponent<videoplayerButtonInterface>().type = b;
            Hidden("videoplayerConfirmation");
            Hidden("videplayerSendingResponse", typeof(TextMeshPro), typeof(locationText));
            Hidden("videplayerSendingText", typeof(TextMeshPro), typeof(locationText));
            Hidden("videoplayerSendingGreen");
            Hidden("videoplayerSendingRed");
            Hidden("videoplayerSendingAnimation", typeof(Animator));
            O("VideoplayerBar/close", typeof(BoxCollider), typeof(closeButton));
        }

        /// <summary>The prize shelf: one item per prize id, the prize popup with its sell and close buttons, the click blocker.</summary>
        static prizeController Shelf(params string[] prizes)
        {
            O("popUpBlock", typeof(BoxCollider), typeof(popUpBlockUI));
            O("itemInfoPopup");
            foreach (var id in prizes)
                O("prizeHolder/prizeHolderItems/" + id, typeof(SpriteRenderer), typeof(BoxCollider), typeof(prizeInterface));
            const string pop = "prizeHolder/prizeHolderPopup/";
            O(pop + "popUpBg", typeof(SpriteRenderer));
            O(pop + "prizeHolderPopupText", typeof(TextMeshPro));
            O(pop + "prizeHolderPopupDescription", typeof(TextMeshPro));
            O(pop + "prizeHolderPopupPrice", typeof(TextMeshPro), typeof(TextController));
            foreach (var (b, type) in new[] { ("prizeHolderPopupSell", "sell"), ("prizeHolderPopupClose", "close"), ("prizeHolderPopupCloseInfo", "close") })
                O(pop + b, typeof(SpriteRenderer), typeof(BoxCollider), typeof(prizeButtonInterface)).GetComponent<prizeButtonInterface>().type = type;
            foreach (var n in new[] { "prizeHolderPopupText", "prizeHolderPopupDescription", "prizeHolderPopupPrice", "prizeHolderPopupSell",
                "prizeHolderPopupClose", "prizeHolderPopupCloseInfo", "prizeHolderPopup/popUpBg" })
                main.getObject(n);
            var shelf = Scene.Add<prizeController>("prizeHolder");
            EngineHost.Frame();
            return shelf;
        }

        [Fact]
        public void ScratchPrize()
        {
            var sc = DeskBuilder.Main();
            DeskBuilder.Bank();
            var shelf = Shelf("medal", "coca");
            main.@object.events.processEvents(JSONUtils.ParseJSON("{\"e\":[{\"type\":\"addPrize\",\"id\":\"medal\"}]}")["e"] as Arr, sc);
            o.WriteLine("popup " + main.getObject("prizeHolderPopup").activeSelf + " " + Scene.Text("prizeHolderPopupText") + " / " + Scene.Text("prizeHolderPopupDescription") + " closeInfo " + main.getObject("prizeHolderPopupCloseInfo").activeSelf);
            EngineHost.Click(main.getObject("prizeHolderPopupCloseInfo"));
            o.WriteLine("popup " + main.getObject("prizeHolderPopup").activeSelf + " shelf " + main.getObject("prizeHolderItems/medal").activeSelf);
            EngineHost.Click(main.getObject("prizeHolderItems/medal"));
            o.WriteLine("popup " + main.getObject("prizeHolderPopup").activeSelf + " price " + Scene.Text("prizeHolderPopupPrice") + " sell " + main.getObject("prizeHolderPopupSell").activeSelf);
            var money = main.money;
            EngineHost.Click(main.getObject("prizeHolderPopupSell"));
            o.WriteLine("money " + money + " -> " + main.money + " shelf " + main.getObject("prizeHolderItems/medal").activeSelf + " list " + shelf.prizesList.Count + " " + Scene.Text("tplbankEntry1/bankEntryConcept"));
        }

        [Fact]
        public void Scratch()
        {
            var sc = Monitor();
            StoryScene.At(0, 10, 1);
            while (!sc.checkKeyword("lamp")) EngineHost.Frame();
            EngineHost.Click(main.getObject("MonitorRightMenuRec"));
            o.WriteLine("info " + sc.textContainer.text + " recItems " + main.getObject("recItems").activeSelf);
            EngineHost.Run(7);
            o.WriteLine("video " + sc.checkKeyword("video") + " id " + main.getObject("diarystory1/diaryWordvideo").GetComponent<keywordInterface>().id);
            var rv = sc.getRecordedVideo();
            o.WriteLine(JSONUtils.HashtableToJSON(rv).Substring(0, 300));
            EngineHost.Click(main.getObject("diarystory1/diaryWordvideo"));
            o.WriteLine("player " + main.getObject("Videoplayer").transform.position + " time " + Scene.Text("videoplayertextCameraTime"));
            EngineHost.Click(main.getObject("videoplayerPlayButton"));
            for (int i = 0; i < 10; i++) { EngineHost.Run(1); o.WriteLine(Scene.Text("videoplayertextCameraTime") + " '" + Scene.Text("videoplayertextCamera") + "'"); }
            EngineHost.Click(main.getObject("videoplayerSendButton"));
            o.WriteLine("confirm " + main.getObject("videoplayerConfirmation").activeSelf);
            EngineHost.Click(main.getObject("videoplayerSendYesButton"));
            o.WriteLine("sending " + Scene.Text("videplayerSendingText"));
            EngineHost.Run(3.5f);
            o.WriteLine("resp " + Scene.Text("videplayerSendingResponse") + " green " + main.getObject("videoplayerSendingGreen").activeSelf + " sent " + main.sendVideos);
        }
    }
}
