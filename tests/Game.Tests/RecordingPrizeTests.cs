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
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds its own scene through Monitor, DeskBuilder or Shop and reads shared statics
    /// such as main.sendVideos and main.money; a test that counts from a non-zero start sets that
    /// value first.
    /// </summary>
    public class RecordingPrizeTests
    {
        /// <summary>
        /// Shorthand for Scene.Obj: an object at a path, carrying the listed component types.
        /// </summary>
        static GameObject O(string path, params Type[] c) => Scene.Obj(path, c);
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
            // The REC button gets recCameraBtn for the recording and monkeyAppButtonInterface for
            // its availability; setAvailable is called at the end of Monitor, after one frame has
            // run.
            var rec = O("MonitorRightMenuRec", typeof(SpriteRenderer), typeof(BoxCollider), typeof(monkeyAppButtonInterface), typeof(recCameraBtn));
            var padlock = O("MonitorRightMenuRec/MonitorRightMenuRecPadlock", typeof(SpriteRenderer));
            // The padlock is looked up while still active, then shown only when padlocked; a
            // visible padlock makes a REC click open the buy popup instead of recording.
            main.getObject("MonitorRightMenuRecPadlock");
            padlock.SetActive(padlocked);
            O("MonitorRightMenuNight", typeof(SpriteRenderer), typeof(monkeyAppButtonInterface));
            O("MonitorRightMenuNight/MonitorRightMenuNightPadlock");
            O("MonitorRightMenuOkButton", typeof(SpriteRenderer), typeof(BoxCollider), typeof(okButton));
            O("MonitorEndButton", typeof(SpriteRenderer), typeof(MonitorEndGame));
            // recItems starts hidden; a recording shows it and the end of the clip hides it again.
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
            // The story writes its status lines, such as "Recording...", to this TextMesh, and the
            // tests read them back through sc.textContainer.
            sc.textContainer = O("cameraInfo", typeof(TextMesh), typeof(cameraInfoInterface)).GetComponent<TextMesh>();
            sc.effectName = "storyEffects/effect1";
            O("storyEffects/effect1", typeof(Camera), typeof(postVHSPro), typeof(ColorCorrectionCurves));
            O("diaryObject/diaryStory/diarystory1/diaryWordvideo", typeof(SpriteRenderer), typeof(BoxCollider), typeof(dontCloseDiary));
            // The diary word starts as "video", an image keyword; a finished recording changes its
            // id to videoCorrecto or videoIncorrecto, which VideoWord reads back.
            var kw = Scene.Add<keywordInterface>("diaryObject/diaryStory/diarystory1/diaryWordvideo");
            kw.id = "video"; kw.isImage = true;
            O("tplrecordPlayButton/icon", typeof(SpriteRenderer));
            O("tplrecordPlayButton/iconShadow", typeof(SpriteRenderer));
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
            // The closed app rests at y 10000; opening it moves it to y 30.2, and ending the story
            // can return it to 10000.
            app.transform.position = new Vector3(0, 10000, 0);
            // The icon's desktopButton is disabled, while its installAppInterface reports the app
            // as installed.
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
            // Builds videoplayerPlayButton, videoplayerStopButton and so on by capitalising the
            // first letter of each type; each button keeps the lowercase word as its type. The
            // play button's type changes while playing and reads "play" again once the replay
            // stops.
            foreach (var b in new[] { "play", "stop", "send", "sendYes", "sendNo" })
                O("videoplayer" + char.ToUpper(b[0]) + b.Substring(1) + "Button", typeof(SpriteRenderer), typeof(BoxCollider), typeof(videoplayerButtonInterface))
                    .GetComponent<videoplayerButtonInterface>().type = b;
            // The confirmation and the sending feedback start hidden: a send shows the sending
            // text, then the reply with either the green or the red mark.
            Hidden("videoplayerConfirmation");
            foreach (var t in new[] { "videplayerSendingResponse", "videplayerSendingText" })   // texts the code sets
                Hidden(t, typeof(TextMeshPro), typeof(locationText)).GetComponent<locationText>().initWithString = false;
            Hidden("videoplayerSendingGreen");
            Hidden("videoplayerSendingRed");
            Hidden("videoplayerSendingAnimation", typeof(Animator));
            O("VideoplayerBar/close", typeof(BoxCollider), typeof(closeButton)).GetComponent<closeButton>().type = "Videoplayer";
            O("shocktvError", typeof(AudioSource));
        }

        /// <summary>The prize shelf: one item per prize id, the prize popup with its sell and close buttons, the click blocker.</summary>
        static void Shelf(params string[] prizes)
        {
            O("popUpBlock", typeof(BoxCollider), typeof(popUpBlockUI));
            O("itemInfoPopup");
            // One shelf item for each prize id under prizeHolderItems; OnShelf later checks
            // whether it is active.
            foreach (var id in prizes)
                O("prizeHolder/prizeHolderItems/" + id, typeof(SpriteRenderer), typeof(BoxCollider), typeof(prizeInterface));
            const string pop = "prizeHolder/prizeHolderPopup/";
            O(pop + "popUpBg", typeof(SpriteRenderer));
            O(pop + "prizeHolderPopupText", typeof(TextMeshPro));
            O(pop + "prizeHolderPopupDescription", typeof(TextMeshPro));
            O(pop + "prizeHolderPopupPrice", typeof(TextMeshPro), typeof(TextController));
            // Sell and two close buttons; CloseInfo is the one a newly added prize shows, while
            // Sell stays hidden then.
            foreach (var (b, type) in new[] { ("prizeHolderPopupSell", "sell"), ("prizeHolderPopupClose", "close"), ("prizeHolderPopupCloseInfo", "close") })
                O(pop + b, typeof(SpriteRenderer), typeof(BoxCollider), typeof(prizeButtonInterface)).GetComponent<prizeButtonInterface>().type = type;
            // Each popup part is looked up while active, before prizeController is added and a
            // frame runs.
            foreach (var n in new[] { "prizeHolderPopupText", "prizeHolderPopupDescription", "prizeHolderPopupPrice", "prizeHolderPopupSell",
                "prizeHolderPopupClose", "prizeHolderPopupCloseInfo", "prizeHolderPopup/popUpBg" })
                main.getObject(n);
            Scene.Add<prizeController>("prizeHolder");
            EngineHost.Frame();
        }

        static GameObject Btn(string name) => main.getObject(name);
        static keywordInterface VideoWord => main.getObject("diarystory1/diaryWordvideo").GetComponent<keywordInterface>();
        /// <summary>
        /// Turns a JSON array written with single quotes into the event array that processEvents
        /// takes. It swaps every single quote for a double one, wraps the array as {"e": ...} and
        /// reads it back out. For example, "[{'type':'endDiary'}]" becomes
        /// {"e":[{"type":"endDiary"}]}. A value cannot contain an apostrophe, because it would be
        /// swapped too.
        /// </summary>
        static Arr Events(string json) => JSONUtils.ParseJSON("{\"e\":" + json.Replace('\'', '"') + "}")["e"] as Arr;

        /// <summary>Plays story1 until its scene marks the clip valid (it gives the lamp keyword then).</summary>
        static void UntilValid(storyController sc)
        {
            StoryScene.At(0, 10, 1);
            // After StoryScene.At(0, 10, 1), frames run until story1 grants the lamp keyword and
            // stop there; if it never comes, the loop ends at 3000 frames and the test's asserts
            // then fail.
            for (int i = 0; i < 3000 && !sc.checkKeyword("lamp"); i++) EngineHost.Frame();
        }

        /// <summary>REC clicked, and the clip's time run out.</summary>
        static void Record()
        {
            EngineHost.Click(Btn("MonitorRightMenuRec"));
            // A 6.5 s wait is enough for the clip to finish; the first recording test checks
            // "Recording finished." after the same wait.
            EngineHost.Run(6.5f);
        }

        // ---- recording --------------------------------------------------------------------------------

        [Fact]
        public void RecButtonRecordsTheEnlargedFeedUntilItsTimeAndLeavesAVideoInTheDiary()
        {
            // The clip is taken after the valid moment, so it is stored as scene1 and the diary
            // word becomes videoCorrecto.
            var sc = Monitor();
            UntilValid(sc);
            EngineHost.Click(Btn("MonitorRightMenuRec"));
            Assert.Equal("Recording...", sc.textContainer.text);
            Assert.True(Btn("recItems").activeSelf);                                              // night, OK and End locked
            // The night button is still shown but can no longer be clicked while recording.
            Assert.False(Btn("MonitorRightMenuNight").GetComponent<monkeyAppButtonInterface>().clickable);

            EngineHost.Run(6.5f);
            Assert.Equal("Recording finished.", sc.textContainer.text);
            Assert.False(Btn("recItems").activeSelf);
            // The story gains the video keyword, and the stored clip's sceneId names the scene
            // that was on the feed.
            Assert.True(sc.checkKeyword("video"));
            Assert.Equal("videoCorrecto", VideoWord.id);
            Assert.Equal("scene1", sc.getRecordedVideo()["sceneId"]);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, sc.getVideoSnapshot().Take(4));            // the snapshot is a PNG
            Assert.NotNull(Btn("tmpVideo").GetComponent<SpriteRenderer>().sprite);                  // the "tape" badge pops in
        }

        [Fact]
        public void RecButtonOffersTheAddOnWhilePadlockedAndRefusesAStoryWithoutRecordings()
        {
            // With the padlock shown, REC opens the add-on popup and stores no clip.
            var sc = Monitor(padlocked: true);
            EngineHost.Click(Btn("MonitorRightMenuRec"));
            Assert.Equal("Video mode", Scene.Text("MonitorRightMenuPopupText"));
            Assert.Null(sc.getRecordedVideo());

            // A fresh Monitor rebuilds the scene; with "recordings" removed from the story data,
            // REC is refused, and the lock items never appear.
            sc = Monitor();
            sc.getStoryData().Remove("recordings");
            EngineHost.Click(Btn("MonitorRightMenuRec"));
            Assert.Equal("This camera cannot be recorded.", sc.textContainer.text);
            Assert.False(Btn("recItems").activeSelf);
        }

        [Fact]
        public void ClipOutsideTheValidMomentIsMarkedInvalidAndRecordingAgainOverwritesIt()
        {
            var sc = Monitor();
            Record();                                                      // 09:00: nothing on the feed
            Assert.Equal("videoIncorrecto", VideoWord.id);
            // A clip with no scene on the feed is stored under sceneId "default" and marked
            // invalid.
            Assert.Equal("default", sc.getRecordedVideo()["sceneId"]);

            EngineHost.Click(Btn("MonitorRightMenuRec"));
            // A second REC over a stored clip announces the overwrite and drops the video keyword
            // at once, before the new clip ends.
            Assert.Equal("Overwriting the clip...", sc.textContainer.text);
            Assert.False(sc.checkKeyword("video"));
        }

        // ---- video player -----------------------------------------------------------------------------

        [Fact]
        public void VideoWordOpensThePlayerThatReplaysTheClipAndSendsItToTheShow()
        {
            var sc = Monitor();
            UntilValid(sc);
            Record();
            EngineHost.Click(VideoWord.gameObject);
            // The diary word opens the player at y 30.2, with its timer at 00:00.
            Assert.Equal(30.2f, Btn("Videoplayer").transform.position.y);
            Assert.Equal("00:00", Scene.Text("videoplayertextCameraTime"));

            EngineHost.Click(Btn("videoplayerPlayButton"));
            EngineHost.Run(1.5f);
            // After 1.5 s of replay the timer shows 00:01, whole seconds only, and the caption
            // comes from the story's text at that point, lamp link included.
            Assert.Equal("00:01", Scene.Text("videoplayertextCameraTime"));
            Assert.Equal("Maybe under the <link=\"lamp\">lamp</link>?", Scene.Text("videoplayertextCamera"));
            EngineHost.Run(7.5f);                                          // the replay stops at 8 s
            // 1.5 + 7.5 = 9 s, past the 8 s replay, so the button is back to "play" and the
            // caption is empty.
            Assert.Equal("play", Btn("videoplayerPlayButton").GetComponent<videoplayerButtonInterface>().type);
            Assert.Equal("", Scene.Text("videoplayertextCamera"));

            EngineHost.Click(Btn("videoplayerSendButton"));
            // Send first asks for confirmation; only Yes starts the sending.
            Assert.True(Btn("videoplayerConfirmation").activeSelf);
            EngineHost.Click(Btn("videoplayerSendYesButton"));
            Assert.Equal("Sending...", Scene.Text("videplayerSendingText"));
            EngineHost.Run(3.5f);
            // After 3.5 s the reply, the green mark and the prize popup from the reply's event are
            // all shown, and sendVideos counts one.
            Assert.Equal("Great clip, thank you!", Scene.Text("videplayerSendingResponse"));
            Assert.True(Btn("videoplayerSendingGreen").activeSelf);
            Assert.Equal("Medal", Scene.Text("prizeHolderPopupText"));     // its event: the club's prize
            Assert.Equal(1, main.sendVideos);
        }

        /// <summary>The clip in the player (its diary word clicked), then sent (send, yes) and its reply waited for.</summary>
        static string Send(Action<storyController> loaded = null)
        {
            EngineHost.Click(VideoWord.gameObject);
            // The callback gets the storyController that the player loads as the first child of
            // videoSceneContainer, before sending, so a test can change the data the reply is
            // taken from.
            loaded?.Invoke(Btn("videoSceneContainer").transform.GetChild(0).GetComponent<storyController>());
            EngineHost.Click(Btn("videoplayerSendButton"));
            EngineHost.Click(Btn("videoplayerSendYesButton"));
            EngineHost.Run(3.5f);
            // Returns the reply text, or null when the reply object is still hidden.
            return Btn("videplayerSendingResponse").activeSelf ? Scene.Text("videplayerSendingResponse") : null;
        }

        [Fact]
        public void PauseHoldsTheReplayAndStopRewindsIt()
        {
            var sc = Monitor();
            UntilValid(sc);
            Record();
            EngineHost.Click(VideoWord.gameObject);
            EngineHost.Click(Btn("videoplayerPlayButton"));
            EngineHost.Run(1.5f);
            EngineHost.Click(Btn("videoplayerPlayButton"));                 // now the pause button
            EngineHost.Run(2);
            // The pause came at 1.5 s, so 2 more seconds leave the timer and caption as they were
            // at 00:01.
            Assert.Equal("00:01", Scene.Text("videoplayertextCameraTime"));
            Assert.Equal("Maybe under the <link=\"lamp\">lamp</link>?", Scene.Text("videoplayertextCamera"));

            EngineHost.Click(Btn("videoplayerStopButton"));
            // Stop clears the caption and resets the button to play.
            Assert.Equal("", Scene.Text("videoplayertextCamera"));
            Assert.Equal("play", Btn("videoplayerPlayButton").GetComponent<videoplayerButtonInterface>().type);
            EngineHost.Click(Btn("videoplayerPlayButton"));
            EngineHost.Run(0.5f);
            Assert.Equal("00:00", Scene.Text("videoplayertextCameraTime"));   // from the start again
        }

        [Fact]
        public void ShowRepliesFromTheStorysRecordingsAndCountsSends()
        {
            var sc = Monitor();
            // Recording one second after At(0, 10, 1) catches scene1 before its valid moment, so
            // the show refuses it.
            StoryScene.At(0, 10, 1);
            EngineHost.Run(1);
            Record();                                                      // scene1, before its valid moment
            Assert.Equal("The clip shows nothing useful.", Send());
            Assert.True(Btn("videoplayerSendingRed").activeSelf);
            // The same clip gets the same refusal the second time, with no "already sent" reply.
            Assert.Equal("The clip shows nothing useful.", Send());         // a refused clip is not "already sent"

            sc = Monitor();
            // sendVideos starts at 10; the accepted send and the "already sent" repeat each add
            // one, giving 12, and at 12 achievement L24 is granted.
            main.sendVideos = 10;
            Steamworks.SteamUserStats.ClearAchievement("L24");
            UntilValid(sc);
            Record();
            Assert.Equal("Great clip, thank you!", Send());
            Assert.Equal("You already sent that clip.", Send());
            Assert.Equal(12, main.sendVideos);
            Steamworks.SteamUserStats.GetAchievement("L24", out bool twelve);
            Assert.True(twelve);
        }

        [Fact]
        public void ClipWithNoEntryGetsTheAnythingReplyOrTheDefaultOne()
        {
            Monitor();
            Record();                                                      // 09:00: "default", no entry of its own
            // A "default" clip has no entry of its own, so the story's "anything" entry answers
            // it: its reply, a green mark, the anyClip var and one counted send.
            Assert.Equal("We will keep an eye on that street.", Send());
            Assert.True(Btn("videoplayerSendingGreen").activeSelf);
            Assert.Equal("true", main.@object.getVar("story1_anyClip"));
            Assert.Equal(1, main.sendVideos);

            // With "anything" removed from the loaded copy, the same clip gets the no-use reply
            // and a red mark.
            Assert.Equal("Thanks, but this video is of no use to us.", Send(copy => ((Hashtable)copy.getStoryData()["recordings"]).Remove("anything")));
            Assert.True(Btn("videoplayerSendingRed").activeSelf);
            Assert.Equal(1, main.sendVideos);                               // not counted
        }

        [Fact]
        public void ClipOfAStoryWithNoRecordingsGetsTheDefaultReply()
        {
            const string noUse = "Thanks, but this video is of no use to us.";
            Monitor();
            Record();                                                      // 09:00: "default"
            // With no recordings in the loaded copy, a "default" clip gets the no-use reply.
            Assert.Equal(noUse, Send(copy => copy.getStoryData().Remove("recordings")));

            var sc = Monitor();
            UntilValid(sc);
            Record();
            Assert.Equal("videoCorrecto", VideoWord.id);                   // a valid clip
            // A valid clip also gets the no-use reply when the recordings are gone, and neither
            // send is counted.
            Assert.Equal(noUse, Send(copy => copy.getStoryData().Remove("recordings")));
            Assert.True(Btn("videoplayerSendingRed").activeSelf);
            Assert.Equal(0, main.sendVideos);
        }

        [Fact]
        public void EndingTheStoryClosesItsClipInThePlayer()
        {
            var sc = Monitor();
            // Objects that ending a story reaches: notifications, the status change template, chat
            // selectors, the pending text and a disabled newspaper with four headline slots.
            O("storyNotificationesContainer", typeof(StoryNotificationesContainerController));
            O("tplStoryStatusChange/tplStoryStatusChangeText", typeof(TextMeshPro));
            O("tplStoryStatusChange/tplStoryStatusChangeBg", typeof(SpriteRenderer));
            O("tplStoryStatusChange", typeof(storyStatusChangeIntarface));
            O("chatSelectors");
            O("tplPendingTextImage/pendingText", typeof(TextMeshPro), typeof(TextController));
            O("tplPendingTextImage/pendingContainer", typeof(SpriteRenderer));
            O("tplPendingTextImage", typeof(pendingInterface)).transform.position = new Vector3(0, -30000, 0);
            O("Newspapper", typeof(NewspapperController)).GetComponent<NewspapperController>().enabled = false;
            for (int n = 1; n <= 4; n++)
                foreach (var t in new[] { "Title", "TitleShadow", "Subtitle" })
                    O("Newspapper/newspapperNew" + n + t, typeof(TextMeshPro), typeof(TextController));
            Record();
            EngineHost.Click(VideoWord.gameObject);
            EngineHost.Click(Btn("videoplayerSendButton"));
            EngineHost.Click(Btn("videoplayerSendYesButton"));
            // endDiary arrives while the clip is still being sent.
            main.@object.events.processEvents(Events("[{'type':'endDiary'}]"), sc);
            Assert.Equal(30.2f, Btn("Videoplayer").transform.position.y);    // not while the clip is being sent
            EngineHost.Run(3.5f);
            EngineHost.Click(Btn("videoplayerPlayButton"));                 // the replay frees the send button
            // After the reply and a play click, a second endDiary closes the player back to y
            // 10000.
            main.@object.events.processEvents(Events("[{'type':'endDiary'}]"), sc);
            Assert.Equal(10000, Btn("Videoplayer").transform.position.y);
        }

        // ---- a clip attached to a mail ----------------------------------------------------------------

        [Fact]
        public void ClipAttachedToAMailRunsTheEventsTheRecordingListsForIt()
        {
            DeskBuilder.Main();
            O("camsEmailList");
            var clip = O("camsEmailListEntry", typeof(BoxCollider), typeof(videoEmailInterface)).GetComponent<videoEmailInterface>();
            // configure takes a "story.scene" clip id and a mail name; story1's scene1 entry lists
            // events for "toAnn", which set clipMailed and move the mail list to x -20000.
            clip.configure("story1.scene1", "toAnn");
            EngineHost.Click(clip.gameObject);
            Assert.Equal("true", main.@object.getVar("story1_clipMailed"));
            Assert.Equal(-20000, Btn("camsEmailList").transform.position.x);
        }

        [Fact]
        public void ClipWithoutAnEntryForTheMailFallsBackToAnythingOrDoesNothing()
        {
            DeskBuilder.Main();
            O("camsEmailList");
            var clip = O("camsEmailListEntry", typeof(BoxCollider), typeof(videoEmailInterface)).GetComponent<videoEmailInterface>();
            // scene1 has an entry, but nothing for "mission", so no events run and the list stays
            // at x 0.
            clip.configure("story1.scene1", "mission");                     // scene1 lists only "toAnn"
            EngineHost.Click(clip.gameObject);
            Assert.Equal(0, Btn("camsEmailList").transform.position.x);

            // Only a scene with no entry at all falls back to "anything", whose events set
            // anyClipMailed and move the list.
            clip.configure("story1.scene2", "mission");                     // no scene2 entry: "anything" lists the mail
            EngineHost.Click(clip.gameObject);
            Assert.Equal("true", main.@object.getVar("story1_anyClipMailed"));
            Assert.Equal(-20000, Btn("camsEmailList").transform.position.x);
        }

        // ---- prize shelf ------------------------------------------------------------------------------

        static storyController Shop(params string[] prizes)
        {
            // A desk scene with the bank, then the shelf; Shelf runs a frame before any prize
            // event arrives.
            var sc = DeskBuilder.Main();
            DeskBuilder.Bank();
            Shelf(prizes);
            return sc;
        }

        static prizeController Holder => Btn("prizeHolder").GetComponent<prizeController>();
        static bool OnShelf(string id) => Btn("prizeHolderItems/" + id).activeSelf;

        [Fact]
        public void PrizeFromAnEventIsShownShelvedAndSoldToTheBank()
        {
            var sc = Shop("medal");
            // addPrize opens the popup in info mode, with the title and description taken from the
            // story's prizes data and Sell hidden.
            main.@object.events.processEvents(Events("[{'type':'addPrize','id':'medal'}]"), sc);
            Assert.Equal("Medal", Scene.Text("prizeHolderPopupText"));
            Assert.Equal("A small medal from the club.", Scene.Text("prizeHolderPopupDescription"));
            Assert.False(Btn("prizeHolderPopupSell").activeSelf);

            EngineHost.Click(Btn("prizeHolderPopupCloseInfo"));
            Assert.False(Btn("prizeHolderPopup").activeSelf);
            Assert.True(OnShelf("medal"));

            EngineHost.Click(Btn("prizeHolderItems/medal"));
            Assert.Equal("Sell for 15$", Scene.Text("prizeHolderPopupPrice"));
            // Selling adds the price to money (100 + 15 = 115), writes a bank entry, hides the
            // item and leaves collectData empty.
            EngineHost.Click(Btn("prizeHolderPopupSell"));
            Assert.Equal(115, main.money);
            Assert.Equal("Medal sold", Scene.Text("tplbankEntry1/bankEntryConcept"));
            Assert.False(OnShelf("medal"));
            Assert.Empty(Holder.collectData());
        }

        [Fact]
        public void PrizeWithEventsRunsThemWhenSoldAndAVarPriceIsReadFromTheGameVars()
        {
            var sc = Shop("medal");
            main.genericVars = Scene.Data("vars.json");
            var medal = (Hashtable)((Hashtable)sc.getStoryData()["prizes"])["medal"];
            // A price can be a {%name} reference to genericVars; the sale takes money from 100 to
            // 105, so ayudaAmigo from vars.json gives 5.
            medal["price"] = "{%ayudaAmigo}";
            main.@object.events.processEvents(Events("[{'type':'addPrize','id':'medal'}]"), sc);
            EngineHost.Click(Btn("prizeHolderPopupCloseInfo"));
            EngineHost.Click(Btn("prizeHolderItems/medal"));
            EngineHost.Click(Btn("prizeHolderPopupSell"));
            Assert.Equal(105, main.money);

            // With events set on the prize, selling runs them instead of paying: the var is set
            // and money stays at 105.
            medal["events"] = Events("[{'type':'setVar','name':'medalGiven','value':'true'}]");
            main.@object.events.processEvents(Events("[{'type':'addPrize','id':'medal'}]"), sc);
            EngineHost.Click(Btn("prizeHolderPopupCloseInfo"));
            EngineHost.Click(Btn("prizeHolderItems/medal"));
            EngineHost.Click(Btn("prizeHolderPopupSell"));
            Assert.Equal("true", main.@object.getVar("story1_medalGiven"));
            Assert.Equal(105, main.money);                                  // given away, not paid for
        }

        [Fact]
        public void ShelfGrantsItsAchievementsAtFourSixAndEightShownPrizes()
        {
            var ids = new[] { "corazon1", "cloroformoSinRomper", "coca", "flores1", "flores2", "flores3", "pastel", "ladrillo", "luces", "pierna" };
            Shop(ids);
            var empty = main.@object.getStory("empty");
            foreach (var a in new[] { "L32", "L33", "L34" }) Steamworks.SteamUserStats.ClearAchievement(a);
            // Reads an achievement's state from the Steamworks stats.
            bool Got(string a) { Steamworks.SteamUserStats.GetAchievement(a, out bool got); return got; }
            // n counts the prizes added. Of the first five, corazon1 is never shown and
            // cloroformoSinRomper is not counted, so five adds count three prizes. The sixth makes
            // four (L32), the eighth six (L33) and the tenth eight (L34).
            int n = 0;
            foreach (var id in ids)
            {
                main.@object.events.processEvents(Events("[{'type':'addPrize','id':'" + id + "'}]"), empty);
                EngineHost.Click(Btn("prizeHolderPopupCloseInfo"));
                n++;
                if (n == 5) Assert.False(Got("L32"));                        // the heart stays hidden, the bottle is not counted
                if (n == 6) Assert.True(Got("L32") && !Got("L33"));
                if (n == 8) Assert.True(Got("L33") && !Got("L34"));
            }
            Assert.False(OnShelf("corazon1"));
            Assert.True(Got("L34"));
        }

        [Fact]
        public void RemovedPrizeLeavesTheListAndASaveAfterItLoads()
        {
            var sc = Shop("medal", "coca");
            main.@object.events.processEvents(Events("[{'type':'addPrize','id':'medal'}]"), sc);
            // Each prize is keyed by the story that added it: coca added from the "empty" story is
            // saved as empty_coca.
            main.@object.events.processEvents(Events("[{'type':'addPrize','id':'coca'}]"), main.@object.getStory("empty"));
            EngineHost.Click(Btn("prizeHolderPopupCloseInfo"));
            // removePrize, given the medal's story, takes the item off the shelf and its key out
            // of collectData.
            main.@object.events.processEvents(Events("[{'type':'removePrize','id':'medal'}]"), sc);
            Assert.False(OnShelf("medal"));
            Assert.Equal(new[] { "empty_coca" }, Holder.collectData().Keys.Cast<string>());

            // The saved data makes a round trip through JSON and is loaded into a freshly built
            // shelf, which restores only coca.
            var saved = JSONUtils.ParseJSON(JSONUtils.HashtableToJSON(Holder.collectData()));
            Shop("medal", "coca");
            Holder.setData(saved);
            Assert.True(OnShelf("coca"));
            Assert.False(OnShelf("medal"));
        }
    }
}
