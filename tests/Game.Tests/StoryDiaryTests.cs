// Story scenes on their cameras (storyController, TemplateScriptController), captions with clickable keywords
// (TextController, TextControllerWordInterface, StoryItemInterface), and the notebook ("diary": diaryController
// and its tabs, circles, selection modes, contacts and menu). The scene is StoryScene's; the story is story1.
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Arr = UnityScript.Lang.Array;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from Story() and then drives the engine with clicks, pointer moves, wheel
    /// input, events and timed runs, asserting on the game's statics, story1's variables and the
    /// scene's objects.
    /// </summary>
    public class StoryDiaryTests
    {
        /// <summary>
        /// Read again on each access, so it always gives whatever StoryScene.Diary holds after the
        /// latest Build.
        /// </summary>
        static diaryController Diary => StoryScene.Diary;
        /// <summary>
        /// story1's notebook page is found under "diarystory1", and its children are looked up by
        /// path through main.getObject.
        /// </summary>
        static GameObject Page(string child) => main.getObject("diarystory1/" + child);
        /// <summary>
        /// A page word's object is named "diaryWord" plus the keyword id, so the id "key" gives
        /// diaryWordkey, and its text is read from the TextMeshProUGUI on it.
        /// </summary>
        static string PageText(string id) => Page("diaryWord" + id).GetComponent<TextMeshProUGUI>().text;

        // story1 added at 09:00 with its feed selected; its first scene is due at 10:00.
        static storyController Story()
        {
            StoryScene.Build();
            var sc = StoryScene.AddStory("story1");
            StoryScene.Select(sc);
            return sc;
        }

        /// <summary>
        /// ParseJSON returns a Hashtable, so the event array is wrapped under the key "e" and then
        /// unwrapped as a UnityScript Array. For example, "[{…}]" becomes {"e":[{…}]}, and
        /// processEvents receives the list with the story as its context.
        /// </summary>
        static void Events(storyController sc, string json) =>
            main.@object.events.processEvents(JSONUtils.ParseJSON("{\"e\":" + json + "}")["e"] as Arr, sc);

        // The caption's word object for a keyword (the TextController builds one per word).
        static GameObject CaptionWord(string word)
        {
            var tm = GameObject.Find("textCamera").GetComponent<TextMeshPro>();
            // GetParsedText has the rich-text tags stripped, so this index counts visible
            // characters, which is the same count that the word objects' first field holds. Only
            // the first occurrence of the word is used.
            var start = tm.GetParsedText().IndexOf(word);
            // If the word is not in the caption, IndexOf gives -1 and First throws, so the test
            // fails here.
            return GameObject.Find("textCamera/container").GetComponentsInChildren<TextControllerWordInterface>()
                .First(w => w.first == start).gameObject;
        }

        [Fact]
        public void SceneStartsOnItsCameraAtItsTimeAndFollowsItsGoto()
        {
            var sc = Story();
            var man = sc.transform.Find("camA/man");
            // Before the scene's time, thirty frames still leave the caption empty.
            Scene.Frames(30);
            Assert.Equal("", Scene.Text("textCamera"));

            // After At, one second of running is enough for the scene to start, as the three
            // asserts below check.
            StoryScene.At(0, 10, 1);
            EngineHost.Run(1);
            Assert.True(sc.getScriptController(0).action);              // the LED blinks
            Assert.InRange(man.localPosition.x, -0.85f, -0.1f);         // walking from x 40 to 126
            Assert.Equal("true", main.@object.getVar("story1_started"));  // the start event ran

            // By 2.5 seconds the caption shows the keyword, and Scene.Text returns the raw text
            // with its link markup.
            EngineHost.Run(1.5f);
            Assert.Equal("I lost my <link=\"key\">key</link> somewhere around here.", Scene.Text("textCamera"));
            // After a further 15 seconds the man is hidden, the script has chosen scene2, and a
            // setChat event is waiting in the future events.
            EngineHost.Run(15);
            Assert.False(man.GetComponent<SpriteRenderer>().enabled);
            Assert.Equal("scene2", sc.getDebugData()["0_nextScene"]);
            Assert.Contains(main.@object.events.getFutureEvents().Cast<Hashtable>(), e => (string)e["type"] == "setChat");
        }

        [Fact]
        public void ClickedCaptionKeywordFliesToTheDiaryAndIsCounted()
        {
            var sc = Story();
            StoryScene.At(0, 10, 1);
            // The click comes at 2.5 seconds because the caption, and so its word objects, only
            // exist from then on.
            EngineHost.Run(2.5f);
            EngineHost.Click(CaptionWord("key"));

            // One click has five effects that are checked here: the story holds the keyword,
            // main.writtenWords counts it, the page shows it, a flying copy sits in addWord, and
            // the caption word is disabled.
            Assert.True(sc.checkKeyword("key"));
            Assert.Equal(1, main.writtenWords);
            Assert.Equal("key", PageText("key"));
            Assert.Contains(StoryScene.Main.addWord.words, w => w.transform.GetChild(0).GetComponent<TextMeshPro>().text == "key");
            Assert.False(CaptionWord("key").GetComponent<TextControllerWordInterface>().enabled);
        }

        [Fact]
        public void FeedItemClickedInTheEnlargedFeedGivesItsKeyword()
        {
            var sc = Story();
            // The pointer is set to the screen's centre before the enlarged feed is clicked, and
            // the item there gives "lamp" as the story's only keyword.
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            EngineHost.Click(GameObject.Find("camsSelectedCam"));

            Assert.True(sc.checkKeyword("lamp"));
            Assert.Equal("lamp", PageText("lamp"));
            Assert.Equal(1, sc.getKeywords().length);
        }

        [Fact]
        public void DiaryOpensOnClickAndWheelAndClosesOnCloseAllAndWheel()
        {
            Story();
            // A local function, so each assert reads the diary's current height.
            float y() => Diary.transform.position.y;
            EngineHost.Click(GameObject.Find("diary"));
            // 0.3 seconds lets the slide finish; the open diary sits at -53 and the closed one at
            // -256.
            EngineHost.Run(0.3f);
            Assert.True(Diary.diaryOpen);
            Assert.Equal(-53, y());

            EngineHost.Click(GameObject.Find("closeAll"));
            EngineHost.Run(0.3f);
            Assert.False(Diary.diaryOpen);
            Assert.Equal(-256, y());

            // A positive wheel opens the diary and a negative one closes it, with the same end
            // heights as the click and closeAll.
            Input.scrollWheel = 1;
            EngineHost.Run(0.3f);
            Assert.Equal(-53, y());
            Input.scrollWheel = -1;
            EngineHost.Run(0.3f);
            Assert.Equal(-256, y());
        }

        [Fact]
        public void FirstKeywordGivesTheStoryItsTabAndTabsSwitchPages()
        {
            var sc = Story();
            Events(sc, "[{\"type\":\"addKeyword\",\"id\":\"key\"}]");
            // The story's tab only appears once the first keyword has had 0.6 seconds to arrive.
            EngineHost.Run(0.6f);
            var tab = GameObject.Find("tplDiaryTabsTab1");
            Assert.Equal("1", tab.transform.Find("tabNumber").GetComponent<TextMesh>().text);
            Assert.Equal(new Vector3(0.03f, 0, 5), GameObject.Find("smallTab1").transform.localPosition);
            // The small tab is tied to the story object itself, not to a copy of it.
            Assert.Equal(sc, GameObject.Find("smallTab1").GetComponent<smallTabInterface>().sc);

            // The index moves to y 0 and the story page is moved away to x 20000. Clicking the tab
            // then brings the page back to a local (0, 0, -100), and the subtraction compares that
            // against zero.
            EngineHost.Click(GameObject.Find("tplDiaryTabsTabIndex"));
            Assert.Equal(0, GameObject.Find("DiaryIndex").transform.localPosition.y);
            Assert.Equal(20000, Page("diaryWordkey").transform.parent.position.x);
            EngineHost.Click(tab);
            Assert.Equal(Vector3.zero, Page("diaryWordkey").transform.parent.localPosition - new Vector3(0, 0, -100));
            Assert.Equal(sc, Diary.getActiveStory());
        }

        [Fact]
        public void CircleOptionSetsItsZoneVarAndLinksTheWord()
        {
            var sc = Story();
            Events(sc, "[{\"type\":\"addKeyword\",\"id\":\"lamp\"}]");
            // Adding the lamp keyword is what opens this selector, which the next clicks depend
            // on.
            Assert.True(Page("circle2Selector").activeSelf);             // the lamp opens zone 2's question

            EngineHost.Click(Page("circle2Selector/circle2SelectorWord"));
            // A frame passes between opening the question and choosing its option.
            EngineHost.Frame();
            EngineHost.Click(Page("circle2Selector/diaryWordpalabraoptionA"));
            // This variable holds the boolean true, while the variables set through setVar in
            // later tests hold strings.
            Assert.Equal(true, main.@object.getVar("story1_wscircle2"));
            Assert.True(sc.checkKeyword("optionA"));
            // The chosen option becomes its own keyword, "optionA", linked to circle2, and the
            // selector closes.
            Assert.Equal("circle2", Page("diaryWordoptionA").GetComponent<keywordInterface>().relatedCircle);
            Assert.False(Page("circle2Selector").activeSelf);
        }

        [Fact]
        public void SelectionModeEnablesEveryWordAndHandsTheClickedOneToTheApp()
        {
            var sc = Story();
            Events(sc, "[{\"type\":\"addKeyword\",\"id\":\"key\"},{\"type\":\"addKeyword\",\"id\":\"lamp\"}]");
            Diary.setMainSelectionMode(k => { }, null);                  // another app's mode: only main words
            Assert.False(Page("diaryWordkey").GetComponent<keywordInterface>().imEnabled);

            keywordInterface picked = null;
            Diary.setSelectionMode(k => picked = k, null);              // e.g. a chat asking for a keyword
            Assert.True(Page("diaryWordkey").GetComponent<keywordInterface>().imEnabled);
            Assert.True(Page("diaryWordlamp").GetComponent<keywordInterface>().imEnabled);
            EngineHost.Click(Page("diaryWordlamp"));
            Assert.Equal("lamp", picked.id);
            // The callback is cleared after a single pick, so a second click reaches no app.
            Assert.Null(Diary.keywordClickCallback);
        }

        // A case awaiting its result has the pending stamp on its page; a call's selection passes over it.
        [Fact]
        public void RestrictedSelectionOnAPendingCaseSkipsItsStamp()
        {
            var sc = Story();
            Events(sc, "[{\"type\":\"addKeyword\",\"id\":\"key\"},{\"type\":\"addKeyword\",\"id\":\"lamp\"}]");
            EngineHost.Run(0.6f);                                       // the case's tab
            // The pending stamp's objects are built by path with the components that
            // pendingInterface and TextController use.
            Scene.Obj("tplPendingTextImage/pendingText", typeof(TextMeshPro), typeof(TextController));
            Scene.Obj("tplPendingTextImage/pendingContainer", typeof(SpriteRenderer));
            Scene.Obj("tplPendingTextImage", typeof(pendingInterface));
            // The state is set before setActiveStory, which shows the page with its stamp.
            sc.diaryState = "pending";
            Diary.setActiveStory(sc);
            Assert.True(Page("pendingText"));

            // Only lamp is enabled in the restricted mode, and the callback must still be set even
            // though the page carries the stamp.
            Diary.setSelectionMode(k => { }, null, JSONUtils.ParseJSON("{\"enabled\":{\"lamp\":true}}"));
            Assert.NotNull(Diary.keywordClickCallback);
        }

        [Fact]
        public void ContactEntryClosesTheDiaryAndOpensTheBrowserOnItsResults()
        {
            var sc = Story();
            EngineHost.Click(GameObject.Find("diary"));
            // Add makes the diaryObject/DiaryContacts/ann chain where it is missing and puts the
            // click component on ann.
            var contact = Scene.Add<diaryPeopleClick>("diaryObject/DiaryContacts/ann");
            contact.type = "searchResults";
            // The entry's data is the browser part of the story's info for "ann", with the story
            // added under "storyController".
            contact.dataEntity = ((sc.getKeywordInfo("ann") as Hashtable)["browser"] as Hashtable);
            contact.dataEntity["storyController"] = sc;
            EngineHost.Click(contact.gameObject);

            Assert.False(Diary.diaryOpen);
            Assert.Equal("Browser", main.winManager.getForegroundAppName());
            // The address bar shows ann's search results page.
            Assert.Equal("http://www.proowlnames.com/search/Ann-Lee", Scene.Text("dirBar"));
        }

        [Fact]
        public void RightClickOnADiaryWordOpensItsMenuWhoseSearchShowsItsPage()
        {
            var sc = Story();
            Events(sc, "[{\"type\":\"addKeyword\",\"id\":\"ann\"}]");
            EngineHost.Click(GameObject.Find("diary"));
            EngineHost.Run(0.3f);
            // The second argument makes this the right-click that the test is named for.
            EngineHost.Click(Page("diaryWordann"), 1);
            var menu = GameObject.Find("DiaryMenu");
            // The menu opens at the clicked word's world position.
            Assert.Equal(Page("diaryWordann").transform.position, menu.transform.position);
            Assert.False(menu.transform.Find("optionphone").gameObject.activeSelf);   // ann has no phone call

            // Choosing search in the menu gives the same result as clicking the contact entry in
            // the test above.
            EngineHost.Click(menu.transform.Find("optionsearchResults").gameObject);
            Assert.False(Diary.diaryOpen);
            Assert.Equal("http://www.proowlnames.com/search/Ann-Lee", Scene.Text("dirBar"));
        }
    
        [Fact]
        public void IndexEntryShowsTheCaseFeedAndRenewsItWithEachKeyword()
        {
            var sc = Story();
            // The index entry exists as soon as the story is added, and its snapshot is 252 pixels
            // wide.
            var item = GameObject.Find("indexItem1");
            var picture = item.transform.Find("snapshot").GetComponent<SpriteRenderer>();
            Assert.Equal(sc, item.GetComponent<DiaryInterfaceIndexItem>().sc);
            Assert.Equal(252, picture.sprite.texture.width);
            var first = picture.sprite;

            Events(sc, "[{\"type\":\"addKeyword\",\"id\":\"key\"}]");
            // Adding a keyword replaces the snapshot's sprite object; NotSame compares references.
            Assert.NotSame(first, picture.sprite);
            Diary.showIndex();
            EngineHost.Click(item);
            // Clicking the entry shows the story page at a local (0, 0, -100).
            Assert.Equal(new Vector3(0, 0, -100), Page("diaryWordkey").transform.parent.localPosition);
        }

        // Rules the script player rests on: a list value drawn with notRepeatSeconds is not drawn again
        // until that many seconds have passed on the clock (every value of the list can come up), a fade
        // reaches its alpha and ends, and a move's endAnimation fills {internalVar3}.
        [Fact]
        public void ScriptPicksWaitTheirNotRepeatTimeFadesEndAndEndAnimationsUseTheirVars()
        {
            var sc = Story();
            // pick(n) gives two actions: the first draws one of a, b or c into internalVar2, and
            // the second sets the variable named by that draw to n.
            string pick(int n) => "{\"action\":\"setInternalVar2\",\"id\":\"emptyObject\",\"value\":[\"a\",\"b\",\"c\"],\"notRepeatSeconds\":1},"
                + "{\"action\":\"setVar\",\"id\":\"emptyObject\",\"name\":\"{internalVar2}\",\"value\":\"" + n + "\"},";
            // The three picks run within the same second, so notRepeatSeconds forces three
            // different letters. The 1.5-second wait then frees all of them for the fourth pick.
            Events(sc, "[{\"type\":\"insertActions\",\"actions\":[" + pick(1) + pick(2) + pick(3)
                + "{\"action\":\"wait\",\"id\":\"emptyObject\",\"time\":1.5}," + pick(4)
                + "{\"action\":\"changeAlpha\",\"id\":\"lamp\",\"q\":0,\"time\":1},"
                + "{\"action\":\"setInternalVar3\",\"id\":\"emptyObject\",\"value\":\"Fast\"},"
                + "{\"action\":\"move\",\"id\":\"man\",\"position\":{\"x\":200,\"y\":60},\"time\":0.2,\"endAnimation\":\"walk{internalVar3}\"}]}]");
            // Two frames are enough for the instant actions, and the story's variables carry the
            // "story1_" prefix.
            Scene.Frames(2);
            var picks = new[] { "a", "b", "c" }.Select(v => main.@object.getVar("story1_" + v)).ToList();
            // Sorted, the values "1", "2" and "3" mean that a, b and c each got exactly one.
            Assert.Equal(new object[] { "1", "2", "3" }, picks.OrderBy(p => p).ToArray());

            // Three seconds cover the wait, the one-second fade and the 0.2-second move, so the
            // script has finished.
            EngineHost.Run(3);
            Assert.Contains(new[] { "a", "b", "c" }, v => (string)main.@object.getVar("story1_" + v) == "4");
            Assert.Equal(0, sc.transform.Find("camA/lamp").GetComponent<SpriteRenderer>().color.a);
            Assert.Equal("walkFast", sc.transform.Find("camA/man").GetComponent<animationInterface>().getAnimationName());
            Assert.False(sc.getScriptController(0).isPlaying());
        }

        // A move given a speed takes its distance over that speed: 50 script pixels at 50 take half a second.
        [Fact]
        public void MoveAtASpeedTakesItsDistanceOverThatSpeed()
        {
            var sc = Story();
            var man = sc.transform.Find("camA/man");
            Events(sc, "[{\"type\":\"insertActions\",\"actions\":[{\"action\":\"move\",\"id\":\"man\",\"position\":{\"x\":176,\"y\":87},\"speed\":50}]}]");
            EngineHost.Run(0.25f);
            // A quarter of a second in, the man is part of the way there; at 0.75 seconds he is at
            // x 0.5, to three decimals.
            Assert.InRange(man.localPosition.x, 0.1f, 0.4f);
            EngineHost.Run(0.5f);
            Assert.Equal(0.5f, man.localPosition.x, 3);
        }

        // The one story whose objects' state is not saved still saves and loads back.
        [Fact]
        public void StoryWithoutSavedObjectStateLoadsBack()
        {
            var sc = Story();
            // storyId is private, so it is set by reflection to the story whose object state is
            // not saved.
            typeof(storyController).GetField("storyId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(sc, "snHighway");
            // The collected data goes through JSON text and back, so setData gets it in the form a
            // save file is read in.
            var data = JSONUtils.ParseJSON(JSONUtils.HashtableToJSON(sc.collectData(new Hashtable())));
            Assert.All(((Arr)data["state"]).Cast<Hashtable>(), Assert.Empty);
            // The test passes as long as setData throws nothing.
            sc.setData(data);
        }

        // A predefined action's param1 goes with that use alone; the next use without one gets none.
        [Fact]
        public void PredefinedActionParam1StaysWithItsOwnUse()
        {
            // processActionsQueue is reached through the TemplateScriptController cast.
            var player = (TemplateScriptController)Story().getScriptController(0);
            // use builds a lookAround predefinedAction and appends the given text, which is either
            // a param1 member or nothing.
            Arr use(string param) => player.processActionsQueue(new Arr(JSONUtils.ParseJSON("{\"action\":\"predefinedAction\",\"name\":\"lookAround\"" + param + "}")));
            Assert.All(use(",\"param1\":\"left\"").Cast<Hashtable>(), step => Assert.Equal("left", step["param1"]));
            // The second use runs after the first and must not inherit its "left".
            Assert.All(use("").Cast<Hashtable>(), step => Assert.Null(step["param1"]));
        }

        [Fact]
        public void CaptionKeywordTintsGreenUnderThePointerAndBackWhenItLeaves()
        {
            Story();
            StoryScene.At(0, 10, 1);
            EngineHost.Run(2.5f);
            var word = CaptionWord("key").GetComponent<TextControllerWordInterface>();
            var info = GameObject.Find("textCamera").GetComponent<TextMeshPro>().textInfo;
            // The tint is the vertex colour of the word's first character in the text's first
            // mesh.
            Color32 tint() => info.meshInfo[0].colors32[info.characterInfo[word.first].vertexIndex];

            EngineHost.Point(word.gameObject);
            EngineHost.Run(0.3f);
            // After 0.3 seconds under the pointer the word is green, and 0.3 seconds after the
            // pointer leaves it is white again.
            Assert.Equal(new Color32(0, 255, 0, 255), tint());
            EngineHost.Point(null);
            EngineHost.Run(0.3f);
            Assert.Equal(new Color32(255, 255, 255, 255), tint());
        }

        // Error paths: "end" as the next scene stops the story's cameras; a zone word missing from the page
        // is logged and skipped, the zone's other words still show.
        [Fact]
        public void EndSceneStopsTheCamerasAndAMissingPageWordIsSkipped()
        {
            var sc = Story();
            // The change to "end" is queued before the clock reaches the first scene's time.
            Events(sc, "[{\"type\":\"changeScene\",\"scene\":\"end\"}]");
            StoryScene.At(0, 10, 1);
            EngineHost.Run(1);
            Assert.False(sc.getScriptController(0).isPlaying());     // scene1, due at 10:00, never starts

            // The ann word is removed from the page so that the zone's word lookup misses it, and
            // key still shows afterwards.
            Object.Destroy(Page("diaryWordann"));
            Events(sc, "[{\"type\":\"addKeyword\",\"id\":\"key\"}]");
            Assert.True(Page("diaryWordkey").activeSelf);
        }
    }
}
