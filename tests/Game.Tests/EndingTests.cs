// Endings: main.preEndGame plays the pre-end scene (EndController.Update), main.endGame / the popup's OK build the
// ending screen from endings.json, and its buttons show the texts and return to the title.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.EndingScene;

namespace Game.Tests
{
    public class EndingTests
    {
        static GameObject Go(string path) => main.getObject(path);
        static void Frames(int n) => Scene.Frames(n);
        /// <summary>
        /// Looks at SpriteRenderer.enabled, not at whether the object is active.
        /// </summary>
        static bool Shown(string path) => Go(path).GetComponent<SpriteRenderer>().enabled;

        [Fact]
        public void EvaluationFailureBansThenShowsTheEnding()
        {
            Build();
            // With fbi false the ending screen holds only the "evaluation" frame; the tests that
            // set fbi to true get an extra "fbi" frame.
            main.@object.fbi = false;
            main.@object.preEndGame("evaluationPreFbi");
            // The day end is started by calling toBlack directly, and the test waits until the
            // alpha reaches 1 before clicking.
            main.@object.blackScreenInterfaceComponent.toBlack("");        // the day's end summary
            Until(() => main.@object.blackScreenInterfaceComponent.getAlphaState() >= 1);
            EngineHost.Click(Go("Summary"));                               // the player closes the summary
            Until(() => Go("newspapperClick").GetComponent<newspapperColliderController>().isOpen);
            EngineHost.Click(Go("closeAll"));                               // the player closes the newspaper
            Until(() => Go("endClubText").activeSelf);
            Assert.True(Shown("endClubImage"));
            Assert.Equal("The club has expelled you: not enough cameras.", Text("endClubText"));
            EngineHost.Click(Go("endClubButton"));
            // Screen returns the ids only after the fade and the button growth have finished.
            Assert.Equal(new[] { "evaluation" }, Screen());
            Assert.Equal("You did not have enough cameras.", Text("endingTextEnd"));
        }

        [Fact]
        public void GoodEndingMailmanBringsThePrizeThenTheEnding()
        {
            Build();
            // An addEnding event for story11 is processed before the pre-end scene, and story11 is
            // then the first frame on the ending screen.
            main.@object.events.processEvents(new UnityScript.Lang.Array(new object[] {
                JSONUtils.ParseJSON("{\"type\":\"addEnding\",\"id\":\"story11\"}") }), main.@object.getStory("empty"));
            main.@object.preEndGame("finalBueno");
            Until(() => Go("endClubText").activeSelf);
            Assert.Equal("The mailman brings a parcel from the club.", Text("endClubText"));
            Assert.Equal("The club sends you a present.", Text("endingText2"));
            EngineHost.Click(Go("endClubButton"));                         // OK: the popup goes, the mailman knocks
            // Two frames let the popup close and the knocking start before the check.
            Frames(2);
            Assert.True(Go("knockingDoor").activeSelf);
            main.@object.moveBackground("right");                         // the player goes to the door
            Frames(2);
            Assert.False(Go("moveController").activeSelf);
            DoorTalk("mailmanEndingGood");                                 // the mailman hands over the club's parcel
            Frames(2);
            Assert.Equal("Cake", Text("prizeHolderPopupText"));
            EngineHost.Click(Go("prizeHolderPopupCloseInfo"));             // the player closes it: eyes close, the end
            Until(() => main.endingGame);
            // The queued story ending comes first, then the ending played, then a lore frame;
            // afterwards the finalLore pref is expected to be 1.
            Assert.Equal(new[] { "story11", "finalBueno", "finalLore1" }, Screen());
            Assert.Equal("Ann found her key.", Text("endingTextEnd"));
            Assert.Equal(1, PlayerPrefs.GetInt("finalLore"));
        }

