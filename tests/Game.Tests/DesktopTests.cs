/*
 * Drives a full new game through simulated clicks, drags, key presses and timed frames, then
 * checks where desktop icons and app windows sit and what the taskbar shows. The helpers read
 * state back from named scene objects. The Bar helper turns the taskbar into one string such as
 * "MonitorCameras,Calendar*", so a single assert checks both the order of the icons and which app
 * is in front. Each test begins with Scene.Reset and a fresh game, because the static
 * main.getObject lookups and main.winManager would otherwise carry objects over from an earlier
 * test.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The desktop: icons, windows through main.winManager, the taskbar, window buttons, notifications, keys.</summary>
    public class DesktopTests
    {
        /// <summary>
        /// Finds the app window by the same name as its type, such as "Calendar", and casts its
        /// AppController component. A missing object or component fails here rather than later in
        /// an assert.
        /// </summary>
        static AppController App(string type) => (AppController)main.getObject(type).GetComponent(typeof(AppController));
        static Transform BarList => main.getObject("desktopBarIconList").transform;
        /// <summary>
        /// Picks the first taskbar child whose bariconInterface type matches. First throws if no
        /// icon has that type, so callers use it only while the app is still on the taskbar.
        /// </summary>
        static GameObject BarIcon(string type) => Enumerable.Range(0, BarList.childCount).Select(i => BarList.GetChild(i).gameObject)
            .First(g => g.GetComponent<bariconInterface>().type == type);
        /// <summary>The taskbar as shown: each icon's app, "*" on the pressed one.</summary>
        static string Bar() => string.Join(",", Enumerable.Range(0, BarList.childCount).Select(i => BarList.GetChild(i).GetComponent<bariconInterface>())
            .Where(b => b).Select(b => b.type + (b.isPressed() ? "*" : "")));
        /// <summary>
        /// Drops z, so position asserts compare only x and y, in world units.
        /// </summary>
        static Vector2 At(string path) => main.getObject(path).transform.position;

        /// <summary>A new game with a second app installed the way a story does it (an "installApp" event).</summary>
        static main NewGameWithCalendar()
        {
            var m = MainScene.NewGame();
            var install = new Hashtable { { "type", "installApp" }, { "id", "Calendar" } };
            // Wraps the single installApp event in an engine array and runs it against the "empty"
            // story, so the story adds nothing else.
            m.events.processEvents(new UnityScript.Lang.Array(install), m.getStory("empty"));
            // Runs three seconds of frames so that whatever the install triggers has finished
            // before any icon positions are read.
            EngineHost.Run(3);
            return m;
        }

        static void OpenFromIcon(string type)
        {
            // Clicks the app's desktop icon, which is named "desktop" plus the app type.
            EngineHost.Click(main.getObject("desktop" + type));
            EngineHost.Run(0.4f);  // a release without a drag opens the app 0.3 s later
        }

        static void DragIcon(string icon, Vector2 toWorld)
        {
            var cam = main.@object.mainCamera;
            // Both ends of the drag are turned into screen points, because the drag is given in
            // screen coordinates while the icons are placed in world coordinates.
            EngineHost.Drag(main.getObject(icon), cam.WorldToScreenPoint(At(icon)), cam.WorldToScreenPoint(toWorld));
        }

        [Fact]
        public void DesktopIcon_ClickOpensItsApp_DragSnapsItToTheIconGrid()
        {
            Scene.Reset();
            MainScene.NewGame();
            Assert.Equal(new Vector2(-146, 94), At("desktopMonitorCameras"));  // installed on the first free grid cell

            OpenFromIcon("MonitorCameras");
            // A visible window sits at y 30.2, compared to three decimal places. The asserts
            // further down show that hidden or closed windows are moved to y 10000 instead.
            Assert.Equal(30.2f, App("MonitorCameras").transform.position.y, 3);
            Assert.True(App("MonitorCameras").isVisible());
            Assert.Equal("MonitorCameras*", Bar());

            DragIcon("desktopMonitorCameras", new Vector2(-80, 50));
            EngineHost.Run(0.4f);
            // Cells are 60 apart in x and 40 apart in y, counted from (-146, 94). The drop at
            // (-80, 50) is nearest to x = -146 + 60 = -86 and y = 94 - 40 = 54, so the icon snaps
            // there.
            Assert.Equal(new Vector2(-86, 54), At("desktopMonitorCameras"));  // the nearest cell of the 60 x 40 grid
        }

        [Theory]
        [InlineData(-140, 58)]   // the Calendar icon's cell
        [InlineData(-146, -90)]  // below the last row
        public void DesktopIcon_DroppedOnATakenCellOrOffTheGrid_GoesBack(float x, float y)
        {
            Scene.Reset();
            NewGameWithCalendar();
            Assert.Equal(new Vector2(-146, 54), At("desktopCalendar"));
            DragIcon("desktopMonitorCameras", new Vector2(x, y));
            // In both cases the icon returns to its starting cell instead of staying where it was
            // dropped.
            Assert.Equal(new Vector2(-146, 94), At("desktopMonitorCameras"));
        }

        [Fact]
        public void Taskbar_RaisesAndHidesApps_WindowButtonsMinimizeAndClose()
        {
            Scene.Reset();
            NewGameWithCalendar();
            OpenFromIcon("MonitorCameras");
            OpenFromIcon("Calendar");
            // Icons are listed in the order the apps were opened, and the app opened last is the
            // pressed one.
            Assert.Equal("MonitorCameras,Calendar*", Bar());

            EngineHost.Click(BarIcon("MonitorCameras"));  // raises the app behind
            Assert.Equal("MonitorCameras", main.winManager.getForegroundAppName());
            Assert.Equal("MonitorCameras*,Calendar", Bar());
            EngineHost.Click(BarIcon("MonitorCameras"));  // the top app's icon hides it
            Assert.True(App("MonitorCameras").isMinimized);
            // Minimizing does not destroy the window; it moves the window to y 10000.
            Assert.Equal(10000, App("MonitorCameras").transform.position.y);
            Assert.Equal("MonitorCameras,Calendar*", Bar());

            EngineHost.Click(main.getObject("CalendarMinimize"));
            // With Cameras already hidden, minimizing Calendar leaves no window shown.
            Assert.True(main.winManager.checkAllHidden());
            EngineHost.Click(BarIcon("Calendar"));
            Assert.Equal(30.2f, App("Calendar").transform.position.y, 3);
            Assert.Equal("MonitorCameras,Calendar*", Bar());

            EngineHost.Click(main.getObject("CalendarClose"));
            Assert.Equal(10000, App("Calendar").transform.position.y);
            Assert.False(App("Calendar").isOpen());
            // Closing removes the app's taskbar icon, unlike minimizing, which keeps it.
            Assert.Equal("MonitorCameras", Bar());
            EngineHost.Click(main.getObject("MonitorCamerasClose"));  // on the Cameras bar it also turns the feeds off
            Assert.Equal("", Bar());
            // Checks that the first camera feed under camerasContainer is now inactive.
            Assert.False(main.getObject("camerasContainer").transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void Keys_TabSwitchesApps_EscClosesTheTopApp_F10OpensTheMenuAndEscClosesIt()
        {
            Scene.Reset();
            var m = NewGameWithCalendar();
            OpenFromIcon("MonitorCameras");
            OpenFromIcon("Calendar");
            EngineHost.Key(KeyCode.Tab);
            // Tab moves the front window from Calendar to MonitorCameras, and a second Tab moves
            // it back.
            Assert.Equal("MonitorCameras*,Calendar", Bar());
            EngineHost.Key(KeyCode.Tab);
            Assert.Equal("MonitorCameras,Calendar*", Bar());

            EngineHost.Key(KeyCode.Escape);
            // Escape closes the app in front; the remaining app becomes the pressed one.
            Assert.Equal("MonitorCameras*", Bar());
            Assert.False(App("Calendar").isOpen());

            EngineHost.Key(KeyCode.F10);
            Assert.True(m.menuOpen);
            Assert.Equal(Vector2.zero, At("menu"));
            // The F10 menu is moved to the origin and the game clock is paused, with timeScale at
            // 0.
            Assert.Equal(0, Time.timeScale);
            EngineHost.Key(KeyCode.Escape);
            Assert.False(m.menuOpen);
            // Escape closes the menu before it acts on any app, and the menu is moved back out to
            // (5000, 5000).
            Assert.Equal(new Vector2(5000, 5000), At("menu"));
        }

        [Fact]
        public void Notifications_StackInTheFreeSlots_EmailsShareOneEntry()
        {
            Scene.Reset();
            var m = MainScene.NewGame();
            var notes = (desktopNotificationInterface)main.getObject("desktopNotification").GetComponent(typeof(desktopNotificationInterface));
            // A local function that raises the same non-repeating setChat event each time it is
            // called, so the test can add a chat notification twice.
            void Chat() => m.events.processEvents(new UnityScript.Lang.Array(new Hashtable { { "type", "setChat" }, { "id", "annChat" }, { "repeat", false } }), m.getStory("story1"));
            var stack = main.getObject("desktopNotification").transform;
            Chat();
            notes.notify("email");  // as EmailController.addMail does
            notes.notify("email");
            EngineHost.Run(1);  // each slides in from the right
            // Dismisses the first entry, which is the chat, leaving the single shared email entry.
            stack.GetChild(0).GetComponent<notificationInterface>().clickDismiss();
            Chat();  // takes the freed first slot
            EngineHost.Run(1);
            var shown = Enumerable.Range(0, stack.childCount).Select(i => stack.GetChild(i).GetComponent<notificationInterface>())
                .Select(n => n.type + "@" + (n.transform.localPosition.x + 0f) + "," + (n.transform.localPosition.y + 0f).ToString("0.##"));
            // Sibling order follows creation, with the email first, but the chat's local y of 0
            // shows that it took the top slot the dismissal freed. The email sits one slot below
            // it.
            Assert.Equal(new[] { "email@0,-0.55", "chat@0,0" }, shown);
        }
    }
}
