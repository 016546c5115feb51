// The bank (money movements, list, scroll), the calendar (entries by day and time, day arrows, unread count) and
// the daily newspaper (its four slots, opening and closing it, news added and removed by events, the plant page).
using System.Collections;
using UnityEngine;
using Xunit;
using static Game.Tests.DeskBuilder;
using Array = UnityScript.Lang.Array;

namespace Game.Tests
{
    /// <summary>
    /// Tests the bank, calendar and newspaper apps on DeskBuilder's scene. Each test calls an app's
    /// own methods or clicks its objects, then reads the named text objects back.
    /// </summary>
    public class DeskAppsTests
    {
        /// <summary>
        /// A bank movement dated today; a negative quantity is a payment.
        /// </summary>
        static Hashtable Movement(int quantity, string concept) => new Hashtable { ["date"] = main.day, ["quantity"] = quantity, ["concept"] = concept };

        /// <summary>
        /// Reads one field of a bank list row; row 1 is the top, where the newest movement shows.
        /// </summary>
        static string Row(int row, string field) => Scene.Text("tplbankEntry" + row + "/bankEntry" + field);

        [Fact]
        public void Money_movements_change_the_money_and_list_newest_first()
        {
            Main();
            var bank = Bank();
            // One frame lets the new components run before any movement arrives.
            Scene.Frames(1);
            bank.addMoneyMovement(Movement(30, "Salary"));
            bank.addMoneyMovement(Movement(-12, "Pizza"));

            // 118 = 100 + 30 - 12, so the fresh scene starts with 100.
            Assert.Equal(118f, main.money);
            Assert.Equal("$118", Scene.Text("moneyText"));
            Assert.Equal("Total: $118", Scene.Text("bankTotal"));
            // Newest first: the -12 payment, added last, sits on row 1 with its sign and with
            // main.day as its date.
            Assert.Equal(("Pizza", "-$12", "1"), (Row(1, "Concept"), Row(1, "Quantity"), Row(1, "Date")));
            Assert.Equal(("Salary", "+$30"), (Row(2, "Concept"), Row(2, "Quantity")));

            // setData replaces the state as a loaded save does; the total follows the save's
            // money, not a sum over its empty movement list.
            bank.setData(new Hashtable { ["movements"] = new Array(), ["money"] = 50 });   // a loaded save
            Assert.Equal("Total: $50", Scene.Text("bankTotal"));
        }

        /// <summary>The scroll arrows of the bank list, the bar between ends at y 5 and -3.</summary>
        static (GameObject up, GameObject down, Transform bar) Scroll(BankController bank)
        {
            bank.scrollTop = Scene.Obj("Bank/scrollTop").transform;
            bank.scrollBottom = Scene.Obj("Bank/scrollBottom").transform;
            bank.scrollBar = Scene.Obj("Bank/scrollBar").transform;
            (bank.scrollTop.position, bank.scrollBottom.position, bank.scrollBar.position) = (new Vector3(0, 5, 0), new Vector3(0, -3, 0), new Vector3(0, 5, 0));
            var up = Scene.Add<scrollControllerInterface>("Bank/up");
            var down = Scene.Add<scrollControllerInterface>("Bank/down");
            (up.controller, up.direction, down.controller, down.direction) = (bank, Direction.Up, bank, Direction.Down);
            return (up.gameObject, down.gameObject, bank.scrollBar);
        }

        [Fact]
        public void The_bank_list_scrolls_one_row_a_step_along_the_bar()
        {
            Main();
            var bank = Bank();
            var (up, down, bar) = Scroll(bank);
            Scene.Frames(1);
            // Ten movements in eight rows leave two hidden, so the list scrolls at most two steps.
            for (int i = 1; i <= 10; i++) bank.addMoneyMovement(Movement(i, "m" + i));

            EngineHost.Click(down);
            Assert.Equal("m9", Row(1, "Concept"));
            Assert.Equal(1f, bar.position.y);                    // track of 8 over 2 hidden rows
            EngineHost.Click(down);
            EngineHost.Click(down);                              // nothing more below
            // After two steps down, the top row is m8 and the bar sits at the bottom end, -3; the
            // third click changed nothing.
            Assert.Equal(("m8", -3f), (Row(1, "Concept"), bar.position.y));
            EngineHost.Click(up);
            // One step up undoes one step: m9 is on top again and the bar is 4 units up, at 1.
            Assert.Equal(("m9", 1f), (Row(1, "Concept"), bar.position.y));

            // In a second scene, exactly eight movements all fit, so Up at the top leaves m8 first
            // and the bar at 5.
            Main();
            bank = Bank();
            (up, _, bar) = Scroll(bank);
            Scene.Frames(1);
            for (int i = 1; i <= 8; i++) bank.addMoneyMovement(Movement(i, "m" + i));
            EngineHost.Click(up);
            Assert.Equal(("m8", 5f), (Row(1, "Concept"), bar.position.y));
        }

