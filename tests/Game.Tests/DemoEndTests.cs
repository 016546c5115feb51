// The demo's end: the demo ending screen's buttons (EndButtonDemo), the "DemoSceneEnd" scene (DemoSceneController,
// MainSceneButtonDemo), the alpha build's ending picture (EndingController) and version label (AlphaText).
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.EndingScene;

namespace Game.Tests
{
    /// <summary>
    /// Follows the demo path from the ending screen to the demo end scene and back to the title,
    /// then checks the alpha build's ending picture and version label.
    /// </summary>
    public class DemoEndTests
    {
        [Fact]
        public void DemoEndingLeadsToTheDemoEndSceneAndBackToTheTitle()
        {
            Build();
            PlayerPrefs.SetString("lang", "en");
            // demoMode is set in the loaded genericConfig before endGame, so the ending shows only
            // the demo screen checked next.
            main.genericConfig["demoMode"] = true;
            main.@object.endGame("endDemo");
            Assert.Equal(new[] { "endDemo" }, Screen());
            Assert.Equal("Thanks for playing the demo.", Text("endingTextEnd"));
            // The ending buttons are added after the screen is built; each one acts by its type
            // string.
            Scene.Add<EndButtonDemo>("demoEndButtons/survey").type = "survey";
            Scene.Add<EndButtonDemo>("demoEndButtons/exit").type = "exit";
            EngineHost.Click(Scene.Obj("demoEndButtons/survey"));
            // Assert.Single also proves that the survey click opened exactly one URL.
            Assert.Equal("https://www.surveygizmo.com/s3/SURVEY_ID/english", Assert.Single(Application.openedURLs));
            EngineHost.Click(Scene.Obj("demoEndButtons/exit"));
            // Exit starts the fade to black on the ending background, and the test then waits for
            // DemoSceneEnd to become the active scene.
            Assert.Equal("toBlack", main.getObject("endingBgFundido").GetComponent<Animator>().currentState);
            Until(() => SceneManager.GetActiveScene().name == "DemoSceneEnd");

            // the demo end scene: it fades in from black, the mouse sprite follows the pointer, a button goes back
            var cam = Scene.Add<Camera>("MainCamera");
            Scene.Obj("mouse", typeof(SpriteRenderer));
            Scene.Add<LangController>("LangManager");
            var black = Scene.Add<SpriteRenderer>("black");
            var demo = Scene.Obj("demo");
            // The object stays inactive while blackScreen is wired, because Unity runs Awake and
            // OnEnable only once the object is active. Turning it on below starts the controller
            // with the reference already set.
            demo.SetActive(false);
            ((DemoSceneController)demo.AddComponent(typeof(DemoSceneController))).blackScreen = black;
            var back = Scene.Add<MainSceneButtonDemo>("back");
            back.blackScreen = black;
            back.type = "back";
            demo.SetActive(true);
            Scene.Frames(1);
            // One frame in, the black cover is almost opaque, so the scene begins black and then
            // fades in.
            Assert.True(black.color.a > 0.9f);
            Input.mousePosition = new Vector3(100, 50, 0);
            Until(() => black.color.a <= 0);
            var at = cam.ScreenToWorldPoint(Input.mousePosition);
            // Only x and y are compared, against the pointer's position turned into world space by
            // the camera.
            Assert.Equal((at.x, at.y), (GameObject.Find("mouse").transform.position.x, GameObject.Find("mouse").transform.position.y));
            EngineHost.Click(back.gameObject);
            // Back removes the mouse object before the title scene loads.
            Assert.Null(GameObject.Find("mouse"));
            Until(() => SceneManager.GetActiveScene().name == "StartScene");
        }

        [Fact]
        public void AlphaEndingPictureAndVersionLabel()
        {
            Scene.Reset();
            // main is added disabled so its own Update stays off, and main.@object is pointed at
            // it by hand.
            var m = Scene.Add<main>("MainCamera");
            m.enabled = false;
            main.@object = m;
            m.lang = Scene.Add<LangController>("LangManager");
            // The camera sits at (40, 30); setEnd moves the picture to those x and y.
            m.transform.position = new Vector3(40, 30, -10);
            var text = Scene.Add<TextMeshPro>("endingText");
            var picture = Scene.Add<EndingController>("ending");
            Scene.Obj("ending", typeof(SpriteRenderer), typeof(BoxCollider));
            picture.police = new Sprite { name = "police" };
            picture.homeless = new Sprite { name = "homeless" };
            // The second argument is a text key that the language controller turns into the
            // English line on endingText.
            picture.setEnd("police", "endings_fbi~");
            Assert.Equal("police", picture.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("The FBI is at the door.", text.text);
            Assert.Equal((40f, 30f), (picture.transform.position.x, picture.transform.position.y));
            EngineHost.Click(picture.gameObject);
            Assert.Equal("http://www.game-studio.example/redirect.html", Assert.Single(Application.openedURLs));
            // The click opens one URL and also requests that the application quit.
            Assert.True(Application.quitRequested);

            // AlphaText fills the version object's TextMesh within its first frame.
            var label = Scene.Obj("version", typeof(TextMesh), typeof(AlphaText));
            Scene.Frames(1);
            Assert.Equal("v. 0.9.12\n2024-05-01 10:00", label.GetComponent<TextMesh>().text);
        }
    }
}
