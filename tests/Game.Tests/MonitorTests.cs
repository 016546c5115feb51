// The Cameras app (MonitorCamerasController): the grid of feeds, the enlarged and secondary feeds, the LEDs, the
// pan, night vision and its add-on, buying cameras and a story's second camera, the level's camera limit, and the
// hover label of the enlarged feed. Played from a new game (MainScene): story1 is watched, story2 is for sale.
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MonitorTests
    {
        // A new game (day 0, 09:00) with the Cameras app open; opening it on day 0 plays story1's first scene at once.
        static void OpenCameras()
        {
            Scene.Reset();
            MainScene.NewGame();
            EngineHost.Click(main.getObject("desktopMonitorCameras"));
            EngineHost.Run(0.5f);
        }

        /// <summary>
        /// The grid's children are taken in order, so Cell(0) is story1's feed here and Cell(1) is
        /// the next story added; Led(i) below uses the same index.
        /// </summary>
        static GameObject Cell(int i) => main.getObject("camsContainerList").transform.GetChild(i).gameObject;
        /// <summary>
        /// The label is the text of the cell's first child: story1's cell reads "1", and story2's
        /// cells read "2.1" and "2.2" once its second camera is bought.
        /// </summary>
        static string Label(int i) => Cell(i).transform.GetChild(0).GetComponent<TextMeshPro>().text;
        /// <summary>
        /// cam picks the story's camera by child index, so 0 is its first camera and 1 its second.
        /// </summary>
        static Camera Feed(string story, int cam = 0) =>
            main.@object.getStory(story).transform.GetChild(cam).GetComponent<storyCameraInterface>().cameraObject;
        /// <summary>
        /// The tests pair this with a feed's targetTexture in Assert.Same to prove that a view
        /// renders that camera's render texture, not a copy of it.
        /// </summary>
        static Texture Shown(string view) => main.getObject(view).GetComponent<MeshRenderer>().material.mainTexture;
        static ledInterface Led(int i) => main.getObject("MonitorRightMenuLedsContainer").transform.GetChild(i).GetComponent<ledInterface>();
        /// <summary>
        /// Reads the bank's collected data and returns the newest entry of "movements" as a
        /// Hashtable, so a purchase can be checked by its "concept" and "quantity" keys.
        /// </summary>
        static Hashtable LastMovement() =>
            (Hashtable)((UnityScript.Lang.Array)((BankController)main.getObject("Bank").GetComponent(typeof(BankController))).collectData()["movements"]).Cast<object>().Last();

        [Fact]
        public void ClickOnAFeedEnlargesItAndItsCloseButtonPutsItBack()
        {
            OpenCameras();
            var feed = Feed("story1");
            Assert.Equal("1", Label(0));
            // In the grid the feed renders at width 252; enlarging it switches the texture to
            // width 1008 (4 × 252), and closing switches it back.
            Assert.Same(feed.targetTexture, Shown("meshstory1_1"));
            Assert.Equal(252, feed.targetTexture.width);

            EngineHost.Click(Cell(0));
            var view = main.getObject("camsSelectedCam").transform;
            // This is a local position, while the close check further down reads the world
            // position.
            Assert.Equal(new Vector3(-61, 3.75f, -25), view.localPosition);
            Assert.Equal("1", Scene.Text("camsSelectedCamId"));
            Assert.Equal(1008, feed.targetTexture.width);
            Assert.Same(feed.targetTexture, Shown("camsSelectedCam"));
            // SkipFrame is off only while the feed is enlarged; closing turns it back on.
            Assert.False(feed.GetComponent<SkipFrame>().enabled);

            EngineHost.Click(main.getObject("camsSelectedCamClose"));
            // Closing moves the view to world x = -20000 and clears main.selectedCamera.
            Assert.Equal(-20000, view.position.x);
            Assert.Null(main.selectedCamera);
            Assert.Equal(252, feed.targetTexture.width);
            Assert.Same(feed.targetTexture, Shown("meshstory1_1"));
            Assert.True(feed.GetComponent<SkipFrame>().enabled);
        }

        [Fact]
        public void RightClickShowsTheFeedAsSecondaryViewAndItsCloseButtonSwitchesItsCameraOff()
        {
            OpenCameras();
            var small = main.getObject("camsSecondarySelectedCam").transform;
            var camera = main.getObject("secondaryCameraSelectedCam").GetComponent<Camera>();
            // The second argument 1 is the right mouse button, which opens the secondary view
            // instead of the enlarged one.
            EngineHost.Click(Cell(0), 1);
            Assert.Equal(new Vector3(127, -41, -25), small.localPosition);
            Assert.Equal("1", Scene.Text("camsSecondarySelectedCamId"));
            Assert.Same(Feed("story1").targetTexture, Shown("camsSecondarySelectedCam"));

            EngineHost.Click(main.getObject("camsSecondarySelectedCamClose"));
            Assert.Equal(-20000, small.position.x);
            // Closing the secondary view also disables its camera; a new right click enables it
            // again.
            Assert.False(camera.enabled);
            EngineHost.Click(Cell(0), 1);
            Assert.True(camera.enabled);
        }

        [Fact]
        public void LedBlinksWhileTheFeedsSceneActsAndGoesOutWhenItStops()
        {
            OpenCameras();
            var led = Led(0);
            // State names are the Animator's own: "brilloInicio" while story1's first scene acts
            // and "apagado" once it has stopped.
            Assert.Equal("brilloInicio", led.GetComponent<Animator>().currentState);
            Assert.True(led.isBlinking());
            // While a feed's scene acts, the game does not count as idle.
            Assert.False(main.@object.isGameIdle());

            // Thirty seconds lets story1's first scene run to its end.
            EngineHost.Run(30);
            Assert.Equal("apagado", led.GetComponent<Animator>().currentState);
            Assert.False(led.isBlinking());
        }

        // story1's feed has a scene and a secondary-scene controller: while both act the LED keeps blinking.
        [Fact]
        public void LedOfAFeedWithBothControllersActingStaysBlinking()
        {
            OpenCameras();
            // The secondary-scene controller sits on the same scene object that Feed reads the
            // camera from.
            main.@object.getStory("story1").transform.GetChild(0).GetComponent<SecondaryScriptController>().action = true;
            // Three frames are checked one at a time, so the LED and the non-idle state hold on
            // each frame and not only at the end.
            for (int f = 0; f < 3; f++)
            {
                EngineHost.Frame();
                Assert.True(Led(0).isBlinking());
                Assert.False(main.@object.isGameIdle());
            }
        }

        // story2 pans (metadata "pan"); a bought camera waits for the next day, without pan or tape effect.
        [Fact]
        public void FeedPansBetweenItsMarginsOnceItsCameraStopsWaiting()
        {
            OpenCameras();
            // Adds story2's feed directly, without the buy flow or its charge.
            main.@object.addStoryTmp("story2");
            var sc = main.@object.getStory("story2");
            sc.setInWait(true);                                      // as a bought camera (okButton.acceptBuy)
            var scene = sc.transform.GetChild(0);
            // The scene's starting x is the reference for every pan check below.
            float x = scene.position.x;
            EngineHost.Run(1);
            Assert.Equal(x, scene.position.x);
            Assert.False(Feed("story2").GetComponent<postVHSPro>().enabled);

            sc.setInWait(false);                                     // the next day, as main does for bought cameras
            sc.removeMonkeyBrench();
            Assert.True(Feed("story2").GetComponent<postVHSPro>().enabled);
            EngineHost.Run(1);
            // The precision of 0 compares after rounding to whole units, which absorbs frame-step
            // error.
            Assert.Equal(x - 30, scene.position.x, 0);             // 30 units a second to the left
            EngineHost.Run(4);                                       // to the left margin (74 left), 2 s there, then back
            // Worked: 74 units at 30 a second take about 2.47 s, and the 2 s pause ends at about
            // 4.47 s, so at 5 s the feed has come back about 16 units, to about x - 58, inside
            // this range.
            Assert.InRange(scene.position.x, x - 64, x - 54);
        }

        [Fact]
        public void NightButtonOffersTheAddOnAndOnceBoughtTogglesTheNightView()
        {
            OpenCameras();
            // Without this flag the button only explains, as the next test shows.
            main.genericConfig["nightVisionAvailable"] = true;
            // The night button is used on the enlarged feed, whose material is checked below.
            EngineHost.Click(Cell(0));
            var night = main.getObject("MonitorRightMenuNight");
            EngineHost.Click(night);
            Assert.True(main.getObject("MonitorRightMenuPopup").activeSelf);
            Assert.Equal("Night mode", Scene.Text("MonitorRightMenuPopupText"));

            EngineHost.Click(main.getObject("MonitorRightMenuPopupOkButton"));
            // A new game starts with 100 (the camera purchase leaves $50 after a 50 charge), so
            // the night add-on costs 20.
            Assert.Equal(80, main.money);
            Assert.Equal("misc2_cameraImprovementNight~", LastMovement()["concept"]);
            // Buying it stores a var flag and hides the padlock, so later clicks toggle the view
            // instead of offering the add-on again.
            Assert.Equal(true, main.@object.getVar("empty_MonitorRightMenuNightPadlock"));
            Assert.False(main.getObject("MonitorRightMenuNightPadlock").activeSelf);

            EngineHost.Click(night);
            // Each click swaps the enlarged feed's shader: the first to "night", the second back
            // to another shader.
            Assert.Equal("night", main.getObject("camsSelectedCam").GetComponent<MeshRenderer>().material.shader.name);
            EngineHost.Click(night);
            Assert.NotEqual("night", main.getObject("camsSelectedCam").GetComponent<MeshRenderer>().material.shader.name);
        }

        [Fact]
        public void NightAddOnBeforeDayFiveOnlyExplains()
        {
            OpenCameras();
            EngineHost.Click(Cell(0));
            EngineHost.Click(main.getObject("MonitorRightMenuNight"));
            Assert.Equal("Night vision is not available yet.", Scene.Text("MonitorRightMenuPopupText"));
            // With the OK button hidden, this popup cannot lead to a purchase.
            Assert.False(main.getObject("MonitorRightMenuPopupOkButton").activeSelf);
        }

        [Fact]
        public void BuyingACameraChargesTheBankAndAddsTheNextStorysFeed()
        {
            OpenCameras();
            EngineHost.Click(main.getObject("MonitorButtonsBuy"));
            // The count shows cameras owned against the level's limit: one of nine at the start.
            Assert.Equal("1/9", Scene.Text("camsRecordingsBuyCamerasTotalCamerasTotal"));
            // The right menu's OK only opens the left confirmation popup; the charge happens on
            // that popup's OK.
            EngineHost.Click(main.getObject("MonitorRightMenuOkButton"));
            Assert.Equal("New camera", Scene.Text("MonitorLeftMenuPopupText"));

            EngineHost.Click(main.getObject("MonitorLeftMenuPopupOkButton"));
            Assert.Equal("$50", Scene.Text("moneyText"));
            Assert.Equal("misc2_bankNewCamera~", LastMovement()["concept"]);
            // The movement stores the charge as a negative float.
            Assert.Equal(-50f, LastMovement()["quantity"]);
            Assert.Equal("Camera bought.", Scene.Text("camsRecordingsBuyCamerasFeedback"));
            Assert.Equal(new[] { "1", "2.1" }, new[] { Label(0), Label(1) });
            Assert.Equal("Matrix3", Cell(1).transform.Find("lockCam").GetComponent<SpriteRenderer>().sprite.name);  // 2x2 grid
            Assert.Same(Feed("story2").targetTexture, Shown("meshstory2_1"));
            Assert.False(Feed("story2").GetComponent<postVHSPro>().enabled);    // waiting for tomorrow: no tape effect
        }

        [Fact]
        public void LockOnTheEnlargedFeedBuysTheStorysSecondCamera()
        {
            OpenCameras();
            main.@object.addStoryTmp("story2");
            // After addStoryTmp, Cell(1) is story2's feed, and the lock button belongs to the feed
            // that is enlarged.
            EngineHost.Click(Cell(1));
            EngineHost.Click(main.getObject("lockCamBuy"));
            Assert.Equal("Unlock the second camera?", Scene.Text("MonitorLeftMenuPopupText"));

            EngineHost.Click(main.getObject("MonitorLeftMenuPopupOkButton"));
            // The second camera costs 50, leaving 50 of the starting 100.
            Assert.Equal(50, main.money);
            // Three cameras: story1's one and story2's two.
            Assert.Equal(3, main.totalCameras);
            Assert.Equal(new[] { "1", "2.1", "2.2" }, new[] { Label(0), Label(1), Label(2) });
            Assert.Same(Feed("story2", 1).targetTexture, Shown("meshstory2_2"));
            Assert.Equal(true, main.@object.getVar("empty_multivisionEnabled"));
            // The lock button is hidden once the second camera is bought, so it cannot be bought
            // twice.
            Assert.False(main.getObject("lockCamBuy").activeSelf);
        }

        // The count buttons and the buy button check the user's camera limit, which the level raises (9, 16, 25).
        [Fact]
        public void CameraLimitFollowsTheLevel()
        {
            OpenCameras();
            // Nine cameras fill the limit that applies at level 1.
            main.totalCameras = 9;
            main.money = 150;                                       // enough for the three cameras asked below
            EngineHost.Click(main.getObject("MonitorButtonsBuy"));
            // Asking for one camera past the limit sets the error text in the buy menu, and the
            // confirmation popup below refuses the purchase.
            EngineHost.Click(main.getObject("camsRecordingsBuyCamerasmore"));
            Assert.Equal("Demasiadas cámaras", Scene.Text("camsRecordingsBuyCamerasError"));
            EngineHost.Click(main.getObject("MonitorRightMenuOkButton"));
            Assert.Equal("All camera slots are full.", Scene.Text("MonitorLeftMenuPopupError"));
            // With its collider disabled, the OK button cannot be clicked, so the purchase cannot
            // be confirmed.
            Assert.False(main.getObject("MonitorLeftMenuPopupOkButton").GetComponent<BoxCollider>().enabled);

            ((levelController)main.getObject("MonitorRightMenuLevelImage").GetComponent(typeof(levelController))).setLevel(2);  // as day 6 begins
            EngineHost.Click(main.getObject("MonitorButtonsBuy"));
            Assert.Equal("9/16", Scene.Text("camsRecordingsBuyCamerasTotalCamerasTotal"));
            EngineHost.Click(main.getObject("camsRecordingsBuyCamerasmore"));
            // Below the new limit, the error text is emptied and OK becomes clickable again.
            Assert.Equal("", Scene.Text("camsRecordingsBuyCamerasError"));
            Assert.True(main.getObject("MonitorRightMenuOkButton").GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void ChangeCameraButtonSwitchesTheFeedsCameraAndMovesItsLabel()
        {
            OpenCameras();
            // Make builds the object at this path with the components listed after the colon,
            // placing the button under the first cell's buttons.
            var button = (changeCameraBtn)MainScene.Make("camsContainerList/" + Cell(0).name + "/buttons/changeB:BoxCollider,changeCameraBtn")
                .GetComponent(typeof(changeCameraBtn));
            // The button targets story 1 and camera "B", so the click should select the object
            // named Story1B.
            button.story = 1; button.cam = "B";
            // Story1B's position is the value the camera and its label are expected to move to.
            MainScene.Make("Story1B").transform.position = new Vector3(5, 6, 0);
            MainScene.Make("cameraC1", "cameraC1text");
            EngineHost.Click(button.gameObject);
            // The cell's collider now reports "B" as its selected camera, and both cameraC1 and
            // its text move to Story1B's position.
            Assert.Equal("B", Cell(0).GetComponent<clickCameraCollider>().getSelectedCamera());
            Assert.Equal(new Vector3(5, 6, 0), main.getObject("cameraC1").transform.position);
            Assert.Equal(new Vector3(5, 6, 0), main.getObject("cameraC1text").transform.position);
        }

        // Not from a new game: the story scene's enlarged feed (StoryScene) with its lamp under the pointer.
        [Fact]
        public void HoverOverAnItemInTheEnlargedFeedShowsItsNameUntilThePointerLeaves()
        {
            StoryScene.Build();
            StoryScene.Select(StoryScene.AddStory("story1"));
            // Input.mousePosition is set before pointing, so the hover check looks at the centre
            // of the screen.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);   // over the lamp

            // Point marks the enlarged feed as hovered; the label is only set after the next frame
            // runs.
            EngineHost.Point(GameObject.Find("camsSelectedCam"));
            EngineHost.Frame();
            Assert.Equal("lamp", Scene.Text("textCameraItem"));

            // Pointing at nothing counts as the pointer leaving, and the next frame empties the
            // label.
            EngineHost.Point(null);
            EngineHost.Frame();
            Assert.Equal("", Scene.Text("textCameraItem"));
        }
    }
}