        static CalendarController Calendar()
        {
            Main();
            foreach (var n in new[] { "caldendarCurrentDay", "desktopCalendarCircle", "Calendar/openApp" }) Reg(n, typeof(SpriteRenderer));
            Reg("unreadEvents", typeof(TMPro.TextMeshPro));
            for (int d = 1; d <= 5; d++)
            {
                Reg("calendarDay" + d + "text", typeof(TMPro.TextMeshPro));
                // Day columns sit 10 units apart, column d at x = 10 times d, and the current-day
                // marker is checked against these positions.
                Reg("calendarDay" + d + "position").transform.position = new Vector3(d * 10, 0, 0);
                for (int e = 1; e <= 5; e++) Reg("calendarDay" + d + "_" + e, typeof(TMPro.TextMeshPro));
            }
            // next and prev shift the shown days according to their type string.
            foreach (var t in new[] { "next", "prev" }) Scene.Add<calendarButton>("Calendar/" + t).type = t;
            var calendar = Reg("Calendar", typeof(CalendarController)).GetComponent<CalendarController>();
            calendar.type = "Calendar";
            Scene.Frames(1);
            return calendar;
        }

        static TMPro.TextMeshPro Entry(int column, int slot) => main.getObject("calendarDay" + column + "_" + slot).GetComponent<TMPro.TextMeshPro>();

        [Fact]
        public void Calendar_entries_show_by_day_and_time_with_the_unread_count()
        {
            var calendar = Calendar();
            // With main.day at 2, column 1 shows day 2 and column 2 shows day 3.
            main.day = 2;
            // The day-3 entry comes through the events manager as a story event would, here with
            // no story passed.
            main.@object.events.processEvents(new Array(new Hashtable { ["type"] = "addCalendarEvent", ["day"] = 3, ["text"] = "Buy food", ["when"] = "night" }), null);
            calendar.addEvent(2, "misc2_casera~", "afternoon", true, "rent");
            // Though added last, this morning entry takes slot 1, because entries in a day are
            // ordered by time of day, not by when they were added.
            calendar.addEvent(2, "Call Ann", "morning");

            Assert.Equal("Call Ann\n(morning)", Entry(1, 1).text);
            Assert.Equal("Rent\n(afternoon)", Entry(1, 2).text);
            Assert.Equal(TMPro.FontStyles.Bold, Entry(1, 1).fontStyle);
            Assert.Equal("Buy food\n(night)", Entry(2, 1).text);
            // Column 2 holds day 3 yet is labelled 4, so the label shows one more than the day
            // value.
            Assert.Equal("4", Scene.Text("calendarDay2text"));
            Assert.Equal(new Vector3(10, 0, 0), main.getObject("caldendarCurrentDay").transform.position);
            // Three entries, none of them viewed yet.
            Assert.Equal("3", Scene.Text("unreadEvents"));
            Assert.True(main.getObject("desktopCalendarCircle").GetComponent<SpriteRenderer>().enabled);

            EngineHost.Click(GameObject.Find("Calendar/next"));
            Assert.Equal("Buy food\n(night)", Entry(1, 1).text);
            EngineHost.Click(GameObject.Find("Calendar/prev"));
            // Prev stops at today, so the second click leaves day 2 in column 1.
            EngineHost.Click(GameObject.Find("Calendar/prev"));     // no earlier than today
            Assert.Equal("Call Ann\n(morning)", Entry(1, 1).text);
            // After the arrows have been used, the entry is no longer bold.
            Assert.Equal(TMPro.FontStyles.Normal, Entry(1, 1).fontStyle);

            // removeEvent finds the entry by the id given to addEvent and empties its slot.
            calendar.removeEvent("rent");
            Assert.Equal("", Entry(1, 2).text);
            // Opening the app clears the unread count and hides the desktop circle.
            calendar.open();
            Assert.Equal("", Scene.Text("unreadEvents"));
            Assert.False(main.getObject("desktopCalendarCircle").GetComponent<SpriteRenderer>().enabled);
        }

        /// <summary>
        /// These fields are shared by the Newspaper helper and the tests. xUnit runs the tests of
        /// one class one at a time, so the tests do not overwrite each other's values.
        /// </summary>
        static NewspapperController paper;
        static storyController story1;

        static void Newspaper(Hashtable selectedPath)
        {
            // story1 is the story that the Event helper passes to processEvents.
            story1 = Main();
            Story("gardenSnatchers.json");
            StoriesSort.setStories(new Array());
            // Chat, phone and diary are registered with their own frames turned off.
            Off<ChatController>("Chat");
            Off<PhoneController>("Phone");
            Off<diaryController>("diaryObject");
            foreach (var n in new[] { "newspapperBackgroundPlant", "endingGame" }) Reg(n);
            for (int x = 1; x <= 4; x++)
            {
                foreach (var t in new[] { "Title", "TitleShadow", "Subtitle" }) Reg("newspapperNew" + x + t, typeof(TMPro.TextMeshPro), typeof(TextController));
                Reg("newspapperNew" + x + "Image", typeof(SpriteRenderer));
            }
            foreach (var n in new[] { "newspapperDay", "newspapperInnerDay", "newspapperNewSpecialTitle", "newspapperNewSpecialTitleShadow", "newspapperNewSpecialSubtitle" })
                Reg(n, typeof(TMPro.TextMeshPro), typeof(locationText));
            Scene.Add<newspapperCollider>("newspapperObject");
            Reg("newspapperClick", typeof(newspapperColliderController));
            paper = Reg("Newspapper", typeof(NewspapperController)).GetComponent<NewspapperController>();
            // The closed paper rests at y -1001, and the tests expect it back there after closing.
            paper.transform.position = new Vector3(0, -1001, 0);
            // setSelectedPath runs only after the paper's components have had their first frame.
            Scene.Frames(1);
            paper.setSelectedPath(selectedPath);
        }

