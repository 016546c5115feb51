/*
 * Runs the sliding notebook panel: Update moves it between a hidden and a shown height, handles
 * click and scroll-wheel open/close, and drives a timed reveal queue. Each story has one page,
 * "diaryStory/diary<storyId>". writeWord fills in keyword objects, and generateKeywords walks the
 * story's diaryConfig zones, arrows and images to decide what is visible. The show /
 * set*SelectionMode calls pick which keywords respond and store one-shot click and hover
 * callbacks, which keywordClick and keywordOver fire. Shared state ties it together: sc (active
 * story), showWords (mode), diaryOpen, state (slide phase) and diaryQueue (objects waiting to be
 * revealed per story).
 */
using UnityEngine;
using TMPro;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;

[System.Serializable]
public class diaryController : MonoBehaviour
{
    /// <summary>
    /// Slide phase: "show" while the panel moves up, "hide" while it moves down, "" when still.
    /// Update dispatches _show/_hide from it, and the click-to-close check refuses while it is
    /// "show".
    /// </summary>
    private string state = "";
    /// <summary>
    /// Time.unscaledTime when the current slide began. _show/_hide divide the elapsed time by 0.2,
    /// so a slide lasts 0.2 seconds and keeps running while Time.timeScale is 0.
    /// </summary>
    private float timeStart = 0;
    /// <summary>
    /// World y of the panel when the slide began; Mathf.Lerp goes from here to isMovingTo.
    /// </summary>
    private float isMovingFrom = 0;
    /// <summary>
    /// Target world y of the slide, either posShow or posHide.
    /// </summary>
    private float isMovingTo = 0;
    /// <summary>
    /// Set on the first Update, which does the lookups that need other objects to exist.
    /// blockOnOpen and mainCameraCam stay null until that first frame.
    /// </summary>
    private bool ownStart = false;
    /// <summary>
    /// Active during every frame of the opening slide and turned off once it completes.
    /// </summary>
    private GameObject blockOnOpen;
    /// <summary>
    /// Story whose page is on screen. It is null while the index is shown (showIndex,
    /// hideAllStories), and most page methods return at once when it is null.
    /// </summary>
    public storyController sc;
    public Sprite[] tagSizes;
    /// <summary>
    /// True from show() until hide(). show plays the opening sound only when this is still false,
    /// so repeated show calls on an open diary are silent.
    /// </summary>
    public bool diaryOpen = false;
    private Camera mainCameraCam;
    /// <summary>
    /// Last story passed to setActiveStory. show() switches back to it when the active story has no
    /// keywords yet and this one has some.
    /// </summary>
    public storyController lastOpenStory;
    /// <summary>
    /// Looked up and hidden in Start. It is shown while an open question selector is registered and
    /// hidden again by closeOpenQuestion.
    /// </summary>
    public GameObject blockMainWord;
    /// <summary>
    /// Keys are "diary&lt;storyId&gt;" + arrow object name. Once a key is true, generateKeywords
    /// skips that arrow from then on. This table is the only state collectData/setData save and
    /// restore.
    /// </summary>
    Hashtable arrowShown = new Hashtable();
    public bool regenerate1 = false;
    public bool regenerate2 = false;
    /// <summary>
    /// One-shot selection callback. keywordClick clears it after the first non-null keyword, and
    /// hide calls it with null before clearing it, so the caller learns the selection was
    /// cancelled.
    /// </summary>
    public Action<keywordInterface> keywordClickCallback;
    /// <summary>
    /// Hover callback for the current selection mode. It is cleared together with
    /// keywordClickCallback.
    /// </summary>
    public Action<keywordInterface> keywordOverCallback;

    /// <summary>
    /// storyId mapped to a UnityScript Array of GameObjects waiting to be revealed one by one.
    /// processQueue sets the entry to null once emptied, and RuntimeServices.ToBool on an entry
    /// serves as the "queue exists" test.
    /// </summary>
    Hashtable diaryQueue = new Hashtable();
    /// <summary>
    /// True while a reveal is running. Update then calls processQueue every frame, and _hide waits
    /// until it is false.
    /// </summary>
    private bool diaryQueueStart = false;
    /// <summary>
    /// Seconds gathered from myTime.deltaTime since the last reveal. One item is revealed each time
    /// it passes 0.5.
    /// </summary>
    private float diaryQueueTime = 0;
    string lastOver;

    /// <summary>
    /// Selector currently open for a main-word question. closeOpenQuestion closes and forgets it.
    /// </summary>
    private keywordInterfaceDiaryShow openQuestion;
    /// <summary>
    /// Story number as a string mapped to the large tab GameObject built by addTab. Having an entry
    /// is what stops addTab from building a story's tabs twice.
    /// </summary>
    private Hashtable smallTabs = new Hashtable();
    /// <summary>
    /// While true, writeWord does not play its writing sound. generateKeywords sets it back to
    /// false when it finishes.
    /// </summary>
    public bool recentlyRemoved;

    /// <summary>
    /// Stores the selector. A non-null one also shows blockMainWord. Passing null only clears the
    /// reference and leaves the block as it was.
    /// </summary>
    public virtual void setOpenQuestion(keywordInterfaceDiaryShow oq)
    {
        openQuestion = oq;
        if (openQuestion) blockMainWord.SetActive(true);
    }

    /// <summary>
    /// Only arrowShown is saved, and the live table is stored, so later arrow changes show up in
    /// the same object.
    /// </summary>
    public virtual Hashtable collectData()
    {
        Hashtable data = new Hashtable();
        data["arrowShown"] = arrowShown;

        return data;
    }

    public virtual void setData(Hashtable d)
    {
        // Replaces the arrow table with the saved one. A save without "arrowShown" leaves the
        // field null.
        arrowShown = (Hashtable)(d["arrowShown"]);
    }

    /// <summary>
    /// Hides the block, closes the selector, then forgets it. With nothing open it does nothing, so
    /// show/hide/setActiveStory can call it freely.
    /// </summary>
    public virtual void closeOpenQuestion()
    {
        if (openQuestion)
        {
            blockMainWord.SetActive(false);
            openQuestion.closeSelector();
            openQuestion = null;
        }
    }

    /// <summary>
    /// Keyword mode: "all", "address", "mission", "main", "resticted", or "" from the no-argument
    /// show() when the story has a diaryState. hide resets it to "all", and setActiveStory reads it
    /// to re-filter address mode.
    /// </summary>
    private string showWords = "all";
    public virtual string getShowWords()
    {
        return showWords;
    }

    /// <summary>
    /// World y when fully hidden (posHide) and fully shown (posShow). Slides lerp
    /// transform.position.y between them.
    /// </summary>
    private int posHide = -256;
    private int posShow = -53;

    public virtual float getYStatus()
    {
        // Ratio of the shown height to the current height. At y = -53 it gives 1.0, and when
        // hidden at y = -256 it gives -53 / -256 ≈ 0.207. A y of exactly 0 gives float infinity.
        return (float)posShow / gameObject.transform.localPosition.y;
    }

