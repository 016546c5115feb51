/*
 * Drives the bed and the job board through a built home scene and checks the interface, the clock
 * and the static need values the game keeps. Every test starts with Home.Build. Clicks go through
 * EngineHost, and Home.Pass and Home.Until move the game forward so that timed effects can be
 * seen, such as the black screen, waking and the end of a job. Board builds a fixed board of three
 * jobs just before 13:00, so the job tests can check which entries are open now, already past or
 * yet to start.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BedWorksTests
    {
        /// <summary>
        /// Reads the TextMeshPro text of the object Home finds at the path, for labels such as the
        /// bed quantity and the work feedback.
        /// </summary>
        static string Txt(string path) => Home.Get(path).GetComponent<TMP_Text>().text;
        static void Click(string path) => EngineHost.Click(Home.Get(path));

        [Fact]
        public void SleepingInBedSpeedsTimeBlacksOutAndWakesRested()
        {
            Home.Build();
            Home.Pass(2);
            // Sets the static sleep value low so the gain from two hours in bed can be measured
            // from 30.
            SleepController.sleep = 30;
            Click("bed");
            Assert.True(Home.Get("bedOptions").activeSelf);
            Assert.Equal("5 hours", Txt("bedOptionQuantity"));
            // Four clicks on Less take the default 5 hours down to 1, so each click moves one
            // hour, and the label switches to the singular at one.
            for (int i = 0; i < 4; i++) Click("bedOptionLess");
            Assert.Equal("1 hour", Txt("bedOptionQuantity"));
            Click("bedOptionMore");
            Assert.Equal("2 hours", Txt("bedOptionQuantity"));

            Click("bedOptionSleep");
            Assert.False(Home.Get("bedOptions").activeSelf);
            // Sleeping is expected to run the game at 64 times normal speed and hide the mouse;
            // after waking, the asserts expect 1 and the mouse back.
            Assert.Equal(64f, Time.timeScale);
            Assert.False(Home.Get("mouse").activeSelf);
            Assert.Equal("sleeping", Home.Main.sleepControllerComponent.mode);
            // The black screen text is read only after 120 frames have passed, not right after the
            // click.
            Home.Pass(120);
            Assert.Equal("Sleeping...", Txt("blackScreen/blackScreenText"));

            Home.Until(() => !Home.Main.bedControllerComponent.isSleeping);
            // Two hours of sleep ending at 12 ties this assert to the start time that Home.Build
            // sets.
            Assert.Equal(12, main.hour);
            Assert.InRange(SleepController.sleep, 55f, 62f);      // 15 an hour for two hours
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Home.Get("mouse").activeSelf);
            // On a normal wake-up the black screen is expected back in its "white" mode, unlike
            // the end-of-day case in the next test.
            Assert.Equal("white", Home.Main.blackScreenInterfaceComponent.getMode());
        }

        [Fact]
        public void WakingWhenTheDayMustEndKeepsTheMouseHiddenAndTheScreenBlack()
        {
            Home.Build();
            Home.SetTime(main.dayConstant + 6 * main.hourConstant);   // wakes at 9:00, before the day's offer mail
            Home.Pass(2);
            // Calls sleep directly with 3 hours instead of going through the bed options, so the
            // 6:00 start wakes at 9:00.
            Home.Main.bedControllerComponent.sleep(3);
            Home.Until(() => !Home.Main.bedControllerComponent.isSleeping);
            Assert.True(Home.Main.mustEndDay());
            // When the day must end, waking leaves the mouse hidden, the cursor unlocked and the
            // screen not white.
            Assert.False(Home.Get("mouse").activeSelf);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);   // so main can end the day
            Assert.NotEqual("white", Home.Main.blackScreenInterfaceComponent.getMode());
        }
    

        // The board of day 0 (no job there starts before 12, so dishes run 12-0 and flyers 12-13), made just before
        // the hour turns so that the entries check their hours.
        static WorksController Board()
        {
            Home.Build();
            // 12.9 hours puts the clock a tenth of an hour before 13:00, so the board exists
            // before the Until below sees the hour turn.
            Home.SetTime(12.9f * main.hourConstant);
            Home.Pass(2);
            var wc = Home.Main.worksControllerComponent;
            wc.removeWorks();                                    // what main.regenerateWorks does each day
            wc.addWorkById("flyers");
            // After flyers is added, the tests expect dishes and packing beside it: three entries
            // in all.
            wc.autocomplete();
            Home.Until(() => main.hour == 13);
            Home.Pass(1);
            return wc;
        }
        /// <summary>
        /// Looks through every child of worksList for the entry whose workInterface id matches;
        /// First throws if none does, so a missing job fails the test at this point.
        /// </summary>
        static GameObject Entry(string id) => Enumerable.Range(0, Home.Get("worksList").transform.childCount)
            .Select(i => Home.Get("worksList").transform.GetChild(i).gameObject).First(g => (string)g.GetComponent<workInterface>().getWorkId() == id);
        /// <summary>
        /// The sprite name starts with the entry's state: yellow for a job open now, gray for one
        /// that is past or not yet started.
        /// </summary>
        static string Sprite(GameObject g) => g.GetComponent<SpriteRenderer>().sprite.name;

        [Fact]
        public void AJobFromTheBoardBlacksOutForItsHoursAndPaysThroughTheBank()
        {
            Board();
            Assert.Equal(3, Home.Get("worksList").transform.childCount);
            // At 13:00 dishes (12-0) is running, flyers (12-13) has just ended and packing has not
            // begun, and the sprite prefixes follow that.
            Assert.StartsWith("yellow", Sprite(Entry("dishes")));
            Assert.StartsWith("gray", Sprite(Entry("packing")));   // 14:00-20:00
            Assert.StartsWith("gray", Sprite(Entry("flyers")));

            EngineHost.Click(Entry("dishes"));
            Assert.True(Home.Get("workInfo").activeSelf);
            Assert.Equal("Wash dishes", Txt("workInfoTitle"));
            Assert.EndsWith("<b>8$</b>", Txt("workInfoMoney"));
            Assert.True(Home.Get("workInfoAccept").activeSelf);

            Click("workInfoAccept");
            Assert.False(Home.Get("workInfo").activeSelf);
            // Accepting hides the chosen entry and locks the cursor while the screen is black.
            Assert.False(Entry("dishes").activeSelf);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Home.Pass(120);
            Assert.Equal("Working...", Txt("blackScreen/blackScreenText"));
            Home.Until(() => !Home.Main.worksControllerComponent.isWorking, 4000, 0.05f);
            Assert.Equal(14, main.hour);
            Assert.True(Home.Get("workFeedback").activeSelf);
            Assert.Equal("The dishes are clean.", Txt("workFeedbackText"));
            Assert.True(Home.Get("mouse").activeSelf);
            // Waits for the Works object to be active again before the feedback is closed.
            Home.Until(() => Home.Get("Works").activeSelf);      // back through the door

            Click("workFeedbackClose");
            Assert.False(Home.Get("workFeedback").activeSelf);
            // The 8$ from the work info shows up in money once the feedback is closed: 100 + 8 =
            // 108.
            Assert.Equal(108f, main.money);
            Assert.Equal("$108", Txt("moneyText"));
        }

        [Fact]
        public void TheOutcomeFollowsTheJobsFailAndAlternativeConditions()
        {
            var wc = Board();
            // Health 10 makes dishes end in its fail outcome: no pay, so money stays at 100.
            HealthController.health = 10;
            EngineHost.Click(Entry("dishes"));
            Click("workInfoAccept");
            Home.Until(() => !wc.isWorking, 4000, 0.05f);
            Assert.Equal("You were too weak to finish.", Txt("workFeedbackText"));
            Home.Until(() => Home.Get("Works").activeSelf);
            Click("workFeedbackClose");
            Home.Pass(70);
            Assert.Equal(100f, main.money);
            Assert.InRange(SleepController.sleep, 80f, 91f);     // failEvents: -10 sleep

            // Hunger 20 makes packing end in its alternative outcome, which pays 10 (100 to 110)
            // rather than the 25$ its info shows.
            HungerController.hunger = 20;
            EngineHost.Click(Entry("packing"));
            Assert.EndsWith("<b>25$</b>", Txt("workInfoMoney"));
            Click("workInfoAccept");
            Home.Until(() => !wc.isWorking, 6000, 0.05f);
            Assert.Equal("You were so hungry you ate a customer's sandwich.", Txt("workFeedbackText"));
            Home.Until(() => Home.Get("Works").activeSelf);
            Click("workFeedbackClose");
            Assert.Equal(110f, main.money);
        }

        [Fact]
        public void ARemovedJobTurnsGrayAndStaysGray()
        {
            var wc = Board();
            wc.removeWorkById("dishes");
            // Dishes would still be running at 14:00, so a yellow entry here would mean the
            // removal was lost when the hour was checked in the same frame.
            Home.SetTime(14 * main.hourConstant);                // the hour turns in the same frame
            Home.Pass(3);
            Assert.StartsWith("gray", Sprite(Entry("dishes")));
            EngineHost.Click(Entry("dishes"));
            // A removed job shows the fired notice in its info and offers no accept button.
            Assert.True(Home.Get("workInfoFired").activeSelf);
            Assert.False(Home.Get("workInfoAccept").activeSelf);
        }
    }
}
