/*
 * Makes one word of a story text hoverable and collectable as a keyword. Start finds the
 * storyController two or three levels up, reads this word's entry from the "keywords" table of its
 * story data and, with searchSameWords set, gathers outlines of siblings sharing the wordId so
 * they highlight together. Hover callers use getText, which turns the outline on, and Update turns
 * it off once a frame passes without a getText call. addKeyword checks the controller state, plays
 * the addWord animation and registers the word. The word "time" shows the clock text and can be
 * collected again whenever that text changes.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang.Runtime;
using TMPro;

[Serializable()]
public class StoryItemInterface : MonoBehaviour {
    public string wordId;

    Hashtable wordInfo;

    bool enabledGO = true;

    bool estoyDentro = false;
    bool estoyDentroActuazliOutline = false;

    public bool searchSameWords;
    /// <summary>
    /// Filled only when searchSameWords is set; the loop also matches this item itself, since it is
    /// one of its parent's children.
    /// </summary>
    UnityScript.Lang.Array sameWords = null;
    
    storyController sc;

    string lastTime;

     OnMouseOutline onMouseOutline = null;

    public virtual bool haveWord() {
        return string.IsNullOrEmpty(wordId)?false:true;
    }

    // Use this for initialization
    public virtual void Start () {
        enabledGO = true;

        // The controller is looked up on the grandparent first, then on the great-grandparent; if
        // neither has one, sc stays null and no word data or outline is loaded.
        if(transform.parent.parent.gameObject.GetComponent(typeof(storyController)))
            sc = transform.parent.parent.gameObject.GetComponent(typeof(storyController)) as storyController;
        else if(transform.parent.parent.parent.gameObject.GetComponent(typeof(storyController)))
            sc = transform.parent.parent.parent.gameObject.GetComponent(typeof(storyController)) as storyController;

        if(sc && sc.getStoryData()!=null) {
            Hashtable hashTable = (sc.getStoryData() as Hashtable)["keywords"] as Hashtable;

            // wordInfo supplies the "text" key that getText passes to getString.
            this.wordInfo = (Hashtable) hashTable[wordId];

            if(searchSameWords) {
                for (int i = 0; i < transform.parent.childCount; i++) {
                    if (!(transform.parent.GetChild(i)).gameObject.GetComponent(typeof(StoryItemInterface))) {
                        continue;
                    }

                    StoryItemInterface storyItemInterface = (StoryItemInterface) (transform.parent.GetChild(i)).gameObject.GetComponent(typeof(StoryItemInterface));

                    if (storyItemInterface.wordId != wordId) {
                        continue;
                    }

                    if(sameWords==null)
                        sameWords = new UnityScript.Lang.Array();
                    sameWords.Add((OnMouseOutline) storyItemInterface.GetComponent(typeof(OnMouseOutline)));
                }
            }

            onMouseOutline = GetComponent(typeof(OnMouseOutline)) as OnMouseOutline;
        }
    }

    public virtual void Update() {

        // While the controller's diaryState is non-empty, highlighting is frozen and estoyDentro
        // is not reset.
        if(sc.diaryState!=string.Empty)
            return;

        // estoyDentro is set by getText and cleared at the end of each Update, so if no getText
        // call lands between two Updates the outline and those of sameWords are removed;
        // estoyDentroActuazliOutline makes mouseExit fire only once per hover.
        if(!estoyDentro && onMouseOutline) {
            // Only words not yet marked in keywordsListHashtable, or "time", are un-highlighted
            // here, matching the condition that highlights them in getText.
            if(!RuntimeServices.ToBool(sc.keywordsListHashtable[wordId]) || wordId=="time") {
                if(estoyDentroActuazliOutline) {
                    onMouseOutline.mouseExit();
                    estoyDentroActuazliOutline = false;

                    if(sameWords!=null) {
                        for (int i = 0; i < sameWords.length; i++) {
                            (sameWords[i] as OnMouseOutline).mouseExit();
                        }
                    }
                }
            }
        }
        
        estoyDentro = false;
    }

    public virtual string getText() {
        // Returns null while the controller is waiting or a diary state is active, leaving the
        // hover flags untouched.
        if(sc.checkWaiting())
            return null;

        if(sc.diaryState!=string.Empty)
            return null;

        estoyDentro = true;
        estoyDentroActuazliOutline = true;
        if(onMouseOutline) {
            if(wordId=="time" || !RuntimeServices.ToBool(sc.keywordsListHashtable[wordId])) {
                // For "time", the outline is shown only while the clock text differs from
                // lastTime, that is, when it could be collected again.
                if(wordId!="time" || lastTime != (main.getObject("clock").GetComponent(typeof(TextMesh)) as TextMesh).text) {
                    onMouseOutline.mouseEnter();

                    if(sameWords!=null) {
                        for (int i = 0; i < sameWords.length; i++) {
                            (sameWords[i] as OnMouseOutline).mouseEnter();
                        }
                    }
                }
            }
        }

        // Once collected, a non-time word returns an empty string; otherwise the result is the
        // live clock text or the string looked up by the "text" key of wordInfo.
        return enabledGO?(wordId=="time"?(main.getObject("clock").GetComponent(typeof(TextMesh)) as TextMesh).text:main.@object.getString((string)wordInfo["text"])):string.Empty;
    }

    public virtual bool addKeyword() {
        // lastTime is updated only once the other checks pass, so a refused attempt does not block
        // the same clock value later.
        if(wordId=="time") {
            // Refuses a second "time" collection at the same clock text; addKeyword returns false
            // until the clock text changes.
            if(lastTime == (main.getObject("clock").GetComponent(typeof(TextMesh)) as TextMesh).text)
                return false;
        }

        if(!enabledGO)
            return false;

        if(sc.checkWaiting())
            return false;

        if(sc.diaryState!=string.Empty)
            return false;

        if(wordId=="time")
            lastTime = (main.getObject("clock").GetComponent(typeof(TextMesh)) as TextMesh).text;

        // Non-time words already known to the controller are refused; "time" skips this check, so
        // its repeats are limited only by lastTime.
        if(wordId!="time" && transform.parent.parent.gameObject.GetComponent(typeof(storyController))) {
            if( (transform.parent.parent.gameObject.GetComponent(typeof(storyController)) as storyController).checkKeyword(wordId))
                return false;
        } else if(wordId!="time" && (transform.parent.parent.parent.gameObject.GetComponent(typeof(storyController)) as storyController).checkKeyword(wordId) && (transform.parent.parent.parent.gameObject.GetComponent(typeof(storyController)) as storyController).checkKeyword(wordId)) {
            return false;
        }

        // The flying word object is placed at the mouse x and y at z -401 and parented under the
        // "Game" object before it is configured.
        Vector3 posMouse = main.getObject("mouse").transform.position;

	    GameObject addWordObj = main.@object.addWord.getGameObject();

        { Vector3 v = addWordObj.transform.position; v.x = posMouse.x; addWordObj.transform.position = v; }
        { Vector3 v = addWordObj.transform.position; v.y = posMouse.y; addWordObj.transform.position = v; }
        { Vector3 v = addWordObj.transform.position; v.z = -401; addWordObj.transform.position = v; }
        addWordObj.transform.parent = main.getObject("Game").transform;

        addWord addWord = addWordObj.GetComponent(typeof(addWord)) as addWord;
        (main.getObject("tplitemTextContainer").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = getText();
        addWord.config(getText(), main.getObject("tplitemTextContainer").gameObject);
        bool starsWithAcution = addWord.startMoving();

        if(transform.parent.parent.gameObject.GetComponent(typeof(storyController))) {
            (transform.parent.parent.gameObject.GetComponent(typeof(storyController)) as storyController).addKeyword(wordId);
        }
        else {
            (transform.parent.parent.parent.gameObject.GetComponent(typeof(storyController)) as storyController).addKeyword(wordId);
        }

        // Non-time words are collected once; from here getText returns an empty string and further
        // addKeyword calls return false.
        if(wordId!="time")
            enabledGO = false;

        (GetComponent(typeof(OnMouseOutline)) as OnMouseOutline).mouseExit();

        if(sameWords!=null) {
            for (int i = 0; i < sameWords.length; i++) {
                (sameWords[i] as OnMouseOutline).mouseExit();
            }
        }

        // true tells the caller the word was added.
        return true;
    }

    public virtual void Main() {}

}
