/*
 * Runs one story: it loads the story's JSON tables, normalises them, and plays scripted scenes on
 * the story's camera children, one ScriptController per camera, each scene scheduled at a game
 * time worked out from its hour and modifiers. setStory must run first, because it fills
 * storyData, storyScenes and the per-camera arrays that Update, updateCameras, changeScene and
 * executeScene read. A camera's scene id moves from nextScene (written by changeScene) to
 * lastScene and currentScene when updateCameras starts it, and the scene's selectedGoto picks what
 * follows. The class also collects diary keywords, records one video clip, tracks the diary
 * outcome and saves (collectData) and restores (setData) all of this.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public partial class storyController : MonoBehaviour {
    public bool simCamera = false;
    private bool closed = false;
    /// <summary>
    /// Keyword data tables in the order they were found; removeKeyword finds entries by their "id"
    /// value, and collectData saves them in this order.
    /// </summary>
    private Array keywordsFound = new Array();
    /// <summary>
    /// Story outcome: empty while the story is open, then "pending", "end" or "canceled" through
    /// the setPendingDiary, setEndDiary and setCancelDiary methods; setData restores it from a
    /// save.
    /// </summary>
    public string diaryState = "";
    public bool diaryOpen = true;
    public string effectName = "";
    public bool forceSceneDemo = false;
    public bool forceSceneDemoExecuted = false;
    public bool cameraPanStopped = false;
    /// <summary>
    /// Set by setInWait(true) and cleared by removeMonkeyBrench; read only through
    /// checkWaitingMonkeyBrench.
    /// </summary>
    private bool isWaitingMonkeyBrench = false;
    /// <summary>
    /// Image bytes of the recorded clip's snapshot; stopRecording decodes them into a sprite, and
    /// collectData hands them to the caller's videoImages table rather than into the story's own
    /// data.
    /// </summary>
    private byte[] videoSnapshot;
    private int storyNumber;
    private string storyId = "";
    private Hashtable storyData;
    /// <summary>
    /// Keyword ids that the story texts use but the "keywords" table does not define, gathered by
    /// searchKeywords and merged into the table at the end of completeStoryData.
    /// </summary>
    private Hashtable storyDataToAdd;
    /// <summary>
    /// Scene tables by id, taken from script.scenes or from top-level scenes; changeScene and
    /// adjustTime write "time", "goto" and "selectedGoto" into these tables, so they hold run state
    /// as well as story data.
    /// </summary>
    private Hashtable storyScenes;
    private Hashtable storyMetadata;
    public smallTabInterface tab;
    private Array dayObject;
    private Array nightObject;
    public TextMesh textContainer;
    public TextMesh textContainer2;
    public int boughtWeek;
    private string recordingId = "";
    /// <summary>
    /// nextScene, lastScene and currentScene are indexed by 0-based camera and sized in setStory; a
    /// null or empty nextScene entry means the camera has nothing scheduled, and "end" stops it for
    /// good.
    /// </summary>
    private string[] nextScene;
    private ScriptController[] cameras;
    private SecondaryScriptController secondaryScene;
    private float secondarySceneLastTime;
    private float nextSecondaryTime;
    /// <summary>
    /// Index of the camera whose scene or script was started last; getStatus looks at this camera's
    /// playing state.
    /// </summary>
    private int cameraPlaying;
    /// <summary>
    /// Per camera, true from executeScene or executeScript until updateCameras sees that camera's
    /// ScriptController has stopped.
    /// </summary>
    private bool[] isPlaying;
    private float internalTime;
    private clickCameraCollider monitor;
    private float initTime;
    private string[] lastScene;
    private bool isPaused = false;
    private string[] currentScene;
    public int startDay;
    /// <summary>
    /// Lookup from keyword id to a per-word state table (setSeen writes "seen" into it); a keyword
    /// counts as found while its entry exists, which is what checkKeyword tests.
    /// </summary>
    public Hashtable keywordsListHashtable = new Hashtable();
    private Hashtable miscData = new Hashtable();
    private bool hintConsumed = false;
    /// <summary>
    /// Built by stopRecording from the finished recording; setData restores it, and collectData
    /// saves it only while a snapshot exists.
    /// </summary>
    private Hashtable recordedVideo;
    private string recordedVideoSceneId;
    private int recordedVideoSceneCam;
    private bool recordedVideoSceneNightVision = false;
    private bool recordingVideo = false;
    public bool isWaiting = false;
    /// <summary>
    /// Non-null only while a clip is being recorded; updateCameras adds frame time to
    /// recordingObjectTime and calls stopRecording once that reaches 6.
    /// </summary>
    private recObject recordingObject;
    private recObject recordingObjectSecondary;
    private float recordingObjectTime;
    /// <summary>
    /// Round-robin index: updateCameras handles a single camera per call and advances this before
    /// using it.
    /// </summary>
    private int camPointer;
    public bool secondaryCamBought = false;
    public bool recentlySecondaryCamBought = false;
    public bool recentlyCamBought = false;
    public bool recordable = false;
    public bool pan = true;
    public bool checkWaitingMonkeyBrench () { return isWaitingMonkeyBrench; }
    public bool checkWaiting () { return isWaiting; }
    
    /// <summary>
    /// Parses the whole JSON resource named by id just to hand back its "metadata" entry, without
    /// building a controller.
    /// </summary>
    public static object getStoryMetadata (string id) {
        TextAsset storyFile = (TextAsset)Resources.Load(id);
        Hashtable data = JSONUtils.ParseJSON(storyFile.text);
        
        return data["metadata"];
                
    }
    public static object getStoryNews (string id) {
        TextAsset storyFile = (TextAsset)Resources.Load(id);
        Hashtable data = JSONUtils.ParseJSON(storyFile.text);
        
        // The "preNews" array is returned only when it is present and holds at least one entry;
        // otherwise the result is null.
        return ((RuntimeServices.ToBool(data["preNews"]) && (data["preNews"] as Array).length > 0) ? data["preNews"] : null);
                
    }
    
    public int getStoryNumber (){ return storyNumber; }
    
    public void blinkLed() {
        
    }
    
    /// <summary>
    /// Gathers timing and per-camera scene slots for inspection; camera keys carry the index as
    /// prefix, so camera 0 gives "0_currentScene", "0_lastScene", "0_nextScene" and, when a next
    /// scene is set, "0_nextSceneTime" holding the time adjustTime computed for it.
    /// </summary>
    public Hashtable getDebugData () {
        Hashtable data = new Hashtable();
        data["isPaused"] = isPaused;
        data["internalTime"] = internalTime;
        data["initTime"] = initTime;
        data["diaryState"] = diaryState;
        data["startDay"] = startDay;
        // Day count of the story plus the raw game day: with startDay 1 and main.day 3 this gives
        // 3 - 1 + 1 = 3, so "3 gameday:3".
        data["currentDay"] = (main.day - startDay + 1) + " gameday:" + main.day;
        
        for (int i=0;i<cameras.Length;i++) {
            string lastId = lastScene[i];
            string nextId = nextScene[i];
            string currentId = currentScene[ i ];
            
            data[i + "_currentScene"] = currentId;
            data[i + "_lastScene"] = lastId;
            data[i + "_nextScene"] = nextId;
            if (!string.IsNullOrEmpty(nextId))
                data[i + "_nextSceneTime"] = (storyScenes[nextId] as Hashtable)["time"];
        }

        return data;
    }

    public void consumeHint () { hintConsumed = true; }

    /// <summary>
    /// The metadata hint is returned until consumeHint is called; after that, or when the story has
    /// no hint, the result is null.
    /// </summary>
    public object getHint () { return (!hintConsumed && RuntimeServices.ToBool((storyData["metadata"] as Hashtable)["hint"])) ? (storyData["metadata"] as Hashtable)["hint"] : null; }

    /// <summary>
    /// Toggles rather than sets, so a second call resumes; while paused Update stops advancing
    /// cameras, and executeScript clears the flag.
    /// </summary>
    public void pause () { isPaused = !isPaused; }
    
    public void executeGenericEvents (string eventsName) {
        // A sim camera story never runs events, here or in processEvents, setStory's start events,
        // executeScene or updateCameras.
        if (simCamera)
            return;
            
        // The named list comes from storyData.genericEvents and runs through the global event
        // processor with this story as context.
        Array events = (storyData["genericEvents"] as Hashtable)[eventsName] as Array;
        main.@object.events.processEvents(events,this);
    }
    
    public Hashtable getRecordedVideo () {
        return (recordedVideo != null) ? recordedVideo : null;
    }

    public byte[] getVideoSnapshot () { return videoSnapshot; }
    
    /// <summary>
    /// Starts a clip on camera camNumber: a recObject is bound to that camera's ScriptController,
    /// and a second one to its SecondaryScriptController when the camera has one; night mode is
    /// read from the monitor's night button and snap becomes the snapshot. updateCameras ends the
    /// recording after 6 units of time through stopRecording.
    /// </summary>
    public void setRecordedVideo (int camNumber,byte[] snap) {
    
        // Restarts the timer that updateCameras counts up to 6 before calling stopRecording.
        recordingObjectTime = 0;               
        
        ScriptController camera = getScriptController(camNumber);
        recordingObject = new recObject( camera );
        recordedVideoSceneNightVision = main.getObject("MonitorRightMenuNight").GetComponent<nightCameraBtn>().nightModeEnabled();
        
        if (recordedVideoSceneNightVision)
            recordingObject.setNight();
        
        camera.assignRecordingObject(recordingObject);

        if  ( camera.gameObject.GetComponent<SecondaryScriptController>() ) {
            recordingObjectSecondary = new recObject( camera.gameObject.GetComponent<SecondaryScriptController>());
            camera.gameObject.GetComponent<SecondaryScriptController>().assignRecordingObject(recordingObjectSecondary);
        }
        
        // An existing "video" keyword means a clip is already in the diary, so the monitor says it
        // is being overwritten; removeKeyword below drops the old one.
        if (checkKeyword("video"))
            textContainer.GetComponent<cameraInfoInterface>().setText(main.@object.getString("monitor","overwriting") as string);
        else
            textContainer.GetComponent<cameraInfoInterface>().setText(main.@object.getString("monitor","recording") as string);

        videoSnapshot = snap;
        removeKeyword("video");
        main.getObject("camsSelectedCamText").GetComponent<synchronizeTextInterface>().setOriginal(textContainer);
        recordingVideo = true;
        // getStatus gives the running scene id only while the last started camera is playing, and
        // "default" otherwise, so a clip taken between scenes is tied to "default".
        recordedVideoSceneId = getStatus(camNumber);
        recordedVideoSceneCam= camNumber;
        
    }
    
    public string getStoryId (){ return storyId; }
    
    public Array getKeywords (){ return keywordsFound; }
    
    public object getKeywordInfo (string id){ return ((storyData["keywords"] as Hashtable)[id]); }
    
    public Hashtable getStoryData () { return storyData; }

    public void addMiscData (string k,string v) {
        // setData assigns miscData straight from the save table, so it can be null here; both
        // accessors recreate it before use.
        if (miscData == null)
            miscData = new Hashtable();
            
        miscData[k] = v;
    }
    
    public object getMiscData (string k) {
        if (miscData == null)
            miscData = new Hashtable();
            
        // A missing key, or a value the runtime treats as false, gives null.
        return RuntimeServices.ToBool(miscData[k]) ? miscData[k] : null;
    }
    
    public bool checkKeyword (string id) { return (keywordsListHashtable != null && RuntimeServices.ToBool(keywordsListHashtable[id])); }
    
    /// <summary>
    /// Handles a gift bought for an address. When the story's items table lists events for that
    /// gift and address, they run at once. Otherwise the purchase counts as wrong: an "addEmail"
    /// event with id "defaultBuy" is queued, with the shop item's name filling its "item" slot, and
    /// the events in items.default for that address either ride along on that email or run now.
    /// </summary>
    public void checkItem (string address,string gift) {
        Hashtable items = null;
        
        if (RuntimeServices.ToBool(storyData["items"]))
            items = storyData["items"] as Hashtable;
       
        if (items == null || !RuntimeServices.ToBool(items[gift]) || !RuntimeServices.ToBool((items[gift] as Hashtable)[address])) {
            
            Hashtable bugEvent = new Hashtable();
            bugEvent["when"] = "future";
            
            // Purchases made from hour 0 to 7 get the email at hour 9; later ones two hours on, so
            // a purchase at hour 14 gets "+2".
            if (main.hour >= 0 && main.hour <= 7)
                bugEvent["hour"] = "9";
            else
                bugEvent["hour"] = "+2";   

            bugEvent["type"] = "addEmail";
            bugEvent["replace"] = new Hashtable();
            (bugEvent["replace"] as Hashtable)["item"] = (main.getObject("Browser").GetComponent<BrowserController>().getShopItem(gift) as Hashtable)["name"];
            bugEvent["id"] = "defaultBuy";
            
            // Counts wrong purchases across all stories; the fourth one (count above 3) sets
            // achievement L29.
            main.badShopping++;
            if (main.badShopping>3)
                main.@object.setAchievement("L29");

            // Default events exist only when items.default is a table with a truthy entry for this
            // address.
            if (RuntimeServices.ToBool(storyData["items"]) && ( storyData["items"] as Hashtable)["default"] is Hashtable && RuntimeServices.ToBool(( (storyData["items"] as Hashtable)["default"] as Hashtable)[address]) ) {
                Array mailEvents = new Array();
                
                foreach (Hashtable evs in (Array)((storyData["items"] as Hashtable)["default"] as Hashtable)[address]) {
                    // Each default event is copied key by key, so the queued email and the run
                    // list get their own tables and the story's definitions are not modified by
                    // them.
                    Hashtable evsClone = new Hashtable();
                    foreach (string k in evs.Keys)
                        evsClone[k] = evs[k];
                    
                    // Events flagged onEmail are attached to the email's "events" list, created on
                    // first use; the rest go into mailEvents and run immediately.
                    if (RuntimeServices.ToBool(evs["onEmail"])) {
                        if (!RuntimeServices.ToBool(bugEvent["events"]))
                            bugEvent["events"] = new Array();
                        (bugEvent["events"] as Array).push(evsClone);
                        
                    } else
                        mailEvents.push(evsClone);

                }

                main.@object.events.processEvents(mailEvents,this);                
            }
            
            Array events2 = new Array();
            events2.push(bugEvent);
            // The wrong-purchase email runs in the context of the "empty" story, not this one.
            main.@object.events.processEvents(events2,main.@object.getStory("empty"));
            
        } else {

            // The matching list lives at items[gift][address] and runs with this story as context.
            Array events = (items[gift] as Hashtable)[address] as Array;
            main.@object.events.processEvents(events,this);
                
        }
    }
    
    /// <summary>
    /// Removes a found keyword: the lookup entry always goes, but the diary is touched only when
    /// keywordsFound holds a table with that id. "video" takes the diary's video path, other words
    /// make it rebuild its keyword list, and the word's diary object is then deactivated.
    /// </summary>
    public void removeKeyword (string id) {
        keywordsListHashtable.Remove(id);
        int i = 0;
        bool found = false;
        // i counts the entries passed before the match, so after the loop it is the match's index
        // in keywordsFound.
        foreach (Hashtable k in keywordsFound) {
            if (object.Equals(k["id"], id)) {
                found = true;
                break;
            }
            
            i++;
        }
        
        if (!found)
            return;

        keywordsFound.RemoveAt(i);
        
        GameObject diaryObject = main.getObject("diaryObject");
        
        if (id == "video")
            diaryObject.GetComponent<diaryController>().removeVideo(this);
        else {
            diaryObject.GetComponent<diaryController>().recentlyRemoved = true;
            diaryObject.GetComponent<diaryController>().generateKeywords(this);
        }
        
        // Diary word objects live at "diary<storyId>/diaryWord<id>", the same path setData and
        // collectData look up.
        main.getObject("diary" + getStoryId() + "/diaryWord" + id).SetActive(false);
        
    }
    
    public void setSeen (string w) {  
        (keywordsListHashtable[w] as Hashtable)["seen"] = true;
    }
    
    public void addRelation () {
   
    }
    

    /// <summary>
    /// The text argument is not used; the word's text comes from the story's keyword definition.
    /// </summary>
    public void addKeyword(string text,string id) { addKeyword( id ); }
    
    /// <summary>
    /// Adds each defined keyword whose "wordNeeds" ids are all in keywordsFound. founds is reset to
    /// false for each needed id and the loop stops at the first id with no match, so needs
    /// ["a","b"] with only "a" found adds nothing. Keywords already found are dropped again by
    /// addKeyword's duplicate check.
    /// </summary>
    private void checkNewWords() {
        foreach (string keyword in (storyData["keywords"] as Hashtable).Keys) {
            Hashtable k = (storyData["keywords"] as Hashtable)[keyword] as Hashtable;
            if (!RuntimeServices.ToBool(k["wordNeeds"])) {
                continue;
            }
            
            bool founds = true;
            foreach (string key2 in (k["wordNeeds"] as Array)) {
                founds=false;
                foreach (Hashtable k2 in keywordsFound) {
                    if (!RuntimeServices.ToBool(k2["id"]))
                        continue;
                        
                    if (!object.Equals(k2["id"], key2))
                        continue;
                        
                    founds=true;break;
                }
                
                if (!founds)
                    break;
                
            }
            
            if (founds) {
                addKeyword(keyword);
            }
                
        }
    }
    
    public void addKeyword(Hashtable objectData) {
        GameObject diaryObject = main.getObject("diaryObject");
        
        // An id already in the lookup is ignored, so adding the same word twice changes nothing.
        if (RuntimeServices.ToBool(objectData["id"]) && RuntimeServices.ToBool(keywordsListHashtable[objectData["id"] as string]))
            return;
           
        // Words listed under removeKeywords are removed before the new word goes in, but only
        // those currently found.
        if (RuntimeServices.ToBool(objectData["removeKeywords"])) {
        
            foreach (string remKeyword in (objectData["removeKeywords"] as Array)) {
            
                if (RuntimeServices.ToBool(keywordsListHashtable[remKeyword])) {
                    
                    removeKeyword(remKeyword);
                }
            }
        }
        
        keywordsFound.Add(objectData);
        keywordsListHashtable[objectData["id"]] = new Hashtable();
        
        diaryObject.GetComponent<diaryController>().writeWord(objectData,this);
        main.getObject("Browser").GetComponent<BrowserController>().wordAdded(this);

        // Every TextController two levels below the story container (each day child, then each
        // line) is restarted after a word is added.
        GameObject storyContainer = main.getObject("storiesContainer/" + getStoryId() + "Container");
                            
        for (int dayCont=0;dayCont<storyContainer.transform.childCount;dayCont++) {
            Transform dayChild = storyContainer.transform.GetChild(dayCont);
                
            for (int lineCont=0;lineCont<dayChild.transform.childCount;lineCont++) {
                GameObject lineChild = dayChild.transform.GetChild(lineCont).gameObject;
                    
                if (lineChild.GetComponent<TextController>())
                    lineChild.GetComponent<TextController>().restart(true);
                
            }
        }


        // Skipped while main.isInitFromSaving is set; otherwise the global written-word total
        // rises (L30 is set once it passes 190) and the diary regenerates its keyword list, which
        // setData does once at its end instead.
        if (!main.isInitFromSaving) {
            main.writtenWords++;
            
            if (main.writtenWords>190)
                main.@object.setAchievement("L30");
            
            diaryObject.GetComponent<diaryController>().generateKeywords(this);
        }

    }
    
    public void addKeyword(string id) { 
        // A current "time" word is removed first, so a new one replaces it instead of being
        // dropped by the duplicate check.
        if (id == "time")
            removeKeyword("time");

        Hashtable dat = new Hashtable();
        string text = null;
        
        if (id=="video")
            text = "video";
        else {
            // Any id other than "video" must be defined in the story's "keywords" table; an
            // undefined one is logged and nothing is added.
            if(!RuntimeServices.ToBool((storyData["keywords"] as Hashtable)[id])) {
                Debug.Log("PALABRA NO DEFINIDA EN CONFIGURACION "+id+"->"+this.name);
                return;
            }
            // dat is the definition table itself, not a copy, so "id" and "text" below are also
            // written into storyData's keyword entry, and keywordsFound holds that same table.
            dat = (storyData["keywords"] as Hashtable)[id] as Hashtable;
            text = ((storyData["keywords"] as Hashtable)[id] as Hashtable)["text"] as string;
        }
        
        dat["id"] = id;
        dat["text"] = text;
       
        addKeyword(dat);
        main.getObject("diaryObject").GetComponent<diaryController>().updateThumbnail(this);
    }
    
    /// <summary>
    /// Only events of type "addKeyword" are acted on here; every event type is logged, and the
    /// diary is shown once if at least one keyword event was present.
    /// </summary>
    public void processEvents (Hashtable[] events) {
        if (simCamera)
            return;
            
        bool shouldShow = false;
        for(int i=0;i<events.Length;i++) {
            Debug.Log(events[i]["type"]);
            if(object.Equals(events[i]["type"], "addKeyword")) {
                shouldShow = true;
                addKeyword(events[i]["id"] as string,events[i]["id"] as string);
            }
            
        }
        
        if (shouldShow) {
            GameObject diaryObject = main.getObject("diaryObject");
            diaryObject.GetComponent<diaryController>().show();
        }
                            
    }
    
    /// <summary>
    /// Turns a dialog's "editor" events into entries of its "events" Array. An Array of events is
    /// appended as it is; a Hashtable maps an event type to a comma-separated list of names.
    /// Example: { "setVar": "a, b", "deleteVar": "c" } gives setVar a and setVar b with value
    /// "true", and setVar c with value "unset".
    /// </summary>
    private void convertEditorEvents (Hashtable conv) {
        if (!(conv["editor"] is Hashtable))
            return;
            
        // The "events" Array is created first so the appends below work for dialogs that had none.
        if (!RuntimeServices.ToBool(conv["events"]))
            conv["events"] = new Array();
            
        if (RuntimeServices.ToBool((conv["editor"] as Hashtable)["events"])) {
            if ((conv["editor"] as Hashtable)["events"] is Array) {
                Array ed = (conv["editor"] as Hashtable)["events"] as Array;
                
                for (int i=0;i<ed.length;i++)
                    (conv["events"] as Array).push(ed[i]);
                    
            } else {
                Hashtable tempEventObject = (Hashtable)(conv["editor"] as Hashtable)["events"];
    
                foreach (string key in tempEventObject.Keys) {
                    string[] tempEventList = (tempEventObject[key] as string).Split(',');
    
                    for (int eventIndex=0;eventIndex<tempEventList.Length;eventIndex++) {
                        // Names are trimmed and blank ones, such as the gap after a trailing
                        // comma, make no event.
                        if (tempEventList[eventIndex].Trim()==string.Empty)
                            continue;
                            
                        Hashtable ev = new Hashtable();
                        ev["type"] = key;
                        ev["name"] = tempEventList[eventIndex].Trim();
                        ev["value"] = "true";
                        
                        // "deleteVar" is stored as a setVar whose value is "unset".
                        if (key == "deleteVar") {
                            ev["type"] = "setVar";
                            ev["value"] = "unset";
                        }
                        
                        (conv["events"] as Array).push(ev);
                            
                    }
                }
            }
        }
        
    }
    
    /// <summary>
    /// Prepares one phone call or chat: every entry except "comments" is a dialog whose text,
    /// keyword replies and "texts" list get their editor events converted and are scanned for
    /// keyword markup.
    /// </summary>
    private void completeConversation (Hashtable conv) {
                
        foreach (string key in conv.Keys) {
            
            if (key == "comments")
                continue;
                
            Hashtable dialog = conv[key] as Hashtable;
            
            // "text" may be a list of text tables, each with its own text and events, or a single
            // string on the dialog itself.
            if (dialog["text"] is Array) {
                Array texts = dialog["text"] as Array;
                
                foreach (Hashtable t in texts) {
                    convertEditorEvents(t);
                    searchKeywords(t["text"].ToString());
                }
                
            } else {
                convertEditorEvents(dialog);
                if (RuntimeServices.ToBool(dialog["text"]))
                    searchKeywords(dialog["text"] as string);
            }

            // Reply keys may join several keywords with commas; each part then gets the reply
            // list, wrapped in an Array when the reply is a single table, so a reply under
            // "knife,blade" is found under "knife" and under "blade" as well. The joined key stays
            // in the table.
            if (RuntimeServices.ToBool(dialog["keywords"])) {
                Hashtable replyKeywords = new Hashtable();
                
                foreach (string keyword in (dialog["keywords"] as Hashtable).Keys) {
                    string[] keys = keyword.Split(',');
                    
                    Array reply = new Array();
                    
                    if ((dialog["keywords"] as Hashtable)[keyword] is Array)
                        reply = (dialog["keywords"] as Hashtable)[keyword] as Array;
                    else
                        reply.push((dialog["keywords"] as Hashtable)[keyword]);
                    
                    foreach (Hashtable r in reply) {
                        // Replies whose "text" is an Array are neither converted nor scanned here.
                        if (!(r["text"] is Array)) {
                            convertEditorEvents(r);
                            searchKeywords(r["text"] as string);
                        }
                    }
                    
                    if (keys.Length > 1) {
                        foreach (string k in keys)
                            replyKeywords[k] = reply;
                    }

                }
                
                // The split keys are written after the loop because a Hashtable cannot be changed
                // while its keys are being enumerated.
                foreach (string k in replyKeywords.Keys) {
                    (dialog["keywords"] as Hashtable)[k] = replyKeywords[k];
                }
            }
            
            if (RuntimeServices.ToBool(dialog["texts"])) {
                foreach (Hashtable d in (dialog["texts"] as Array)) {
                    convertEditorEvents(d);
                    searchKeywords(d["text"] as string);
                }
            }
            
        }
           
    }
    
    /// <summary>
    /// Scans only the table's string values for keyword markup; numbers, tables and arrays are
    /// skipped by the type check against a string.
    /// </summary>
    private void completePlainTable (Hashtable table) {
        string textSample = string.Empty;
        
        foreach (string key in table.Keys) {
            if (table[key].GetType() != textSample.GetType())
                continue;
                
            searchKeywords(table[key] as string);
        }        
    }
    
    /// <summary>
    /// Scans a story text for keyword markup, "[visible text=keywordId]" or "[keywordId]" (the
    /// markup TextController links). Each keyword id the story's "keywords" table does not define,
    /// directly or as one of the comma-joined aliases that completeStoryData expands afterwards, is
    /// recorded in storyDataToAdd as { "id", "text" = its visible text } and logged, because
    /// addKeyword can not collect a word without an entry; completeStoryData adds them to the table
    /// at its end (not here: the browser texts are scanned while its keys are being enumerated). "video" needs no
    /// entry. Null or empty text is skipped; a "section_id~fallback" text is scanned as it is, so the
    /// fallback's markup counts.
    /// </summary>
    private void searchKeywords (string text) {
        if (string.IsNullOrEmpty(text))
            return;
            
        if (storyDataToAdd == null)
            storyDataToAdd = new Hashtable();
            
        Hashtable definedKeywords = storyData != null ? storyData["keywords"] as Hashtable : null;
        
        foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(text, @"\[([^\[\]]+)\]")) {
            string inner = match.Groups[1].Value;
            // The last "=" splits visible text from id, so the visible part may itself hold "=":
            // "[x=y=door]" gives id "door" and text "x=y", while "[door]" gives id and text
            // "door".
            int separator = inner.LastIndexOf('=');
            
            // "[=id]" and an empty id are not keywords (TextController shows them as typed)
            if (separator == 0)
                continue;
                
            string id = (separator >= 0 ? inner.Substring(separator + 1) : inner).Trim();
            // Ids that contain a quote mark are not treated as keywords.
            if (id == string.Empty || id.Contains("\"") || id == "video")
                continue;
                
            if (definedKeywords != null && RuntimeServices.ToBool(definedKeywords[id]))
                continue;
                
            // An id that is one part of a comma-joined key counts as defined, because
            // completeStoryData gives each part its own entry later; finding that out scans every
            // key for each undefined id.
            bool isAlias = false;
            if (definedKeywords != null) {
                foreach (string k in definedKeywords.Keys) {
                    if (!k.Contains(","))
                        continue;
                        
                    foreach (string kk in k.Split(',')) {
                        if (kk.Trim() == id) {
                            isAlias = true;
                            break;
                        }
                    }
                    
                    if (isAlias)
                        break;
                }
            }
            
            if (isAlias || storyDataToAdd.ContainsKey(id))
                continue;
                
            // The visible text without character events, as the diary would show it
            string visible = separator >= 0 ? inner.Substring(0, separator) : inner;
            // Character events in braces are dropped, so "the {#shake}door" keeps "the door" as
            // its text.
            visible = System.Text.RegularExpressions.Regex.Replace(visible, @"\{#[^}]*\}", string.Empty);
            
            Hashtable keywordData = new Hashtable();
            keywordData["id"] = id;
            keywordData["text"] = visible;
            storyDataToAdd[id] = keywordData;
            
            Debug.Log("PALABRA NO DEFINIDA EN CONFIGURACION " + id + "->" + storyId);
        }
    }
    
    public int getTotalCameras () { return cameras.Length; }

    /// <summary>
    /// Gives a feed camera the tape and colour settings of the story's effect template and turns
    /// them on, as the video player does for its preview camera.
    /// </summary>
    public void enableEffect (GameObject cam, postVHSPro template) {
        VideoplayerController.enableEffect(cam.GetComponent<postVHSPro>(), template);
        if (cam.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>())
            cam.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().enabled = true;
    }

    /// <summary>Turns the feed camera's tape and colour effects off (the plain "waiting" feed).</summary>
    public void disableEffect (GameObject cam) {
        if (cam.GetComponent<postVHSPro>())
            cam.GetComponent<postVHSPro>().enabled = false;
        if (cam.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>())
            cam.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>().enabled = false;
    }
    
    /// <summary>
    /// Normalises storyData after loading. Comma-joined keys in recordings, the mission email's
    /// replies and keywords are split into one entry per part, and every text that can carry
    /// keywords (phone calls, chats, news, emails, "say" steps in scenes and predefined actions,
    /// keyword browser pages) is scanned so undefined keywords get entries.
    /// </summary>
    private void completeStoryData () {
        // Reset on every call, so keyword ids collected for an earlier story do not leak into this
        // one.
        storyDataToAdd = new Hashtable();
        
        if (RuntimeServices.ToBool(storyData["recordings"])) {
            // Parts are collected first and written after the loop, since the Hashtable cannot
            // change while enumerated; each part maps to the same value object as the joined key,
            // which also stays, so "rec1,rec2" adds "rec1" and "rec2".
            Hashtable new_recordings = new Hashtable();
            foreach (string key in (storyData["recordings"] as Hashtable).Keys) {
                if (!key.Contains(","))
                    continue;
                    
                string[] keys = key.Split(',');
                foreach (string k in keys) {
                    new_recordings[k] = (storyData["recordings"] as Hashtable)[key];
                }
            }
            
            foreach (object new_key in new_recordings.Keys)
                (storyData["recordings"] as Hashtable)[new_key] = new_recordings[new_key];
        }

        if (RuntimeServices.ToBool(storyData["phoneCalls"])) {
            foreach (string key in (storyData["phoneCalls"] as Hashtable).Keys) {
                completeConversation((storyData["phoneCalls"] as Hashtable)[key] as Hashtable);
            }
        }
        
        if (RuntimeServices.ToBool(storyData["chats"])) {
            foreach (object key in (storyData["chats"] as Hashtable).Keys) {
                completeConversation((storyData["chats"] as Hashtable)[key] as Hashtable);
            }
        }

        if (RuntimeServices.ToBool(storyData["news"])) {
            foreach (object key in (storyData["news"] as Hashtable).Keys) {
                completePlainTable((storyData["news"] as Hashtable)[key] as Hashtable);
            }
        }

        
        if (RuntimeServices.ToBool(storyData["emails"])) {
            foreach (object key in (storyData["emails"] as Hashtable).Keys) {
                completePlainTable((storyData["emails"] as Hashtable)[key] as Hashtable);
            }

            // The mission email's reply keys are always split, so a key without a comma just maps
            // to itself again.
            if (RuntimeServices.ToBool((storyData["emails"] as Hashtable)["mission"])) {
                Hashtable mission = (storyData["emails"] as Hashtable)["mission"] as Hashtable;

                Hashtable newReply = new Hashtable();
                foreach (string key in (mission["reply"] as Hashtable).Keys) {
                    string[] keys = key.Split(',');
                    
                    foreach (string k in keys)
                        newReply[k] = (mission["reply"] as Hashtable)[key];
    
                }
                
                foreach (object key in newReply.Keys)
                    (mission["reply"] as Hashtable)[key] = newReply[key];
            }

            
        }
        
        // Only script steps whose action is "say" have their "text" scanned; scenes and predefined
        // actions that hold no Array are skipped.
        if (RuntimeServices.ToBool(storyData["script"])) {
            foreach (string sc in ((storyData["script"] as Hashtable)["scenes"] as Hashtable).Keys) {
                Array scene = (((storyData["script"] as Hashtable)["scenes"] as Hashtable)[sc] as Hashtable)["script"] as Array;
                
                if (scene == null)
                    continue;
                
                foreach (Hashtable s in scene) {
                    if (s["action"] as string != "say")
                        continue;
                    
                    searchKeywords(s["text"] as string);
                }
            }

            if ((storyData["script"] as Hashtable)["predefinedActions"] is Hashtable) {
                foreach (string an in ((storyData["script"] as Hashtable)["predefinedActions"] as Hashtable).Keys) {
                    Array actionS = ((storyData["script"] as Hashtable)["predefinedActions"] as Hashtable)[an] as Array;
                    
                    if (actionS == null)
                        continue;
                    
                    foreach (Hashtable s in actionS) {
                        if (s["action"] as string != "say")
                            continue;
                        
                        searchKeywords(s["text"] as string);
                    }
                }
                    
            }
        }

        // Keywords with browser pages have every page and every "struct" entry of a page scanned.
        // Joined keys are recorded in keysToAdd, which maps each trimmed, non-empty part to its
        // joined key, and are expanded after this loop.
        if (RuntimeServices.ToBool(storyData["keywords"])) {
            Hashtable keysToAdd = new Hashtable();
            
            foreach (string k in (storyData["keywords"] as Hashtable).Keys) {
                if ( RuntimeServices.ToBool(((storyData["keywords"] as Hashtable)[k] as Hashtable)["browser"]) ) {
                    Array broc = (((storyData["keywords"] as Hashtable)[k] as Hashtable)["browser"] as Hashtable)["data"] as Array;
                    
                    for (int bi=0;bi<broc.length;bi++) {
                        completePlainTable(broc[bi] as Hashtable);
                        if (RuntimeServices.ToBool((broc[bi] as Hashtable)["struct"])) {
                            Array structList = (broc[bi] as Hashtable)["struct"] as Array;
                            for (int st=0;st<structList.length;st++) {
                                completePlainTable(((broc[bi] as Hashtable)["struct"] as Array)[st] as Hashtable);
                            }
                        }
                    }
                }
                string[] keyspl = k.Split(',');
                if (keyspl.Length > 1) {
    
                    foreach (string kk in keyspl) {
                        if (kk == string.Empty)
                            continue;
                            
                        keysToAdd[kk.Trim()] = k;
                    }
                }
            }
            
            // Each part gets a copy of the joined entry's fields; a part that already had its own
            // "text" keeps it, and an existing table is updated in place rather than replaced.
            // Example: "knife,blade" {text "knife", a 1} plus "blade" {text "Blade"} leaves
            // "blade" as {text "Blade", a 1}.
            foreach (string tkk in keysToAdd.Keys) {
                string txt = null;
                
                if ( ((storyData["keywords"] as Hashtable)[tkk] is Hashtable) && RuntimeServices.ToBool(((storyData["keywords"] as Hashtable)[tkk] as Hashtable)["text"])) 
                    txt = ((storyData["keywords"] as Hashtable)[tkk] as Hashtable)["text"] as string;
                    
                Hashtable tkTable = new Hashtable();
                
                Hashtable baseTable = ((storyData["keywords"] as Hashtable)[keysToAdd[tkk] as string] as Hashtable);
                
                foreach (string tablebase in baseTable.Keys) {
                    tkTable[tablebase] = baseTable[tablebase];
                }
                
                if (!string.IsNullOrEmpty(txt))
                    tkTable["text"] = txt;
                
                if (RuntimeServices.ToBool((storyData["keywords"] as Hashtable)[tkk])) {
                    foreach (string t2k in tkTable.Keys)
                        ((storyData["keywords"] as Hashtable)[tkk] as Hashtable)[t2k] = tkTable[t2k];
                } else {
                    (storyData["keywords"] as Hashtable)[tkk] = tkTable;
                }
            }

            // Keywords the texts use that the table does not define (searchKeywords)
            foreach (string id in storyDataToAdd.Keys) {
                // Collected entries fill only ids that are still undefined after the alias
                // expansion above.
                if (!RuntimeServices.ToBool((storyData["keywords"] as Hashtable)[id]))
                    (storyData["keywords"] as Hashtable)[id] = storyDataToAdd[id];
            }
        }
    }

    
    /// <summary>
    /// This overload always starts the story, whatever mustStart holds.
    /// </summary>
    public void setStory (Hashtable st,int position,object mustStart) { setStory(st,position,true); }
    
    public void setStoryNumber(int position) { storyNumber = position; }
    
    /// <summary>
    /// Loads a story and its cameras. Start events run first, even for the "empty" story, which
    /// stops there. External files are merged before completeStoryData so their texts get scanned,
    /// and cameras are configured before any start scene is scheduled. With mustStart false the
    /// story is set up with no scene scheduled, which setInWait(false) or setData can fill in
    /// later.
    /// </summary>
    public void setStory (Hashtable st,int position,bool mustStart) {
        storyNumber = position;
        storyData = st;
        // Integer division: days 0 to 3 give week 1, days 4 to 8 give week 2, day 9 gives week 3.
        boughtWeek = (main.day+1)/5 + 1;
        if (RuntimeServices.ToBool(st["script"])) {
            storyMetadata = (st["script"] as Hashtable)["metadata"] as Hashtable;
            storyScenes = (st["script"] as Hashtable)["scenes"] as Hashtable;
        } else {
            storyMetadata = st["metadata"] as Hashtable;
            storyScenes = st["scenes"] as Hashtable;
        }
        
        float time = main.time;
        // The floored day of main.time is written to the metadata's startDay; the startDay field
        // is separate and is set by setInWait(false) and setData.
        int day = (int)Mathf.Floor(time/main.dayConstant);
        
        
        dayObject = new Array();
        nightObject = new Array();

        storyMetadata["startDay"] = day;
        
        
        // storyId always comes from the top-level metadata, even when storyMetadata is the
        // script's metadata.
        storyId = (st["metadata"] as Hashtable)["id"] as string;
        
        // Start events run before the "empty" check below, so they also run for the "empty" story.
        if (RuntimeServices.ToBool(storyMetadata["startEvents"]) && !simCamera)
            main.@object.events.processEvents(storyMetadata["startEvents"] as Array,this);
        
        if (storyId == "empty")
            return;

        // External file names are stripped of the story id, slashes and "external": for story
        // "abc", "abc_call2.json" becomes "call2.json" and then "call2".
        if (main.@object.externalData.ContainsKey(storyId)) {
            foreach (string k in (IEnumerable)main.@object.externalData[storyId]) {
                string file = "external/" + k;
                string dat = main.getResourceFile(file);
                string name = file;
                
                name = name.Replace(storyId + "_","");
                name = name.Replace(storyId,"");
                name = name.Replace("/","");
                name = name.Replace("external","");
                
                
                // Only names whose text after the last dot is "json" are used.
                string[] ext = name.Split('.');
                if (ext[ext.Length-1]!="json")
                    continue;
                
                name = name.Replace(".json","");
                
                // A "scenes" file replaces or adds scenes in script.scenes by key; any other file
                // is a conversation.
                if (name == "scenes") {
                    Hashtable scenesReplace = JSONUtils.ParseJSON(dat);
                    foreach (string sKey in scenesReplace.Keys) {
                        ((st["script"] as Hashtable)["scenes"] as Hashtable)[sKey] = scenesReplace[sKey];
                    }
                } else {
                
                    if (!(st["phoneCalls"] is Hashtable))
                        st["phoneCalls"] = new Hashtable();
                    
                    if (!(st["chats"] is Hashtable))
                        st["chats"] = new Hashtable();
                                    
                    Hashtable loadedData = JSONUtils.ParseJSON(dat);
                
                    // A file whose entry "1" has a "config" value is taken as a chat, any other as
                    // a phone call, keyed by the stripped file name.
                    if (RuntimeServices.ToBool((loadedData["1"] as Hashtable)["config"]))
                        (st["chats"] as Hashtable)[name] = loadedData;
                    else
                        (st["phoneCalls"] as Hashtable)[name] = loadedData;
                }
                
            }
        }
        
        completeStoryData();
        
        int totalCameras = RuntimeServices.UnboxInt32(storyMetadata["cameras"]);
        cameras = new ScriptController[totalCameras];
        lastScene = new string[totalCameras];
        currentScene = new string[totalCameras];
        nextScene = new string[totalCameras];
        
        isPlaying = new bool[totalCameras];
        
        nightObject = new Array();
        
        // Camera i is the i-th child of this object; each gets a child named "emptyObject" (the id
        // stopRecording's wait step uses), a storyCameraInterface and a ScriptController.
        for (int i=0;i<totalCameras;i++) {
            GameObject cameraObject = transform.GetChild(i).gameObject;
            
            GameObject shootObject = new GameObject("emptyObject");
            shootObject.transform.parent = cameraObject.transform;
            cameraObject.AddComponent<storyCameraInterface>();
            
            // The camera whose 1-based number equals secondaryScenes.config.cam also gets the
            // SecondaryScriptController, added before its ScriptController.
            if ( RuntimeServices.ToBool((storyData["script"] as Hashtable)["secondaryScenes"]) && RuntimeServices.EqualityOperator((((storyData["script"] as Hashtable)["secondaryScenes"] as Hashtable)["config"] as Hashtable)["cam"], i+1) ) {
                cameraObject.AddComponent<SecondaryScriptController>();
                secondaryScene = cameraObject.GetComponent<SecondaryScriptController>();
                secondaryScene.configure(transform.GetChild(i).gameObject,this);
            }
    
            ScriptController scriptController = cameraObject.AddComponent<ScriptController>();
            scriptController.configure(transform.GetChild(i).gameObject,this);
            cameras[i] = scriptController;
        }
        
        // A story can be recorded only when it defines recordings.
        if (RuntimeServices.ToBool(storyData["recordings"]))
            recordable = true;
        
        // Each static text names a child object and a text id; a locationText is added when
        // missing, and the text goes through the object's TextController, or straight into its
        // TextMesh through getString.
        if (RuntimeServices.ToBool(storyData["staticTexts"])) {
            foreach (Hashtable s in (storyData["staticTexts"] as Array)) {
                Transform textObject = main.searchInChildren(transform,s["gameObject"] as string);

                if (!textObject.gameObject.GetComponent<locationText>()) {
                    textObject.gameObject.AddComponent<locationText>();
                    textObject.gameObject.GetComponent<locationText>().ownStart = true;
                }

                textObject.gameObject.GetComponent<locationText>().setId(s["text"] as string);
                
                if (textObject.gameObject.GetComponent<TextController>())
                    textObject.gameObject.GetComponent<TextController>().setText(s["text"] as string,this);
                else
                    textObject.gameObject.GetComponent<TextMesh>().text = main.@object.getString(s["text"] as string);
           
            }
        }
 
        if (!mustStart)
            return;

        // The start scene is "startScene", plus "startScene2" when set, or else "scene1";
        // adjustTime runs before changeScene, which computes the time once more.
        Hashtable startScene;
        if (RuntimeServices.ToBool(storyMetadata["startScene"])) {
            startScene = storyScenes[storyMetadata["startScene"]] as Hashtable;
            adjustTime(startScene);
            
            changeScene(storyMetadata["startScene"] as string);
            
            if (RuntimeServices.ToBool(storyMetadata["startScene2"])) {
                startScene = storyScenes[storyMetadata["startScene2"]] as Hashtable;
                adjustTime(startScene);
                
                changeScene(storyMetadata["startScene2"] as string);
            }
        } else {
            startScene = storyScenes["scene1"] as Hashtable;
            adjustTime(startScene);
            changeScene("scene1");
        }
        
    }
    

    
    public ScriptController getScriptController (int i) { return cameras[i]; }
    
    /// <summary>
    /// These four setters pass the value to every camera's ScriptController.
    /// </summary>
    public void setInternalVar (string val) {   
        for (int i=0;i<cameras.Length;i++)
            (cameras[i] as ScriptController).setInternalVar(val);
    }
    
    public void setInternalVar2 (string val) {   
        for (int i=0;i<cameras.Length;i++)
            (cameras[i] as ScriptController).setInternalVar2(val);
    }
    
    public void setInternalVar3 (string val) {   
        for (int i=0;i<cameras.Length;i++)
            (cameras[i] as ScriptController).setInternalVar3(val);
    }
    
    public void setInternalVar4 (string val) {   
        for (int i=0;i<cameras.Length;i++)
            (cameras[i] as ScriptController).setInternalVar4(val);
    }
    
    /// <summary>
    /// Returns the first camera in index order whose script is playing, or null when none is.
    /// </summary>
    public ScriptController getActiveScriptController () {
        foreach (ScriptController cam in cameras) {
            if (cam.isPlaying()) {
                return cam;
            }
        }
        
        return null;
    }

    public ScriptController getCamera (int cam) { return cameras[cam]; }
    
    /// <summary>
    /// Destroys the waiting overlays that setInWait put on each camera child and clears both
    /// waiting flags.
    /// </summary>
    public void removeMonkeyBrench () {

        for (int cam=0;cam<transform.childCount;cam++) {
            GameObject cameraGameObject = transform.GetChild(cam).gameObject;
            
            if (cameraGameObject.transform.Find("tplwaitingCam"))
                Destroy(cameraGameObject.transform.Find("tplwaitingCam").gameObject);
            
            if (cameraGameObject.transform.Find("tplwaitingCamText"))
                Destroy(cameraGameObject.transform.Find("tplwaitingCamText").gameObject);           
            
            isWaiting = false;
            
            isWaitingMonkeyBrench = false;
        }
    }
    
    /// <summary>
    /// true puts waiting overlays over every camera and turns the feed effects off; false sets
    /// startDay to today, turns the effects on from the template object named by effectName, and
    /// schedules the start scenes as setStory does.
    /// </summary>
    public void setInWait (bool status) {     
        if (!status)
            startDay = main.day;
            
        isWaiting = status;
        
        if (status) {
            isWaitingMonkeyBrench = true;
            
            for (int cam=0;cam<transform.childCount;cam++) {
                GameObject cameraGameObject = transform.GetChild(cam).gameObject;
                
                GameObject waitingObject = null;
                
                // The multi-camera template is used when the story has more than one camera.
                if (cameras.Length > 1)
                    waitingObject = Instantiate(main.getObject("tplwaitingCamMulti"));
                else
                    waitingObject = Instantiate(main.getObject("tplwaitingCam"));
                    
                // Both overlays are renamed to the names removeMonkeyBrench looks for and take
                // their camera's layer.
                waitingObject.transform.parent = cameraGameObject.transform;
                waitingObject.transform.localPosition = new Vector3(0,0,-700);
                waitingObject.name = "tplwaitingCam";
                waitingObject.layer = waitingObject.transform.parent.gameObject.layer;
                
                GameObject waitingText = Instantiate(main.getObject("tplwaitingCamText"));
                waitingText.transform.parent = cameraGameObject.transform;
                waitingText.transform.localPosition = new Vector3(0,-0.472f,-701);
                waitingText.name = "tplwaitingCamText";
                waitingText.layer = waitingText.transform.parent.gameObject.layer;
            }
            
            // Effects are changed on the first camera's feed and, when a second child has a
            // storyCameraInterface with a camera object, on that feed too.
            GameObject cameraObject = transform.GetChild(0).gameObject.GetComponent<storyCameraInterface>().cameraObject.gameObject;
            
            disableEffect(cameraObject);

            if (this.transform.childCount>1 && transform.GetChild(1).gameObject.GetComponent<storyCameraInterface>() && transform.GetChild(1).gameObject.GetComponent<storyCameraInterface>().cameraObject) {
                Debug.Log(this.name + ">" + this.transform.GetChild(1).name);
                cameraObject = transform.GetChild(1).gameObject.GetComponent<storyCameraInterface>().cameraObject.gameObject;
                disableEffect(cameraObject);
            }
            
            
        } else {
            GameObject cameraObject = transform.GetChild(0).gameObject.GetComponent<storyCameraInterface>().cameraObject.gameObject;
            GameObject tmpCameraObject = main.getObject(effectName);
            postVHSPro VHSPro = tmpCameraObject.GetComponent<postVHSPro>();
            
            enableEffect(cameraObject,VHSPro);

            if (this.transform.childCount>1 && transform.GetChild(1).gameObject.GetComponent<storyCameraInterface>() && transform.GetChild(1).gameObject.GetComponent<storyCameraInterface>().cameraObject) {
                cameraObject = transform.GetChild(1).gameObject.GetComponent<storyCameraInterface>().cameraObject.gameObject;
                enableEffect(cameraObject,VHSPro);
            }
                
            Hashtable startScene;
            if (RuntimeServices.ToBool(storyMetadata["startScene"])) {
                startScene = storyScenes[storyMetadata["startScene"]] as Hashtable;
                
                adjustTime(startScene);
                
                changeScene(storyMetadata["startScene"] as string);
                
                if (RuntimeServices.ToBool(storyMetadata["startScene2"])) {
                    startScene = storyScenes[storyMetadata["startScene2"]] as Hashtable;
                    
                    adjustTime(startScene);
                    
                    changeScene(storyMetadata["startScene2"] as string);
                }
                
            } else {
                startScene = storyScenes["scene1"] as Hashtable;
                
                adjustTime(startScene);
                
                changeScene("scene1");

            }
        }
    }

    /// <summary>
    /// Returns currentScene[cam] while the last started camera is playing, "default" otherwise.
    /// </summary>
    public string getStatus (int cam) {
        if ((cameras[cameraPlaying] as ScriptController).isPlaying())
            return currentScene[cam];

        return "default";
    }
    
    public bool imMainCamera() { return monitor.status == "large"; }
    
    public void Start(){
            // Recreated here in case the list was left null.
            if (keywordsFound == null)
                keywordsFound = new Array();

    }
    
    public void changeScene (string s) { changeScene(s,false); }
    
    /// <summary>
    /// Pauses the cameraPan of every camera child that has one.
    /// </summary>
    public void pauseCamera() {
        for (int i=0;i<gameObject.transform.childCount;i++) {
            GameObject go = gameObject.transform.GetChild(i).gameObject;
            
            if (go.GetComponent<cameraPan>())
                go.GetComponent<cameraPan>().pause();
        }
    }

    /// <summary>
    /// Computes a scene's "time", the game time at which updateCameras starts it, and stores it in
    /// the scene table passed in. The hour is "hour" plus 24 for each "day", both strings: hour
    /// "14", day "1" gives 38. "modify" and "hourThreshold" may be strings or condition Arrays,
    /// which processConditions resolves to a table holding the value.
    /// </summary>
    private void adjustTime (Hashtable storyData) {
        
        float tmpHour = float.Parse(storyData["hour"] as string);
        if (RuntimeServices.ToBool(storyData["day"]))
            tmpHour += float.Parse(storyData["day"] as string) * 24;
        
        string modif = null;
        
        if (RuntimeServices.ToBool(storyData["modify"])) {
            if (storyData["modify"] is Array) {
                Array vars_te = main.@object.processConditions(storyData["modify"] as Array,this,null);
                modif = (vars_te[0] as Hashtable)["modify"] as string;
            } else
                modif = storyData["modify"] as string;
        }
        
        // Without a modifier the hour counts from game start, so 38 gives 38 * hourConstant.
        // "today" and "nextDay" add the current or next day's start, and "now" gives a time just
        // past, so the scene is due at once.
        if (!string.IsNullOrEmpty(modif)) {
            if (modif == "nextDay")
                storyData["time"] = tmpHour * main.hourConstant + ((main.day + 1)* main.dayConstant);
            else if (modif == "today")
                storyData["time"] = tmpHour * main.hourConstant + (main.day* main.dayConstant);
            else if (modif == "now")
                storyData["time"] = main.time - 10;
            else if (modif == "nextAvailable") {
                // "nextAvailable" uses today at that hour unless the hour has been reached, then
                // 24 hours later: at hour 15, "9" gives tomorrow's 9, at hour 8 it gives today's
                // 9.
                if (main.hour >= tmpHour)
                    storyData["time"] = (24)*main.hourConstant + tmpHour * main.hourConstant + (main.day *main.dayConstant);
                else
                    storyData["time"] = tmpHour * main.hourConstant + (main.day *main.dayConstant);
            } else if (modif == "random") {
                float randomRange;
                
                if (storyData["random"] is Array) {
                    Array vars = main.@object.processConditions(storyData["random"] as Array,this,null);
                    
                    randomRange = RuntimeServices.UnboxSingle((vars[0] as Hashtable)["random"]);
                } else
                    randomRange = RuntimeServices.UnboxSingle(storyData["random"]);
                
                // "random" counts the hour from now and adds between 0.1 and randomRange hours:
                // hour "2" with random 3 at hour 10 lands 12.1 to 15 hours into the day.
                float rand = UnityEngine.Random.Range (0.1f, randomRange);
                
                storyData["time"] = ((main.hour + tmpHour) * main.hourConstant + (main.day * main.dayConstant)) + rand * main.hourConstant;
                
            }
            
        } else
            storyData["time"] = tmpHour * main.hourConstant;
        
        
        // The threshold moves the time by a random number of hours: "+2" later by 0 to 2, "-2"
        // earlier by 0 to 2, and "2" either way by up to 2.
        if (RuntimeServices.ToBool(storyData["hourThreshold"])) {
            string thres = null;
            
            if (storyData["hourThreshold"] is Array) {
                Array vars_th = main.@object.processConditions(storyData["hourThreshold"] as Array,this,null);
                
                thres = (vars_th[0] as Hashtable)["hourThreshold"] as string;
            } else
                thres = storyData["hourThreshold"] as string;
                
            string signoTH = thres.Substring(0,1);
            float posTH;
            
            float tmphoraTH = float.Parse(thres);
            
            if (signoTH == "+")
                posTH = UnityEngine.Random.Range (0f, tmphoraTH);
            else if (signoTH == "-")
                posTH = -UnityEngine.Random.Range (0f, Mathf.Abs(tmphoraTH));
            else
                posTH = UnityEngine.Random.Range (-tmphoraTH, tmphoraTH);
            
            float tmptime = RuntimeServices.UnboxSingle(storyData["time"]);
            storyData["time"] = tmptime + posTH * main.hourConstant;
        }
    }
    
    /// <summary>
    /// Schedules scene s on the camera named by its "camera" value by writing its id into
    /// nextScene; "end" or an empty id goes to every camera instead. The scene's time is recomputed
    /// and its selectedGoto chosen now. force marks the camera idle and runs Update at once instead
    /// of waiting for the next frame.
    /// </summary>
    public void changeScene (string s,bool force) {
        Hashtable scene = storyScenes[s] as Hashtable;
        
        if (scene == null)
            Debug.Log("before error " + this.name + " s:" + s);
            
        if (s == "end" || string.IsNullOrEmpty(s)) {
            for (int i=0;i<nextScene.Length;i++)
                nextScene[i] = s;
        }else {
            // Scene "camera" values are 1-based in the data.
            int cameraNum = RuntimeServices.UnboxInt32(scene["camera"]);
            cameraNum--;
            
            adjustTime(scene);
            // keepFlow makes the scene's goto the scene this camera was waiting for, so after it
            // ends the camera returns to that one.
            if (RuntimeServices.ToBool(scene["keepFlow"])) {
                scene["goto"] = nextScene[cameraNum];
                scene["selectedGoto"] = (!object.Equals(scene["goto"], "")) ? scene["goto"] : nextScene[cameraNum];
            }
            
            nextScene[cameraNum] = string.Copy(s);
            
            // A plain string goto is used as it is. In an Array, a non-empty first entry means a
            // random pick from all entries; an empty one means the Array holds conditions and
            // processConditions chooses the goto.
            if (RuntimeServices.ToBool(scene["goto"]) && !RuntimeServices.ToBool(scene["keepFlow"])) {
                string selectedGoto = scene["goto"] as string;
                
                if (scene["goto"] is Array) {
                    Array gt = scene["goto"] as Array;
                    
                    if (!string.IsNullOrEmpty(gt[0] as string)) {
                        int randNum = UnityEngine.Random.Range(0,gt.length);
                        selectedGoto = gt[randNum] as string;
                    }
                    else {
                        Array vars = main.@object.processConditions(scene["goto"] as Array,this,null);
                        selectedGoto = (vars[0] as Hashtable)["goto"] as string;
                    }
                }
                
                scene["selectedGoto"] = selectedGoto;
            }

            // With force the camera is marked idle, so updateCameras treats the new scene as
            // waiting rather than waiting for a script to end.
            if (force) {
                isPlaying[cameraNum] = false;
                Update();
            }
                
        }
        
    }
        
    /// <summary>
    /// Plays actions at once on camera 1 as a made-up scene whose goto is the scene camera 1 was
    /// waiting for; executeScene copies that id into currentScene[0].
    /// </summary>
    public void forceScene (Array actions) {
        Hashtable newScene = new Hashtable();
        
        newScene["script"] = actions;
        newScene["animation"] = "";
        newScene["camera"] = 1;
        newScene["goto"] = nextScene[0];

        storyData["selectedGoto"] = nextScene[0];
        
        executeScene(newScene);
        
    }
    
    /// <summary>
    /// camera is 0-based here, unlike a scene's "camera" value; the script plays outside any scene,
    /// and the camera's video-correct flag is cleared first.
    /// </summary>
    public void executeScript (Array script,int camera) {
        isPaused = false;

        isPlaying[camera] = true;
        cameraPlaying = camera;
        cameras[camera].isVideoCorrect = false;
        (cameras[camera] as TemplateScriptController).Play(script);
    }
    
    public void executeSecondaryScript (Array script) {

        (secondaryScene as TemplateScriptController).Play(script);
    }
    
    /// <summary>
    /// currentScene takes the waiting id while nextScene keeps it, so when the script ends
    /// updateCameras can compare lastScene with nextScene. The scene's start events run after its
    /// script has started.
    /// </summary>
    public void executeScene(Hashtable scene) {
    
        int cameraNum = RuntimeServices.UnboxInt32(scene["camera"]);
        cameraNum--;

        currentScene[cameraNum] = nextScene[cameraNum];
        isPlaying[cameraNum ] = true;

        (cameras[cameraNum] as TemplateScriptController).Play(scene["script"] as Array);
        
        if (RuntimeServices.ToBool(scene["startEvents"]) && !simCamera)
            main.@object.events.processEvents(scene["startEvents"] as Array,this);
        
        cameraPlaying = cameraNum;

    }
    
    /// <summary>
    /// Day objects get the day alpha and night objects its complement: alpha 0.25 gives night
    /// sprites 0.75.
    /// </summary>
    public void updateTime () {
        if (dayObject == null && nightObject == null)
            return;
            
        float alpha = main.@object.getDayAlpha();

        int i = 0;
        for (; i<dayObject.length; i++) {
            float newalpha = alpha;
            Color setColor = (dayObject[i] as SpriteRenderer).color;
            setColor.a = newalpha;
            (dayObject[i] as SpriteRenderer).color = setColor;
        }
        

        i=0;
        for (;  i<nightObject.length; i++) {  
            float newalpha = 1-alpha;
            Color setColor = (nightObject[i] as SpriteRenderer).color;
            setColor.a = newalpha;
            (nightObject[i] as SpriteRenderer).color = setColor;
        }

    }
    
    /// <summary>
    /// With the secondary controller gone, manageSecondaryScene returns at once.
    /// </summary>
    public void disableSecundary () {
        secondaryScene = null;
    }
    
    /// <summary>
    /// Puts two template copies on the camera: the end marker at local (1.1, -0.75) and the gray
    /// overlay at z -200, both on the camera's layer; setData calls this for each camera of a
    /// canceled story.
    /// </summary>
    public void showEndCamera (int camNum) {
        GameObject tmpevcamera = Instantiate(main.getObject("tplEndCamera"));
        tmpevcamera.layer = ((cameras[camNum] as ScriptController).gameObject.layer);
        tmpevcamera.transform.parent = (cameras[camNum] as ScriptController).gameObject.transform;
        Vector3 endPosition = tmpevcamera.transform.localPosition;
        endPosition.x = 1.1f;
        endPosition.y = -0.75f;
        tmpevcamera.transform.localPosition = endPosition;
        
        GameObject tmpevcamera2 = Instantiate(main.getObject("tplEndCameraGray"));
        tmpevcamera2.layer = ((cameras[camNum] as ScriptController).gameObject.layer);
        tmpevcamera2.transform.parent = (cameras[camNum] as ScriptController).gameObject.transform;
        tmpevcamera2.transform.localPosition = new Vector3(0, 0, -200);

    }
    
    /// <summary>
    /// Starts a random secondary scene when none is playing and its time has come. The next start
    /// is periodicity hours plus or minus up to threshold hours away, so periodicity "6" and
    /// threshold "1" give 5 to 7 hours.
    /// </summary>
    public void manageSecondaryScene () {
        if (!secondaryScene)
            return;
            
        if (secondaryScene.isPlaying())
            return;
        
        if (main.time<nextSecondaryTime)
            return;

            
        Hashtable config = ((storyData["script"] as Hashtable)["secondaryScenes"] as Hashtable)["config"] as Hashtable;
        float proba = float.Parse(config["periodicity"] as string) * main.hourConstant;
        float threshold = float.Parse(config["threshold"] as string);
        proba += UnityEngine.Random.Range(-threshold,threshold) * main.hourConstant;

        nextSecondaryTime = main.time + proba;

        Hashtable scenes = ((storyData["script"] as Hashtable)["secondaryScenes"] as Hashtable)["scenes"] as Hashtable;
        
        // The integer Random.Range excludes its maximum, so the index is 0 to Count - 1, and the
        // key at that position in enumeration order is used.
        int selected = UnityEngine.Random.Range(0,scenes.Keys.Count);
        Hashtable storyScenesternal = ((storyData["script"] as Hashtable)["secondaryScenes"] as Hashtable)["scenes"] as Hashtable;
  
        int k = 0;
        string selKey = null;
        foreach (string key in scenes.Keys) {
            selKey = key;
            
            if (k == selected)
                break;
            
            k++;
        }
            
        Array script = (storyScenesternal[selKey] as Hashtable)["script"] as Array;
        
        (secondaryScene as TemplateScriptController).Play(script);
    }
    
    public bool[] getIsPlaying () { return isPlaying; }
    
    /// <summary>
    /// Shows a status popup only when the story's diary page object exists; the message chosen by
    /// status has "{%storyNumber}" replaced by the story number.
    /// </summary>
    private void addStatusNotification (string status) {
        if (!main.getObject("diaryStory/diary" + getStoryId()))
            return; 
        
        string message = null;

        if (status == "canceled")
            message = (main.@object.getString("misc2","popupSinSenal") as string);
        
        if (status == "end")
            message = (main.@object.getString("misc2","popupCompletada") as string );
        
        if (status == "pending")
            message = (main.@object.getString("misc2","popupPendiente") as string );
            
        message = message.Replace("{%storyNumber}", getStoryNumber().ToString());
            
        main.getObject("storyNotificationesContainer").GetComponent<StoryNotificationesContainerController>().addNotification(message);
            
    }
    
    public void setEndDiary () { setEndDiary(false); }
    
    /// <summary>
    /// Ends the story: it stops being recordable and the diary closes, a canceled story stays
    /// canceled, and an ended one is processed again only with force. The browser, chat, diary tabs
    /// and newspaper are then refreshed.
    /// </summary>
    public void setEndDiary (bool force) {
        recordable=false;
        diaryOpen =false;
        
        if (diaryState == "canceled")
            return;

        if (diaryState == "end" && !force)
            return;
            
        // closed makes the end notification appear at most once per controller, and only when at
        // least one keyword was found.
        if (!closed && keywordsListHashtable.Keys.Count>0) {
            closed = true;
            addStatusNotification("end");
        }
        diaryState = "end";
        
        main.getObject("Browser").GetComponent<BrowserController>().wordAdded(this);
        
        main.getObject("Chat").GetComponent<ChatController>().removeChat(this);
        
        main.getObject("diaryObject").GetComponent<diaryController>().updateTabs();
        main.getObject("diaryObject").GetComponent<diaryController>().disablePage(storyId);
        main.getObject("Newspapper").GetComponent<NewspapperController>().reloadNewspapper();
    }
    
    public void setPendingDiary () { setPendingDiary(false); }

    public void setPendingDiary (bool force) {
        recordable=false;
        diaryOpen =false;
        
        // Only a story with no outcome yet becomes pending; a pending one runs again only with
        // force, and any other state returns at once.
        if (diaryState == "pending" && force != false) {
        
        } else if (diaryState != string.Empty)
            return;

        diaryState = "pending";
        
        addStatusNotification("pending");
        
        main.getObject("diaryObject").GetComponent<diaryController>().updateTabs();
        main.getObject("diaryObject").GetComponent<diaryController>().disablePage(storyId);
        
        main.getObject("Browser").GetComponent<BrowserController>().wordAdded(this);
        main.getObject("Newspapper").GetComponent<NewspapperController>().reloadNewspapper();
    }
    
    /// <summary>
    /// Cancels the story and returns true the first time; a story that is already canceled returns
    /// false and changes nothing beyond recordable and diaryOpen.
    /// </summary>
    public bool setCancelDiary () {
        recordable=false;
        diaryOpen =false;
        
        if (diaryState == "canceled")
            return false;
        
        main.getObject("Browser").GetComponent<BrowserController>().wordAdded(this);

        diaryState = "canceled";
        addStatusNotification("canceled");
        
        main.getObject("Chat").GetComponent<ChatController>().removeChat(this);
        
        main.getObject("diaryObject").GetComponent<diaryController>().updateTabs();
        Debug.Log("this.diaryState " + diaryState);
        main.getObject("diaryObject").GetComponent<diaryController>().disablePage(storyId);

        
        main.@object.addClubWarning();
        main.getObject("Newspapper").GetComponent<NewspapperController>().reloadNewspapper();
        return true;
    }
    
    /// <summary>
    /// Restores a save made by collectData onto a story already set up by setStory, which supplies
    /// cameras, storyScenes and keyword definitions. Keywords come back through addKeyword, then
    /// scene slots and times, internal variables, camera object states and selected gotos.
    /// </summary>
    public void setData (Hashtable data) {
        string icon = null;
        
        // A saved clip restores the snapshot, clip data and diary icon, which depends on the
        // clip's "isValid"; the diary is updated again after the keywords are added.
        if (RuntimeServices.ToBool(data["videoImage"])) {
            videoSnapshot = data["videoImage"] as byte[];
            recordedVideo = data["recordedVideo"] as Hashtable;
            
            icon = "videoIncorrecto";
            
            if (RuntimeServices.ToBool(recordedVideo["isValid"]))
                icon = "videoCorrecto";
                
            main.getObject("diaryObject").GetComponent<diaryController>()
                .changeWordId(this,"video",icon);
                
            main.getObject("diaryObject").GetComponent<diaryController>()
                .reload();
        }
        
        // Written only when the saved value is truthy, so a saved false keeps the current value.
        if (RuntimeServices.ToBool(data["cameraPanStopped"]))
            cameraPanStopped = RuntimeServices.UnboxBoolean(data["cameraPanStopped"]);
       
        forceSceneDemoExecuted = RuntimeServices.UnboxBoolean(data["forceSceneDemoExecuted"]);
        
        // Each saved keyword is re-added by id, so its definition must still exist; the saved
        // "state" and "text" only adjust the diary word afterwards.
        foreach (Hashtable key in data["keywords"] as Array) {
            Hashtable id = key;
            Hashtable objectData = new Hashtable();
            
            objectData["id"] = id["id"];
                
            addKeyword(id["id"] as string);
            
            // A "normal" state marks the word as seen and read in the diary.
            if (object.Equals(id["state"], "normal")) {
                if (! (keywordsListHashtable[id["id"]] is Hashtable) )
                    continue;
                    
                (keywordsListHashtable[id["id"]] as Hashtable)["seen"] = true;
                main.getObject("diary" + getStoryId() + "/diaryWord" + id["id"]).GetComponent<keywordInterface>().setReaded();
            }
            
            // The "time" word gets its saved display text back, and its textId is that text
            // without colons, so "10:30" gives "1030".
            if (object.Equals(objectData["id"], "time")) {
                main.getObject("diary" + getStoryId() + "/diaryWord" + id["id"]).GetComponent<TMPro.TextMeshProUGUI>().text = (id["text"] as string);
                main.getObject("diary" + getStoryId() + "/diaryWord" + id["id"]).GetComponent<keywordInterface>().text = (id["text"] as string);
                main.getObject("diary" + getStoryId() + "/diaryWord" + id["id"]).GetComponent<keywordInterface>().textId = (id["text"] as string).Replace(":","");
            }
        }
        
        if (RuntimeServices.ToBool(data["videoImage"])) {

            main.getObject("diaryObject").GetComponent<diaryController>()
                .changeWordId(this,"video",icon);
                
            main.getObject("diaryObject").GetComponent<diaryController>()
                .reload();
        }
            
        main.getObject("diaryObject").GetComponent<diaryController>().generateKeywords(this);
        
        hintConsumed = RuntimeServices.UnboxBoolean(data["hintConsumed"]);
        miscData = data["miscData"] as Hashtable;
        effectName = data["effectName"] as string;
        boughtWeek = RuntimeServices.UnboxInt32(data["boughtWeek"]);
        startDay = RuntimeServices.UnboxInt32(data["startDay"]);
        storyNumber = RuntimeServices.UnboxInt32(data["storyNumber"]);
        secondaryCamBought = RuntimeServices.UnboxBoolean(data["secondaryCamBought"]);
        if (data.ContainsKey("recordable"))
            recordable=RuntimeServices.UnboxBoolean(data["recordable"]);
        
        // Each "time" entry with a sceneId puts that scene back in nextScene with its saved time
        // and restores the camera's internal variables; cameras without one keep an empty next
        // scene.
        internalTime = float.Parse(data["internalTime"] as string);
        nextScene = new string[(data["time"] as Array).length];
        for (int i=0;i<(data["time"] as Array).length;i++) {
            nextScene[i] = string.Empty;
            Hashtable s = (data["time"] as Array)[i] as Hashtable;
            
            // Any entry whose cameraPan is false or missing turns pan off for the whole story.
            if (!RuntimeServices.ToBool(s["cameraPan"]))
                pan = false;

            if (!RuntimeServices.ToBool(s["sceneId"])) {
                continue;
            }
            
            nextScene[i] = s["sceneId"] as string;

            Hashtable scene = storyScenes[s["sceneId"]] as Hashtable;
            scene["time"] = float.Parse(s["time"] as string);
            
            if (RuntimeServices.ToBool(s["internalVarPointer"]))
                ((cameras[i] as ScriptController) as TemplateScriptController).setInternalVarPointer ( RuntimeServices.UnboxInt32(s["internalVarPointer"]) );
            
            if (RuntimeServices.ToBool(s["internalVar1"]))
                ((cameras[i] as ScriptController) as TemplateScriptController).setInternalVar ( s["internalVar1"] as string );
            
            if (RuntimeServices.ToBool(s["internalVar2"]))
                ((cameras[i] as ScriptController) as TemplateScriptController).setInternalVar2 ( s["internalVar2"] as string );
            
            if (RuntimeServices.ToBool(s["internalVar3"]))
                ((cameras[i] as ScriptController) as TemplateScriptController).setInternalVar3 ( s["internalVar3"] as string );
            
            if (RuntimeServices.ToBool(s["internalVar4"]))
                ((cameras[i] as ScriptController) as TemplateScriptController).setInternalVar4 ( s["internalVar4"] as string );
            
        }
        
        diaryState = data["diaryState"] as string;
        diaryOpen = RuntimeServices.UnboxBoolean(data["diaryOpen"]);
        
        if (diaryState == "canceled") {
            for (int i=0;i<(data["state"] as Array).length;i++)
                showEndCamera(i);
        }
        
        
        // Each saved state is a camera index holding child object names; keys containing
        // "cameraID" or "tplWaitingCam", and names the camera no longer has, are skipped.
        for (int i=0;i<(data["state"] as Array).length;i++) {
            foreach (string key in ((data["state"] as Array)[i] as Hashtable).Keys) {
                Hashtable vars = ((data["state"] as Array)[i] as Hashtable)[key] as Hashtable;
                
                if (key.Contains("cameraID")) {
                    
                } else if (key.Contains("tplWaitingCam")) {
                    continue;
                } else {
                    
                    if (!transform.GetChild(i).Find(key)) {
                        continue;
                    }
                    
                    GameObject obj = transform.GetChild(i).Find(key).gameObject;


                    // A hidden renderer also turns off the object's colliders and the renderers of
                    // its direct children.
                    if (obj.GetComponent<Renderer>()) {
                        obj.GetComponent<Renderer>().enabled = RuntimeServices.UnboxBoolean(vars["enabled"]);
                        if (!RuntimeServices.ToBool(vars["enabled"])) {
                            
                            if (obj.GetComponent<Collider>())
                                obj.GetComponent<Collider>().enabled = false;
                            
                            if (obj.GetComponent<Collider2D>())
                                obj.GetComponent<Collider2D>().enabled = false;
                                
                            for (int j=0;j<obj.transform.childCount;j++)
                                if (obj.transform.GetChild(j).GetComponent<Renderer>())
                                    obj.transform.GetChild(j).GetComponent<Renderer>().enabled = false;
                        }
                    }
                    

         
                    // An object named "mano" always plays "ruido", whatever animation was saved.
                    if (RuntimeServices.ToBool(vars["animation"]) || obj.name == "mano") {
                        if (!obj.GetComponent<animationInterface>())
                            obj.AddComponent<animationInterface>();
                        
                        obj.GetComponent<animationInterface>().Start();
        
                        if (obj.name == "mano")
                            obj.GetComponent<animationInterface>().Play("ruido");
                        else
                            obj.GetComponent<animationInterface>().Play(vars["animation"] as string);

                        // A speed of 0 counts as false, so it is matched separately to be restored
                        // as well.
                        if (RuntimeServices.ToBool(vars["animationSpeed"]) || RuntimeServices.EqualityOperator(vars["animationSpeed"], 0))
                            obj.GetComponent<animationInterface>().setAnimationSpeed(RuntimeServices.UnboxSingle(vars["animationSpeed"]));
                    }
                   
                    Vector3 position = obj.transform.localPosition;
                    position.x = RuntimeServices.UnboxSingle((vars["position"] as Hashtable)["x"]);
                    position.y = RuntimeServices.UnboxSingle((vars["position"] as Hashtable)["y"]);
                    position.z = RuntimeServices.UnboxSingle((vars["position"] as Hashtable)["z"]);
                    obj.transform.localPosition = position;
                    
                    // Only the x, y and z components of the rotation are restored, one at a time;
                    // w keeps its current value.
                    Quaternion rotation = obj.transform.rotation;
                    rotation.x = RuntimeServices.UnboxSingle((vars["rotation"] as Hashtable)["x"]);
                    obj.transform.rotation = rotation;
                    rotation = obj.transform.rotation;
                    rotation.y = RuntimeServices.UnboxSingle((vars["rotation"] as Hashtable)["y"]);
                    obj.transform.rotation = rotation;
                    rotation = obj.transform.rotation;
                    rotation.z = RuntimeServices.UnboxSingle((vars["rotation"] as Hashtable)["z"]);
                    obj.transform.rotation = rotation;
                    
                    // Active state is applied after position and rotation, so inactive objects get
                    // their transform too.
                    bool enabledGO = RuntimeServices.UnboxBoolean(vars["enabledGO"]);
                    obj.SetActive(enabledGO);

                    if (RuntimeServices.ToBool(vars["childrens"])) {
                        foreach (string childrenKey in (vars["childrens"] as Hashtable).Keys) {
                            if (obj.transform.Find(childrenKey)) {
                                obj.transform.Find(childrenKey).gameObject.GetComponent<Renderer>().enabled = RuntimeServices.UnboxBoolean((vars["childrens"] as Hashtable)[childrenKey]);
                                
                            }
                        }
                    }
                }
            }
        }
        
        // Scene slot arrays are copied up to the shorter of the saved and current lengths.
        for(int i=0;i<(data["lastScene"] as Array).length && i<lastScene.Length;i++) {
            lastScene[i] = (data["lastScene"] as Array)[i] as string;
        }
        
        for(int i=0;i<(data["currentScene"] as Array).length && i<currentScene.Length;i++) {
            currentScene[i] = (data["currentScene"] as Array)[i] as string;
        }
        
        // "_empty_" is collectData's mark for a camera with nothing scheduled and turns back into
        // null.
        for(int i=0;i<(data["nextScene"] as Array).length && i<nextScene.Length;i++) {
            if (object.Equals((data["nextScene"] as Array)[i], "_empty_"))
                nextScene[i] = null;
            else
                nextScene[i] = (data["nextScene"] as Array)[i] as string;
        }
        
        // Each scene's chosen goto is restored, so a random or conditional choice made before
        // saving stays the same.
        if (storyScenes != null) {
            Hashtable selGotos = data["selectedGotos"] as Hashtable;
            
            foreach (string key in selGotos.Keys) {
                (storyScenes[key] as Hashtable)["selectedGoto"] = selGotos[key];
            }
        }
    }
    
    private byte[] saveSnapshot () { return videoSnapshot; }
    
    private byte[] getSnapshot (string name) { return videoSnapshot; }

    
    /// <summary>
    /// Builds the save table that setData reads: found keywords with their diary state, per-camera
    /// next scene with time and internal variables, per-camera child object states, selected gotos,
    /// scene slots and flags. The snapshot bytes go into videoImages under the story id.
    /// </summary>
    public Hashtable collectData (Hashtable videoImages) {
        Hashtable data = new Hashtable();
        
        data["secondaryCamBought"] = secondaryCamBought;
        
        data["keywords"] = new Array();
        
        foreach (Hashtable key in keywordsFound) {
            Hashtable k = key;
            Hashtable keywordData = new Hashtable();
            
            keywordData["id"] = k["id"];
            GameObject word = main.getObject("diary" + getStoryId() + "/diaryWord" + k["id"]);
            
            if (object.Equals(k["id"], "time"))
                keywordData["text"] = word.GetComponent<TMPro.TextMeshProUGUI>().text;
            
            // Diary words default to "bold"; a Normal or UpperCase font style counts as read and
            // is saved as "normal".
            keywordData["state"] = "bold";   
            if (word.GetComponent<TMPro.TextMeshProUGUI>()) {
                if (word.GetComponent<TMPro.TextMeshProUGUI>().fontStyle == TMPro.FontStyles.UpperCase || word.GetComponent<TMPro.TextMeshProUGUI>().fontStyle == TMPro.FontStyles.Normal)
                    keywordData["state"] = "normal"; 
            }
            (data["keywords"] as Array).push(keywordData);

        }

        data["internalTime"] = internalTime.ToString();
        data["cameraPanStopped"] = cameraPanStopped;
        data["time"] = new Array();
        data["forceSceneDemoExecuted"] = forceSceneDemoExecuted;
        data["videoSnapshot"] = videoSnapshot;

        data["recordable"] = recordable;
        
        // A camera gets a scene entry only when its next scene has a computed time; other cameras
        // save an empty table.
        for (int i=0;i<transform.childCount;i++) {
            (data["time"] as Array)[i] = new Hashtable();
            if (nextScene!=null && !string.IsNullOrEmpty(nextScene[i])) {
                string scid = nextScene[i];
                Hashtable sc = storyScenes[scid] as Hashtable;
                
                if (!RuntimeServices.ToBool(data["time"])) data["time"] = new Hashtable();
                if (RuntimeServices.ToBool(sc["time"])) {
                    
                    ((data["time"] as Array)[i] as Hashtable)["cameraPan"] = false;
                    // cameraPan is saved as the camera child's cameraPan working state, or false
                    // when it has none.
                    if (transform.GetChild(i) && transform.GetChild(i).GetComponent<cameraPan>())
                        ((data["time"] as Array)[i] as Hashtable)["cameraPan"] = transform.GetChild(i).GetComponent<cameraPan>().working;
                    ((data["time"] as Array)[i] as Hashtable)["sceneId"] = scid;

                    ((data["time"] as Array)[i] as Hashtable)["internalVarPointer"] = ((cameras[i] as ScriptController) as TemplateScriptController).getInternalVarPointer();
                    ((data["time"] as Array)[i] as Hashtable)["internalVar1"] = ((cameras[i] as ScriptController) as TemplateScriptController).getInternalVar1();
                    ((data["time"] as Array)[i] as Hashtable)["internalVar2"] = ((cameras[i] as ScriptController) as TemplateScriptController).getInternalVar2();
                    ((data["time"] as Array)[i] as Hashtable)["internalVar3"] = ((cameras[i] as ScriptController) as TemplateScriptController).getInternalVar3();
                    ((data["time"] as Array)[i] as Hashtable)["internalVar4"] = ((cameras[i] as ScriptController) as TemplateScriptController).getInternalVar4();

                    ((data["time"] as Array)[i] as Hashtable)["time"] = sc["time"].ToString();
                }
            }
                
        }
        

        // For each camera child, every direct child's position, rotation, animation, renderer and
        // active state are saved, plus the renderer state of its own children.
        Array st = new Array(transform.childCount);
        for (int i=0;i<transform.childCount;i++) {
        
            st[i] = new Hashtable();
            // The "snHighway" story saves empty camera states.
            if (getStoryId() == "snHighway")
                continue;

            Hashtable camState = st[i] as Hashtable;
            
            GameObject cameraObject = transform.GetChild(i).gameObject;
            
            for (int child2=0;child2<cameraObject.transform.childCount;child2++) {
                GameObject child = cameraObject.transform.GetChild(child2).gameObject;
                
                camState[child.name] = new Hashtable();
                
                Hashtable chldState = camState[child.name] as Hashtable; 
                
                chldState["position"] = new Hashtable();
                (chldState["position"] as Hashtable)["x"] = child.transform.localPosition.x;
                (chldState["position"] as Hashtable)["y"] = child.transform.localPosition.y;
                (chldState["position"] as Hashtable)["z"] = child.transform.localPosition.z;
                
                chldState["rotation"] = new Hashtable();
                (chldState["rotation"] as Hashtable)["x"] = child.transform.rotation.x;
                (chldState["rotation"] as Hashtable)["y"] = child.transform.rotation.y;
                (chldState["rotation"] as Hashtable)["z"] = child.transform.rotation.z;
                
                if (child.GetComponent<animationInterface>()) {
                    chldState["animation"] = child.GetComponent<animationInterface>().collectData();
                    chldState["animationSpeed"] = child.GetComponent<animationInterface>().getAnimationSpeed();
                }
                chldState["enabled"] = true;
                
                if (child.GetComponent<Renderer>())
                    chldState["enabled"] = child.GetComponent<Renderer>().enabled;
                
                
                // activeInHierarchy is saved and setData applies it with SetActive.
                bool enabledGO = child.activeInHierarchy;
                chldState["enabledGO"] = enabledGO;
                
                if (child.transform.childCount>0) {
                    for (int i2=0;i2<child.transform.childCount;i2++) {
                        GameObject childOfChild = child.transform.GetChild(i2).gameObject;

                        if (!childOfChild.GetComponent<Renderer>())
                            continue;
                            
                        if (!RuntimeServices.ToBool(chldState["childrens"]))
                            chldState["childrens"] = new Hashtable();
                            
                        // Grandchildren named "TMP SubMesh" are not saved.
                        if (childOfChild.name.Contains("TMP SubMesh"))
                            continue;
                    
                        (chldState["childrens"] as Hashtable)[ childOfChild.name ] = childOfChild.GetComponent<Renderer>().enabled;

                    }
                }
            }
        }
        
        // Only scenes that have a selectedGoto are saved.
        if (storyScenes != null) {
            Hashtable selGotos = new Hashtable();
            
            foreach (object key in storyScenes.Keys) {
                string keys = key as string;
                if (!RuntimeServices.ToBool((storyScenes[keys] as Hashtable)["selectedGoto"]))
                    continue;
                    
                selGotos[keys] = (storyScenes[keys] as Hashtable)["selectedGoto"];
            }
                
            
            data["selectedGotos"] = selGotos;
        }
        
        data["diaryState"] = diaryState;
        data["hintConsumed"] = hintConsumed;
        data["diaryOpen"] = diaryOpen;
        data["state"] = st;
        
        if (videoSnapshot != null) {
            videoImages[getStoryId()] = saveSnapshot();
            data["recordedVideo"] = recordedVideo;
        }
        
        data["miscData"] = miscData;
        data["effectName"] = effectName;
        
        data["boughtWeek"] = boughtWeek;
        data["startDay"] = startDay;
        data["storyNumber"] = storyNumber;
        
        if (lastScene != null) {
            data["lastScene"] = new Array(lastScene.Length+1);
            
            for (int i=0;i<lastScene.Length;i++)
                (data["lastScene"] as Array)[i] = lastScene[i];
        }
        
        if (currentScene != null) {
            data["currentScene"] = new Array(currentScene.Length+1);
            for (int i=0;i<currentScene.Length;i++)
                (data["currentScene"] as Array)[i] = currentScene[i];
        }
        
        // Null and empty next scenes are saved as "_empty_", which setData turns back into null.
        if (nextScene != null) {
        
            data["nextScene"] = new Array(nextScene.Length+1);
            for (int i=0;i<nextScene.Length;i++)
                if (nextScene[i] == string.Empty || string.IsNullOrEmpty(nextScene[i]))
                    (data["nextScene"] as Array)[i] = "_empty_";
                else
                    (data["nextScene"] as Array)[i] = nextScene[i];
                    
        }
        
        return data;
    }
    
    public bool isInNightMode () { return recordedVideoSceneNightVision; }
    
    public bool isDiaryOpen () { return diaryOpen; }
    
    /// <summary>
    /// Ends the recording: the recObjects are unbound, the monitor buttons come back, a "video"
    /// keyword is added, and recordedVideo is filled from the main recording and the secondary one
    /// if present. The diary icon follows the clip's validity and the snapshot is shown as a sprite
    /// on "tmpVideo".
    /// </summary>
    public void stopRecording () {
        
        recordingObject.getScriptController().unbindRecordingObject();
        recordingObject.endRecording();
        main.getObject("MonitorRightMenuNight").GetComponent<monkeyAppButtonInterface>().setAvailable();
        main.getObject("MonitorRightMenuOkButton").GetComponent<okButton>().setEnabled();
        main.getObject("MonitorEndButton").GetComponent<MonitorEndGame>().setActivable();

        main.getObject("recItems").SetActive(false);
        addKeyword("video","video");


        recordedVideo = new Hashtable();
        recordedVideo["script"] = recordingObject.getScript();
        recordedVideo["sceneId"] = recordedVideoSceneId;
        recordedVideo["sceneCam"] = recordedVideoSceneCam;
        recordedVideo["isValid"] = recordingObject.isValid();
        recordedVideo["internalVar"] = recordingObject.getInternalVar();
        recordedVideo["internalVar2"] = recordingObject.getInternalVar2();
        recordedVideo["internalVar3"] = recordingObject.getInternalVar3();
        recordedVideo["internalVar4"] = recordingObject.getInternalVar4();
        recordedVideo["nightVision"] = recordedVideoSceneNightVision;
        recordedVideo["effectName"] = effectName;
        
        // A recorded script of a single step is turned into an 8-unit wait on "emptyObject", the
        // child every camera gets in setStory.
        if ((recordedVideo["script"] as Array).length==1) {
            Hashtable script = (recordedVideo["script"] as Array)[0] as Hashtable;
            
            script["action"] = "wait";
            script["id"] = "emptyObject";
            script["time"] = "8";
            
        }


        recordedVideo["status"] = recordingObject.getInitStatus();


        recordedVideo["hour"] = main.hour;
        
        // The secondary recording ends with the main one and is cleared, so the next clip starts
        // without it.
        if (recordingObjectSecondary != null) {
            recordingObjectSecondary.getScriptController().unbindRecordingObject();
            recordingObjectSecondary.endRecording();
            recordedVideo["secondaryScript"] = recordingObjectSecondary.getScript();
            recordedVideo["secondaryStatus"] = recordingObjectSecondary.getInitStatus();
            recordingObjectSecondary = null;
        }

        string icon = "videoIncorrecto";
        
        if (recordingObject.isValid())
            icon = "videoCorrecto";
            
        main.getObject("diaryObject").GetComponent<diaryController>()
            .changeWordId(this,"video",icon);
        
        main.getObject("diaryObject").GetComponent<diaryController>()
            .reload();

        recordingObject = null;
        
        // LoadImage decodes the snapshot bytes into the texture; the sprite uses a 252 x 174
        // rectangle, a centred pivot and 480 pixels per unit.
        Texture2D tex = new Texture2D(252,174);
        tex.LoadImage(videoSnapshot);
        
        Rect rect = new Rect(0,0,252,174);
        
        // The sprite goes to "tmpVideo", whose RecCameraInterface then moves it.
        Sprite spr = Sprite.Create(tex , rect, new Vector2(0.5f,0.5f),480);
        main.getObject("tmpVideo").GetComponent<SpriteRenderer>().sprite = spr;
        
        main.getObject("tmpVideo").GetComponent<RecCameraInterface>().move();
    
    }

    /// <summary>
    /// Advances one camera per call in turn: a camera that is playing is checked for the end of its
    /// script, and an idle one is checked for the time of its waiting scene. A camera whose next
    /// scene is empty or "end" is skipped.
    /// </summary>
    public void updateCameras () {
        camPointer++;
        if (camPointer>=cameras.Length)
            camPointer=0;
            
        int i = camPointer;
        string last = lastScene[i];
        string next = nextScene[i];

        // The recording timer runs before any early return, so a clip ends after 6 units of time
        // even while the camera is idle or paused.
        if (recordingObject!=null) {
            recordingObjectTime += myTime.deltaTime;
            
            if (recordingObjectTime >= 6) {
                textContainer.GetComponent<cameraInfoInterface>().setText(main.@object.getString("monitor","recordingEnd") as string);
                main.getObject("MonitorRightMenuRec").GetComponent<monkeyAppButtonInterface>().setNotPush();
                stopRecording();
            }
        }
        
        // "end" means the story is finished for this camera; nothing is started again.
        if (next == "end")
            return;
            
        if (string.IsNullOrEmpty(next)) {
            return;
        }
            
        if (isPaused)
            return;
        
        internalTime = main.time + internalTime;
        
        Hashtable scene = storyScenes[next] as Hashtable;

        // Cameras under "videoSceneContainer" never finish their scene here.
        if (isPlaying[i]) {
        
           if (transform.parent.name == "videoSceneContainer")
                return;

            if ((cameras[i] as ScriptController).isPlaying())
                return;
                
            cameras[i].action = false;
            
            if (RuntimeServices.ToBool(scene["finishEvents"]) && !simCamera)
                main.@object.events.processEvents(scene["finishEvents"] as Array,this);
            
            isPlaying[i] = false;
            currentScene[i] = null;
            
            // When the ended scene is still the one waiting (last equals next), nothing scheduled
            // a new scene during it: a selectedGoto is scheduled unless couldRepeat is set, and
            // without a selectedGoto the camera stops. A scene scheduled during playback is left
            // to wait for its time.
            if (!string.IsNullOrEmpty(next) && !string.IsNullOrEmpty(last) && last == next && !RuntimeServices.ToBool(scene["couldRepeat"]) && RuntimeServices.ToBool(scene["selectedGoto"])) {
                nextScene[i] = null;
                changeScene( scene["selectedGoto"] as string);
            } else if (!RuntimeServices.ToBool(scene["selectedGoto"]) && last == next) {
                nextScene[i] = null;
            }
                
            // A sim camera pauses the last started camera once a scene ends.
            if (simCamera) {
                (cameras[cameraPlaying] as ScriptController).setPause();
            }
        } else {
            if (simCamera)
                return;
                
                
            int timeObj = RuntimeServices.UnboxInt32(scene["time"]);
            
            // A due time, or a demo start that has not yet run, starts the scene; the demo request
            // is cleared at once, so it fires once.
            if ( main.time >= timeObj || (forceSceneDemo && !forceSceneDemoExecuted) ) {
                forceSceneDemoExecuted = true;
                forceSceneDemo=false;

                // A mustBeHidden scene waits while the computer is on screen.
                if (RuntimeServices.ToBool(scene["mustBeHidden"]) && main.computerVisible)
                    return;
                    
                // lastScene is set before the hour-9 check, so a scene held back there already
                // counts as the last one.
                lastScene[i] = nextScene[i];
                
                // Scenes at hour "9" after day 0 wait until the day has ended or the player is
                // unavailable, and until no save is pending.
                if (object.Equals(scene["hour"], "9") && main.day > 0) {
                    if (!main.@object.dayEnded && main.@object.playerAvailable())
                        return;
                    
                    if (main.@object.waitToSave)
                        return;
                }
                
                
                executeScene(scene);
            }
        }
    }
    
    public void Update () {
        updateTime();
        
        // Day and night sprites are updated every frame; cameras only once a story is loaded and
        // not paused.
        if (storyScenes == null)
            return;
                
        if (isPaused)
            return;
            
        internalTime = main.time + internalTime;
        
        updateCameras();
        manageSecondaryScene();

    }

}
