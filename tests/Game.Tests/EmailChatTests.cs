// The Email and Chat apps: mails arrive by event and are read, answered (missions), removed, written and expire;
// a chat starts from its desktop notification, types the other side's lines, offers options or diary keywords,
// picks a default when the timer runs out, ends and runs its events; the contact list shows availability.
using System;
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
    public class EmailChatTests
    {
        /// <summary>
        /// These fields are static and shared by every test in the class. Desk rebuilds them, so
        /// each test must call it before anything else. xUnit runs the tests of one class one at a
        /// time, which keeps the shared fields from clashing.
        /// </summary>
        static EmailController email;
        static ChatController chat;
        static storyController story;
        static diaryController diary;
        static keywordInterface keyWord;

        /// <summary>
        /// Gets or builds the object at a slash-separated path, with the listed component types
        /// added.
        /// </summary>
        static GameObject O(string path, params Type[] c) => Scene.Obj(path, c);
        /// <summary>
        /// Adds the behaviour and sets enabled. Passing false keeps the frame loop from driving it,
        /// so the test calls its methods directly.
        /// </summary>
        static T C<T>(string path, bool on = true) where T : Behaviour { var b = Scene.Add<T>(path); b.enabled = on; return b; }
        static TextMeshPro T(string path) => Scene.Add<TextMeshPro>(path);
        /// <summary>
        /// Used for texts that need both the text mesh and a TextController on the same object.
        /// </summary>
        static void TC(string path) { T(path); Scene.Add<TextController>(path); }
        static string Txt(string path) => O(path).GetComponent<TextMeshPro>().text;
        static void Click(string path) => EngineHost.Click(O(path));
        /// <summary>
        /// Story variables are stored under the story id as a prefix, so "missionRead" is read as
        /// "story1_missionRead". The asserts compare string values such as "true".
        /// </summary>
        static object Var(string name) => main.@object.getVar("story1_" + name);
        /// <summary>
        /// Builds one event from alternating key and value strings, such as "type", "addEmail",
        /// "id", "mission", and runs it in story1. An odd number of arguments throws when the last
        /// key has no value.
        /// </summary>
        static void Ev(params string[] kv)
        {
            var e = new Hashtable();
            for (int i = 0; i < kv.Length; i += 2) e[kv[i]] = kv[i + 1];
            main.@object.events.processEvents(new Arr(e), story);
        }

        // ---- set-up: main (its own Update off), story1, the desktop with the Email, Calendar and Chat apps ----
        static void Desk()
        {
            Scene.Reset();
            C<myTime>("myTime");
            // main is added disabled, as the comment above says. It is then registered as
            // main.@object before any other controller is built.
            var m = C<main>("MainCamera", false);
            main.@object = m;
            m.events = new EventsManager();
            main.genericConfig = Scene.Data("genericConfig.json");
            main.storiesControllers = new Hashtable();
            m.externalData = new Hashtable();
            m.lang = C<LangController>("LangManager");
            main.day = 0; main.hour = 12;
            // WindowManager lives on the same camera object but is added disabled. Start is
            // therefore called by hand so that it still sets itself up.
            main.winManager = C<WindowManager>("MainCamera", false);
            main.winManager.Start();
            O("blackScreen/animation", typeof(SpriteRenderer)); T("blackScreen/blackScreenText");
            m.blackScreenInterfaceComponent = C<blackScreenInterface>("blackScreen");
            // The black screen is moved far out to y 20000. The phone and chat blocks further down
            // are moved out to 30000 in the same way.
            O("blackScreen").transform.position = new Vector3(0, 20000, 0);
            m.worksControllerComponent = C<WorksController>("Works", false);
            O("soundContainer");
            foreach (var s in new[] { "soundTemplate", "clickSound", "emailNotificationNoise", "abrirCuadernoSound", "cerrarCuadernoSound", "mailSend" })
                O(s, typeof(AudioSource));
            O("desktopBar/desktopBarIconList"); O("desktopBar/desktopInfo"); O("MonitorMask", typeof(SpriteMask));
            C<desktopbarController>("desktopBar");
            foreach (var s in new[] { "desktopBlock", "toRemove", "closeAll", "EmailBar/windowBar", "ChatBar/windowBar", "chatSkipText" }) O(s);
            O("phoneBlock").transform.position = new Vector3(0, 30000, 0);
            O("chatBlock").transform.position = new Vector3(30000, 30000, 0);
            foreach (var app in new[] { "Email", "Chat" })
            {
                O("desktop" + app, typeof(SpriteRenderer), typeof(BoxCollider));
                // Each app icon is marked installed and given its app type by hand, instead of
                // being added through an installApp event.
                C<installAppInterface>("desktop" + app, false).appInstalled = true;
                C<desktopButton>("desktop" + app, false).type = app;
            }
            O("desktopEmail/desktopEmailCircle", typeof(SpriteRenderer)); T("desktopEmail/unreadMails");
            C<desktopNotificationInterface>("desktopNotification");
            var n = C<notificationInterface>("templates/tpldesktopNotificationEntry");
            O("templates/tpldesktopNotificationEntry", typeof(AudioSource));
            // All five notification image slots point at one shared SpriteRenderer.
            n.image1 = n.image2 = n.image3 = n.image4 = n.image5 = Scene.Add<SpriteRenderer>("templates/tpldesktopNotificationEntry/desktopNotificationEntryImage");
            n.imageText = T("templates/tpldesktopNotificationEntry/desktopNotificationEntryNumber");
            O("templates/tpldesktopNotificationEntry/desktopNotificationEntryNumberBg");
            C<notificationButtonInterface>("templates/tpldesktopNotificationEntry/accept").type = "accept";
            O("chatNotificationNoise", typeof(Animator)); O("chatNotificationNoiseRight");
            C<CalendarController>("Calendar");
            O("caldendarCurrentDay"); O("desktopCalendarCircle", typeof(SpriteRenderer)); T("unreadEvents");
            // Builds five days with five entry lines each. The mission deadline shows up in
            // "calendarDay5_1".
            for (int d = 1; d <= 5; d++)
            {
                T("calendarDay" + d + "text"); O("calendarDay" + d + "position");
                for (int i = 1; i <= 5; i++) T("calendarDay" + d + "_" + i);
            }
            diary = C<diaryController>("diaryObject", false);
            O("diaryStory"); O("DiaryTabs"); O("blockDiary");
            C<BrowserController>("Browser", false);
            O("searchButtonSearch", typeof(SpriteRenderer), typeof(BoxCollider)); C<searchButtonInterface>("searchButtonSearch", false);
            keyWord = C<keywordInterface>("diaryStory/diarystory1/diaryWordkey", false);
            // A main keyword with id "key" in story1's diary, which the tests click to answer
            // mails and chats.
            keyWord.id = "key"; keyWord.text = "key"; keyWord.isMain = true;
            EmailApp();
            ChatApp();
            // story1 is loaded after the Email and Chat apps exist. One frame is then run so that
            // components added enabled get a first update.
            story = Story("story1");
            Scene.Frames(1);
        }

        static storyController Story(string id)
        {
            // Each call loads a fresh copy of story1.json and overrides its metadata id. The same
            // data can then serve as story2, story3 and story4, each registered under its own id
            // in main.storiesControllers.
            var data = Scene.Data("story1.json");
            ((Hashtable)data["metadata"])["id"] = id;
            O("stories/" + id + "/cam1");
            var sc = C<storyController>("stories/" + id, false);
            sc.setStory(data, 1, false);
            main.storiesControllers[id] = sc;
            return sc;
        }

        static void EmailApp()
        {
            O("Email/openApp");
            email = C<EmailController>("Email");
            email.type = "Email";
            email.scrollTop = O("Email/scrollTop").transform;
            email.scrollBottom = O("Email/scrollBottom").transform;
            email.scrollBar = O("Email/scrollBar").transform;
            O("Email/emailList/emailListContainer");
            // Builds eight inbox rows, tplemailListEntry1 to tplemailListEntry8. Subject(i) and
            // Row(i) address these rows by that number.
            for (int i = 1; i <= 8; i++)
            {
                var row = "Email/emailList/tplemailListEntry" + i;
                O(row, typeof(BoxCollider), typeof(emailClick));
                var st = C<emailStatusInterface>(row + "/emailListEntryStatus");
                O(row + "/emailListEntryStatus", typeof(SpriteRenderer));
                st.pending = new Sprite { name = "pending" };
                // Sprites are given the names "pending" and "responded", so an assert can tell
                // from sprite.name which status a row shows.
                st.responded = new Sprite { name = "responded" };
                TC(row + "/emailListEntrySubject"); TC(row + "/emailListEntryFrom"); T(row + "/emailListEntryDate");
            }
            foreach (var s in new[] { "emailOpenFrom", "emailOpenSubject", "emailOpenText" }) TC("Email/emailOpen/" + s);
            T("Email/emailOpen/emailOpenResponse");
            foreach (var s in new[] { "emailRemoveScroll", "emailOpenMoreText", "emailResponseButtonDone", "emailOpenResponded" }) O("Email/emailOpen/" + s);
            // The same button class is reused for replying and removing, told apart by type.
            C<mailresponseButton>("Email/emailOpen/emailResponseButton").type = "reply";
            C<mailresponseButton>("Email/emailOpen/emailRemoveButton").type = "remove";
            C<mailBackButtonInterface>("Email/emailOpen/emailBack");
            O("Email/emailReply/emailReplyClose"); T("Email/emailReply/emailReplyText");
            C<replyEmailButtonInterface>("Email/emailReply/emailReplyOk").type = "send";
            C<replyEmailButtonInterface>("Email/emailReply/emailReplyCancel").type = "cancel";
            T("Email/emailReplyCallback/emailReplyText");
            T("Email/emailRemove/emailRemoveText");
            C<removeEmailButtonInterface>("Email/emailRemove/emailRemoveOk").type = "remove";
            // The reply blocker's collider starts disabled.
            O("emailReplyBlock", typeof(BoxCollider)).GetComponent<BoxCollider>().enabled = false;
            foreach (var s in new[] { "emailReplyFrom", "emailReplySubject", "emailReplyMail" }) T("Email/emailReplyContainer/" + s);
            O("Email/emailReplyContainer/emailReplyList");
            C<sendEmailInterface>("Email/emailReplyContainer/emailReplySend");
            T("templates/emailReplyText"); C<mailReplyInterface>("templates/emailReplyText");
            // Each menu button's action names the mailbox view it shows.
            foreach (var a in new[] { "incoming", "sent", "deleted" }) C<emailInterfaceButton>("Email/emailMenu/" + a).action = a;
        }

        static void ChatApp()
        {
            O("Chat/openApp");
            chat = C<ChatController>("Chat");
            chat.type = "Chat";
            O("Chat/chatConversations"); O("Chat/chatSelectors"); O("Chat/chatSelectorsCurtain");
            C<chatSelectKeyword>("Chat/chatSelectKeyword");
            O("blockChat", typeof(SpriteRenderer), typeof(BoxCollider));
            foreach (var d in new[] { "Up", "Down" })
            {
                O("ChatSelectorScroll" + d, typeof(SpriteRenderer));
                var a = C<ChatArrowInterface>("ChatSelectorScroll" + d);
                // Each arrow holds the chat controller and a direction of "up" or "down". The
                // selector test uses these arrows to scroll the contact list.
                a.chat = chat; a.direction = d.ToLower();
            }
            T("chatOverText"); O("chatOverText", typeof(BoxCollider));
            O("phoneBlockTime", typeof(BoxCollider)); C<BlockPhoneInterface>("phoneBlockTime");
            var conv = "templates/tplChatConversation";
            C<ChatConversation>(conv);
            foreach (var s in new[] { "chatResponsesContainer", "chatTextContainer", "chatTextWritting", "chatTextUnavailable", "chatTime" }) O(conv + "/" + s);
            T(conv + "/chatTextSending"); TC(conv + "/chatMyWritting");
            T(conv + "/chatGenericResponse"); O(conv + "/chatGenericResponse", typeof(BoxCollider)); C<chatGenericResponse>(conv + "/chatGenericResponse");
            C<chatEndConversation>(conv + "/chatEnd");
            foreach (var t in new[] { "Me", "Other", "Unavailable" }) TC("templates/tplchatText" + t + "/chatText");
            O("templates/tplchatSeparator");
            var opt = "templates/tplchatResponseOption";
            T(opt); O(opt, typeof(BoxCollider)); C<chatOptionClick>(opt); O(opt + "/highlight", typeof(SpriteRenderer));
            var sel = C<chatSelectorInterface>("templates/tplchatSelector");
            foreach (var s in new[] { "tplchatSelectorImage", "tplchatSelectorChatIconTalking", "tplchatSelectorStatus", "tplchatSelectorChatIcon" })
                O("templates/tplchatSelector/" + s, typeof(SpriteRenderer));
            TC("templates/tplchatSelector/tplchatSelectorName");
            sel.available = new Sprite { name = "available" };
            // Named sprites, so the tests can read a contact's availability from sprite.name.
            sel.unavailable = new Sprite { name = "unavailable" };
            var generic = C<keywordInterface>("templates/tplchatGenericResponse", false);
            // The generic-response template carries a keyword with id "none". One test removes the
            // matching "none" entry from a chat's keywords.
            generic.id = "none"; generic.isMain = true;
        }

        // ---- email ----
        static GameObject Row(int i) => O("Email/emailList/tplemailListEntry" + i);
        /// <summary>
        /// Reads the subject text of inbox row i. It is "" when the row holds no mail.
        /// </summary>
        static string Subject(int i) => Txt("Email/emailList/tplemailListEntry" + i + "/emailListEntrySubject");
        static void Open(int i)
        {
            // Points at the row and lets one frame run before clicking it, rather than clicking it
            // cold.
            EngineHost.Point(Row(i));
            EngineHost.Frame();
            EngineHost.Click(Row(i));
        }
        /// <summary>
        /// Looks up the most recent queued future event of a type, or null if there is none. Tests
        /// index the result directly, so a missing event fails with an exception.
        /// </summary>
        static Hashtable Queued(string type) =>
            main.@object.events.getFutureEvents().Cast<Hashtable>().LastOrDefault(e => (string)e["type"] == type);

        [Fact]
        public void MissionMailFillsInboxBadgeCalendarAndOpens()
        {
            Desk();
            // Adding the mission mail fills row 1 and raises the unread badge to 1. It also adds
            // an email notification and writes the deadline into the fifth calendar column.
            Ev("type", "addEmail", "id", "mission");
            Assert.Equal("Case 1", Subject(1));
            Assert.Equal("club@watchers.example", Txt("Email/emailList/tplemailListEntry1/emailListEntryFrom"));
            Assert.Equal("4", Txt("Email/emailList/tplemailListEntry1/emailListEntryDate"));
            Assert.Equal("1", Txt("desktopEmail/unreadMails"));
            Assert.True(O("desktopEmail/desktopEmailCircle").GetComponent<SpriteRenderer>().enabled);
            Assert.Equal("email", O("desktopNotification").transform.GetChild(0).GetComponent<notificationInterface>().type);
            Assert.Equal("Mission deadline\n(morning)", Txt("calendarDay5_1"));

            Open(1);
            Assert.True(O("Email/emailOpen").activeSelf);
            Assert.False(O("Email/emailList").activeSelf);
            // The reward in the text may be either 20 or 30, so the pattern accepts both. The
            // later reward event is checked against the same two values.
            Assert.Matches(@"^What did the man on camera 1 lose\? Reward: (20|30)\$\.$", Txt("Email/emailOpen/emailOpenText"));
            Assert.Equal("true", Var("missionRead"));
            // Once read, the badge is emptied to "" rather than showing "0".
            Assert.Equal("", Txt("desktopEmail/unreadMails"));
            Assert.True(O("Email/emailOpen/emailResponseButton").activeSelf);
        }

        static void Answer(keywordInterface kw)
        {
            Ev("type", "addEmail", "id", "mission");
            Open(1);
            // The reply button opens the diary, and clicking a keyword there picks the answer. The
            // confirm popup appears only after that, and its OK sends the answer.
            Click("Email/emailOpen/emailResponseButton");
            Assert.True(diary.diaryOpen);
            diary.keywordClick(kw);
            Assert.Equal("Send this answer?", Txt("Email/emailReply/emailReplyText"));
            Click("Email/emailReply/emailReplyOk");
        }

        [Fact]
        public void MissionReplyRunsReplyEventsAndReward()
        {
            Desk();
            Answer(keyWord);
            Assert.Equal("Thank you. Your answer has been received.", Txt("Email/emailReplyCallback/emailReplyText"));
            Assert.True(O("Email/emailList").activeSelf);
            Assert.Equal("responded", O("Email/emailList/tplemailListEntry1/emailListEntryStatus").GetComponent<SpriteRenderer>().sprite.name);
            // Sending queues the follow-up events instead of running them at once. Queued reads
            // back the last addEmail and addMoney that were queued.
            Assert.Equal("missionCorrect", Queued("addEmail")["id"]);
            var reward = Queued("addMoney");
            Assert.Contains((int)reward["q"], new[] { 20, 30 });
            // The hour offset is kept as the string "+1.02", not as a number.
            Assert.Equal("+1.02", reward["hour"]);
            // A replied mission no longer shows its deadline in the calendar.
            Assert.Equal("", Txt("calendarDay5_1"));
        }

        [Fact]
        public void TimeKeywordAnswerMatchesItsReplyWithoutColon()
        {
            Desk();
            var time = C<keywordInterface>("diaryStory/diarystory1/diaryWordtime", false);
            // A keyword whose text contains a colon, "9:30". Per the test name, it should still
            // match the reply that is written without the colon.
            time.id = "time"; time.text = "9:30"; time.isMain = true;
            Answer(time);
            // Checks that the answer set the variable "answeredTime", read from the last queued
            // setVar event.
            Assert.Equal("answeredTime", Queued("setVar")["name"]);
        }

        [Fact]
        public void RemoveMailRunsOnDelete()
        {
            Desk();
            Ev("type", "addEmail", "id", "giftThanks");
            Open(1);
            Click("Email/emailOpen/emailRemoveButton");
            Assert.Equal("Delete this email?", Txt("Email/emailRemove/emailRemoveText"));
            Click("Email/emailRemove/emailRemoveOk");
            Assert.True(O("Email/emailList").activeSelf);
            Assert.Equal("", Subject(1));
            // After the delete, the emptied row's collider is switched off, so clicking the empty
            // slot does nothing.
            Assert.False(Row(1).GetComponent<BoxCollider>().enabled);
            // Deleting runs the mail's remove events, which set giftMailDeleted.
            Assert.Equal("true", Var("giftMailDeleted"));
        }

        [Fact]
        public void IncomingSentAndDeletedViews()
        {
            Desk();
            Ev("type", "addEmail", "id", "giftThanks");
            Open(1);
            Click("Email/emailOpen/emailBack");
            Assert.False(O("Email/emailOpen").activeSelf);
            Assert.Equal("Thank you", Subject(1));
            Click("Email/emailMenu/deleted");
            // Nothing was deleted or sent, so both of those views start with an empty first row.
            // Choosing incoming shows the mail again.
            Assert.Equal("", Subject(1));
            Click("Email/emailMenu/sent");
            Assert.Equal("", Subject(1));
            Click("Email/emailMenu/incoming");
            Assert.Equal("Thank you", Subject(1));
        }

        [Fact]
        public void WriteAndSendMailToContact()
        {
            Desk();
            // Answer leaves the reply-callback popup open, and that popup is still up when the
            // diary's mail button is first pressed.
            Answer(keyWord);                                            // its "answer sent" popup stays up
            main.winManager.openApp("Email");
            var toAnn = (Hashtable)((Hashtable)story.getStoryData()["emails"])["toAnn"];
            // The mail data is given its story controller by hand before it is attached to the
            // diary's mail button.
            toAnn["storyController"] = story;
            C<replyMailButtonInterface>("diaryStory/diarystory1/annMail").data = toAnn;
            Click("diaryStory/diarystory1/annMail");
            Click("Email/emailMenu/incoming");
            // After the first press and a switch to the inbox, the compose view is still closed.
            // Only the second press opens it.
            Assert.False(O("Email/emailReplyContainer").activeSelf);
            Click("diaryStory/diarystory1/annMail");
            Assert.True(O("Email/emailReplyContainer").activeSelf);
            Assert.Equal("To Ann", Txt("Email/emailReplyContainer/emailReplySubject"));
            var choice = O("Email/emailReplyContainer/emailReplyList").transform.GetChild(0).gameObject;
            Assert.Equal("I think I saw your key near the lamp.", choice.GetComponent<TextMeshPro>().text);
            EngineHost.Click(choice);
            // Picking a reply choice replaces the subject "To Ann" with "Your key".
            Assert.Equal("Your key", Txt("Email/emailReplyContainer/emailReplySubject"));
            Click("Email/emailReplyContainer/emailReplySend");
            Assert.False(O("Email/emailReplyContainer").activeSelf);
            Assert.Equal("Your key", Subject(1));
            Assert.Equal("ann@elmstreet.example", Txt("Email/emailList/tplemailListEntry1/emailListEntryFrom"));
            // The mail data's responded flag is a real bool, unlike story variables, which are
            // strings.
            Assert.Equal(true, toAnn["responded"]);
            Assert.Equal("true", Var("wroteAnn"));
        }

        [Fact]
        public void ExpiredMissionRunsOnExpireAndLeaves()
        {
            Desk();
            Ev("type", "addEmail", "id", "mission");
            // Moves the game to day 4 and clicks incoming. Refreshing the inbox then finds the
            // mission past its deadline and removes it.
            main.day = 4;
            Click("Email/emailMenu/incoming");
            Assert.Equal("", Subject(1));
            Assert.Equal("true", Var("missionExpired"));
            // Calendar data is keyed by the day as a string, so day 4 is looked up as "4". Its
            // morning list is empty once the deadline entry has been dropped.
            Assert.Equal(0, ((Arr)((Hashtable)Scene.Add<CalendarController>("Calendar").collectData()["4"])["morning"]).length);
            Assert.Equal("", Txt("desktopEmail/unreadMails"));
        }

        // ---- chat ----
        static Transform Conv => O("Chat/chatConversations").transform.GetChild(0);
        /// <summary>
        /// Collects the text of each bubble in the first conversation, skipping children with no
        /// chatText, such as separators. Entries come in display order, so Skip(n) drops earlier
        /// lines.
        /// </summary>
        static string[] Bubbles() => Enumerable.Range(0, Conv.Find("chatTextContainer").childCount)
            .Select(i => Conv.Find("chatTextContainer").GetChild(i).Find("chatText"))
            .Where(t => t != null).Select(t => t.GetComponent<TextMeshPro>().text).ToArray();
        static GameObject[] Options() => Enumerable.Range(0, Conv.Find("chatResponsesContainer").childCount)
            .Select(i => Conv.Find("chatResponsesContainer").GetChild(i).gameObject).ToArray();
        /// <summary>
        /// Matches an option by how its text starts, because options can carry a suffix, such as
        /// the "not enough money" note.
        /// </summary>
        static GameObject Option(string text) => Options().First(o => o.GetComponent<TextMeshPro>().text.StartsWith(text));

        /// <summary>The setChat event notifies; accepting it opens the chat; the other side's first lines are typed.</summary>
        static void StartAnnChat()
        {
            Ev("type", "setChat", "id", "annChat");
            // Accepts the chat by clicking the accept button on the cloned notification entry.
            Click("desktopNotification/tpldesktopNotificationEntry(Clone)/accept");
            // Runs eight seconds of frames, 0.1 apart, so the other side's opening lines finish
            // typing.
            EngineHost.Run(8, 0.1f);
        }

        [Fact]
        public void ChatRunsFromNotificationThroughOptionsAndTimerToEndEvents()
        {
            Desk();
            StartAnnChat();
            Assert.Equal(new[] { "Hi, it's Ann from !city.", "Did you see anything on the camera?" }, Bubbles());
            Assert.Equal(3, Options().Length);
            Assert.EndsWith("<color=red>(not enough money)</color>", Option("I'll pay").GetComponent<TextMeshPro>().text);
            EngineHost.Click(Option("I'll pay"));
            // The option the player cannot afford is refused: all three options are still offered.
            Assert.Equal(3, Options().Length);

            EngineHost.Click(Option("Yes, I saw something."));
            EngineHost.Run(8, 0.1f);
            Assert.Equal(new[] { "Yes, I saw something.", "What did you see?" }, Bubbles().Skip(2));
            // Once the player has answered, the generic hang-up reply is offered and the diary
            // opens for keywords.
            Assert.Equal("<color=red>(Hang up)</color> Never mind.", Txt("Chat/chatConversations/tplChatConversation(Clone)/chatGenericResponse"));
            Assert.True(diary.diaryOpen);

            // Letting 45 seconds pass runs out the reply timer. The chat then sends the default
            // "Never mind." and ends.
            EngineHost.Run(45, 0.25f);
            Assert.Equal(new[] { "Never mind.", "OK, tell me if you see something." }, Bubbles().Skip(4));
            Assert.Equal("true", Var("annChatDone"));
            // The ended chat leaves no active conversations, and the chat blocker's collider is
            // switched off again.
            Assert.Equal(0, chat.actives);
            Assert.False(O("blockChat").GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void ChatKeywordsReopenAndAnswerWithTheDiary()
        {
            Desk();
            StartAnnChat();
            EngineHost.Click(Option("Yes, I saw something."));
            EngineHost.Run(8, 0.1f);
            diary.hide();
            // With the diary hidden, a keyword click is rejected and returns false. Pressing
            // chatSelectKeyword reopens the diary, and the same keyword is then accepted.
            Assert.False(diary.keywordClick(keyWord));
            Click("Chat/chatSelectKeyword");
            Assert.True(diary.keywordClick(keyWord));
            // One frame runs so that the keyword's answer is added as a bubble before it is read.
            EngineHost.Frame();
            Assert.Equal("Your key.", Bubbles().Last());
            Assert.Equal("true", Var("toldAnn"));
        }

        /// <summary>A reply whose texts entry is only gotoKeywords opens the diary; with no "none" entry the timer picks nothing.</summary>
        [Fact]
        public void ChatTextsGotoKeywordsOpensTheDiaryAndItsTimerWaitsForAKeyword()
        {
            Desk();
            var ann = (Hashtable)((Hashtable)story.getStoryData()["chats"])["annChat"];
            ((Hashtable)ann["3"])["texts"] = new Arr(new Hashtable { { "gotoKeywords", "2" } });
            ((Hashtable)((Hashtable)ann["2"])["keywords"]).Remove("none");
            StartAnnChat();
            EngineHost.Click(Option("Not yet."));
            EngineHost.Run(8, 0.1f);
            Assert.Equal(new[] { "Not yet.", "OK, tell me if you see something." }, Bubbles().Skip(2));
            Assert.True(diary.diaryOpen);
            Assert.Empty(Options());

            EngineHost.Run(45, 0.25f);
            // After 45 more seconds the bubbles are still the same four: with no "none" entry the
            // timer sends nothing. The keyword is still accepted afterwards.
            Assert.Equal(4, Bubbles().Length);
            Assert.True(diary.keywordClick(keyWord));
            EngineHost.Frame();
            Assert.Equal("Your key.", Bubbles().Last());
            Assert.Equal("true", Var("toldAnn"));
        }

        [Fact]
        public void ChatEndConversationKeywordSaysGoodbyeAndEnds()
        {
            Desk();
            StartAnnChat();
            EngineHost.Click(Option("Yes, I saw something."));
            EngineHost.Run(8, 0.1f);
            // The token keyword chatEndConversation adds would take the click too (the engine only logs its error).
            foreach (var k in O("Chat/chatConversations/tplChatConversation(Clone)/chatEnd").GetComponents<keywordInterface>()) k.enabled = false;
            // Pressing the end button sends the goodbye line and, after the run, the other side's
            // closing line. The conversation then ends and its end events set annChatDone.
            Click("Chat/chatConversations/tplChatConversation(Clone)/chatEnd");
            EngineHost.Run(10, 0.1f);
            Assert.Equal(new[] { "I have to go.", "OK, tell me if you see something." }, Bubbles().Skip(4));
            Assert.Equal("true", Var("annChatDone"));
        }

        [Fact]
        public void ChatSelectorsShowAvailabilityAndScroll()
        {
            Desk();
            var saved = new Arr();
            // Registers story2 to story4 as copies of story1. It also saves one annChat
            // conversation per story, giving the contact list four selectors.
            foreach (var id in new[] { "story1", "story2", "story3", "story4" })
            {
                if (id != "story1") Story(id);
                saved.push(new Hashtable { { "storyId", id }, { "texts", new Arr() }, { "chatId", "annChat" } });
            }
            // Restores the saved chat state with the selector list scrolled down by one, which
            // hides the first selector.
            chat.setData(new Hashtable { { "conversations", saved }, { "selectorOffset", 1 } });
            var sel = O("Chat/chatSelectors").transform;
            EngineHost.Frame();
            Assert.False(sel.GetChild(0).gameObject.activeSelf);
            Assert.Equal("available", sel.GetChild(1).Find("tplchatSelectorStatus").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("Ann", sel.GetChild(1).Find("tplchatSelectorName").GetComponent<TextMeshPro>().text);
            // Setting the hour to 3 turns the contact's status to unavailable after one frame.
            main.hour = 3;
            EngineHost.Frame();
            Assert.Equal("unavailable", sel.GetChild(1).Find("tplchatSelectorStatus").GetComponent<SpriteRenderer>().sprite.name);
            Click("ChatSelectorScrollUp");
            // Scrolling up to offset 0 shows the first selector again and hides the fourth.
            Assert.True(sel.GetChild(0).gameObject.activeSelf);
            Assert.False(sel.GetChild(3).gameObject.activeSelf);
            // At the top of the list the up arrow's sprite is hidden and the down arrow's is
            // shown.
            Assert.False(O("ChatSelectorScrollUp").GetComponent<SpriteRenderer>().enabled);
            Assert.True(O("ChatSelectorScrollDown").GetComponent<SpriteRenderer>().enabled);
        }
    }
}
