/// <summary>
/// Provides a debug overlay that browses folders, starting from the path saved under the "modsPath"
/// preference, and lets the user save or clear that path. It also has a Z-key shortcut that adds
/// story keywords. The current folder is held as a list of path segments. restartParth builds that
/// list from the preference or from a root folder. showDir joins the segments into a string on each
/// GUI pass, lists the subfolders as buttons, and pushes or pops a segment when one is clicked.
/// OnGUI draws the browser only while the D-key toggle is on, and Update reads both keys only while
/// the main object's debug mode is set.
/// </summary>
[System.Serializable]
public class debug : UnityEngine.MonoBehaviour
{
    private bool show;

    /// <summary>
    /// Holds the folder path as separate segments, joined with the platform separator in showDir,
    /// so pushing or popping one segment moves one level down or up.
    /// </summary>
    private UnityScript.Lang.Array path;

    public void Start()
    {
        this.restartParth();
    }

    public virtual void restartParth()
    {
        this.path = new UnityScript.Lang.Array();
        // A saved path is split on '/' on macOS players and on '\\' elsewhere, so "c:\\mods\\a"
        // gives ["c:", "mods", "a"]. With nothing saved, the browser starts at "/" or "c:\\".
        if (!string.IsNullOrEmpty(UnityEngine.PlayerPrefs.GetString(((string)"modsPath"))))
        {
            var str = UnityEngine.PlayerPrefs.GetString(((string)"modsPath"));
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
            {
                this.path = ((UnityScript.Lang.Array)((System.Array)((string)str).Split(((char[])(((char[])new char[1]{(char)'/'}))))));
            }
            else
            {
                this.path = ((UnityScript.Lang.Array)((System.Array)((string)str).Split(((char[])(((char[])new char[1]{(char)'\\'}))))));
            }
        }
        else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
        {
            this.path.push(((object)((string)"/")));
        }
        else
        {
            this.path.push(((object)((string)"c:\\")));
        }
    }

