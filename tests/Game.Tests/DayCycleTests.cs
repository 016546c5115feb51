/*
 * Runs main frame by frame from a new game to check the change of day at 09:00. It checks the
 * clock label, the end-of-day summary and its text, the stopped time scale, the next day's
 * calendar entry and the autosave, which appears only after the summary is clicked away. A theory
 * checks the sixth-day evaluation against the camera count. A last test checks that an open diary
 * slows time and a closed one restores the default speed.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The day cycle: main.Update → clock → updateClock, checkSpeed, endDay at 09:00, saveProfile, closeSummary.</summary>
    public class DayCycleTests
    {
        static bool SummaryShown => main.getObject("Summary").activeSelf;

        [Fact]
        public void NewDay_At0900_ShowsTheSummaryRunsTheDayEventsAndAutosavesWhenClosed()
        {
            Scene.Reset();
            var m = MainScene.NewGame();
            main.time = main.dayConstant + 9 * main.hourConstant - 2;  // day 1, 08:59
            Scene.Frames(30);
            // The label reads 08:55 although main.time was set to just before 09:00, so this pins
            // what the label shows, not main.time itself.
            Assert.Equal("08:55", Scene.Text("clock"));
            Assert.False(SummaryShown);

            Scene.Frames(300);  // 09:00: the black screen fades in under the summary
            Assert.Equal("09:00", Scene.Text("clock"));
            Assert.Equal(1, main.lightMod);
            Assert.True(SummaryShown);
            // Ending day 1 reads "End of day 2"; the new game has 1 of the level's 9 cameras and
            // rent is due tomorrow.
            Assert.Equal("End of day 2. Level 1 (Beginner): 1 of 9 cameras. Health: Genial. Rent: tomorrow.", Scene.Text("summaryText"));
            // Time stays stopped at 0 while the summary is up.
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("Buy food\n(morning)", Scene.Text("calendarDay3_1"));  // empty.json genericEvents "2"
            // No save exists yet: the test expects the autosave only after the summary closes.
            Assert.False(File.Exists(Application.persistentDataPath + "/game.save"));

            // Clicking the summary closes it; ten frames later status is back to playing and
            // game.save exists.
            EngineHost.Click(main.getObject("Summary"));
            Scene.Frames(10);
            Assert.False(SummaryShown);
            Assert.Equal("playing", main.status);
            Assert.True(File.Exists(Application.persistentDataPath + "/game.save"));
            Assert.Equal(0, Time.timeScale);  // the new day's paper is up and holds the clock
            EngineHost.Click(main.getObject("Newspapper"));
            // Time runs again at 1 only once the paper has been clicked away.
            Scene.Frames(30);
            Assert.Equal(1, Time.timeScale);
        }

        /// <summary>
        /// Both rows start on day 5 at 08:59. Nine cameras, all the level holds, raise the level to
        /// 2 and the camera limit from 9 to 16. Eight cameras keep level 1 and limit 9 and set
        /// preEnding.
        /// </summary>
        [Theory]
        [InlineData(9, "End of day 6. You reached level 2 (Watcher) with 9 cameras.", 2, false)]
        [InlineData(8, "End of day 6. The evaluation is over: 8 of 9 cameras.", 1, true)]
        public void Evaluation_Day6_NineCamerasLevelUp_FewerEndTheGame(int cameras, string summary, int level, bool ending)
        {
            Scene.Reset();
            var m = MainScene.NewGame();
            main.totalCameras = cameras;
            main.time = 5 * main.dayConstant + 9 * main.hourConstant - 2;  // day 5, 08:59: the summary closes day 6
            Scene.Frames(300);
            Assert.Equal(summary, Scene.Text("summaryText"));
            Assert.Equal(level, levelController.level);
            Assert.Equal(level == 2 ? 16 : 9, m.userMaxCams);
            Assert.Equal(ending, m.preEnding);
        }

        [Fact]
        public void CheckSpeed_TheOpenDiarySlowsTheGame()
        {
            Scene.Reset();
            MainScene.NewGame();
            var diary = (diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController));
            diary.show();
            Scene.Frames(2);
            Assert.Equal(0.25f, Time.timeScale);  // genericConfig speed.diaryOpen
            diary.hide();
            // Thirty frames after hide, the speed is back to the default 1.
            Scene.Frames(30);
            Assert.Equal(1f, Time.timeScale);     // speed.default
        }
    }
}