    /// <summary>
    /// Returns true whenever a selection callback is set, even for a null keyword, so the caller
    /// treats the click as taken. Only a non-null keyword reaches the callback, and both callbacks
    /// are then cleared, so a selection mode answers one click.
    /// </summary>
    public virtual bool keywordClick(keywordInterface kw)
    {
        if (keywordClickCallback != null)
        {
            if (kw)
            {
                keywordClickCallback(kw);
                keywordClickCallback = null;
                keywordOverCallback = null;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only keywordInterface.id changes. The GameObject keeps its "diaryWord&lt;wordId&gt;" name,
    /// so later name lookups must still use the old wordId.
    /// </summary>
    public virtual void changeWordId(storyController sc, string wordId, string newWordId)
    {
        string storyName = "diary" + sc.getStoryId();
        GameObject go = main.getObject(storyName + "/diaryWord" + wordId);
        ((keywordInterface)go.GetComponent(typeof(keywordInterface))).id = newWordId;
    }

    /// <summary>
    /// Unlike keywordClick, this calls the callback even with a null keyword and keeps both
    /// callbacks, so hovering can fire any number of times during a selection.
    /// </summary>
    public virtual bool keywordOver(keywordInterface kw)
    {
        if (keywordOverCallback != null)
        {
            if (kw)
            {
                if (lastOver != kw.id) lastOver = kw.id;
            }
            keywordOverCallback(kw);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A null list makes configureShowKeywords enable every keyword on the page.
    /// </summary>
    public virtual void setSelectionMode(Action<keywordInterface> callback, Action<keywordInterface> over)
    {
        setSelectionMode(callback, over, null);
    }

    /// <summary>
    /// Restores the page to fully interactive: keywords get setEnable, other children with a
    /// KeywordActionInterface are enabled, and plain sprites go back to alpha 1. This undoes the
    /// 0.32 dimming the other configure methods apply. Nothing happens without an active story or
    /// page.
    /// </summary>
    public virtual void configureAllKeywords()
    {
        storyController sc = getActiveStory();
        if (!sc) return;
        string name = "diary" + sc.getStoryId();
        GameObject diaryStory = main.getObject("diaryStory/" + name);
        if (!diaryStory) return;

        // Only direct children of the page are visited; nested objects keep their state.
        for (int i = 0; i < diaryStory.transform.childCount; i++)
        {
            GameObject go = diaryStory.transform.GetChild(i).gameObject;
            if (!(keywordInterface)go.GetComponent(typeof(keywordInterface)))
            {
                if ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface)))
                {
                    ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface))).enable();
                }
                else
                {
                    if ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer)))
                    {
                        // Color is a struct, so it is read, changed and written back; changing the
                        // returned copy alone would not reach the renderer.
                        Color color = ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color;
                        float alpha = 1.0f;
                        color.a = alpha;
                        ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color = color;
                    }
                }
            }
            else
            {
                ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setEnable();
            }
        }
    }

    /// <summary>
    /// Address mode: a keyword stays enabled only when isAddress() is true and the story's
    /// diaryState is "". Every other keyword is disabled, action children are disabled, and plain
    /// sprites are dimmed to alpha 0.32.
    /// </summary>
    public virtual void configureAddressKeywords()
    {
        storyController sc = getActiveStory();
        if (!sc) return;
        string name = "diary" + sc.getStoryId();
        GameObject diaryStory = main.getObject("diaryStory/" + name);
        if (!diaryStory) return;

        for (int i = 0; i < diaryStory.transform.childCount; i++)
        {
            GameObject go = diaryStory.transform.GetChild(i).gameObject;
            if (!(keywordInterface)go.GetComponent(typeof(keywordInterface)))
            {
                if ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface)))
                {
                    ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface))).disable();
                }
                else
                {
                    if ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer)))
                    {
                        Color color = ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color;
                        float alpha = 0.32f;
                        color.a = alpha;
                        ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color = color;
                    }
                }
            }
            else
            {
                // A story with any diaryState (pending, end, canceled...) gets even its address
                // keywords disabled.
                if (((keywordInterface)go.GetComponent(typeof(keywordInterface))).isAddress() && sc.diaryState == "")
                {
                    ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setEnable();
                }
                else
                {
                    ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setDisable();
                }
            }
        }
    }

    /// <summary>
    /// Mission mode: the pendingText overlay is moved off screen, address and main keywords are
    /// enabled except the "diaryWordvideo" one, other keywords are disabled, and non-keyword
    /// children are disabled or dimmed to 0.32.
    /// </summary>
    public virtual void configureMissionKeywords()
    {
        storyController sc = getActiveStory();
        if (!sc) return;
        string name = "diary" + sc.getStoryId();
        GameObject diaryStory = main.getObject("diaryStory/" + name);
        if (!diaryStory) return;

        for (int i = 0; i < diaryStory.transform.childCount; i++)
        {
            GameObject go = diaryStory.transform.GetChild(i).gameObject;
            if (go.name == "pendingText")
            {
                Vector3 position = go.transform.position;
                // x and y are set to 20000 in world space in two write-backs, which puts the
                // overlay far outside the view while keeping its z.
                position.x = 20000;
                go.transform.position = position;
                position = go.transform.position;
                position.y = 20000;
                go.transform.position = position;
            }
            else if ((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface)) || go.name == "pendingText")
            {

                if (((keywordInterface)go.GetComponent(typeof(keywordInterface))).isAddress() || ((keywordInterface)go.GetComponent(typeof(keywordInterface))).isMain)
                {
                    // The video keyword is excluded from mission choices even when it is an
                    // address or main word.
                    if (go.name != "diaryWordvideo")
                    {
                        ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setEnable();
                    }
                    else
                    {
                        ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setDisable();
                    }
                }
                else
                {
                    ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setDisable();
                }
            }
            else
            {

                if ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface)))
                {
                    ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface))).disable();
                }
                else
                {
                    if ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer)))
                    {
                        Color color = ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color;
                        float alpha = 0.32f;
                        color.a = alpha;
                        ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color = color;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Main mode: only keywords with isMain are enabled. Non-keyword children are skipped, so their
    /// alpha and action state stay as the previous mode left them.
    /// </summary>
    public virtual void configureMainKeywords()
    {
        storyController sc = getActiveStory();
        if (!sc) return;
        string name = "diary" + sc.getStoryId();
        GameObject diaryStory = main.getObject("diaryStory/" + name);
        if (!diaryStory) return;

        for (int i = 0; i < diaryStory.transform.childCount; i++)
        {
            GameObject go = diaryStory.transform.GetChild(i).gameObject;
            // Children without a keywordInterface are left alone here.
            if (!(keywordInterface)go.GetComponent(typeof(keywordInterface))) continue;
            if (((keywordInterface)go.GetComponent(typeof(keywordInterface))).isMain)
            {
                ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setEnable();
            }
            else
            {
                ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setDisable();
            }
        }
    }

    /// <summary>
    /// list may hold an "enabled" and a "disabled" Hashtable keyed by word id (the object name
    /// without "diaryWord"). A null list enables everything as configureAllKeywords does. Otherwise
    /// non-keyword children are disabled or dimmed, and each keyword is enabled or disabled by the
    /// lookups below.
    /// </summary>
    public virtual void configureShowKeywords(Hashtable list)
    {
        Hashtable enabled = new Hashtable();
        Hashtable disabled = new Hashtable();
        if (list != null)
        {
            // A missing or null entry keeps the empty table, so lookups below return null and
            // ToBool reads them as false.
            if (RuntimeServices.ToBool(list["enabled"]))
            {
                enabled = (Hashtable)list["enabled"];
            }
            if (RuntimeServices.ToBool(list["disabled"]))
            {
                disabled = (Hashtable)list["disabled"];
            }
        }

        storyController sc = getActiveStory();
        if (!sc) return;
        string name = "diary" + sc.getStoryId();
        GameObject diaryStory = main.getObject("diaryStory/" + name);
        if (!diaryStory) return;

        // Null list: every child is enabled and every sprite is set to full alpha, then the method
        // returns before any filtering.
        if (list == null)
        {
            //todos los disponibles
            for (int i = 0; i < diaryStory.transform.childCount; i++)
            {
                GameObject go = diaryStory.transform.GetChild(i).gameObject;
                if (!(keywordInterface)go.GetComponent(typeof(keywordInterface)))
                {
                    if ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface)))
                    {
                        ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface))).enable();
                    }
                    else
                    {
                        if ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer)))
                        {
                            Color color = ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color;
                            float alpha = 1.0f;
                            color.a = alpha;
                            ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color = color;
                        }
                    }
                }
                else
                {
                    ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setEnable();
                }
            }
            return;
        }

        for (int i = 0; i < diaryStory.transform.childCount; i++)
        {
            GameObject go = diaryStory.transform.GetChild(i).gameObject;
            // pendingText is excluded so the state overlay is never dimmed or disabled by a
            // restricted selection.
            if (!(keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface)) && go.name != "pendingText")
            {
                if ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface)))
                {
                    ((KeywordActionInterface)go.GetComponent(typeof(KeywordActionInterface))).disable();
                }
                else
                {
                    if ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer)))
                    {
                        Color color = ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color;
                        float alpha = 0.32f;
                        color.a = alpha;
                        ((SpriteRenderer)go.GetComponent(typeof(SpriteRenderer))).color = color;
                    }
                }
            }
            else if ((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface)))
            {
                // For example, "diaryWordvideo" becomes "video", the key looked up in enabled and
                // disabled.
                string currentWord = go.gameObject.name.Replace("diaryWord", "");

                if (currentWord == "video")
                {
                    // The video keyword is enabled by a "videoCorrecto" or "videoIncorrecto" entry
                    // instead of its own id. When neither is present it falls through to the
                    // normal lookup under "video".
                    if (RuntimeServices.ToBool(enabled["videoCorrecto"]) || RuntimeServices.ToBool(enabled["videoIncorrecto"]))
                    {
                        if (RuntimeServices.ToBool(enabled["videoCorrecto"]) || RuntimeServices.ToBool(enabled["videoIncorrecto"]))
                        {
                            ((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface))).setEnable();
                        }
                        else
                        {
                            ((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface))).setDisable();
                        }
                        continue;
                    }
                }
                // A word is refused when it is missing from enabled or listed in disabled. Even
                // then, an alternativeId found in enabled lets it reach setEnable. Example:
                // enabled {a}, disabled {a}, keyword a with alternativeId b and enabled {a, b}
                // ends enabled.
                if (!RuntimeServices.ToBool(enabled[currentWord]) || RuntimeServices.ToBool(disabled[currentWord]))
                {
                    // Without an alternativeId a refused word is disabled at once. With one, only
                    // the alternative's absence from enabled disables it.
                    if (((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface))).alternativeId != null && ((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface))).alternativeId != "")
                    {
                        string alternativeId = ((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface))).alternativeId;
                        if (!RuntimeServices.ToBool(enabled[alternativeId]))
                        {
                            ((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface))).setDisable();
                            continue;
                        }
                    }
                    else
                    {
                        ((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface))).setDisable();
                        continue;
                    }
                }

                ((keywordInterface)go.gameObject.GetComponent(typeof(keywordInterface))).setEnable();
            }
        }
    }

    /// <summary>
    /// Address selection: tabs and keywords are filtered first through show("address"), then the
    /// callbacks are stored. The next keyword click hands the keyword to callback and ends the
    /// mode.
    /// </summary>
    public virtual void setAddressSelectionMode(Action<keywordInterface> callback, Action<keywordInterface> over)
    {
        setTabs("address");
        show("address");
        keywordClickCallback = callback;
        keywordOverCallback = over;
    }

    /// <summary>
    /// configureShowKeywords applies the per-word filter. show("resticted") runs no configure
    /// method, so that filter survives, but it resets tabs with setTabs("all") and disables action
    /// and circle-feedback components because the mode is not "all".
    /// </summary>
    public virtual void setSelectionMode(Action<keywordInterface> callback, Action<keywordInterface> over, Hashtable list)
    {
        configureShowKeywords(list);
        show("resticted");
        keywordClickCallback = callback;
        keywordOverCallback = over;
    }

    /// <summary>
    /// show("mission") runs configureMissionKeywords before the callbacks are stored.
    /// </summary>
    public virtual void setMissionSelectionMode(Action<keywordInterface> callback, Action<keywordInterface> over)
    {
        show("mission");
        keywordClickCallback = callback;
        keywordOverCallback = over;
    }

    /// <summary>
    /// show("main") runs configureMainKeywords, so only main keywords can answer the callback.
    /// </summary>
    public virtual void setMainSelectionMode(Action<keywordInterface> callback, Action<keywordInterface> over)
    {
        show("main");
        keywordClickCallback = callback;
        keywordOverCallback = over;
    }

    /// <summary>
    /// Switches to the index view: marks the current page seen, clears sc, moves every page off
    /// screen, puts story tabs back to normal at z 100, selects the index tab at z -100, and brings
    /// DiaryIndex to local (0, 0).
    /// </summary>
    public virtual void showIndex()
    {
        if (sc) {
            // Must run before sc is cleared, because setAllSeen returns at once without an active
            // story.
            setAllSeen(false);
        }

        this.sc = null;
        GameObject go = main.getObject("diaryStory");

        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject go2 = go.transform.GetChild(i).gameObject;
            // Assigning a Vector2 sets position z to 0 along with x and y = 20000.
            go2.gameObject.transform.position = new Vector2(20000, 20000);
        }

        go = main.getObject("DiaryTabs");
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject go2 = go.transform.GetChild(i).gameObject;
            if (go2.gameObject.GetComponent(typeof(diaryTabBtn)))
            {
                // Tabs without a story (the index tab) are skipped here and handled separately
                // below.
                if (!((diaryTabBtn)go2.gameObject.GetComponent(typeof(diaryTabBtn))).sc)
                {
                    continue;
                }
                ((diaryTabBtn)go2.gameObject.GetComponent(typeof(diaryTabBtn))).setNormal();
                Vector3 tabPosition = go2.gameObject.transform.localPosition;
                tabPosition.z = 100;
                go2.gameObject.transform.localPosition = tabPosition;
            }

        }

        ((diaryTabBtn)main.getObject("tplDiaryTabsTabIndex").GetComponent(typeof(diaryTabBtn))).setSelected();

        // The index tab gets the lowest z of the tab row and DiaryIndex is centred; setActiveStory
        // reverses both.
        Vector3 indexTabPosition = main.getObject("tplDiaryTabsTabIndex").transform.localPosition;
        indexTabPosition.z = -100;
        main.getObject("tplDiaryTabsTabIndex").transform.localPosition = indexTabPosition;
        Vector3 indexPosition = main.getObject("DiaryIndex").transform.localPosition;
        indexPosition.x = 0;
        main.getObject("DiaryIndex").transform.localPosition = indexPosition;
        indexPosition = main.getObject("DiaryIndex").transform.localPosition;
        indexPosition.y = 0;
        main.getObject("DiaryIndex").transform.localPosition = indexPosition;
    }

    /// <summary>
    /// Builds a story's tabs once: a large tab under DiaryTabs and a small tab under
    /// diarySmallTabs, linked to each other and to the story. It makes the story active and re-lays
    /// out both rows. A second call for the same story number returns at the guard.
    /// </summary>
    public virtual void addTab(storyController scPointer)
    {
        String storyName = scPointer.getStoryNumber().ToString();
        if (smallTabs.ContainsKey(storyName)) return;

        int i = scPointer.getStoryNumber();
        // Copies the tab template and names it "tplDiaryTabsTab<number>". setActiveStory later
        // finds the tab by that exact name.
        GameObject largeTab = (GameObject)UnityEngine.Object.Instantiate(main.getObject("tplDiaryTabsTab"));
        largeTab.name = "tplDiaryTabsTab" + storyName;
        GameObject largeTabRoot = main.getObject("DiaryTabs");
        largeTab.transform.parent = largeTabRoot.transform;
        Vector3 largeTabPosition = largeTab.transform.localPosition;
        largeTabPosition.y = -0.07f;
        largeTab.transform.localPosition = largeTabPosition;
        largeTabPosition = largeTab.transform.localPosition;
        largeTabPosition.z = 0;
        largeTab.transform.localPosition = largeTabPosition;
        largeTabPosition = largeTab.transform.localPosition;
        // Provisional slot after the existing tabs, for example 3 children give -0.8 + 2 * 0.2 =
        // -0.4. The ordering loop below overwrites it.
        largeTabPosition.x = -0.8f + (largeTabRoot.transform.childCount - 1) * 0.2f;
        largeTab.transform.localPosition = largeTabPosition;

        ((diaryTabBtn)largeTab.GetComponent(typeof(diaryTabBtn))).sc = scPointer;
        // Works only after the rename above, because setActiveStory returns early unless
        // "tplDiaryTabsTab<number>" exists.
        setActiveStory(scPointer);
       
        // Recording the tab here also makes it part of the ordering loop below.
        smallTabs[storyName] = largeTab;
        ((TextMesh)largeTab.transform.Find("tabNumber").gameObject.GetComponent(typeof(TextMesh))).text = storyName;

        // Places large tabs in story-number order for numbers 0 to 24. Each existing tab gets x =
        // -0.8 + 0.2 * rank, so tabs for stories 2 and 5 land at -0.8 and -0.6. Story numbers of
        // 25 or more are not placed by this loop.
        int cContador = 0;
        for (int j = 0; j < 25; j++)
        {
            GameObject lastLargeTab = null;
            if (j == i)
            {
                lastLargeTab = largeTab;
            }
            else
            {
                lastLargeTab = (GameObject)smallTabs[j.ToString()];
            }
            if (!lastLargeTab) continue;

            Vector3 tabPosition = lastLargeTab.transform.localPosition;
            tabPosition.x = -0.8f + (float)cContador * 0.2f;
            lastLargeTab.transform.localPosition = tabPosition;
            cContador = cContador + 1;
        }

        // The small tab knows its story and large tab, and the story keeps the small tab in
        // scPointer.tab.
        GameObject newSmallTab = (GameObject)UnityEngine.Object.Instantiate(main.getObject("tpldiarySmallTab"));
        newSmallTab.name = "smallTab" + storyName;
        GameObject smallTabRoot = main.getObject("diarySmallTabs");
        newSmallTab.transform.parent = smallTabRoot.transform;
        ((smallTabInterface)newSmallTab.GetComponent(typeof(smallTabInterface))).sc = scPointer;
        ((smallTabInterface)newSmallTab.GetComponent(typeof(smallTabInterface))).bigTab = largeTab.gameObject;

        scPointer.tab = (smallTabInterface)newSmallTab.GetComponent(typeof(smallTabInterface));
       
        ((diaryTabBtn)largeTab.GetComponent(typeof(diaryTabBtn))).smallTab = newSmallTab.gameObject;
        GameObject refSmallTab = main.getObject("tplDiaryTabsTab" + storyName);
        cContador = 0;
        // Small tabs are found by name "smallTab<j>" for j from 0 to 35 and ranked in that order.
        // Each one is animated to x = 0.03 + 0.15 * rank, so the third existing one goes to 0.33.
        for (int j = 0; j < 36; j++)
        {
            GameObject go3 = main.getObject("smallTab" + j);
            if (!go3) continue;
            Vector3 target;
            // The new tab starts at y -0.15, z 5, at its ranked x, and slides up to y 0.
            if (go3.name == newSmallTab.name)
            {
                Vector3 smallTabPosition = go3.transform.localPosition;
                smallTabPosition.z = 5;
                go3.transform.localPosition = smallTabPosition;
                go3.transform.localPosition = new Vector3(0.03f + cContador * 0.15f, -0.15f, go3.transform.localPosition.z);
                target = new Vector3(go3.transform.localPosition.x, 0, go3.transform.localPosition.z);
            }
            else
            {
                ((smallTabInterface)go3.GetComponent(typeof(smallTabInterface))).stopMove();
                // Tabs already shown stop any running animation and slide sideways only, keeping
                // their y and z.
                target = new Vector3(0.03f + cContador * 0.15f, go3.transform.localPosition.y, go3.transform.localPosition.z);
            }
            cContador = cContador + 1;
            ((smallTabInterface)go3.GetComponent(typeof(smallTabInterface))).startMove(target);
        }
    }

    public virtual void updateDiaryKeywords(storyController sc)
    {

    }

    /// <summary>
    /// Finds the story's large tab, destroys it, and moves every later tab into the slot of the one
    /// before it. Children without a story are skipped.
    /// </summary>
    public virtual void removeTab(storyController scPointer)
    {
        GameObject go = main.getObject("DiaryTabs");
        Vector3 lastVector = new Vector3(0, 0, 0);
        bool startMove = false;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Debug.Log(go.transform.GetChild(i));
            Debug.Log(go.transform.GetChild(i).gameObject);
            Debug.Log((diaryTabBtn)go.transform.GetChild(i).gameObject.GetComponent(typeof(diaryTabBtn)));
            Debug.Log(((diaryTabBtn)go.transform.GetChild(i).gameObject.GetComponent(typeof(diaryTabBtn))).sc);
            storyController scId = ((diaryTabBtn)go.transform.GetChild(i).gameObject.GetComponent(typeof(diaryTabBtn))).sc;
            if (!scId)
            {
                continue;
            }
            // Destroy takes effect at the end of the frame, so childCount and child indices stay
            // the same for the rest of this loop.
            if (scId.getStoryId() == scPointer.getStoryId())
            {
                lastVector = go.transform.GetChild(i).localPosition;
                Destroy(go.transform.GetChild(i).gameObject);
                startMove = true;
            }
            else if (startMove)
            {
                // Slot chaining: removing the tab at -0.8 from tabs at -0.8, -0.6, -0.4 moves the
                // second to -0.8 and the third to -0.6.
                Vector3 newLastVector = go.transform.GetChild(i).localPosition;
                go.transform.GetChild(i).localPosition = lastVector;
                lastVector = newLastVector;
            }
        }
    }

    /// <summary>
    /// Gives a new case its entry on the index page: the first index item not yet bound to a case
    /// is bound to it (a click on the item opens the case's page, its favourite button adds or
    /// removes the case's tab), and its "snapshot" shows the case's first camera feed.
    /// </summary>
    public virtual void addSnapshot(storyController scPointer)
    {
        GameObject index = main.getObject("DiaryIndex");
        for (int i = 0; i < index.transform.childCount; i++)
        {
            DiaryInterfaceIndexItem item = (DiaryInterfaceIndexItem)index.transform.GetChild(i).GetComponent(typeof(DiaryInterfaceIndexItem));
            // When no item is free the story gets no entry, and updateThumbnail then finds no item
            // to draw on.
            if (!item || item.sc) continue;
            item.sc = scPointer;
            break;
        }
        updateThumbnail(scPointer);
    }

    /// <summary>
    /// Runs when the hide slide ends. Every child of DiaryContent and DiaryContacts is moved under
    /// "toRemove", unregistered with main.removeReference, and renamed with a "REMOVE" suffix, so
    /// name lookups no longer reach it.
    /// </summary>
    private void destroyInner()
    {
        GameObject toRemove = main.getObject("toRemove");
        GameObject diaryContent = main.getObject("DiaryContent");
        if (diaryContent.transform.childCount > 0)
        {
            // Counts down because reparenting removes the child from the list; counting up would
            // skip every other child.
            for (int i = diaryContent.transform.childCount; i > 0; i--)
            {
                GameObject o = diaryContent.transform.GetChild(i - 1).gameObject;
                o.transform.parent = toRemove.transform;
                main.removeReference(o.name);
                o.name = o.name + "REMOVE";
            }
        }

        diaryContent = main.getObject("DiaryContacts");
        if (diaryContent.transform.childCount > 0)
        {
            for (int i = diaryContent.transform.childCount; i > 0; i--)
            {
                GameObject o = diaryContent.transform.GetChild(i - 1).gameObject;
                o.transform.parent = toRemove.transform;
                main.removeReference(o.name);
                o.name = o.name + "REMOVE";
            }
        }
    }

    public virtual void activateKeywords()
    {
        GameObject go = main.getObject("blockDiary");

        // Moves the active page's pendingText far off screen, if it has one.
        if (sc && main.getObject("diary" + sc.getStoryId() + "/pendingText"))
        {
            main.getObject("diary" + sc.getStoryId() + "/pendingText").transform.position = new Vector3(200000, 200000, 0);
        }

        // The blockDiary object is moved to x and y = 20000. diaryState is not changed, so the
        // next checkDiaryState or setActiveStory puts the block back for a story with a state.
        Vector3 blockPosition = go.transform.localPosition;
        blockPosition.x = 20000;
        go.transform.localPosition = blockPosition;

        blockPosition = go.transform.localPosition;
        blockPosition.y = 20000;
        go.transform.localPosition = blockPosition;
    }

    public virtual void hideTabs()
    {
        main.getObject("DiaryTabs").SetActive(false);
    }

    /// <summary>
    /// Refreshes each small tab's image, starting at child 1 so the first child is skipped, then
    /// reapplies the active page. With sc null, setActiveStory returns at once.
    /// </summary>
    public virtual void reload()
    {
        GameObject go = main.getObject("diarySmallTabs");
        for (int i = 1; i < go.transform.childCount; i++)
        {
            ((smallTabInterface)go.transform.GetChild(i).gameObject.GetComponent(typeof(smallTabInterface))).setImage();
        }
        setActiveStory(this.sc);
    }

    /// <summary>
    /// Only "end" and "canceled" change a tab's sprite (to the tab's wait and close sprites). Other
    /// states keep whatever sprite the tab already had.
    /// </summary>
    public virtual void updateTabs()
    {
        GameObject go = main.getObject("DiaryTabs");
        for (int i = 0; i < go.transform.childCount; i++)
        {
            if (((diaryTabBtn)go.transform.GetChild(i).gameObject.GetComponent(typeof(diaryTabBtn))).type == "index")
            {
                continue;
            }

            storyController scPointer = ((diaryTabBtn)go.transform.GetChild(i).gameObject.GetComponent(typeof(diaryTabBtn))).sc;

            if (scPointer.diaryState == "end") ((SpriteRenderer)go.transform.GetChild(i).gameObject.GetComponent(typeof(SpriteRenderer))).sprite = ((diaryTabBtn)go.transform.GetChild(i).gameObject.GetComponent(typeof(diaryTabBtn))).wait;
            if (scPointer.diaryState == "canceled") ((SpriteRenderer)go.transform.GetChild(i).gameObject.GetComponent(typeof(SpriteRenderer))).sprite = ((diaryTabBtn)go.transform.GetChild(i).gameObject.GetComponent(typeof(diaryTabBtn))).close;
        }
    }

    /// <summary>
    /// For a story with a non-empty diaryState it shows the page's pendingText overlay in that
    /// state, brings blockDiary to (0, 0) and disables the page. With an empty state the block goes
    /// to y -10000.
    /// </summary>
    public virtual void checkDiaryState()
    {
        if (!sc) return;

        GameObject go = main.getObject("blockDiary");
        if (this.sc.diaryState != "")
        {
            GameObject sgo;
            // The overlay is created from tplPendingTextImage the first time a page needs one,
            // then reused through its "diary<id>/pendingText" path.
            if (!main.getObject("diary" + sc.getStoryId() + "/pendingText"))
            {
                GameObject img = (GameObject)UnityEngine.Object.Instantiate(main.getObject("tplPendingTextImage"));
                img.name = "pendingText";
                GameObject dkGo = main.getObject("diary" + sc.getStoryId());
                img.transform.parent = dkGo.transform; 
                Vector3 imgPosition = img.transform.localPosition;
                imgPosition.x = -25;
                img.transform.localPosition = imgPosition;
                imgPosition = img.transform.localPosition;
                imgPosition.y = 0;
                img.transform.localPosition = imgPosition;
                imgPosition = img.transform.localPosition;
                imgPosition.z = -22;
                img.transform.localPosition = imgPosition;
                sgo = img;
            }
            else
            {
                sgo = main.getObject("diary" + sc.getStoryId() + "/pendingText");
            }

            // Both new and reused overlays end at local (0, 0, -22), so the creation offset above
            // does not survive.
            Vector3 pendingPosition = sgo.transform.localPosition;
            pendingPosition.x = 0;
            sgo.transform.localPosition = pendingPosition;
            pendingPosition = sgo.transform.localPosition;
            pendingPosition.y = 0;
            sgo.transform.localPosition = pendingPosition;
            pendingPosition = sgo.transform.localPosition;
            pendingPosition.z = -22;
            sgo.transform.localPosition = pendingPosition;

            // Any other non-empty state still shows the overlay and block, but no look is set on
            // the overlay.
            if (sc.diaryState == "pending") ((pendingInterface)sgo.GetComponent(typeof(pendingInterface))).setPending();
            if (sc.diaryState == "canceled") ((pendingInterface)sgo.GetComponent(typeof(pendingInterface))).setCanceled();
            if (sc.diaryState == "end") ((pendingInterface)sgo.GetComponent(typeof(pendingInterface))).setEnd();

            Vector3 blockPosition = go.transform.localPosition;
            blockPosition.x = 0;
            go.transform.localPosition = blockPosition;
            blockPosition = go.transform.localPosition;
            blockPosition.y = 0;
            go.transform.localPosition = blockPosition;

            // Passes the active story's own id, so disablePage's id check always matches; it still
            // returns when the story has no keywords.
            disablePage(sc.getStoryId());
        }
        else
        {
            // Only y moves the block out of view; x is put back to 0.
            Vector3 blockPosition = go.transform.localPosition;
            blockPosition.x = 0;
            go.transform.localPosition = blockPosition;

            blockPosition = go.transform.localPosition;
            blockPosition.y = -10000;
            go.transform.localPosition = blockPosition;
        }
    }

    /// <summary>
    /// Makes a story's page the visible one. Nothing happens for null or for a story whose large
    /// tab addTab has not built. The steps run in order: close the open question, restyle the
    /// previous page as seen when the diary is open, switch sc, restart the browser search, move
    /// the index away, show the chosen page, re-stack the tabs, then run any queue and filters.
    /// </summary>
    public virtual void setActiveStory(storyController storyC)
    {

        diaryController dc = this;
        if (!storyC) return;
        if (!main.getObject("tplDiaryTabsTab" + storyC.getStoryNumber())) return;

        closeOpenQuestion();

        if (sc)
        {
            // Runs while sc is still the previous story, so that page's seen words lose their bold
            // before the switch.
            if (diaryOpen) setAllSeen(true);
        }

        sc = storyC;
        lastOpenStory = sc;
        ((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).restartSearch();

        Vector3 indexPosition = main.getObject("DiaryIndex").transform.localPosition;
        indexPosition.x = 0;
        main.getObject("DiaryIndex").transform.localPosition = indexPosition;
        indexPosition = main.getObject("DiaryIndex").transform.localPosition;
        // y = 20000 takes the index out of view; its z is changed later in this method.
        indexPosition.y = 20000;
        main.getObject("DiaryIndex").transform.localPosition = indexPosition;
        GameObject go = main.getObject("diaryStory");

        for (int i = 0; i < go.transform.childCount; i++)
        {

            GameObject go2 = go.transform.GetChild(i).gameObject;
            if (go2.gameObject.name == ("diary" + storyC.getStoryId()))
            {
                // Only the chosen page sits at (0, 0, -100); all others go to world (20000, 20000,
                // 0).
                go2.gameObject.transform.localPosition = new Vector3(0, 0, -100);
                // Runs after sc was set above, so the state overlay and block are applied to the
                // new page.
                checkDiaryState();
            }
            else
            {
                if (go2.gameObject.GetComponent(typeof(diaryTabBtn)))
                {
                    ((diaryTabBtn)go2.gameObject.GetComponent(typeof(diaryTabBtn))).setNormal();
                }

                go2.gameObject.transform.position = new Vector2(20000, 20000);
            }
        }

        GameObject go3 = main.getObject("DiaryTabs");
        for (int i = 0; i < go3.transform.childCount; i++)
        {
            storyController scPointer = ((diaryTabBtn)go3.transform.GetChild(i).gameObject.GetComponent(typeof(diaryTabBtn))).sc;
            GameObject go2 = go3.transform.GetChild(i).gameObject;
            // The storyless index tab sits at z 7.7, unselected story tabs at 7.8, and the
            // selected tab at -100.
            if (!scPointer)
            {
                Vector3 indexTabPosition = go2.gameObject.transform.localPosition;
                indexTabPosition.z = 7.7f;
                go2.gameObject.transform.localPosition = indexTabPosition;
                continue;
            }
            if (scPointer.getStoryId() == storyC.getStoryId())
            {
                ((diaryTabBtn)go2.gameObject.GetComponent(typeof(diaryTabBtn))).setSelected();
                Vector3 tabPosition = go2.gameObject.transform.localPosition;
                tabPosition.z = -100;
                go2.gameObject.transform.localPosition = tabPosition;
            }
            else
            {
                ((diaryTabBtn)go2.gameObject.GetComponent(typeof(diaryTabBtn))).setNormal();
                Vector3 tabPosition = go2.gameObject.transform.localPosition;
                tabPosition.z = 7.8f;
                go2.gameObject.transform.localPosition = tabPosition;
            }
        }

        indexPosition = main.getObject("DiaryIndex").transform.localPosition;
        indexPosition.z = 100;
        main.getObject("DiaryIndex").transform.localPosition = indexPosition;

        sc = storyC;

        String name = sc.getStoryId();
        // A reveal queued for this story starts at once when the diary is already open.
        if (diaryOpen && RuntimeServices.ToBool(diaryQueue[name]))
        {
            dc.processQueue();
        }

        // In address mode the new story is re-filtered, but only when its diaryState is empty.
        if (showWords == "address" && storyC.diaryState == "")
        {
            setTabs("address");
            configureAddressKeywords();
        }

        //block diary
        GameObject go4 = main.getObject("blockDiary");
        // The block covers the page for any story with a state. Otherwise only x is set, to 20000,
        // and y stays unchanged.
        if (storyC.diaryState != "")
        {
            Vector3 blockPosition = go4.transform.localPosition;
            blockPosition.x = 0;
            go4.transform.localPosition = blockPosition;
            blockPosition = go4.transform.localPosition;
            blockPosition.y = 0;
            go4.transform.localPosition = blockPosition;
        }
        else
        {
            Vector3 blockPosition = go4.transform.localPosition;
            blockPosition.x = 20000;
            go4.transform.localPosition = blockPosition;
            blockPosition = go4.transform.localPosition;
            blockPosition.x = 20000;
            go4.transform.localPosition = blockPosition;
        }
    }

    /// <summary>
    /// Same page clearing as showIndex, without marking words seen and without touching tabs or the
    /// index.
    /// </summary>
    public virtual void hideAllStories()
    {
        this.sc = null;
        GameObject go = main.getObject("diaryStory");
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject go2 = go.transform.GetChild(i).gameObject;
            go2.gameObject.transform.position = new Vector2(20000, 20000);
        }
    }

    /// <summary>
    /// The first matching handler wins: keywordInterface, then keywordInterfaceDiaryShow, then
    /// KeywordActionInterface, and otherwise a SpriteRenderer is dimmed to alpha 0.32. Objects with
    /// none of these are left unchanged.
    /// </summary>
    private void _disablePage(GameObject currentWord)
    {
        if ((keywordInterface)currentWord.GetComponent(typeof(keywordInterface)))
        {
            ((keywordInterface)currentWord.GetComponent(typeof(keywordInterface))).setDisable();
            return;
        }

        if ((keywordInterfaceDiaryShow)currentWord.GetComponent(typeof(keywordInterfaceDiaryShow)))
        {
            ((keywordInterfaceDiaryShow)currentWord.GetComponent(typeof(keywordInterfaceDiaryShow))).setDisable();
            return;
        }

        if ((KeywordActionInterface)currentWord.GetComponent(typeof(KeywordActionInterface)))
        {
            ((KeywordActionInterface)currentWord.GetComponent(typeof(KeywordActionInterface))).disable();
        }
        else
        {
            if ((SpriteRenderer)currentWord.GetComponent(typeof(SpriteRenderer)))
            {
                Color color = ((SpriteRenderer)currentWord.GetComponent(typeof(SpriteRenderer))).color;
                float alpha = 0.32f;
                color.a = alpha;
                ((SpriteRenderer)currentWord.GetComponent(typeof(SpriteRenderer))).color = color;
            }
        }
    }

    /// <summary>
    /// Disables the active story's page when storyName matches it. Each child and each of its
    /// direct children go through _disablePage; deeper levels are not visited.
    /// </summary>
    public virtual void disablePage(String storyName)
    {
        diaryController dc = this;
        if (!sc) return;
        if (sc.getStoryId() != storyName) return;
        // A story with no keywords yet keeps its page untouched.
        if (sc.keywordsListHashtable.Keys.Count == 0) return;

        GameObject currentStory = main.getObject("diaryStory/diary" + sc.getStoryId());
        GameObject currentWord = null;
        for (int i = 0; i < currentStory.transform.childCount; i++)
        {
            currentWord = currentStory.transform.GetChild(i).gameObject;
            dc._disablePage(currentWord);
            // pendingText's own children are not disabled, so the state overlay stays live on a
            // blocked page.
            if (currentWord.transform.childCount > 0 && currentWord.name != "pendingText")
            {
                for (int j = 0; j < currentWord.transform.childCount; j++)
                    dc._disablePage(currentWord.transform.GetChild(j).gameObject);
            }
        }
    }

    public virtual storyController getActiveStory()
    {
        return sc;
    }

    /// <summary>
    /// newWord needs "id" and "text"; "alternativeId" is optional. The word is registered in the
    /// story's keyword list, any "addWords" it names are written first, and then the page object
    /// "diaryWord&lt;id&gt;" gets its data, text and bounds and is activated.
    /// </summary>
    public virtual void writeWord(Hashtable newWord, storyController sc)
    {
        // Builds the story's tabs on its first word; for a known story this returns at the guard.
        addTab(sc);
        // An existing entry, with its "seen" flag, is kept; only missing ids get a new empty
        // table.
        if (!RuntimeServices.ToBool(sc.keywordsListHashtable[newWord["id"]]))
            sc.keywordsListHashtable[newWord["id"]] = new Hashtable();

        string name = "diary" + sc.getStoryId();
        Hashtable keywordInfo = sc.getKeywordInfo((string)newWord["id"]) as Hashtable;
        if (keywordInfo != null)
        {
            // Each addWords entry is a word id written through this same method with its own
            // "text", so dependent words are written before the word itself.
            if (RuntimeServices.ToBool(keywordInfo["addWords"]))
            {
                var addWordItems = UnityRuntimeServices.GetEnumerator(keywordInfo["addWords"]);
                while (addWordItems.MoveNext())
                {
                    var id = addWordItems.Current as string;
                    Hashtable newWord2 = new Hashtable();

                    newWord2["id"] = id;
                    UnityRuntimeServices.Update(addWordItems, id);
                    newWord2["text"] = (sc.getKeywordInfo((string)id) as Hashtable)["text"];
                    UnityRuntimeServices.Update(addWordItems, id);
                    writeWord(newWord2, sc);
                }
            }
        }

        // No writing sound while a save is being restored or right after a removal.
        if (!main.isInitFromSaving && !this.recentlyRemoved) main.@object.playSound("cuadernoEscribirSound");
        GameObject go = main.getObject(name + "/diaryWord" + newWord["id"]);
        ((keywordInterface)go.GetComponent(typeof(keywordInterface))).sc = sc;
        ((keywordInterface)go.GetComponent(typeof(keywordInterface))).rawData = newWord;
        ((keywordInterface)go.GetComponent(typeof(keywordInterface))).id = (string)newWord["id"];
        if (RuntimeServices.ToBool(newWord["alternativeId"]))
        {
            ((keywordInterface)go.GetComponent(typeof(keywordInterface))).alternativeId = (string)newWord["alternativeId"];
        }
        
        // Image keywords get no text: the diary object's light is set and setVideo is called
        // instead.
        if (((keywordInterface)go.GetComponent(typeof(keywordInterface))).isImage)
        {

            ((changeNotifyInterface)main.getObject("diary").GetComponent(typeof(changeNotifyInterface))).setLight();
            ((keywordInterface)go.GetComponent(typeof(keywordInterface))).setVideo();
        }
        else
        {
            ((keywordInterface)go.GetComponent(typeof(keywordInterface))).text = main.@object.getString((string)newWord["text"]);

            // The "time" word copies the on-screen clock text. Its textId is that text without
            // colons, so "10:45" becomes "1045".
            if ((newWord["id"] as string) == "time")
            {
                ((TextMeshProUGUI)go.GetComponent(typeof(TextMeshProUGUI))).text = ((TextMesh)GameObject.Find("clock").GetComponent(typeof(TextMesh))).text;
                ((keywordInterface)go.GetComponent(typeof(keywordInterface))).text = ((TextMeshProUGUI)go.GetComponent(typeof(TextMeshProUGUI))).text;
                ((keywordInterface)go.GetComponent(typeof(keywordInterface))).textId = ((TextMeshProUGUI)go.GetComponent(typeof(TextMeshProUGUI))).text.Replace(":", "");
            }
            else
            {
                ((keywordInterface)go.GetComponent(typeof(keywordInterface))).textId = (string)newWord["text"];
                ((TextMeshProUGUI)go.GetComponent(typeof(TextMeshProUGUI))).text = main.@object.getString((string)newWord["text"]);
            }
        }

        ((keywordInterface)go.GetComponent(typeof(keywordInterface))).updateBounds();
        go.SetActive(true);
    }

    /// <summary>
    /// Every criterion present in currentCase must hold; an empty case returns true. "atLeast"
    /// counts words, "haveWord" and "haveCircle" are comma-separated lists that must all be
    /// present. An atLeast of 0 is falsy, so it is skipped.
    /// </summary>
    public virtual bool checkDiaryCondition(Hashtable currentCase, storyController sc, int totalWords)
    {
        if (RuntimeServices.ToBool(currentCase["atLeast"]))
        {
            int atLeast = RuntimeServices.UnboxInt32(currentCase["atLeast"]);
            // Without a "words" list, atLeast is compared with totalWords, which is the zone's
            // found-word count from generateKeywords (0 for arrows).
            if (!RuntimeServices.ToBool(currentCase["words"]))
            {
                if (totalWords < atLeast)
                {
                    return false;
                }
            }
            else
            {
                // With a list, only listed ids in the keyword list count. For example, atLeast 2
                // with words [a, b, c] and a and c found gives 2 and passes.
                int words = 0;
                var wordItems = UnityRuntimeServices.GetEnumerator(currentCase["words"]);

                while (wordItems.MoveNext())
                {
                    var word = wordItems.Current as string;
                    if (RuntimeServices.ToBool(sc.keywordsListHashtable[word])) words++;
                }
                if (words < atLeast)
                {
                    return false;
                }
            }

        }

        if (RuntimeServices.ToBool(currentCase["haveWord"]))
        {

            // ","[0] is the char ',', so "a,b" checks a and then b; the first missing word fails
            // the case.
            string[] words = ((string)currentCase["haveWord"]).Split(","[0]);
            foreach (string word in words)
            {
                if (!RuntimeServices.ToBool(sc.keywordsListHashtable[word]))
                {
                    return false;
                }
            }
        }

        if (RuntimeServices.ToBool(currentCase["haveCircle"]))
        {

            string[] circles = ((string)currentCase["haveCircle"]).Split(","[0]);
            foreach (string circle in circles)
            {
                GameObject circleObj = main.getObject("diary" + sc.getStoryId() + "/" + circle);
                // activeInHierarchy is false if the circle or any parent is inactive, so a circle
                // on a hidden page also fails.
                if (!circleObj.activeInHierarchy)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Prepares a reveal: for the active story, with an empty diaryState and a queue, the cursor is
    /// locked, the mouse sprite hidden, and each queued object and its sibling
    /// "&lt;name&gt;Selector" deactivated. processQueue turns them back on one by one and unlocks
    /// the cursor at the end.
    /// </summary>
    void hideQueueWords()
    {
        String storyName = sc.getStoryId();
        if (sc.diaryState != "") return;

        if (RuntimeServices.ToBool(diaryQueue[storyName]))
        {
            Screen.lockCursor = true;
            ((SpriteRenderer)main.getObject("mouse").GetComponent(typeof(SpriteRenderer))).enabled = false;

            UnityScript.Lang.Array allQueue = ((UnityScript.Lang.Array)diaryQueue[storyName]);
            for (var x = 0; x < allQueue.length; x++)
            {
                GameObject go = (GameObject)allQueue[x];
                go.SetActive(false);

                if (go.transform.parent.Find(go.name + "Selector"))
                {
                    go.transform.parent.Find(go.name + "Selector").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame during a reveal, from Update while diaryQueueStart is set, or once from
    /// setActiveStory, generateKeywords and _show. The first call hides the queue and starts the
    /// timer. Each time the timer passes 0.5 s the head item is revealed and dequeued, so 3 items
    /// appear about 0.5, 1.0 and 1.5 s in.
    /// </summary>
    void processQueue()
    {
        diaryController dc = this;
        // A story with a diaryState gets no reveal; the queue stays as it is.
        if (sc.diaryState != "") return;

        if (!diaryQueueStart)
        {
            dc.hideQueueWords();
            diaryQueueStart = true;
            diaryQueueTime = 0;
        }

        diaryQueueTime += myTime.deltaTime;
        String name = sc.getStoryId();
        // Strictly greater than 0.5, and the timer resets after each item, giving about half a
        // second between reveals.
        if (diaryQueueTime > 0.5f && ((UnityScript.Lang.Array)diaryQueue[name]).length > 0)
        {

            UnityScript.Lang.Array queue = ((UnityScript.Lang.Array)diaryQueue[name]);
            GameObject item = (GameObject)queue[0];

            item.SetActive(true);

            // The sibling selector is re-shown, and its "<name>SelectorWord" child gets an
            // Animator using the controller of "selectorWordAnimator" and a pop sound.
            if (item.transform.parent.Find(item.name + "Selector"))
            {
                GameObject parentObj = item.transform.parent.Find(item.name + "Selector").gameObject;
                parentObj.SetActive(true);

                GameObject selectorObj = parentObj.transform.Find(item.name + "SelectorWord").gameObject;
                selectorObj.AddComponent(typeof(Animator));
                ((Animator)selectorObj.GetComponent(typeof(Animator))).runtimeAnimatorController = ((Animator)main.getObject("selectorWordAnimator").GetComponent(typeof(Animator))).runtimeAnimatorController;
                main.playSoundFromResources("alpha/Suck Pop Message2", 0.85f);
            }

            if ((redimSprite)item.GetComponent(typeof(redimSprite))) ((redimSprite)item.GetComponent(typeof(redimSprite))).blink();
            // Names containing "Action" trigger the tutorial's contact hint; anything else
            // triggers its circle hint.
            if (item.name.Contains("Action"))
            {
                ((TutorialController)main.getObject("tutorialController").GetComponent(typeof(TutorialController))).enableContact();
            }
            else
            {
                ((TutorialController)main.getObject("tutorialController").GetComponent(typeof(TutorialController))).enableCircle();
            }
            ((CollectionBase)queue).RemoveAt(0);

            // Last item: the cursor and mouse sprite come back, the tutorial shows its combined
            // hint, and the entry is nulled so later ToBool checks see no queue.
            if (queue.length == 0)
            {
                diaryQueueStart = false;
                Screen.lockCursor = false;
                ((SpriteRenderer)main.getObject("mouse").GetComponent(typeof(SpriteRenderer))).enabled = true;
                ((TutorialController)main.getObject("tutorialController").GetComponent(typeof(TutorialController))).showCircleContact();

                diaryQueue[name] = null;
            }
            else
            {
                // More items remain, so the timer restarts for the next half-second.
                diaryQueueTime = 0;
            }
        }
    }

    /// <summary>
    /// The video keyword is disabled and its object deactivated; generateKeywords shows it again if
    /// its word is still in the list.
    /// </summary>
    public virtual void removeVideo(storyController sc)
    {
        string name = "diary" + sc.getStoryId();
        GameObject videoKeyword = main.getObject(name + "/diaryWordvideo");
        ((keywordInterface)videoKeyword.GetComponent(typeof(keywordInterface))).setDisable();
        videoKeyword.SetActive(false);
    }

    /// <summary>
    /// Sets "seen" = true on the keyword-list entry of each text keyword on the active page. With
    /// update true it also resets the font style (UpperCase for main words, Normal otherwise),
    /// which removes the bold generateKeywords gives unseen words.
    /// </summary>
    public virtual void setAllSeen(bool update)
    {
        if (!sc) return;
        storyController activeStory = getActiveStory();
        if (!activeStory) return;
        string name = "diary" + activeStory.getStoryId();
        GameObject diaryStory = main.getObject("diaryStory/" + name);
        if (!diaryStory) return;

        for (int i = 0; i < diaryStory.transform.childCount; i++)
        {
            GameObject go = diaryStory.transform.GetChild(i).gameObject;
            // Only objects with a TextMeshProUGUI count, so image keywords never get a "seen" flag
            // here.
            if (!(TextMeshProUGUI)go.GetComponent(typeof(TextMeshProUGUI)))
            {
                continue;
            }
            String id = ((keywordInterface)go.GetComponent(typeof(keywordInterface))).id;

            // Words not yet found have no Hashtable entry and are skipped.
            if (!(sc.keywordsListHashtable[id] is Hashtable))
            {
                continue;
            }

            // _show calls this with false every frame, so bold stays visible while the diary is
            // open; hide calls it with true to drop the bold.
            if (update)
            {
                if (((keywordInterface)go.GetComponent(typeof(keywordInterface))).isMain)
                {
                    ((TextMeshProUGUI)go.GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.UpperCase;
                }
                else
                {
                    ((TextMeshProUGUI)go.GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.Normal;
                }
            }

            (sc.keywordsListHashtable[id] as Hashtable)["seen"] = true;
        }
    }

    /// <summary>
    /// Takes a new snapshot of the case's first camera feed (main.getSnapshot, 252x174) for its
    /// index entry, so the index shows the scene as it was when the last keyword was found. A case
    /// without an index entry, or whose feed has no camera yet, keeps its thumbnail.
    /// </summary>
    public virtual void updateThumbnail(storyController sc)
    {
        GameObject index = main.getObject("DiaryIndex");
        for (int i = 0; i < index.transform.childCount; i++)
        {
            DiaryInterfaceIndexItem item = (DiaryInterfaceIndexItem)index.transform.GetChild(i).GetComponent(typeof(DiaryInterfaceIndexItem));
            // Only the item bound to this story is updated; stories without an item are left as
            // they are.
            if (!item || item.sc != sc) continue;

            Camera feed = ((storyCameraInterface)sc.transform.GetChild(0).GetComponent(typeof(storyCameraInterface))).cameraObject;
            // The monitor makes the feed's camera later (updateCameraMatrix): until then there is no picture.
            if (!feed) return;
            Texture2D tex = new Texture2D(252, 174);
            // LoadImage replaces the texture's size and pixels with the decoded bytes. The
            // snapshot is also written under persistentDataPath as "<storyId>.png".
            tex.LoadImage(main.@object.getSnapshot(feed, Application.persistentDataPath + "/" + sc.getStoryId() + ".png"));
            // A 252x174 rect at 480 pixels per unit gives a sprite of 0.525 x 0.3625 world units,
            // pivoted at its centre.
            Sprite spr = Sprite.Create(tex, new Rect(0, 0, 252, 174), new Vector2(0.5f, 0.5f), 480);
            ((SpriteRenderer)item.transform.Find("snapshot").GetComponent(typeof(SpriteRenderer))).sprite = spr;
            return;
        }
    }

    /// <summary>
    /// Rebuilds a story's page from its data. For each diaryConfig zone it shows found words and
    /// hides the rest, then picks a main word, shows the circle, or opens a word selector. After
    /// that it sets arrows and images, starts a queued reveal if the diary is open, and clears
    /// recentlyRemoved.
    /// </summary>
    public virtual void generateKeywords(storyController sc)
    {
        diaryController dc = this;
        closeOpenQuestion();
        string name = "diary" + sc.getStoryId();
        UnityScript.Lang.Array keywords = sc.getKeywords();
        Hashtable data = sc.getStoryData();
        Hashtable keywordsData = data["keywords"] as Hashtable;
        UnityScript.Lang.Array zones = (data["diaryConfig"] as Hashtable)["zones"] as UnityScript.Lang.Array;

        var zoneItems = UnityRuntimeServices.GetEnumerator(zones);
        while (zoneItems.MoveNext())
        {
            Hashtable zone = (Hashtable)zoneItems.Current;
            int foundWords = 0;
            bool hideCircle = false;

            string word = null;
            GameObject go = null;
            keywordInterface kw = null;

            //activar la palabra
            var wordsItem = UnityRuntimeServices.GetEnumerator(zone["words"]);
            UnityRuntimeServices.Update(zoneItems, zone);
            while (wordsItem.MoveNext())
            {
                word = (string)wordsItem.Current;
                go = main.getObject("diary" + sc.getStoryId() + "/diaryWord" + word);
                UnityRuntimeServices.Update(wordsItem, word);

                // A word with no page object is logged and skipped, and it does not count toward
                // foundWords.
                if (!go)
                {
                    Debug.Log("NO ENCONTRADO " + "diary" + sc.getStoryId() + "/diaryWord" + word);
                    UnityRuntimeServices.Update(wordsItem, word);
                    continue;
                }
                kw = (keywordInterface)go.GetComponent(typeof(keywordInterface));

                // A word counts as found when the story's keyword list has an entry for it.
                if (RuntimeServices.ToBool(sc.keywordsListHashtable[word]))
                {
                    go.SetActive(true);

                    // Unseen found words are bold; main words not marked stillLowercase are also
                    // uppercase. setAllSeen later sets "seen" and resets the style.
                    if (!RuntimeServices.ToBool((sc.keywordsListHashtable[word] as Hashtable)["seen"]))
                    {
                        if (kw.isMain && kw.stillLowercase == false)
                        {
                            ((TextMeshProUGUI)go.GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.Bold | FontStyles.UpperCase;
                        }
                        else
                        {
                            ((TextMeshProUGUI)go.GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.Bold;
                        }
                    }
                    

                    if (kw.haveImage)
                    {
                        main.getObject("diary" + sc.getStoryId() + "/diaryImage" + word).SetActive(true);
                        UnityRuntimeServices.Update(wordsItem, word);
                    }

                    sc.setSeen(word);
                    UnityRuntimeServices.Update(wordsItem, word);

                    // foundWords is this zone's count, used as totalWords by the condition checks
                    // below. hideCircle records that at least one word was found.
                    foundWords++;
                    hideCircle = true;
                }
                else
                {
                    if (kw.haveImage)
                    {
                        main.getObject("diary" + sc.getStoryId() + "/diaryImage" + word).SetActive(false);
                        UnityRuntimeServices.Update(wordsItem, word);
                    }
                    go.SetActive(false);
                }
            }


            //activar el mainword
            string current = null;
            // mainWord is an array of candidates, each a condition table plus "word". Every
            // passing candidate replaces the one before it, so the last passing candidate wins.
            // Example: X needs atLeast 1 and Y needs atLeast 3; with 3 words found, X is written
            // and then hidden, and Y stays shown.
            if (RuntimeServices.ToBool(zone["mainWord"]))
            {
                var itr = UnityRuntimeServices.GetEnumerator(zone["mainWord"] as UnityScript.Lang.Array);
                UnityRuntimeServices.Update(zoneItems, zone);
                while (itr.MoveNext())
                {
                    Hashtable obj = (Hashtable)itr.Current;
                    //checar la condicion
                    if (!checkDiaryCondition(obj, sc, foundWords))
                    {
                        // Failing candidates change nothing; earlier passing ones stay in place.
                        continue;
                    }

                    //si ya se ha puesto la anterior palabra apagarla
                    if (!string.IsNullOrEmpty(current) && current != (obj["word"] as string))
                        main.getObject("diary" + sc.getStoryId() + "/diaryWord" + current).SetActive(false);

                    current = (string)obj["word"];
                    UnityRuntimeServices.Update(itr, obj);


                    //reproducir sonido si es la primera vez
                    if (!RuntimeServices.ToBool(sc.getMiscData("sound_" + zone["circle"] + "MainWord")) && !main.isInitFromSaving)
                    {
                        // The sound plays once per circle per story, tracked by the misc key
                        // "sound_<circle>MainWord". While a save is restored the flag is not set
                        // either.
                        sc.addMiscData("sound_" + zone["circle"] + "MainWord", "true");
                        UnityRuntimeServices.Update(zoneItems, zone);
                        main.playSoundFromResources("Tag dudoso arpegio", 0.7f);
                    }

                    //activa main word
                    main.getObject("diary" + sc.getStoryId() + "/" + zone["circle"]).SetActive(true);
                    UnityRuntimeServices.Update(zoneItems, zone);

                    // The chosen word's definition from the story's "keywords" data gets its "id"
                    // filled in, is added to the story, and is written to the page.
                    current = obj["word"].ToString();
                    UnityRuntimeServices.Update(itr, obj);

                    //poner la palabra
                    Hashtable newWord = (Hashtable)keywordsData[current];
                    newWord["id"] = current;
                    sc.addKeyword(newWord);
                    writeWord(newWord, sc);
                    ((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).wordAdded(sc);
                    main.getObject("diary" + sc.getStoryId() + "/diaryWord" + current).SetActive(true);
                }

                // Once a main word is chosen, the zone's selectable words and its
                // "<circle>Selector" are hidden.
                if (!string.IsNullOrEmpty(current) && RuntimeServices.ToBool(zone["selectableWords"]))
                {
                    var itemSelectableWord = UnityRuntimeServices.GetEnumerator(zone["selectableWords"]);
                    UnityRuntimeServices.Update(zoneItems, zone);
                    while (itemSelectableWord.MoveNext())
                    {
                        var itemWordAble = itemSelectableWord.Current;
                        main.getObject("diary" + sc.getStoryId() + "/diaryWord" + itemWordAble).SetActive(false);
                        UnityRuntimeServices.Update(itemSelectableWord, itemWordAble);
                    }

                    main.getObject("diary" + sc.getStoryId() + "/" + zone["circle"] + "Selector").SetActive(false);
                    UnityRuntimeServices.Update(zoneItems, zone);
                }

            }
            else if (hideCircle && !RuntimeServices.ToBool(zone["wordSelector"]))
            {
                // No main-word list: a zone with any found word and no wordSelector shows its
                // circle. The "sound_<circle>" flag is recorded, but no sound plays in this
                // branch.
                if (!RuntimeServices.ToBool(sc.getMiscData("sound_" + zone["circle"])))
                {
                    sc.addMiscData("sound_" + zone["circle"], "true");
                    UnityRuntimeServices.Update(zoneItems, zone);
                }

                main.getObject("diary" + sc.getStoryId() + "/" + zone["circle"]).SetActive(true);
                UnityRuntimeServices.Update(zoneItems, zone);
            }


            // Selector zones apply only when no main word was chosen above.
            if (RuntimeServices.ToBool(zone["wordSelector"]) && string.IsNullOrEmpty(current))
            {

                bool noSelector = true;
                var itr2 = UnityRuntimeServices.GetEnumerator(zone["selectableWords"]);

                UnityRuntimeServices.Update(zoneItems, zone);

                while (itr2.MoveNext())
                {
                    var item = itr2.Current;
                    //si ya existe una poner el action
                    if (RuntimeServices.ToBool(sc.keywordsListHashtable[item]))
                    {
                        // A selectable word already found means the choice was made: the selector
                        // is hidden, the circle shown, and no further word is checked.
                        main.getObject("diary" + sc.getStoryId() + "/" + zone["circle"] + "Selector").SetActive(false);
                        UnityRuntimeServices.Update(zoneItems, zone);
                        noSelector = false;

                        main.getObject("diary" + sc.getStoryId() + "/" + zone["circle"]).SetActive(true);
                        UnityRuntimeServices.Update(zoneItems, zone);

                        break;
                    }
                }

                // Nothing chosen yet: each wordSelector entry whose conditions pass opens the
                // circle and its selector.
                if (noSelector)
                {
                    UnityScript.Lang.Array left = null;
                    // wordSelector may be a single condition table or an array of them; a single
                    // one is wrapped into a one-item array.
                    if (!(zone["wordSelector"] is UnityScript.Lang.Array))
                    {
                        left = new UnityScript.Lang.Array(1);
                        left[0] = zone["wordSelector"];
                        UnityRuntimeServices.Update(zoneItems, zone);
                    }
                    else
                    {
                        left = zone["wordSelector"] as UnityScript.Lang.Array;
                        UnityRuntimeServices.Update(zoneItems, zone);
                    }

                    var itr2b = UnityRuntimeServices.GetEnumerator(left);
                    while (itr2b.MoveNext())
                    {
                        Hashtable obj2 = ((Hashtable)itr2b.Current);
                        bool active = true;

                        // "complex" is a list of condition tables that must all pass. Without it
                        // the entry is its own condition.
                        if (RuntimeServices.ToBool(obj2["complex"]))
                        {
                            var complexItems = UnityRuntimeServices.GetEnumerator(obj2["complex"]);
                            UnityRuntimeServices.Update(itr2b, obj2);
                            while (complexItems.MoveNext())
                            {
                                Hashtable complexObj = ((Hashtable)complexItems.Current);
                                if (!checkDiaryCondition(complexObj, sc, foundWords))
                                {
                                    active = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (!checkDiaryCondition(obj2, sc, foundWords)) active = false;
                        }

                        if (!active)
                        {
                            continue;
                        }

                        // The first opening of a selector per circle sets a misc flag, plays a
                        // sound (not while restoring), lights the diary and queues the circle
                        // object. hideQueueWords then hides it and its selector until processQueue
                        // reveals them.
                        if (!RuntimeServices.ToBool(sc.getMiscData("sound_" + zone["circle"] + "Selector")))
                        {
                            sc.addMiscData("sound_" + zone["circle"] + "Selector", "true");
                            UnityRuntimeServices.Update(zoneItems, zone);

                            if (!main.isInitFromSaving) main.playSoundFromResources("Tag dudoso arpegio", 0.7f);

                            ((changeNotifyInterface)main.getObject("diary").GetComponent(typeof(changeNotifyInterface))).setLight();

                            string storiesId = sc.getStoryId();
                            if (!RuntimeServices.ToBool(diaryQueue[storiesId])) diaryQueue[storiesId] = new UnityScript.Lang.Array();
                            ((UnityScript.Lang.Array)diaryQueue[storiesId]).push(main.getObject("diary" + sc.getStoryId() + "/" + zone["circle"]));
                            UnityRuntimeServices.Update(zoneItems, zone);
                        }

                        main.getObject("diary" + sc.getStoryId() + "/" + zone["circle"]).SetActive(true);
                        UnityRuntimeServices.Update(zoneItems, zone);

                        GameObject selectorObj = main.getObject("diary" + sc.getStoryId() + "/" + zone["circle"] + "Selector");
                        UnityRuntimeServices.Update(zoneItems, zone);

                        selectorObj.SetActive(true);
                        main.getObject("diary" + sc.getStoryId() + "/" + zone["circle"] + "Selector/" + zone["circle"] + "SelectorWord").SetActive(true);
                        UnityRuntimeServices.Update(zoneItems, zone);

                        // In the selector, "_question" children are hidden, and
                        // keywordInterfaceDiary children are bound to this story and zone and then
                        // hidden.
                        for (var c = 0; c < selectorObj.transform.childCount; c++)
                        {
                            GameObject obj3 = selectorObj.transform.GetChild(c).gameObject;

                            GameObject main2 = main.getObject(obj3.name);
                            if (obj3.name.Contains("_question")) obj3.SetActive(false);
                            if ((keywordInterfaceDiary)obj3.GetComponent(typeof(keywordInterfaceDiary)))
                            {
                                ((keywordInterfaceDiary)obj3.GetComponent(typeof(keywordInterfaceDiary))).sc = sc;
                                ((keywordInterfaceDiary)obj3.GetComponent(typeof(keywordInterfaceDiary))).zone = (string)zone["circle"];
                                UnityRuntimeServices.Update(zoneItems, zone);
                                obj3.SetActive(false);
                            }

                        }
                    }
                }
            }
        }

        // An arrow not yet recorded is hidden and shown again only when its conditions pass with
        // totalWords 0 and none of its haveCircle circles has an active "<circle>Selector". Once
        // shown it is recorded in arrowShown and later runs skip it.
        var arrowsItr = UnityRuntimeServices.GetEnumerator((data["diaryConfig"] as Hashtable)["arrows"] as UnityScript.Lang.Array);
        while (arrowsItr.MoveNext())
        {
            Hashtable obj = (Hashtable)arrowsItr.Current;
            if (RuntimeServices.ToBool(arrowShown[name + obj["arrow"]]))
            {
                continue;
            }

            main.getObject("diary" + sc.getStoryId() + "/" + obj["arrow"]).SetActive(false);
            UnityRuntimeServices.Update(arrowsItr, obj);

            if (checkDiaryCondition(obj, sc, 0))
            {

                string[] circles = ((string)obj["haveCircle"]).Split(","[0]);
                UnityRuntimeServices.Update(arrowsItr, obj);
                bool turnedOn = true;

                // Circles without a selector object do not block the arrow.
                foreach (string circle in circles)
                {
                    if (main.getObject("diary" + sc.getStoryId() + "/" + circle + "Selector"))
                    {
                        if (main.getObject("diary" + sc.getStoryId() + "/" + circle + "Selector").activeInHierarchy) turnedOn = false;
                    }
                }

                if (turnedOn)
                {
                    main.getObject("diary" + sc.getStoryId() + "/" + obj["arrow"]).SetActive(true);
                    UnityRuntimeServices.Update(arrowsItr, obj);

                    arrowShown[name + obj["arrow"]] = true;
                    UnityRuntimeServices.Update(arrowsItr, obj);
                }
            }
        }

        // Each image is shown when every word in its comma-separated "haveWord" list is found.
        // Otherwise it is hidden, unless "notDisable" is set, in which case it keeps its current
        // state.
        var itrImage = UnityRuntimeServices.GetEnumerator((data["diaryConfig"] as Hashtable)["images"] as UnityScript.Lang.Array);
        while (itrImage.MoveNext())
        {
            Hashtable obj = ((Hashtable)itrImage.Current);
            GameObject go = main.getObject("diary" + sc.getStoryId() + "/" + obj["image"]);

            UnityRuntimeServices.Update(itrImage, obj);
            UnityScript.Lang.Array queue = (UnityScript.Lang.Array)(System.Array)(obj["haveWord"] as string).Split(","[0]);
            UnityRuntimeServices.Update(itrImage, obj);
            bool go2 = true;

            var it = UnityRuntimeServices.GetEnumerator(queue);
            while (it.MoveNext())
            {
                string word = (string)it.Current;
                if (!RuntimeServices.ToBool(sc.keywordsListHashtable[word]))
                {
                    go2 = false;
                    break;
                }
            }

            if (!go2)
            {
                if (!RuntimeServices.ToBool(obj["notDisable"])) go.SetActive(go2);
            }
            else
            {
                go.SetActive(go2);
            }
        }

        // Selector circles queued above start revealing at once if the diary is already open;
        // otherwise _show starts them after the next opening slide.
        if (diaryOpen && RuntimeServices.ToBool(diaryQueue[((string)sc.getStoryId())]))
        {
            dc.processQueue();
        }

        recentlyRemoved = false;
    }

    /// <summary>
    /// A story with a diaryState opens in mode "", which runs no configure method and disables
    /// action and circle-feedback components. Otherwise the diary opens in "all".
    /// </summary>
    public virtual void show()
    {
        if ((!(sc == null)) && sc.diaryState != "")
        {
            show("");
        }
        else
        {
            show("all");
        }
    }

    /// <summary>
    /// Items are appended without a duplicate check. The reveal starts the next time processQueue
    /// runs from setActiveStory, generateKeywords or the end of _show.
    /// </summary>
    public virtual void addToQueue(string storyId, GameObject go)
    {
        if (!RuntimeServices.ToBool(diaryQueue[storyId])) diaryQueue[storyId] = new UnityScript.Lang.Array();
        ((UnityScript.Lang.Array)diaryQueue[storyId]).push(go);
    }

    /// <summary>
    /// The loop starts at child 1, so the first DiaryTabs child is never changed. "all" shows every
    /// other tab as normal, "address" hides tabs whose page has no address keyword, and "resticted"
    /// hides them all.
    /// </summary>
    public virtual void setTabs(string type)
    {
        GameObject go = main.getObject("DiaryTabs");
        for (int i = 1; i < go.transform.childCount; i++)
        {
            diaryTabBtn diaryTab = (diaryTabBtn)go.transform.GetChild(i).GetComponent(typeof(diaryTabBtn));
            if (type == "all")
            {
                diaryTab.gameObject.SetActive(true);
                diaryTab.setNormal();
                continue;
            }

            if (type == "address")
            {
                storyController tabSc = diaryTab.sc;
                if (tabSc.diaryState != "") {
                    diaryTab.setAvailable();
                    break;
                }
                else
                {
                    diaryTab.gameObject.SetActive(false);
                }
                string name = "diary" + tabSc.getStoryId();
                GameObject diaryStory = main.getObject("diaryStory/" + name);
                if (!diaryStory) return;
                // The tab is marked unavailable first and turned available only when an address
                // keyword is found on its page.
                diaryTab.setUnavailable();
                for (int j = 0; j < diaryStory.transform.childCount; j++)
                {
                    GameObject go2 = diaryStory.transform.GetChild(j).gameObject;
                    if (!(keywordInterface)go2.GetComponent(typeof(keywordInterface)))
                    {
                        continue;
                    }

                    if (!((keywordInterface)go2.GetComponent(typeof(keywordInterface))).isAddress())
                    {
                        continue;
                    }
                    diaryTab.gameObject.SetActive(true);
                    diaryTab.setAvailable();
                    break;
                }
                continue;
            }

            if (type == "resticted")
            {
                diaryTab.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Opens the diary in a keyword mode. It may fall back to lastOpenStory, refreshes the state
    /// overlay, shows the tabs, and applies the mode's tab and keyword filters. It then enables or
    /// disables the page's action components and starts the slide to posShow.
    /// </summary>
    public virtual void show(String _showWords)
    {
        diaryController dc = this;
        if ((!(sc == null)) && sc.getKeywords().length == 0 && (!(lastOpenStory == null)) && lastOpenStory.getKeywords().length > 0)
        {
            setActiveStory(lastOpenStory);
        }

        // Runs before the mode filters, so a blocked page is first disabled and then re-filtered
        // by the chosen mode.
        checkDiaryState();
        main.getObject("DiaryTabs").SetActive(true);

        showWords = _showWords;
        if (showWords == "address")
        {
            setTabs("address");
            configureAddressKeywords();
        }
        else
        {
            if (showWords == "mission")
            {
                configureMissionKeywords();
            }
            else
            {
                if (showWords == "main")
                {
                    configureMainKeywords();
                }
                else
                {
                    if (showWords == "all")
                    {
                        setTabs("all");
                        configureAllKeywords();
                    }
                    else
                    {
                        setTabs("all");
                    }
                }
            }

        }

        // GetComponentsInChildren skips inactive objects by default, so hidden actions and
        // feedbacks keep their state.
        if ((!(sc == null)) && (!(main.getObject("diary" + sc.getStoryId()) == null)))
        {
            if (showWords == "all")
            {
                if (!(sc == null))
                {
                    Component[] components = main.getObject("diary" + sc.getStoryId()).GetComponentsInChildren(typeof(KeywordActionInterface));
                    Component[] feedbacks = main.getObject("diary" + sc.getStoryId()).GetComponentsInChildren(typeof(diaryCircleFeedback));
                    foreach (Component component in components)
                    {
                        ((KeywordActionInterface)component).enable();
                    }

                    foreach (Component feedback in feedbacks)
                    {
                        ((diaryCircleFeedback)feedback).enable();
                    }
                }
            }
            else
            {
                if (!(sc == null))
                {
                    Component[] components = main.getObject("diary" + sc.getStoryId()).GetComponentsInChildren(typeof(KeywordActionInterface));
                    Component[] feedbacks = main.getObject("diary" + sc.getStoryId()).GetComponentsInChildren(typeof(diaryCircleFeedback));
                    foreach (Component component in components)
                    {
                        ((KeywordActionInterface)component).disable();
                    }

                    foreach (Component feedback in feedbacks)
                    {
                        ((diaryCircleFeedback)feedback).disable();
                    }
                }
            }
        }

        if (!diaryOpen) main.@object.playSound("abrirCuadernoSound");
        diaryOpen = true;
        state = "show";
        // The slide starts from wherever the panel is now, so a show during a hide slide reverses
        // smoothly.
        timeStart = Time.unscaledTime;
        isMovingFrom = transform.position.y;
        isMovingTo = posShow;

        // Queued objects are hidden immediately so they appear only through processQueue after the
        // slide ends.
        if (!(sc == null)) dc.hideQueueWords();
    }

    /// <summary>
    /// Closes the diary; a closed diary makes this a no-op. It resets the mode to "all", drops the
    /// open question, restyles seen words, restarts the search, cancels a pending selection by
    /// passing null to the callback, and starts the slide to posHide.
    /// </summary>
    public virtual void hide()
    {
        if (diaryOpen == false)
        {
            return;
        }

        showWords = "all";

        closeOpenQuestion();

        setAllSeen(true);
        ((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).restartSearch();

        diaryOpen = false;
        state = "hide";
        if (keywordClickCallback != null) keywordClickCallback(null);
        keywordClickCallback = null;
        keywordOverCallback = null;
        timeStart = Time.unscaledTime;
        isMovingFrom = transform.position.y;
        isMovingTo = posHide;

        // No sound when the panel is already at the hidden height, for example when hide follows a
        // show on the same frame.
        if (isMovingFrom != isMovingTo) main.@object.playSound("cerrarCuadernoSound");
        GameObject go = main.getObject("closeAll");
        go.SetActive(false);
    }

    /// <summary>
    /// Recursively deactivates every descendant of container except "diaryWordclose" and its
    /// subtree. The container itself stays active.
    /// </summary>
    private void hide(GameObject container)
    {
        diaryController dc = this;
        for (int i = 0; i < container.transform.childCount; i++)
        {

            GameObject go = container.transform.GetChild(i).gameObject;
            main.getObject(container.name + "/" + go.name);

            if (go.name == "diaryWordclose")
            {
                continue;
            }

            if (go.transform.childCount > 0) dc.hide(go.gameObject);
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Hides blockMainWord and deactivates everything inside each story page. Words, circles and
    /// images then appear only when writeWord or generateKeywords activate them.
    /// </summary>
    public virtual void Start()
    {
        diaryController dc = this;

        GameObject go = main.getObject("diaryStory");
        blockMainWord = main.getObject("mainWordSelectorBlock");
        blockMainWord.SetActive(false);

        for (int i = 0; i < go.transform.childCount; i++) dc.hide(go.transform.GetChild(i).gameObject);
    }

    public virtual bool isCompletelyOpen()
    {
        // Not open while the active story still has queued items, even at full height.
        if (RuntimeServices.ToBool(diaryQueue[((string)sc.getStoryId())]) && ((UnityScript.Lang.Array)diaryQueue[((string)sc.getStoryId())]).length > 0)
        {
            return false;
        }

        // Exact comparison works because Mathf.Lerp clamps to 1, so the final slide frame sets y
        // to exactly posShow.
        return (transform.position.y == posShow);
    }

    public virtual void _show()
    {
        diaryController dc = this;
        // Example: 0.1 s into an opening from -256 to -53 gives l = 0.5 and y = -154.5. Mathf.Lerp
        // clamps l above 1.
        float l = ((Time.unscaledTime - timeStart) / 0.2f);
        float setLerp = Mathf.Lerp(isMovingFrom, isMovingTo, l);
        Vector3 p = transform.position;
        p.y = setLerp;
        transform.position = p;

        blockOnOpen.SetActive(true);
        // On the first frame past 0.2 s the click block is removed, a queued reveal begins, and
        // state goes back to "".
        if (l > 1)
        {
            blockOnOpen.SetActive(false);

            if (sc)
            {
                string name = sc.getStoryId();
                if (RuntimeServices.ToBool(diaryQueue[name]))
                {
                    dc.processQueue();
                }
            }

            state = "";
        }

        // Runs every frame of the opening, so words on the page are marked seen while keeping
        // their bold until hide.
        setAllSeen(false);
    }

    public virtual void _hide()
    {
        diaryController dc = this;
        // The closing slide pauses during a reveal. Because l is measured from timeStart, it jumps
        // to its end once the reveal finishes if more than 0.2 s have passed.
        if (diaryQueueStart) return;
        float l = ((Time.unscaledTime - timeStart) / 0.2f);
        float setLerp = Mathf.Lerp(isMovingFrom, isMovingTo, l);
        Vector3 p = transform.position;
        p.y = setLerp;
        transform.position = p;

        if (l > 1)
        {
            // At the end of the closing slide, the content is moved out. Without an active story
            // the first story tab's story (child 1) becomes active, and every keyword is
            // re-enabled.
            dc.destroyInner();
            if (!getActiveStory() && (main.getObject("DiaryTabs").transform.childCount > 1))
            {
                setActiveStory(((diaryTabBtn)main.getObject("DiaryTabs").transform.GetChild(1).GetComponent(typeof(diaryTabBtn))).sc);
            }

            configureAllKeywords();
            state = "";
        }
    }

    /// <summary>
    /// Each frame: one-time setup, a queue step, click-release closing, the slide step, and
    /// scroll-wheel opening or closing behind a chain of guards.
    /// </summary>
    public virtual void Update()
    {
        diaryController dc = this;
        if (!ownStart)
        {
            ownStart = true;
            blockOnOpen = main.getObject("blockOnOpen");
            mainCameraCam = main.getObject("MainCamera").GetComponent(typeof(Camera)) as Camera;

            // With no story yet on the first frame, the index is shown.
            if (sc == null)
            {
                showIndex();
            }
        }
        // The reveal advances before the slide step and is not stopped by the save-restore guard
        // below.
        if (diaryQueueStart) dc.processQueue();

        RaycastHit hit = new RaycastHit();

        Ray ray = mainCameraCam.ScreenPointToRay(Input.mousePosition);

        // Left-button release while the game is not paused, ignored while a chat is active.
        if (Input.GetMouseButtonUp(0) && !(Time.timeScale <= 0))
        {
            if (((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).actives > 0)
            {
                return;
            }

            // Ray of up to 2000 units from the main camera through the mouse position.
            bool found = Physics.Raycast(ray, out hit, 2000);

            if (main.getObject("emailReply/emailReplyCancel") && main.getObject("emailReply/emailReplyCancel").activeInHierarchy)
            {
                return;
            }

            // Releasing on nothing, or on something without dontCloseDiary, closes an open diary
            // that has closeAll active and is not still opening. After a browser search with no
            // results only the search flag is cleared, and a recent email click also keeps it
            // open.
            if (found == false || found == true && !((dontCloseDiary)hit.collider.gameObject.GetComponent(typeof(dontCloseDiary))))
            {
                if (diaryOpen && main.getObject("closeAll").activeSelf && state != "show")
                {
                    if (main.getObject("searchButtonTermNoResults") && main.getObject("searchButtonTermNoResults").activeInHierarchy && main.winManager.getForegroundAppName() == "Browser" && BrowserController.recentlySearch)
                    {
                        BrowserController.recentlySearch = false;
                    }
                    else
                    {
                        if (!EmailController.recentlyClick) hide();
                    }
                    // Both the search flag and the email click flag are cleared after this check,
                    // so each one keeps the diary open for one release.
                    BrowserController.recentlySearch = false;
                }
            }

            // Releasing on an object with an AppController closes the diary too, unless an email
            // click just happened.
            if ((!(hit.transform == null)) && (bool)((AppController)hit.transform.gameObject.GetComponent(typeof(AppController))) && !EmailController.recentlyClick)
            {
                hide();
            }
            EmailController.recentlyClick = false;
        }

        // While a save is restored, slides and scroll input are skipped, so the panel stays where
        // it is.
        if (main.isInitFromSaving)
        {
            return;
        }

        if (state == "show") _show();
        if (state == "hide") _hide();

        //verificar que el menú esté cerrado
        if (main.getObject("menu").transform.position.x == 0)
        {
            return;
        }

        if (!main.@object.playerAvailable())
        {
            return;
        }

        if (main.@object.preEnding || main.endingGame)
        {
            return;
        }

        if (Cursor.lockState != CursorLockMode.None)
        {
            return;
        }

        // A positive wheel value opens the diary through diaryCollider.openDiary and tells the
        // safety net. Each guard below cancels this frame's opening.
        if (!(Input.GetAxis("Mouse ScrollWheel") <= 0))
        {

            if (main.getObject("emailReply").activeInHierarchy)
            {
                return;
            }

            // Only a non-empty queue during a running slide blocks opening.
            if ((!(sc == null)) && RuntimeServices.ToBool(diaryQueue[sc.getStoryId()]) && ((UnityScript.Lang.Array)diaryQueue[sc.getStoryId()]).length > 0 && state != "")
            {
                return;
            }

            if (main.@object.getDirection() == "right")
            {
                return;
            }

            if (main.getObject("firstdayContainer").activeInHierarchy)
            {
                return;
            }

            if (((safetyNetController)main.getObject("safetyNet").GetComponent(typeof(safetyNetController))).status() == "enabled")
            {
                return;
            }

            if (main.getObject("tutorialController").transform.position.x == 0)
            {
                return;
            }

            if (((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).actives > 0)
            {
                return;
            }

            if (((PhoneController)main.getObject("Phone").GetComponent(typeof(PhoneController))).isActive)
            {
                return;
            }

            if (((newspapperColliderController)main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).isOpen) {
                return;
            }

            if (!diaryOpen)
            {
                ((diaryCollider)main.getObject("diary").GetComponent(typeof(diaryCollider))).openDiary();
                ((safetyNetController)main.getObject("safetyNet").GetComponent(typeof(safetyNetController))).diaryOpen();
            }
        }
        else
        {
            // A negative wheel value closes the diary and, if open, the newspaper, provided
            // closeAll is active and no guard applies.
            if (!(Input.GetAxis("Mouse ScrollWheel") >= 0))
            {
                if (main.getObject("emailReply").activeInHierarchy)
                {
                    return;
                }


                if (main.getObject("tutorialController").transform.position.x == 0)
                {
                    return;
                }

                // A reveal still queued keeps an open diary from being scrolled closed.
                if (diaryOpen && (!(sc == null)) && RuntimeServices.ToBool(diaryQueue[sc.getStoryId()]) && ((UnityScript.Lang.Array)diaryQueue[sc.getStoryId()]).length > 0)
                {
                    return;
                }

                if (((safetyNetController)main.getObject("safetyNet").GetComponent(typeof(safetyNetController))).status() == "enabled")
                {
                    return;
                }

                if (((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).actives > 0)
                {
                    return;
                }

                //si se pierde el foco del diario cerrar
                if (main.getObject("closeAll").activeSelf && ((newspapperColliderController)main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).isOpen && main.getObject("closeAll").activeSelf)
                {
                    ((newspapperColliderController)main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).hide();
                }

                if (main.getObject("closeAll").activeSelf && diaryOpen && main.getObject("closeAll").activeSelf)
                {
                    hide();
                }
            }
        }
    }
}
