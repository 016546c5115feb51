// The start and the title menu, driven as the player does: boot (ResolutionManager → Video → StartScene) with
// the host's scene builders, then clicks on the menu's objects.
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class TitleMenuTests
    {
        /// <summary>
        /// Name of the active scene.
        /// </summary>
        static string SceneName => SceneManager.GetActiveScene().name;

        /// <summary>A clean engine, then the boot scene run until the title menu shows.</summary>
        static void Boot(System.Action before = null)
        {
            Scene.Reset();
            // Runs after Reset, so a save file, preference or dataPath it sets is what boot reads.
            before?.Invoke();
            TitleScenes.Hook();
            TitleScenes.Boot();
            // At most 3600 frames; a boot that never reaches the menu stops here and the
            // scene-name assertions then fail.
            for (int i = 0; i < 3600 && SceneName is not ("StartScene" or "DemoScene"); i++) EngineHost.Frame();
            Scene.Frames(3);
        }

        static void Click(string name)
        {
            EngineHost.Click(GameObject.Find(name));
            // The pointer is cleared after each click, and the two frames let the menu finish
            // reacting before anything is checked.
            EngineHost.Point(null);
            Scene.Frames(2);
        }

        static bool Shown(string name) => GameObject.Find(name) != null;

        /// <summary>
        /// Lies in the fresh folder Reset makes, so every test starts with no save unless it writes
        /// one.
        /// </summary>
        static string Save => Path.Combine(Application.persistentDataPath, "game.save");

        [Fact]
        public void Boot_PlaysIntroThenTitleMenuShowsItsOptions()
        {
            Boot();
            Assert.Equal("StartScene", SceneName);
            // The scene must not show before the whole intro has played.
            Assert.True(Time.time >= TitleScenes.IntroLength);
            Assert.Equal("New game", Scene.Text("menuMainOptionNew"));
            Assert.Equal("Options", Scene.Text("menuMainOptionOptions"));
            Assert.Equal("Credits", Scene.Text("menuMainOptionCredits"));
            Assert.Equal("Exit", Scene.Text("menuMainOptionExit"));
            Assert.False(Shown("menuMainOption1") || Shown("menuMainOption2"));   // no game.save: no continue, no load
            Assert.False(Shown("menuMainOptionSurvey") || Shown("menuOptions") || Shown("MainCameraLoading"));
        }

        [Fact]
        public void Boot_DemoModeLeadsToDemoSceneWithSurvey()
        {
            // A private copy of Assets/Resources, so the demo-mode edit never touches the repo's
            // files.
            var data = Path.Combine(Path.GetTempPath(), "game-tests", "demo-" + System.Guid.NewGuid().ToString("N"));
            Boot(() =>
            {
                foreach (var f in Directory.GetFiles(Path.Combine(Scene.Root, "Assets", "Resources"), "*", SearchOption.AllDirectories))
                {
                    var to = Path.Combine(data, "Resources", Path.GetRelativePath(Path.Combine(Scene.Root, "Assets", "Resources"), f));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(f, to);
                }
                var cfg = Path.Combine(data, "Resources", "genericConfig.json");
                // Matches the exact text "demoMode": false; any other spelling leaves the copy
                // unchanged and boot ends in StartScene.
                File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("\"demoMode\": false", "\"demoMode\": true"));
                // Boot reads config from the copy; the language is Russian, so texts carry the
                // "(ru)" prefix.
                Application.dataPath = data;
                PlayerPrefs.SetString("lang", "ru");
            });
            Assert.Equal("DemoScene", SceneName);
            Assert.Equal("(ru) Survey", Scene.Text("menuMainOptionSurvey"));
            Click("menuMainOptionSurvey");
            // Exactly one URL was opened, the Russian survey.
            Assert.Equal("https://www.surveygizmo.com/s3/SURVEY_ID/russian", Assert.Single(Application.openedURLs));
        }

        [Fact]
        public void Options_ChangesAndApplyAreKept()
        {
            Boot();
            Click("menuMainOptionOptions");
            // The list starts at 1920x1080, and one step back gives 1600x900.
            Assert.Equal("1920x1080", Scene.Text("menuOption1_1"));
            Assert.False(Shown("menuOption3_1/check"));          // v-sync off
            Click("menuOption1_prev");
            Assert.Equal("1600x900", Scene.Text("menuOption1_1"));
            Click("menuOption3_1");                               // v-sync on
            Click("menuOption2_1");                               // fullscreen off
            Click("menuOptionApply");
            // Apply stores v-sync in PlayerPrefs, sets vSyncCount and applies the chosen
            // resolution with fullscreen off.
            Assert.Equal(1, PlayerPrefs.GetInt("vSync"));
            Assert.Equal(1, QualitySettings.vSyncCount);
            Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));
            // Apply hides its own button.
            Assert.False(Shown("menuOptionApply"));

            Click("menuOption4_1/section3");
            Click("menuOption5_prev");
            // Music volume is 3 after clicking section 3, and fx volume is 8 after one step back.
            Assert.Equal((3, 8), (PlayerPrefs.GetInt("musicVol"), PlayerPrefs.GetInt("fxVol")));
            Assert.Equal(1.5f, GameObject.Find("menuOption4_1/arrow").transform.localPosition.x);
            main.getObject("sounds").GetComponent<mixerController>().mixer.GetFloat("musicVolume", out var db);
            // Natural log: 20 * ln 0.4 is about -18.33, compared to three decimal places.
            Assert.Equal(20 * Mathf.Log(0.4f), db, 3);

            Click("menuOption7_1");
            // The default is 1, so reading 0 proves the click stored the value.
            Assert.Equal(0, PlayerPrefs.GetInt("tutorialEnabled", 1));
            Click("menuOptionsBack");
            Click("menuMainOptionNew");
            Click("menuNewOptionEasyMode_check");
            Assert.Equal("easy", PlayerPrefs.GetString("difficultMode"));
        }

        [Fact]
        public void Language_ArrowsCycleLanguagesAndMenuTextsFollow()
        {
            Boot();
            Click("menuMainOptionOptions");
            Assert.Equal("English", Scene.Text("menuOption6_1"));
            Click("menuOption6_next");                            // with no language stored the pointer starts at en
            Assert.Equal("es", PlayerPrefs.GetString("lang"));
            Assert.Equal("Español", Scene.Text("menuOption6_1"));
            Assert.Equal("(es) Back", Scene.Text("menuOptionsBack"));
            Click("menuOption6_prev");
            Click("menuOption6_prev");                            // wraps from en to ko
            Assert.Equal("ko", PlayerPrefs.GetString("lang"));
            Assert.Equal("한국어", Scene.Text("menuOption6_1"));
            // The Korean text also switches the menu's font.
            Assert.Equal("Menu SDF KO", GameObject.Find("menuOptionsBack").GetComponent<TMPro.TMP_Text>().font.name);
            Click("menuOptionsBack");
            Assert.Equal("(ko) New game", Scene.Text("menuMainOptionNew"));
        }

        [Fact]
        public void Language_StoredLanguageIsWhereTheArrowsStart()
        {
            // With "ge" stored, the arrows start there: next gives ko, then en.
            Boot(() => PlayerPrefs.SetString("lang", "ge"));
            Assert.Equal("(ge) Options", Scene.Text("menuMainOptionOptions"));
            Click("menuMainOptionOptions");
            Click("menuOption6_next");
            Assert.Equal("ko", PlayerPrefs.GetString("lang"));
            Click("menuOption6_next");
            Assert.Equal("en", PlayerPrefs.GetString("lang"));
        }

        [Fact]
        public void Language_GetStringFallsBackAfterTilde()
        {
            Boot();
            var lang = main.getObject("LangManager").GetComponent<LangController>();
            // The text after "~" is the fallback: a known key before it gives its translation, an
            // unknown key or section gives the fallback, text with no "~" comes back unchanged,
            // and "" stays "".
            Assert.Equal("New game", lang.getString("menu_new~x"));
            Assert.Equal("Fallback", lang.getString("menu_nothing~Fallback"));
            Assert.Equal("Fallback", lang.getString("nosection_new~Fallback"));
            Assert.Equal("plain text", lang.getString("plain text"));
            Assert.Equal("", lang.getString(""));
        }

        [Fact]
        public void Credits_ArrowsPageThroughTheLanguagesCredits()
        {
            Boot(() => PlayerPrefs.SetString("lang", "es"));
            Click("menuMainOptionCredits");
            Assert.Equal("(es) Game", Scene.Text("menuCreditsTextHeader"));
            // The credits text keeps its trailing newline.
            Assert.Equal("(es) A small game about watching cameras.\n", Scene.Text("menuCreditsText"));
            Click("menuCredits_next");
            Assert.Equal("(es) Programming", Scene.Text("menuCreditsTextHeader"));
            Click("menuCredits_prev");
            Click("menuCredits_prev");                            // wraps to the last page
            Assert.Equal("(es) Thanks", Scene.Text("menuCreditsTextHeader"));
            Click("menuCreditsBack");
            Assert.True(Shown("menuMainOptionCredits"));
        }

        [Fact]
        public void NewGame_ProfileDeletesSaveShowsTipAndLoadsMainScene()
        {
            // A save file before boot makes the menu offer continue and load.
            Boot(() => File.WriteAllText(Save, "old"));
            Assert.Equal("Continue", Scene.Text("menuMainOption1"));   // a save: continue and load are offered
            Assert.True(Shown("menuMainOption2"));
            Click("menuMainOptionNew");
            Assert.True(Shown("menuNewOption_disclaimer"));
            // Choosing profile 2 deletes the save and stores profile "2".
            Click("menuNewOption2");
            Assert.False(File.Exists(Save));
            Assert.Equal("2", PlayerPrefs.GetString("profile"));
            Assert.Equal("Creating the game...", Scene.Text("blackScreenTextMenu"));
            Assert.StartsWith("Tip:", Scene.Text("blackScreenTipMenu"));
            // The switch to MainScene comes between 4.5 and 5.5 seconds of run time.
            EngineHost.Run(4.5f);
            Assert.Equal("StartScene", SceneName);
            EngineHost.Run(1);
            Assert.Equal("MainScene", SceneName);
            Assert.Equal(1, PlayerPrefs.GetInt("gameGenerated"));
        }

        [Fact]
        public void NewGame_ProfileSelectorAndTextColliderLoadTheLoadingScene()
        {
            // No boot; the clicked object is named "3", which is also the profile it stores.
            Scene.Reset();
            var profile = Scene.Add<profileSelector>("3");
            EngineHost.Click(profile.gameObject);
            Assert.Equal(("3", "Loading"), (PlayerPrefs.GetString("profile"), SceneName));

            Scene.Obj("videoSoundOption", typeof(AudioSource));
            var newGame = Scene.Obj("newGame", typeof(TMPro.TextMeshPro), typeof(textCollider));
            newGame.GetComponent<textCollider>().type = "newGame";
            // With StartScene active, a click on the newGame text collider loads Loading.
            SceneManager.SetActiveSceneName("StartScene");
            EngineHost.Click(newGame);
            Assert.Equal("Loading", SceneName);
        }

        [Fact]
        public void Exit_NoReturnsToMenuYesQuits()
        {
            Boot();
            Click("menuMainOptionExit");
            Assert.Equal("Quit the game?", Scene.Text("menuExitText"));
            // "No" closes the dialog without quitting; "Yes" sets the quit flag.
            Click("menuExitNo");
            Assert.True(Shown("menuMainOptionNew") && !Shown("menuExit"));
            Assert.False(Application.quitRequested);
            Click("menuMainOptionExit");
            Click("menuExitYes");
            Assert.True(Application.quitRequested);
        }
    }
}