        static string Title(int x) => Scene.Text("newspapperNew" + x + "Title");

        static void Event(string type, string id) => main.@object.events.processEvents(new Array(new Hashtable { ["type"] = type, ["id"] = id }), story1);

        [Fact]
        public void The_days_newspaper_fills_its_four_slots_and_opens_and_closes_on_click()
        {
            Newspaper((Hashtable)((Array)main.genericConfig["news"])[0]);
            // A news item added before the paper is generated takes slot 1, ahead of the path's
            // news.
            Event("addNew", "found");
            paper.generateNews(0);

            Assert.Equal("Key found on Elm Street", Title(1));
            Assert.Equal("A neighbour hands it to the police.", Scene.Text("newspapperNew1Subtitle"));
            Assert.Equal(("New neighbours on Elm Street", "Cat rescued from a tree", "New night bus line"), (Title(2), Title(3), Title(4)));
            // The day label ends in 1 for generateNews(0), one more than the index, like the
            // calendar label.
            Assert.EndsWith(" 1", main.getObject("newspapperDay").GetComponent<locationText>().extraText);

            EngineHost.Click(GameObject.Find("newspapperObject"));
            // Twenty frames finish the slide up to y 0, and closeAll is shown while the paper is
            // open.
            Scene.Frames(20);
            Assert.Equal(0f, paper.transform.position.y);
            Assert.True(main.getObject("closeAll").activeSelf);
            EngineHost.Click(paper.gameObject);
            Scene.Frames(20);
            Assert.Equal(-1001f, paper.transform.position.y);
            Assert.False(main.getObject("closeAll").activeSelf);
        }

        [Fact]
        public void Key_news_that_do_not_fit_a_day_and_news_added_after_nine_come_the_next_days()
        {
            // Five key news items for one day go into a four-slot paper, followed by two generic
            // ones.
            Newspaper(new Hashtable
            {
                ["keys"] = new Hashtable { ["1"] = new Array("newsWelcome", "newsRain", "newsCat", "newsBus", "newsMarket") },
                ["generic"] = new Array("newsPark", "newsFair"),
            });
            paper.generateNews(0);
            // The first four keys fill day 0 and the fifth one waits.
            Assert.Equal(("New neighbours on Elm Street", "New night bus line"), (Title(1), Title(4)));

            main.day = 1;
            main.hour = 10;
            Event("addNew", "found");                         // after nine: queued past the day's paper
            paper.generateNews(1);
            // Next day: the left-over key comes first, then the two generic news items, and slot 4
            // stays empty; the news added at 10:00 is not printed yet.
            Assert.Equal(("Market prices go down", "Park benches repainted", "The spring fair opens", ""), (Title(1), Title(2), Title(3), Title(4)));
            paper.generateNews(2);
            // The late news prints on the day after that.
            Assert.Equal("Key found on Elm Street", Title(1));
        }

        [Fact]
        public void A_news_removed_by_an_event_is_not_printed()
        {
            Newspaper(new Hashtable { ["keys"] = new Hashtable(), ["generic"] = new Array("newsCat") });
            Event("addNew", "found");
            // A removeNew with the same id cancels the pending addNew.
            Event("removeNew", "found");
            paper.generateNews(0);
            Assert.Equal("Cat rescued from a tree", Title(1));
            // With a single generic news item, the remaining slots stay empty.
            Assert.Equal("", Title(2));
        }

        [Fact]
        public void After_the_plant_ending_the_paper_shows_only_the_plant_page()
        {
            Newspaper((Hashtable)((Array)main.genericConfig["news"])[0]);
            // endPlant on main switches the paper to the plant page.
            main.@object.endPlant = true;
            paper.generateNews(3);

            Assert.True(main.getObject("newspapperBackgroundPlant").activeSelf);
            // The normal slots are hidden, not just emptied.
            Assert.False(main.getObject("newspapperNew1Title").activeSelf);
            Assert.Equal("Giant plant swallows a flat", Scene.Text("newspapperNewSpecialTitle"));
            Assert.Equal("Neighbours saw it growing for weeks.", Scene.Text("newspapperNewSpecialSubtitle"));
            // Generating the plant page sets plantNewsRead to the string "true" on the
            // gardenSnatchers story.
            Assert.Equal("true", main.@object.getVar("plantNewsRead", main.@object.getStory("gardenSnatchers")));
            Assert.True(paper.plantEnd);
        }
    }
}