        [Fact]
        public void UninstallFromTheMonitorEndsTheGame()
        {
            Build();
            main.@object.fbi = false;
            // The clock is moved to day 0 at 11:00 before uninstalling, and L28 is cleared first
            // so the final check only passes if this uninstall sets it.
            main.day = 0; main.hour = 11;
            Steamworks.SteamUserStats.ClearAchievement("L28");
            // Without the checkbox ticked, the button click must leave the uninstall container
            // inactive.
            EngineHost.Click(Go("MonitorEndButton"));                      // not yet confirmed: nothing
            Assert.False(Go("uninstallContainer").activeSelf);
            EngineHost.Click(Go("camsEndCheckbox"));
            Assert.Equal("uninstallOn", Go("MonitorEndButton").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("Uninstall the program? You will lose everything.", Text("camsEndText"));
            EngineHost.Click(Go("MonitorEndButton"));
            Assert.True(Go("uninstallContainer").activeSelf);
            Until(() => main.endingGame);
            Assert.Equal(new[] { "uninstall", "friend" }, Screen());
            Steamworks.SteamUserStats.GetAchievement("L28", out bool early);
            Assert.True(early);
        }

        [Fact]
        public void UninstallAfterTheFbiBringsTheFbiToTheDoor()
        {
            Build();
            main.@object.fbi = true;
            // "no" closes the question without starting the uninstall; "yes" is clicked next.
            EngineHost.Click(Go("uninstallNo"));
            Assert.False(Go("uninstallContainer").activeSelf);
            EngineHost.Click(Go("uninstallYes"));
            Until(() => Go("endClubText").activeSelf);
            Assert.Equal("The FBI is at the door.", Text("endClubText"));
            Assert.Equal("fbi", Go("endClubImage").GetComponent<SpriteRenderer>().sprite.name);
            // While the FBI popup is up, the ending has not started yet.
            Assert.False(main.endingGame);
            EngineHost.Click(Go("endClubButton"));
            Frames(2);
            Assert.True(Go("knockingDoor").activeSelf);
            Assert.False(Go("uninstallContainer").activeSelf);
            main.@object.moveBackground("right");
            Frames(2);
            Assert.False(Go("moveController").activeSelf);
            DoorTalk("endFBI");
            Assert.Equal(new[] { "uninstall", "fbi" }, Screen());
        }

        [Fact]
        public void ThirdClubWarningBansThenTheEndingButtonsShowEachFrame()
        {
            Build();
            main.@object.fbi = true;
            // With the count at 2, this addClubWarning call is the third warning and triggers the
            // ban.
            main.@object.totalClubWarnings = 2;
            main.@object.addClubWarning();
            Until(() => Go("endClubText").activeSelf);
            Assert.Equal("The club has expelled you: too many failures.", Text("endClubText"));
            EngineHost.Click(Go("endClubButton"));
            Assert.Equal(new[] { "failures", "fbi" }, Screen());
            Assert.Equal("The club expelled you for your failures.", Text("endingTextEnd"));
            // endingBack starts inactive; the test clicks the second frame, checks the text and
            // the first button's small sprite, then clicks endingBack, which loads StartScene.
            Assert.False(Go("endingBack").activeSelf);
            EngineHost.Click(Go("endingContainerButtons").transform.GetChild(1).gameObject);
            Assert.Equal("The FBI took your computer.", Text("endingTextEnd"));
            Assert.Equal("small", Go("endingContainerButtons").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            EngineHost.Click(Go("endingBack"));
            Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "StartScene");
        }

        [Fact]
        public void BadEndingLastLetterThenTheEndTextThenTheTitle()
        {
            Build();
            main.@object.preEndGame("finalMalo");
            Until(() => Go("endClubText").activeSelf);
            Assert.Equal("The mailman brings a last letter.", Text("endClubText"));
            EngineHost.Click(Go("endClubButton"));
            Frames(2);
            main.@object.moveBackground("right");
            Frames(2);
            DoorTalk("mailmanEnding");
            Assert.Equal(new[] { "finalMalo" }, Screen());
            Assert.True(Go("endingBackShowEndText").activeSelf);
            EngineHost.Click(Go("endingBackShowEndText"));
            Until(() => Go("endingText2").GetComponent<TMPro.TextMeshPro>().color.a >= 1);
            Assert.Equal("The club sends you a last letter.", Text("endingText2"));
            // Two frames pass before the click on the text.
            Frames(2);
            EngineHost.Click(Go("endingText2"));                          // any click closes it and goes back to the title
            Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "StartScene");
        }

        [Fact]
        public void EndingScreenTakesOneStoryEndingAndTheNextLore()
        {
            Build();
            // The pref starts at 4, yet the screen is expected to show finalLore1 and the pref to
            // end at 1.
            PlayerPrefs.SetInt("finalLore", 4);
            var add = JSONUtils.ParseJSON("{\"type\":\"addEnding\",\"id\":\"story11\"}");
            var add2 = JSONUtils.ParseJSON("{\"type\":\"addEnding\",\"id\":\"story12\"}");
            main.@object.events.processEvents(new UnityScript.Lang.Array(new object[] { add, add2 }), main.@object.getStory("empty"));
            // The second endGame call adds nothing: only finalRegular appears after the story
            // frame.
            main.@object.endGame("finalRegular");
            main.@object.endGame("finalMalo");                               // only the first ending counts
            var frames = Screen();
            Assert.Equal(3, frames.Length);
            // Only one of the two queued story endings is shown, and the test accepts either.
            Assert.Contains(frames[0], new[] { "story11", "story12" });
            Assert.Equal(new[] { "finalRegular", "finalLore1" }, frames.Skip(1));
            Assert.Equal(1, PlayerPrefs.GetInt("finalLore"));
        }
    }
}
