/*
 * Shows queued words one at a time on a notebook overlay. For each item it fades in this object's
 * mesh and its first child's sprite together, moves the camera looked up as "camaraCuaderno" onto
 * the word, and holds for about a second once fully opaque before dropping the item. While the
 * diary object reports diaryOpen, the whole queue is discarded and both renderers go transparent
 * at once. With an empty queue they fade out. Start must run before addWord, since Start creates
 * the queue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class testCuaderno : MonoBehaviour {
    /// <summary>
    /// The selector is found by name among go's siblings, so a child of go's parent named go.name
    /// plus "Selector" must exist, or the .gameObject access throws.
    /// </summary>
    public virtual void addWord(GameObject go,storyController sc){
        Hashtable item = new Hashtable();
        item["gameObject"] = go;
        Debug.Log(("BUSCO " + go.name) + "Selector");
        item["wordSelector"] = go.transform.parent.Find(go.name + "Selector").gameObject;
        item["sc"] = sc;
        queue.push(item);
    }
    /// <summary>
    /// Only "hide" and "show" change the mesh alpha; any other string is just stored, and every
    /// call resets stateTime.
    /// </summary>
    public virtual void setState(string s){
        state = s;
        if (state == "hide"){
            int alpha = 1;
            var c = myRender.material.color;
            c.a = alpha;
            myRender.material.color = c;
        }
        if (state == "show"){
            int alpha2 = 0;
            var c2 = myRender.material.color;
            c2.a = alpha2;
            myRender.material.color = c2;
        }
        stateTime = 0;
    }
    /// <summary>
    /// Shared by setState and Update: seconds the current word has been fully opaque, reset to zero
    /// while fading and on each new item.
    /// </summary>
    private float stateTime;
    private MeshRenderer myRender;
    private Array queue;
    private Hashtable currentItem;
    private string state = "hidden";
    private SpriteRenderer sprTest;
    public virtual void Start(){
        myRender = (MeshRenderer)GetComponent(typeof(MeshRenderer));
        queue = new Array();
        sprTest = (SpriteRenderer)transform.GetChild(0).gameObject.GetComponent(typeof(SpriteRenderer));
    }
    public virtual void Update(){
        if (queue.length > 0){
            if (((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).diaryOpen){
                queue = new Array();
                currentItem = null;
                int alpha = 0;
                var c = myRender.material.color;
                c.a = alpha;
                myRender.material.color = c;
                float val = myRender.material.color.a;
                var c2 = sprTest.material.color;
                c2.a = val;
                sprTest.material.color = c2;
            }
            else {
                // currentItem is nulled after each dequeue, so this reference test fires once per
                // item, when a new head reaches the front.
                if (!object.Equals(currentItem, queue[0])){
                    currentItem = (Hashtable)queue[0];
                    ((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).setActiveStory((storyController)currentItem["sc"]);
                    GameObject go = currentItem["gameObject"] as GameObject;
                    GameObject wordSelector = currentItem["wordSelector"] as GameObject;
                    float distance = Vector3.Distance(go.transform.position,wordSelector.transform.position);
                    float val = go.transform.position.x;
                    var c = main.getObject("camaraCuaderno").transform.position;
                    c.x = val;
                    main.getObject("camaraCuaderno").transform.position = c;
                    float val2 = go.transform.position.y;
                    var c2 = main.getObject("camaraCuaderno").transform.position;
                    c2.y = val2;
                    main.getObject("camaraCuaderno").transform.position = c2;
                    int val3 = - 78;
                    var c3 = transform.position;
                    c3.y = val3;
                    transform.position = c3;
                    stateTime = 0;
                }
                // Alpha climbs by myTime.deltaTime each frame, so from zero it takes about one
                // second to reach 1; the sprite copies the mesh alpha.
                if (!(myRender.material.color.a >= 1)){
                    float val = myRender.material.color.a + myTime.deltaTime;
                    var c = myRender.material.color;
                    c.a = val;
                    myRender.material.color = c;
                    float val2 = myRender.material.color.a;
                    var c2 = sprTest.material.color;
                    c2.a = val2;
                    sprTest.material.color = c2;
                    stateTime = 0;
                }
                else {
                    // Once opaque, the item stays for just over one second before removal lets the
                    // next head start; at 0.02 per frame that is about 51 frames.
                    stateTime += myTime.deltaTime;
                    if (stateTime > 1){
                        currentItem = null;
                        queue.RemoveAt(0);
                        stateTime = 0;
                    }
                }
            }
        }
        else {
            // With nothing queued, both renderers fade out at the same rate and stop once alpha
            // reaches zero or below.
            if (!(myRender.material.color.a <= 0)){
                float val = myRender.material.color.a - myTime.deltaTime;
                var c = myRender.material.color;
                c.a = val;
                myRender.material.color = c;
                float val2 = myRender.material.color.a;
                var c2 = sprTest.material.color;
                c2.a = val2;
                sprTest.material.color = c2;
            }
        }
    }
    
    public virtual void Main(){}
}
