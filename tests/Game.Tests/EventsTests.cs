// Story events (EventsManager, main.events): queued by processEvents, fired by checkFutureEvents as the clock
// passes and by forceNewDayEvents at day end.
using System.Collections;
using UnityEngine;
using Xunit;
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds its own scene with Game(), sets the clock with At, and reads results back
    /// through Var and Queued.
    /// </summary>
    public class EventsTests
    {
        // main on MainCamera (its own Update off: the clock is set by At), its event queue, and the "empty" story.
        static storyController Game()
        {
            Scene.Reset();
            var m = Scene.Add<main>("MainCamera");
            m.enabled = false;
            main.@object = m;
            m.events = new EventsManager();
            main.genericConfig = Scene.Data("genericConfig.json");
            main.storiesControllers = new Hashtable();
            var sc = Scene.Add<storyController>("Stories/empty");
            sc.setStory(Scene.Data("empty.json"), 0, false);
            main.storiesControllers["empty"] = sc;
            At(0, 10, 0);
            return sc;
        }

        // The clock as main.updateClock keeps it.
        static void At(int day, int hour, int min)
        {
            main.day = day; main.hour = hour; main.minutes = min;
            // For example, At(1, 10, 40) gives dayConstant + 10 * hourConstant + 40 * minConstant.
            main.time = day * main.dayConstant + hour * main.hourConstant + min * main.minConstant;
        }

        /// <summary>
        /// Single quotes are swapped for double quotes so the JSON can sit in C# strings; a real
        /// apostrophe in a value would be turned into a quote too.
        /// </summary>
        static Hashtable Ev(string json) => JSONUtils.ParseJSON(json.Replace('\'', '"'));
        static Arr List(params Hashtable[] evs) => new Arr(evs);
        /// <summary>
        /// Story variables are stored with the "empty_" prefix; a variable that was never set reads
        /// back as false in these asserts.
        /// </summary>
        static object Var(string name) => main.@object.getVar("empty_" + name);

        // Checks the whole queue once (one event per call, as main's clock does).
        static void Tick()
        {
            // n is read before the loop, so checkFutureEvents runs n + 1 times, one event per
            // call, enough for each queued event to be checked once more than the queue length.
            int n = main.@object.events.getFutureEvents().length;
            for (int i = 0; i <= n; i++) main.@object.events.checkFutureEvents(main.hour);
        }

        [Fact]
        public void FutureEventFiresAtItsHour()
        {
            var sc = Game();
            // Queued at 10:00 with hour "+1", the event is due at 11:00: the first Tick leaves it
            // waiting, the second one at 11:00 fires it and empties the queue.
            main.@object.events.processEvents(List(Ev("{'type':'setVar','name':'seen','value':'yes','when':'future','hour':'+1'}")), sc);
            Tick();
            Assert.Equal(false, Var("seen"));
            At(0, 11, 0);
            Tick();
            Assert.Equal("yes", Var("seen"));
            Assert.Equal(0, main.@object.events.getFutureEvents().length);
        }

        /// <summary>
        /// Reads an integer field of the i-th queued event; the asserts expect the queue to keep
        /// processEvents' order.
        /// </summary>
        static int Queued(string key, int i) => Boo.Lang.Runtime.RuntimeServices.UnboxInt32(((Hashtable)main.@object.events.getFutureEvents()[i])[key]);
        /// <summary>
        /// For example, T(1, 11) is dayConstant + 11 * hourConstant, truncated to int.
        /// </summary>
        static int T(int day, float hour) => (int)(day * main.dayConstant + hour * main.hourConstant);

        [Fact]
        public void DayAndHourSetTheStartAndTheLimit()
        {
            var sc = Game();
            // At day 1, 10:40, day "2" gives day 3, and the signed hours keep the 40 minutes: "+1"
            // gives 11:40 and "-1" gives 9:40.
            At(1, 10, 40);
            main.@object.events.processEvents(List(
                Ev("{'type':'debug','when':'future','day':'2','hour':'14'}"),
                Ev("{'type':'debug','when':'future','hour':'+1'}"),
                Ev("{'type':'debug','when':'future','hour':'-1'}"),
                Ev("{'type':'debug','when':'future','hour':'14','hourLimit':'2'}"),
                Ev("{'type':'debug','when':'future','hour':'+1','hourLimit':'+2'}")), sc);
            Assert.Equal(T(3, 14), Queued("startTime", 0));                       // days count from today, an unsigned hour is exact
            Assert.Equal((int)(T(1, 11) + 40 * main.minConstant), Queued("startTime", 1));  // a signed hour keeps the minutes
            Assert.Equal((int)(T(1, 9) + 40 * main.minConstant), Queued("startTime", 2));   // "-1" is an hour ago
            // Hour 14 with limit "2" puts the limit two hours after the start, at day 1, 16:00.
            Assert.Equal(T(1, 16), Queued("limitTime", 3));                       // an unsigned limit counts from the start
            Assert.Equal(Queued("startTime", 4) + (int)(12 * main.hourConstant), Queued("limitTime", 4)); // "+2" from the current hour
        }

        [Fact]
        public void GatesHoldADueEventUntilTheyOpenOrItsLimitPasses()
        {
            var sc = Game();
            var bed = Scene.Add<bedController>("bed");
            bed.enabled = false;
            main.@object.bedControllerComponent = bed;
            // A sleeping bed holds the whenAwake event, and busy being true holds the waitNotVar
            // event.
            bed.isSleeping = true;
            main.@object.setVar("empty_busy", true);
            main.@object.events.processEvents(List(
                Ev("{'type':'setVar','name':'a','value':'1','when':'future','hour':'+1','waitVar':'ready'}"),
                Ev("{'type':'setVar','name':'b','value':'1','when':'future','hour':'+1','waitNotVar':'busy'}"),
                Ev("{'type':'setVar','name':'c','value':'1','when':'future','hour':'+1','whenAwake':true}"),
                Ev("{'type':'setVar','name':'d','value':'1','when':'future','hour':'+1','hourLimit':'2','waitVar':'never'}"),
                Ev("{'type':'setVar','name':'e','value':'1','when':'future','day':'1','hour':'10','startWhen':'ready'}")), sc);
            // All four "+1" events were due at 11:00, so at 12:00 every one is held by its gate.
            At(0, 12, 0);
            Tick();
            Assert.Equal(new object[] { false, false, false, false }, new[] { Var("a"), Var("b"), Var("c"), Var("d") });
            main.@object.setVar("empty_ready", true);
            main.@object.setVar("empty_busy", false);
            bed.isSleeping = false;
            // At 13:05, a, b and c fire because their gates opened, while d fires because its
            // limit passed: due at 11:00 with limit 2, the limit is 13:00, even though 'never' is
            // never set. e is not due until day 1.
            At(0, 13, 5);
            Tick();
            Assert.Equal(new object[] { "1", "1", "1", "1", false }, new[] { Var("a"), Var("b"), Var("c"), Var("d"), Var("e") });
            // a day-offset event whose start condition fails waits an hour on its own day
            main.@object.setVar("empty_ready", false);
            // At day 1, 10:00, e is due, but ready is false, so it is not run and its start moves
            // to 11:00.
            At(1, 10, 0);
            Tick();
            Assert.Equal(false, Var("e"));
            Assert.Equal(T(1, 11), Queued("startTime", 0));
        }

        [Fact]
        public void IdleDeadlineKeepsTheMinutesOfTheFirstCheck()
        {
            var sc = Game();
            Scene.Obj("MonitorRightMenuLedsContainer");
            var black = Scene.Add<blackScreenInterface>("blackScreen");
            Scene.Obj("blackScreen", typeof(SpriteRenderer));
            Scene.Add<SpriteRenderer>("blackScreen/animation").color = Color.white; // a black screen up: not idle
            Scene.Add<TMPro.TextMeshPro>("blackScreen/blackScreenText");
            // The black screen is disabled and started by hand, so its state comes only from Start
            // and the renderers set above.
            black.enabled = false;
            black.Start();
            main.@object.blackScreenInterfaceComponent = black;
            At(0, 10, 40);
            // Queued at 10:40 with whenIdleTill "12", the deadline is 12:40: at 12:39 the event
            // still waits, and at 12:41 it fires though the screen is not idle.
            main.@object.events.processEvents(List(Ev("{'type':'setVar','name':'idle','value':'1','when':'future','whenIdle':true,'whenIdleTill':'12'}")), sc);
            Tick();
            At(0, 12, 39);
            Tick();
            Assert.Equal(false, Var("idle"));
            At(0, 12, 41);
            Tick();
            Assert.Equal("1", Var("idle"));
        }

        [Fact]
        public void RetriesMoveIntoTheirHoursAndThenGiveUp()
        {
            var sc = Game();
            // The same ev Hashtable goes into all three processEvents calls, and it is edited in
            // place before the second one.
            var ev = Ev("{'type':'setVar','name':'call','value':'1','repeat':true,'repeatTimes':2,'whenHome':true,'endRepeatsEvents':[{'type':'setVar','name':'gaveUp','value':'1'}]}");
            At(0, 22, 0);
            main.@object.events.processEvents(List(ev), sc);          // too late for a home call: tomorrow at 10
            Assert.Equal(false, Var("call"));
            Assert.Equal(T(1, 10), Queued("startTime", 0));
            // The queue is emptied between tries, so Queued(…, 0) always reads the event just
            // queued.
            main.@object.events.emptyQueue();
            At(0, 20, 0);
            ev["when"] = "future";
            main.@object.events.processEvents(List(ev), sc);          // second try: 1-3 hours later, past 20:00 goes to tomorrow 11-13
            int start = Queued("startTime", 0);
            // Only a range is checked, because the delay of the second try is not fixed.
            Assert.InRange(start, T(1, 11), T(1, 13));
            main.@object.events.emptyQueue();
            main.@object.events.processEvents(List(ev), sc);          // third try: out of tries
            Assert.Equal(0, main.@object.events.getFutureEvents().length);
            Assert.Equal("1", Var("gaveUp"));
        }

        [Fact]
        public void ConditionsPickWhichEventsRun()
        {
            var sc = Game();
            main.@object.setVar("empty_flag", true);
            main.@object.events.processEvents(List(
                Ev("{'type':'setVar','name':'a','value':'1','if':'flag'}"),
                Ev("{'type':'setVar','name':'b','value':'1','ifNot':'flag'}"),
                Ev("{'type':'setVar','name':'c','value':'1','hourBetween':'9-12'}"),
                Ev("{'type':'setVar','name':'d','value':'1','ifDay':'=3','else':[{'type':'setVar','name':'e','value':'1'}]}")), sc);
            // On day 0 at 10:00 with flag true, a and c run, b does not, and ifDay "=3" fails, so
            // d is skipped and its else list sets e.
            Assert.Equal(new object[] { "1", false, "1", false, "1" }, new[] { Var("a"), Var("b"), Var("c"), Var("d"), Var("e") });
        }

        [Fact]
        public void EndOfDayEventsRunOnlyAtDayEnd()
        {
            var sc = Game();
            main.@object.events.processEvents(List(
                Ev("{'type':'setChat','id':'c1','when':'future','hour':'+5'}"),
                Ev("{'type':'removeChat','id':'c1','execOnEndDay':true}"),
                Ev("{'type':'setVar','name':'night','value':'1','execOnEndDay':true}")), sc);
            // At 12:00 the chat is not yet due at 15:00, and the execOnEndDay events stay waiting
            // through the Tick.
            At(0, 12, 0);
            Tick();
            Assert.Equal(false, Var("night"));
            main.@object.events.forceNewDayEvents();
            Assert.Equal("1", Var("night"));
            Assert.Equal(0, main.@object.events.getFutureEvents().length);   // the chat the end-of-day event removed is gone too
        }

        [Fact]
        public void AchievementEventReachesThePlatformOfTheBuild()
        {
            var sc = Game();
            // SteamDNFTM's state array is indexed by the achievement number, so L24 is checked at
            // state[24].
            var steam = Scene.Add<SteamDNFTM>("MainCamera");
            // Both platforms' copies are cleared first so each assert depends on the event just
            // processed.
            Steamworks.SteamUserStats.ClearAchievement("L24");
            Galaxy.Api.GalaxyInstance.Stats().ClearAchievement("L25");
            main.@object.events.processEvents(List(Ev("{'type':'achievement','achievement':'L24'}")), sc);
            Steamworks.SteamUserStats.GetAchievement("L24", out bool steamL24);
            Assert.True(steamL24 && steam.state[24]);                       // version "2": Steam
            // After the version is switched to "3", L25 is expected on GOG Galaxy only, with
            // neither Steam nor the state array touched.
            main.genericConfig["version"] = "3";
            main.@object.events.processEvents(List(Ev("{'type':'achievement','achievement':'L25'}")), sc);
            bool gogL25 = false; uint when = 0;
            Galaxy.Api.GalaxyInstance.Stats().GetAchievement("L25", ref gogL25, ref when);
            Steamworks.SteamUserStats.GetAchievement("L25", out bool steamL25);
            Assert.True(gogL25);                                            // version "3": GOG Galaxy
            Assert.False(steamL25 || steam.state[25]);
        }
    }
}
