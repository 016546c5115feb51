// Story events (EventsManager, main.events): queued by processEvents, fired by checkFutureEvents as the clock
// passes and by forceNewDayEvents at day end.
using System.Collections;
using UnityEngine;
using Xunit;
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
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
            main.time = day * main.dayConstant + hour * main.hourConstant + min * main.minConstant;
        }

        static Hashtable Ev(string json) => JSONUtils.ParseJSON(json);
        static Arr List(params Hashtable[] evs) => new Arr(evs);
        static object Var(string name) => main.@object.getVar("empty_" + name);

        // Checks the whole queue once (one event per call, as main's clock does).
        static void Tick()
        {
            int n = main.@object.events.getFutureEvents().length;
            for (int i = 0; i <= n; i++) main.@object.events.checkFutureEvents(main.hour);
        }

        [Fact]
        public void FutureEventFiresAtItsHour()
        {
            var sc = Game();
            main.@object.events.processEvents(List(Ev("{\"type\":\"setVar\",\"name\":\"seen\",\"value\":\"yes\",\"when\":\"future\",\"hour\":\"+1\"}")), sc);
            Tick();
            Assert.Equal(false, Var("seen"));
            At(0, 11, 0);
            Tick();
            Assert.Equal("yes", Var("seen"));
            Assert.Equal(0, main.@object.events.getFutureEvents().length);
        }
    }
}