    /// <summary>
    /// Immediate-mode GUI: each call from OnGUI rebuilds every button from the current segments,
    /// and a click only changes the segments used by the next pass.
    /// </summary>
    public virtual void showDir()
    {
        string str = default(string);
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
        {
            str = this.path.Join(((string)"/"));
        }
        else
        {
            str = this.path.Join(((string)"\\"));
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(((float)0), ((float)0), ((float)50), ((float)20)), ((string)"Unset")))
        {
            // Stores null under the key and then rebuilds the segments from the stored value.
            UnityEngine.PlayerPrefs.SetString(((string)"modsPath"), ((string)null));
            this.restartParth();
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(((float)50), ((float)0), ((float)30), ((float)20)), ((string)"Set")))
        {
            // Saves the folder currently shown, joined with the platform separator, as the mods
            // path.
            UnityEngine.PlayerPrefs.SetString(((string)"modsPath"), ((string)str));
        }
        UnityEngine.GUI.Label(new UnityEngine.Rect(((float)150), ((float)0), ((float)300), ((float)20)), Boo.Lang.Runtime.RuntimeServices.op_Addition(((string)"Current dir:"), ((string)str)));
        // Subfolders are read from disk on every GUI pass. If the joined path does not exist,
        // GetDirectories throws.
        var directoryInfo = new System.IO.DirectoryInfo(((string)str));
        var directoryInfo2 = directoryInfo.GetDirectories();
        // Rows start below the 20-pixel top bar and are 15 pixels apart: the parent row sits at
        // y=20, then the subfolders at 35, 50, 65 and so on.
        int num = 20;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(((float)0), ((float)num), ((float)200), ((float)15)), ((string)"...")))
        {
            this.path.pop();
        }
        num += 15;
        foreach (System.IO.DirectoryInfo directoryInfo3 in ((System.Array)directoryInfo2))
        {
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(((float)0), ((float)num), ((float)200), ((float)15)), ((string)directoryInfo3.Name)))
            {
                // Adds the clicked folder's name as a new last segment, which moves the browser
                // one level down.
                this.path.push(((object)directoryInfo3.Name));
            }
            num += 15;
        }
    }

    public void OnGUI()
    {
        if (this.show)
        {
            this.showDir();
        }
    }

    public void Update()
    {
        if (main.@object.debugMode && UnityEngine.Input.GetKeyDown(((string)"d")))
        {
            this.show = !this.show;
        }
        if (main.@object.debugMode && UnityEngine.Input.GetKeyDown(((string)"z")))
        {
            UnityEngine.Cursor.visible = false;
            // Hides the cursor, then reads the diary configuration from the storyController on the
            // selected camera's parent. It gathers words per zone in a table where "ok" marks a
            // word to add and "nok" a word to skip.
            System.Collections.Hashtable storyData = ((storyController)main.selectedCamera.transform.parent.GetComponent(((System.Type)(typeof(storyController))))).getStoryData();
            System.Collections.Hashtable newKeywords = new System.Collections.Hashtable();
            System.Collections.Hashtable config;
            string wordPicked;
            System.Collections.Hashtable selectValue;
            var enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((storyData[((object)"diaryConfig")] as System.Collections.Hashtable)[((object)"zones")]);
            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                if (!(item is System.Collections.Hashtable))
                {
                    item = Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(System.Collections.Hashtable));
                }
                config = ((System.Collections.Hashtable)item);
                // Only zones with fewer than 40 words offer their words as candidates; larger
                // zones add no "ok" entries.
                if ((config[((object)"words")] as UnityScript.Lang.Array).length < 40)
                {
                    var enumerator2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(((object)(config[((object)"words")] as UnityScript.Lang.Array)));
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator, config);
                    while (enumerator2.MoveNext())
                    {
                        var item2 = enumerator2.Current;
                        if (!(item2 is string))
                        {
                            item2 = Boo.Lang.Runtime.RuntimeServices.Coerce(item2, typeof(string));
                        }
                        wordPicked = ((string)item2);
                        newKeywords[((object)wordPicked)] = ((object)"ok");
                        UnityScript.Lang.UnityRuntimeServices.Update(enumerator2, wordPicked);
                    }
                }
                // Within a zone, selectable words and each main word's "word" entry are marked
                // "nok" after the zone's words, so they override that zone's "ok". A later zone's
                // word list can still set a word back to "ok".
                var enumerator3 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(((object)(config[((object)"selectableWords")] as UnityScript.Lang.Array)));
                UnityScript.Lang.UnityRuntimeServices.Update(enumerator, config);
                while (enumerator3.MoveNext())
                {
                    var item3 = enumerator3.Current;
                    newKeywords[item3] = ((object)"nok");
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator3, item3);
                }
                var enumerator4 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(((object)(config[((object)"mainWord")] as UnityScript.Lang.Array)));
                UnityScript.Lang.UnityRuntimeServices.Update(enumerator, config);
                while (enumerator4.MoveNext())
                {
                    var item4 = enumerator4.Current;
                    if (!(item4 is System.Collections.Hashtable))
                    {
                        item4 = Boo.Lang.Runtime.RuntimeServices.Coerce(item4, typeof(System.Collections.Hashtable));
                    }
                    selectValue = ((System.Collections.Hashtable)item4);
                    newKeywords[selectValue[((object)"word")]] = ((object)"nok");
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator4, selectValue);
                }
            }
            // Each key still marked "ok" is added through addKeyword, with the word passed as both
            // arguments.
            var enumerator5 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(((object)newKeywords.Keys));
            while (enumerator5.MoveNext())
            {
                var item5 = enumerator5.Current;
                if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(newKeywords[item5], ((object)"nok")))
                {
                    var story = ((storyController)main.selectedCamera.transform.parent.GetComponent(((System.Type)(typeof(storyController)))));
                    var keyword = item5;
                    if (!(keyword is string))
                    {
                        keyword = Boo.Lang.Runtime.RuntimeServices.Coerce(keyword, typeof(string));
                    }
                    story.addKeyword(((string)keyword), ((string)keyword));
                    UnityScript.Lang.UnityRuntimeServices.Update(enumerator5, item5);
                }
            }
        }
    }

    public void Main()
    {
    }
}
