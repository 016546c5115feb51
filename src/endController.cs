/*
 * Runs the game's ending sequences on a Unity MonoBehaviour. During play, addEnd records ending
 * ids and story ids, and setData and collectData move those two lists in and out of a Hashtable.
 * Each frame, Update runs exactly one of three modes. The first is a staged fade of the closing
 * text, started by showEndingText. The second is the fade into and out of the endings screen,
 * started by end(). The third is a pre-ending routine, chosen by the name that setPreEnd stores in
 * preEnd. Each pre-ending routine is a small state machine driven by the preEndStatus string.
 * end() builds one frame sprite and one button per ending entry listed in endings.json, and
 * showFrame switches which frame is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using TMPro;
using Array = UnityScript.Lang.Array;

[Serializable]
public class EndController : MonoBehaviour
{
    /// <summary>
    /// Ending id passed to end(). Update later hands it to the music controller's startEndMusic
    /// once the screen is fully black.
    /// </summary>
    public string selectedEnd;

    /// <summary>
    /// Ending ids collected by addEnd, with no duplicates. end() removes entries at random as it
    /// fills "camara" slots, so the list shrinks each time an endings screen is built.
    /// </summary>
    private Array ends = new Array();

    /// <summary>
    /// Story ids seen by addEnd, excluding "empty" and without duplicates.
    /// </summary>
    private Array stories = new Array();

    /// <summary>
    /// Parsed endings.json, assigned only in end(). showFrame reads its "frames" table, so end()
    /// must run before any frame is selected.
    /// </summary>
    private Hashtable endData;

    /// <summary>
    /// Child index of the frame currently shown in endingContainer. A value of -1 means no frame
    /// has been shown yet.
    /// </summary>
    private int lastSelected = -1;

    /// <summary>
    /// Routine name that Update matches against fixed strings such as "finalBueno" or
    /// "uninstallPreFbi". A name matching none of them makes the dispatch do nothing.
    /// </summary>
    public string preEnd;

    /// <summary>
    /// While true, and while no endings screen is active, Update calls the routine named by preEnd
    /// every frame.
    /// </summary>
    private bool preEndStart;

    /// <summary>
    /// Current step of the running pre-ending routine. Each routine interprets the values its own
    /// way, starting from "1". setPreEnd does not reset this field.
    /// </summary>
    private string preEndStatus = "1";

    /// <summary>
    /// Seconds, starting at 2. Most routines count it down to zero before revealing the popup.
    /// finalBueno resets it to 0 and counts it up to 6.
    /// </summary>
    private float preEndTimer = 2;

    /// <summary>
    /// Set by end() and cleared by Update once the fade back in completes. While true, end()
    /// ignores new calls and Update skips the pre-ending dispatch.
    /// </summary>
    private bool showEnd;

    /// <summary>
    /// Fade step of the endings screen: "1" starts the black fade, "2" waits for full black, "3"
    /// waits for the black to clear.
    /// </summary>
    private string showEndStatus = "1";

    /// <summary>
    /// When true, Update runs only the ending-text stages and ignores debug keys, the endings
    /// screen and pre-endings.
    /// </summary>
    private bool mustShowEndingText;

    /// <summary>
    /// Stage name of the ending-text sequence, from "toBlack" through "toBlack8".
    /// </summary>
    private string mustShowEndingTextStatus = string.Empty;

    /// <summary>
    /// Seconds elapsed in the current ending-text stage, using unscaled time. It also serves
    /// directly as an alpha value during the fades.
    /// </summary>
    private float mustShowEndingTextFloat;

    /// <summary>
    /// Restores the two lists from a saved Hashtable. Keys "ends" and "stories" are coerced into
    /// UnityScript Arrays.
    /// </summary>
    public virtual void setData(Hashtable d)
    {
        // If setData runs before Start, Start replaces this list with an empty one.
        ends = (Array)RuntimeServices.Coerce(d["ends"], typeof(Array));
        stories = (Array)RuntimeServices.Coerce(d["stories"], typeof(Array));
    }

    /// <summary>
    /// Packs the two lists under the same keys setData reads. The Hashtable holds the live Array
    /// instances, not copies, so later addEnd calls show through it.
    /// </summary>
    public virtual Hashtable collectData()
    {
        return new Hashtable
        {
            { "ends", ends },
            { "stories", stories }
        };
    }

    /// <summary>
    /// Arms the text sequence that Update advances. The timer restarts at zero so the first stage
    /// measures from this call.
    /// </summary>
    public virtual void showEndingText()
    {
        mustShowEndingText = true;
        mustShowEndingTextStatus = "toBlack";
        mustShowEndingTextFloat = 0f;
    }

    /// <summary>
    /// Makes the frame at the given position visible and hides the previous one. Frames and buttons
    /// are created in pairs by end(), so child n of endingContainer and child n of
    /// endingContainerButtons belong together.
    /// </summary>
    public virtual void showFrame(string id, int position)
    {
        // Selecting the already visible frame does nothing, which also skips reloading its text.
        if (lastSelected == position)
        {
            return;
        }
        if (lastSelected > -1)
        {
            int color = 0;
            // Color is a struct, so the previous frame's color is copied, given alpha 0 and
            // assigned back to hide it. The matching button is then disabled.
            Color color2 = (main.getObject("endingContainer").transform.GetChild(lastSelected).GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
            float num = (color2.a = color);
            Color color4 = ((main.getObject("endingContainer").transform.GetChild(lastSelected).GetComponent(typeof(SpriteRenderer)) as
                SpriteRenderer).color = color2);
            (main.getObject("endingContainerButtons").transform.GetChild(lastSelected).GetComponent(typeof(endButton)) as
                endButton).disable();
        }
        // Same copy, modify and assign pattern, setting alpha to 1 to reveal the chosen frame.
        int num3 = 1;
        Color color5 = (main.getObject("endingContainer").transform.GetChild(position).GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
        float num4 = (color5.a = num3);
        Color color7 = ((main.getObject("endingContainer").transform.GetChild(position).GetComponent(typeof(SpriteRenderer))
            as SpriteRenderer).color = color5);
        // Frame ids may carry a trailing variant digit. A final "1" or "2" is stripped to find the
        // story id, so "abc2" looks up story "abc" while the text below still uses the full "abc2"
        // key.
        string text = id;
        string value = id.Substring(id.Length - 1, 1);
        if (value == "1" || value == "2")
        {
            text = id.Substring(0, id.Length - 1);
        }
        // Unity's implicit bool treats a missing story as false, so the "empty" story serves as
        // the fallback context for the text.
        storyController story = main.@object.getStory(text);
        if (!story)
        {
            story = main.@object.getStory("empty");
        }
        (main.getObject("endingTextEnd").GetComponent(typeof(TextController)) as TextController).setText((((endData["frames"] as Hashtable)[id] as Hashtable)["text"] as string), story);
        // Recorded only after the new frame is shown, so the next call knows which pair to turn
        // off.
        lastSelected = position;
    }

    /// <summary>
    /// Records an ending reached during play, along with the id of its story.
    /// </summary>
    public virtual void addEnd(string end, storyController sc)
    {
        string storyId = sc.getStoryId();
        // For a non-empty story id, a match already in the list returns early before the end id is
        // looked at. In that case this call records nothing at all.
        if (storyId != "empty")
        {
            foreach (object story in stories)
            {
                string text = story as string;
                if (storyId == text)
                {
                    return;
                }
            }
            stories.push(storyId);
        }
        // Linear scan keeps ends free of duplicates; a repeated id returns without pushing.
        foreach (object end2 in ends)
        {
            string text2 = end2 as string;
            if (text2 == end)
            {
                return;
            }
        }
        ends.push(end);
    }

    /// <summary>
    /// Flags the main object as pre-ending and selects the routine. Update begins calling it on the
    /// next frame, from whatever preEndStatus currently holds.
    /// </summary>
    public virtual void setPreEnd(string end)
    {
        main.@object.preEnding = true;
        preEnd = end;
        preEndStart = true;
    }

    /// <summary>
    /// Builds the endings gallery for the given ending and starts the fade that Update runs through
    /// showEndStatus.
    /// </summary>
    public virtual void end(string end)
    {
        // showEnd stays true until Update finishes the fade back in, so repeated calls in that
        // window are ignored.
        if (!showEnd)
        {
            // Flags the ending on main and hides the summary and the endings-screen navigation
            // objects before anything is built.
            main.endingGame = true;
            main.getObject("Summary").SetActive(false);
            main.getObject("endingBackShowEndText").SetActive(false);
            main.getObject("endingBack").SetActive(false);
            main.getObject("endingBackShowEndText").SetActive(false);
            main.getObject("endingBack").SetActive(false);
            main.getObject("endingSurvey").SetActive(false);
            main.getObject("endingSurveyText").SetActive(false);
            main.getObject("endingExit").SetActive(false);
            main.getObject("endingExitText").SetActive(false);
            main.getObject("endingBack").SetActive(false);
            main.getObject("endingBackText").SetActive(false);
            // Four or more mission points set the empty story's "empty_altaImplicacion" variable.
            if (main.pointsMission >= 4)
            {
                main.@object.setVar("empty_altaImplicacion", true);
            }
            // The pointer is hidden and locked while the screen is rebuilt. It is unlocked again
            // at the end of this method.
            main.getObject("mouse").SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
            // Stops every playing AudioSource in the scene except the three named background and
            // music sources. The music controller then stops its own sounds.
            AudioSource[] array = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
            AudioSource[] array2 = array;
            foreach (AudioSource audioSource in array2)
            {
                if (audioSource.isPlaying)
                {
                    if (((UnityEngine.Object)audioSource).name == "fondo1Sound")
                    {
                        continue;
                    }
                    if (((UnityEngine.Object)audioSource).name == "fondo2Sound")
                    {
                        continue;
                    }
                    if (((UnityEngine.Object)audioSource).name == "music")
                    {
                        continue;
                    }
                    audioSource.Stop();
                }
            }
            (main.getObject("music").GetComponent(typeof(MusicController)) as MusicController).stopSounds();
            showEnd = true;
            selectedEnd = end;
            // Loaded on every call, so showFrame always reads the data matching the current
            // gallery.
            endData = JSONUtils.ParseJSON(main.getResourceFile("endings.json"));
            GameObject gameObject = main.getObject("toRemove");
            GameObject gameObject2 = main.getObject("endingContainer");
            // Previous frames are moved under "toRemove", dropped from main's reference table and
            // renamed with "REMOVE". Walking from the last child down keeps each index valid as
            // children leave the container.
            if (gameObject2.transform.childCount > 0)
            {
                int childCount = gameObject2.transform.childCount;
                while (childCount > 0)
                {
                    GameObject gameObject3 = gameObject2.transform.GetChild(childCount - 1).gameObject;
                    gameObject3.transform.parent = gameObject.transform;
                    main.removeReference(((UnityEngine.Object)gameObject3).name);
                    ((UnityEngine.Object)gameObject3).name = ((UnityEngine.Object)gameObject3).name + "REMOVE";
                    childCount--;
                }
            }
            // Same cleanup for the old buttons, so both containers start empty and their indices
            // line up again.
            gameObject2 = main.getObject("endingContainerButtons");
            if (gameObject2.transform.childCount > 0)
            {
                int childCount2 = gameObject2.transform.childCount;
                while (childCount2 > 0)
                {
                    GameObject gameObject4 = gameObject2.transform.GetChild(childCount2 - 1).gameObject;
                    gameObject4.transform.parent = gameObject.transform;
                    main.removeReference(((UnityEngine.Object)gameObject4).name);
                    ((UnityEngine.Object)gameObject4).name = ((UnityEngine.Object)gameObject4).name + "REMOVE";
                    childCount2--;
                }
            }
            // The ending's order list is filtered by processConditions against the empty story.
            // Each surviving entry is a Hashtable whose "id" names a frame.
            Array array3 = main.@object.processConditions((endData["orders"] as Hashtable)[end] as Array, main.@object.getStory("empty"), null);
            // Counts frames actually created. It gives each button its position and its x offset,
            // and it skips entries dropped for a missing image, so positions stay contiguous.
            int num = 0;
            int randomI = default(int);
            endButton notifyTo = null;
            // A raw enumerator is used so that UnityRuntimeServices.Update can write each modified
            // entry back into the iterated Array.
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(array3);
            while (enumerator.MoveNext())
            {
                Hashtable hashtable = (Hashtable)enumerator.Current;
                bool activarFiesta = false;
                // Camera placeholders are replaced by a random collected ending, which is then
                // removed so it cannot appear twice. With ends = [a, b, c], Range(0, 3) yields 0
                // to 2. If no ends remain, the placeholder is skipped.
                if (RuntimeServices.EqualityOperator(hashtable["id"], "camara") || RuntimeServices.EqualityOperator(hashtable["id"], "finalCamara"))
                {
                    if (ends == null || ends.length == 0 || ends.length == 0)
                    {
                        continue;
                    }
                    // Marks a slot filled from collected ends, so it gets the story button
                    // template.
                    activarFiesta = true;
                    randomI = UnityEngine.Random.Range(0, ends.length);
                    hashtable["id"] = ends[randomI];
                    UnityRuntimeServices.Update(enumerator, hashtable);
                    ends.RemoveAt(randomI);
                }
                // Lore slots rotate through four variants kept in PlayerPrefs. The first run reads
                // the default 0 and uses "finalLore1". A stored 4 becomes 5, wraps to 1 and gives
                // "finalLore1" again.
                if (RuntimeServices.EqualityOperator(hashtable["id"], "finalLore") || RuntimeServices.EqualityOperator(hashtable["id"], "lore"))
                {
                    int num2 = UnityEngine.PlayerPrefs.GetInt("finalLore", 0);
                    num2++;
                    if (num2 > 4)
                    {
                        num2 = 1;
                    }
                    string value = "finalLore" + num2;
                    hashtable["id"] = value;
                    UnityRuntimeServices.Update(enumerator, hashtable);
                    UnityEngine.PlayerPrefs.SetInt("finalLore", num2);
                }
                // Looks up the frame definition by its final id. Its "image" value is loaded from
                // the endingsImg resources.
                Hashtable hashtable2 = (endData["frames"] as Hashtable)[hashtable["id"] as string] as Hashtable;
                UnityRuntimeServices.Update(enumerator, hashtable);
                Texture2D texture2D = main.loadImage("endingsImg/" + hashtable2["image"]);
                // A missing image logs the id and skips the entry before anything is instantiated,
                // leaving num unchanged.
                if (!(bool)texture2D)
                {
                    UnityEngine.Debug.Log("imagen de final no encontrada " + hashtable["id"]);
                    UnityRuntimeServices.Update(enumerator, hashtable);
                    continue;
                }
                // Every frame comes from one template. The button template depends on whether the
                // slot came from a collected ending.
                GameObject gameObject5 = UnityEngine.Object.Instantiate<GameObject>(main.getObject("endingContainerTpl"));
                GameObject gameObject6 = null;
                gameObject6 = ((!activarFiesta) ? UnityEngine.Object.Instantiate<GameObject>(main.getObject("endingContainerButtonTpl")) : UnityEngine.Object.Instantiate<GameObject>(main.getObject("endingContainerButtonTplStory")));
                // The frame is parented and then placed at the container's local origin, so all
                // frames overlap and showFrame's alpha decides which one is seen.
                gameObject5.transform.parent = main.getObject("endingContainer").transform;
                int num3 = 0;
                Vector3 localPosition = gameObject5.transform.localPosition;
                float num4 = (localPosition.z = num3);
                Vector3 localPosition3 = (gameObject5.transform.localPosition = localPosition);
                int num5 = 0;
                Vector3 localPosition4 = gameObject5.transform.localPosition;
                float num6 = (localPosition4.x = num5);
                Vector3 localPosition6 = (gameObject5.transform.localPosition = localPosition4);
                int num7 = 0;
                Vector3 localPosition7 = gameObject5.transform.localPosition;
                float num8 = (localPosition7.y = num7);
                Vector3 localPosition9 = (gameObject5.transform.localPosition = localPosition7);
                ((UnityEngine.Object)gameObject5).name = "endingScreen";
                // Buttons sit in a row on local y 0 and z 0.
                gameObject6.transform.parent = main.getObject("endingContainerButtons").transform;
                int num9 = 0;
                Vector3 localPosition10 = gameObject6.transform.localPosition;
                float num10 = (localPosition10.z = num9);
                Vector3 localPosition12 = (gameObject6.transform.localPosition = localPosition10);
                int num11 = 0;
                Vector3 localPosition13 = gameObject6.transform.localPosition;
                float num12 = (localPosition13.y = num11);
                Vector3 localPosition15 = (gameObject6.transform.localPosition = localPosition13);
                // Spacing is 20 local units, so the third button created (num 2) sits at x 40.
                int num13 = num * 20;
                Vector3 localPosition16 = gameObject6.transform.localPosition;
                float num14 = (localPosition16.x = num13);
                Vector3 localPosition18 = (gameObject6.transform.localPosition = localPosition16);
                (gameObject6.GetComponent(typeof(endButton)) as endButton).id = (hashtable["id"] as string);
                UnityRuntimeServices.Update(enumerator, hashtable);
                (gameObject6.GetComponent(typeof(endButton)) as endButton).position = num;
                (gameObject6.GetComponent(typeof(endButton)) as endButton).setBlack(main.getObject("endingBgFundido").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer);
                // The button starts at zero width and height.
                int num15 = 0;
                Vector3 localScale = gameObject6.transform.localScale;
                float num16 = (localScale.x = num15);
                Vector3 localScale3 = (gameObject6.transform.localScale = localScale);
                int num17 = 0;
                Vector3 localScale4 = gameObject6.transform.localScale;
                float num18 = (localScale4.y = num17);
                Vector3 localScale6 = (gameObject6.transform.localScale = localScale4);
                // Buttons form a chain in creation order. Each new one is registered with the
                // previous button through setToNotify, and only the first gets ownStart.
                if ((bool)notifyTo)
                {
                    notifyTo.setToNotify(gameObject6.GetComponent(typeof(endButton)) as endButton);
                }
                else
                {
                    (gameObject6.GetComponent(typeof(endButton)) as endButton).ownStart();
                }
                notifyTo = (endButton)gameObject6.GetComponent(typeof(endButton));
                ((UnityEngine.Object)gameObject6).name = "endingScreen";
                // The sprite covers the whole texture, with a centered pivot and 1 pixel per unit,
                // so the frame's size equals its pixel size.
                Rect rect = new Rect(0f, 0f, texture2D.width, texture2D.height);
                Sprite sprite = Sprite.Create(texture2D, rect, new Vector2(0.5f, 0.5f), 1f);
                (gameObject5.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = sprite;
                // New frames start fully transparent until showFrame reveals them.
                int num19 = 0;
                Color color = (gameObject5.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
                float num20 = (color.a = num19);
                Color color3 = ((gameObject5.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = color);
                num++;
            }
            // With a single frame the first button's show() is called; otherwise its _show() is
            // called.
            if (num == 1)
            {
                (main.getObject("endingContainerButtons").transform.GetChild(0).GetComponent(typeof(endButton)) as endButton).show();
            }
            else
            {
                (main.getObject("endingContainerButtons").transform.GetChild(0).GetComponent(typeof(endButton)) as endButton)._show();
            }
            // The exit button stays hidden after the gallery is built.
            main.getObject("endingExit").SetActive(false);
            main.getObject("endingExitText").SetActive(false);
            // Shifts the button row left in proportion to its length, using integer math: 4
            // buttons give 4 * -10 / 2 = -20.
            int num21 = main.getObject("endingContainerButtons").transform.childCount * -10 / 2;
            Vector3 localPosition19 = main.getObject("endingContainerButtons").transform.localPosition;
            float num22 = (localPosition19.x = num21);
            Vector3 localPosition21 = (main.getObject("endingContainerButtons").transform.localPosition = localPosition19);
            // The whole button row is then drawn at 0.7 scale on x and y.
            float num23 = 0.7f;
            Vector3 localScale7 = main.getObject("endingContainerButtons").transform.localScale;
            float num24 = (localScale7.x = num23);
            Vector3 localScale9 = (main.getObject("endingContainerButtons").transform.localScale = localScale7);
            float num25 = 0.7f;
            Vector3 localScale10 = main.getObject("endingContainerButtons").transform.localScale;
            float num26 = (localScale10.y = num25);
            Vector3 localScale12 = (main.getObject("endingContainerButtons").transform.localScale = localScale10);
            Cursor.lockState = CursorLockMode.None;
        }
    }

    /// <summary>
    /// Each scene start begins with an empty ends list.
    /// </summary>
    public virtual void Start()
    {
        ends = new Array();
    }

    /// <summary>
    /// Shuts down the desktop activity before a pre-ending popup. It hides the diary, disables
    /// screen movement, empties main's event queue, stops the door, phone and tiredness effects,
    /// hides notifications and the newspaper, and closes open apps.
    /// </summary>
    private void closeAll()
    {
        (main.getObject("diaryObject").GetComponent(typeof(diaryController)) as
            diaryController).hide();
        main.getObject("moveController").SetActive(false);
        main.@object.events.emptyQueue();
        (main.getObject("door").GetComponent(typeof(doorController)) as doorController).stop();
        (main.getObject("phoneObjectManager").GetComponent(typeof(phoneInterface)) as phoneInterface).stop();
        (main.getObject("desktopNotification").GetComponent(typeof(desktopNotificationInterface)) as
            desktopNotificationInterface).hideAllNotification();
        (main.getObject("parpados").GetComponent(typeof(TiredEffectManager)) as TiredEffectManager).stop();
        main.winManager.closeApps();
        (main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController)) as
            newspapperColliderController).hide();
    }

    /// <summary>
    /// Pre-ending routine for the evaluation endings. Steps are tested from highest to lowest, so a
    /// step set by one branch is only acted on next frame, and each call advances at most one step.
    /// </summary>
    public virtual void updateCameras()
    {
        // Step 5 waits out preEndTimer, then reveals the popup image, button and text and plays
        // the popup sound. Nothing in this method handles step 6.
        if (preEndStatus == "5")
        {
            preEndTimer -= myTime.unscaledDeltaTime;
            if (preEndTimer <= 0f)
            {
                (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                main.getObject("endClubText").SetActive(true);
                main.@object.playSound("popUpFinalSonido");
                preEndStatus = "6";
            }
        }
        // Step 4 waits for the newspaper to report "hide". It then places the popup container,
        // loads the ban text, keeps the popup hidden and stops the user moving the screen.
        if (preEndStatus == "4" && (main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController)) as newspapperColliderController).getState() == "hide")
        {
            main.getObject("endClubContainer").transform.localPosition = new Vector3(-297.5f, 28.5f, -450);
            (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("endClubText").GetComponent(typeof(locationText)) as locationText).setText("endings_banEvaluacion~");
            main.getObject("endClubText").SetActive(false);
            (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("moveController").GetComponent(typeof(moveScreen)) as moveScreen).userEnabled = false;
            preEndStatus = "5";
        }
        // Step 3 waits for the newspaper to report "show".
        if (preEndStatus == "3" && (main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController)) as newspapperColliderController).getState() == "show")
        {
            preEndStatus = "4";
        }
        // Step 2 waits for the black screen to clear completely, then runs main's end events once.
        if (preEndStatus == "2" && (float)main.@object.blackScreenInterfaceComponent.getAlphaState() == 0f)
        {
            main.@object.mainEndEvents();
            preEndStatus = "3";
        }
        // Step 1 waits for the black screen alpha to reach at least 1.
        if (preEndStatus == "1" && !((float)main.@object.blackScreenInterfaceComponent.getAlphaState() < 1f))
        {
            preEndStatus = "2";
        }
    }

    /// <summary>
    /// Pre-ending routine for the uninstall endings, again tested from the highest step down so
    /// that each call advances at most one step.
    /// </summary>
    public virtual void updateFbi()
    {
        // Step 6 ends the routine, clearing main.endingGame and preEndStart so Update stops
        // dispatching.
        if (preEndStatus == "6")
        {
            main.endingGame = false;
            preEndStart = false;
        }
        // Step 5 waits until main no longer reports direction "left", then disables screen
        // movement.
        if (preEndStatus == "5")
        {
            if (main.@object.getDirection() == "left")
            {
                return;
            }
            main.getObject("moveController").SetActive(false);
            preEndStatus = "6";
        }
        // Step 4 waits for the popup image object to become inactive. It then queues an endless
        // door-knock event carrying the empty story's "endFBI" chat, re-enables movement and
        // deactivates the uninstall controller.
        if (preEndStatus == "4")
        {
            if (main.getObject("endClubImage").activeInHierarchy)
            {
                return;
            }
            storyController story = main.@object.getStory("empty");
            Hashtable storyData = story.getStoryData();
            Array array = new Array();
            Hashtable hashtable = new Hashtable();
            hashtable["type"] = "knockDoor";
            hashtable["image"] = "FbiFin";
            hashtable["forceAfterEnding"] = "FbiFin";
            hashtable["endless"] = true;
            hashtable["conversation"] = ((storyData["chats"] as Hashtable)["endFBI"] as Hashtable);
            UnityEngine.Debug.Log("Añado FBI");
            array.push(hashtable);
            main.@object.events.processEvents(array, story, true);
            main.getObject("moveController").SetActive(true);
            main.@object.uninstallControllerComponent.isActive = false;
            main.@object.uninstallControllerComponent.gameObject.SetActive(false);
            preEndStatus = "5";
        }
        // Step 3 waits out preEndTimer, then reveals the popup and plays its sound.
        if (preEndStatus == "3")
        {
            preEndTimer -= myTime.unscaledDeltaTime;
            if (preEndTimer <= 0f)
            {
                (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled =
                    true;
                (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled =
                    true;
                main.getObject("endClubText").SetActive(true);
                main.@object.playSound("popUpFinalSonido");
                preEndStatus = "4";
            }
        }
        // Step 2 removes works and places the popup container. It prepares the popup hidden, with
        // the FBI text and the sprite copied from endClubImageFbi, sets the button to only hide,
        // and shows and frees the pointer.
        if (preEndStatus == "2")
        {
            main.getObject("endClubContainer").transform.localPosition = new Vector3(-297.5f, 28.5f, -450);
            main.@object.worksControllerComponent.removeWorks();
            (main.getObject("endClubText").GetComponent(typeof(locationText)) as locationText).setText("endings_fbi~");
            main.getObject("endClubText").SetActive(false);
            (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = (main.getObject("endClubImageFbi").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite;
            (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("endClubButton").GetComponent(typeof(unsuscribeOkInterface)) as unsuscribeOkInterface).onlyHide = true;
            main.getObject("mouse").SetActive(true);
            Cursor.lockState = CursorLockMode.None;
            preEndStatus = "3";
        }
        // Step 2bis waits for the uninstall to complete. It then lets the clock show again and
        // moves the uninstall container to world x 5000.
        if (preEndStatus == "2bis" && (main.getObject("uninstallContainer").GetComponent(typeof(UninstallController)) as UninstallController).uninstallCompleted)
        {
            ClockInterface.notShowClock = false;
            int value = 5000;
            Vector3 position = main.getObject("uninstallContainer").transform.position;
            float num = (position.x = value);
            Vector3 position2 = (main.getObject("uninstallContainer").transform.position = position);
            preEndStatus = "2";
        }
        // Step 1 needs the view facing left. If it is not, main's background is moved left, unless
        // work feedback is showing. Once it is left, the desktop is closed and the uninstall
        // starts.
        if (preEndStatus == "1")
        {
            if (main.@object.getDirection() == "left")
            {
                closeAll();
                preEndStatus = "2bis";
                (main.getObject("uninstallContainer").GetComponent(typeof(UninstallController))
                    as UninstallController).startUninstall();
            }
            else
            {
                if (main.getObject("workFeedback").activeInHierarchy)
                {
                    return;
                }
                main mainCamera = (main)UnityEngine.GameObject.Find("MainCamera").GetComponent(typeof(main));
                mainCamera.moveBackground("left");
            }
        }
    }

    /// <summary>
    /// Pre-ending routine for the failures endings. Steps are tested from 3 down to 1, so each call
    /// advances at most one step, and nothing here handles step 4.
    /// </summary>
    public virtual void updateFailures()
    {
        // Step 3 waits out preEndTimer, then reveals the popup and plays its sound.
        if (preEndStatus == "3")
        {
            preEndTimer -= myTime.unscaledDeltaTime;
            if (preEndTimer <= 0f)
            {
                (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                main.getObject("endClubText").SetActive(true);
                main.@object.playSound("popUpFinalSonido");
                preEndStatus = "4";
            }
        }
        // Step 2 prepares the hidden popup with the failures ban text, plays the popup sound and
        // stops the user moving the screen.
        if (preEndStatus == "2")
        {
            main.getObject("endClubContainer").transform.localPosition = new Vector3(-297.5f, 28.5f, -450);
            (main.getObject("endClubText").GetComponent(typeof(locationText)) as locationText).setText("endings_banFallos~");
            (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            main.getObject("endClubText").SetActive(false);
            (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            main.@object.playSound("popUpFinalSonido");
            preEndStatus = "3";
            (main.getObject("moveController").GetComponent(typeof(moveScreen)) as moveScreen).userEnabled = false;
        }
        // Step 1 turns the view left, unless work feedback is showing, then closes the desktop.
        if (preEndStatus == "1")
        {
            if (main.@object.getDirection() == "left")
            {
                closeAll();
                preEndStatus = "2";
            }
            else
            {
                if (main.getObject("workFeedback").activeInHierarchy)
                {
                    return;
                }
                main mainCamera = (main)UnityEngine.GameObject.Find("MainCamera").GetComponent(typeof(main));
                mainCamera.moveBackground("left");
            }
        }
    }

    /// <summary>
    /// Good-ending routine. Steps are tested from 8 down to 1, so each call advances at most one
    /// step. It finishes by calling main.endGame.
    /// </summary>
    public virtual void finalBueno()
    {
        // Step 8 counts preEndTimer up from 0. After 6 seconds it ends the game as "finalBueno"
        // and moves to 9, which nothing here handles.
        if (preEndStatus == "8")
        {
            preEndTimer += myTime.unscaledDeltaTime;
            if (!(preEndTimer < 6f))
            {
                main.@object.endGame("finalBueno");
                preEndStatus = "9";
            }
        }
        // Step 7 waits for the prize popup to close. It then hides and locks the pointer, enables
        // the head, eyelid and blur tiredness effects, forces tiredness to "veryHigh" and restarts
        // the timer at zero for step 8.
        if (preEndStatus == "7")
        {
            if (main.getObject("prizeHolderPopup").activeInHierarchy)
            {
                return;
            }
            main.getObject("mouse").SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
            (main.getObject("parpados").GetComponent(typeof(headTired)) as headTired).enabled = true;
            (main.getObject("parpados").GetComponent(typeof(headTired)) as headTired).sleep = false;
            (main.getObject("parpados").GetComponent(typeof(eyelidsTired)) as eyelidsTired).enabled = true;
            (main.getObject("parpados").GetComponent(typeof(blurTired)) as blurTired).enabled = true;
            (main.getObject("parpados").GetComponent(typeof(TiredEffectManager)) as TiredEffectManager).stopped = false;
            (main.getObject("parpados").GetComponent(typeof(TiredEffectManager)) as TiredEffectManager).forceSetTired("veryHigh");
            preEndStatus = "8";
            preEndTimer = 0f;
        }
        // Step 6 waits for the prize popup to appear.
        if (preEndStatus == "6" && main.getObject("prizeHolderPopup").activeInHierarchy)
        {
            preEndStatus = "7";
        }
        // Step 5 waits until main no longer reports direction "left", then disables screen
        // movement.
        if (preEndStatus == "5")
        {
            if (main.@object.getDirection() == "left")
            {
                return;
            }
            main.getObject("moveController").SetActive(false);
            preEndStatus = "6";
        }
        // Step 4 waits for the popup image object to become inactive. It then queues an endless
        // door-knock event with the mailman image and the "mailmanEndingGood" chat, and re-enables
        // movement.
        if (preEndStatus == "4")
        {
            if (main.getObject("endClubImage").activeInHierarchy)
            {
                return;
            }
            storyController story = main.@object.getStory("empty");
            Hashtable storyData = story.getStoryData();
            Array array = new Array();
            Hashtable hashtable = new Hashtable();
            hashtable["type"] = "knockDoor";
            hashtable["image"] = "Cartero";
            hashtable["forceAfterEnding"] = true;
            hashtable["endless"] = true;
            hashtable["conversation"] = ((storyData["chats"] as Hashtable)["mailmanEndingGood"] as Hashtable);
            array.push(hashtable);
            main.@object.events.processEvents(array, story, true);
            main.getObject("moveController").SetActive(true);
            preEndStatus = "5";
        }
        // Step 3 waits out preEndTimer, then reveals the popup and plays its sound.
        if (preEndStatus == "3")
        {
            preEndTimer -= myTime.unscaledDeltaTime;
            if (preEndTimer <= 0f)
            {
                (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                main.getObject("endClubText").SetActive(true);
                main.@object.playSound("popUpFinalSonido");
                preEndStatus = "4";
            }
        }
        // Step 2 places the popup container, loads the good mailman text and prepares the popup
        // hidden, with a hide-only button.
        if (preEndStatus == "2")
        {
            main.getObject("endClubContainer").transform.localPosition = new Vector3(-297.5f, 28.5f, -450);
            (main.getObject("endClubText").GetComponent(typeof(locationText)) as locationText).setText("endings_carteroBueno~");
            main.getObject("endClubText").SetActive(false);
            (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("endClubButton").GetComponent(typeof(unsuscribeOkInterface)) as unsuscribeOkInterface).onlyHide = true;
            preEndStatus = "3";
        }
        // Step 1 waits until main is not in its ending day and the black screen has fully cleared.
        // Once the view faces left, it sets the closing text and closes the desktop; otherwise it
        // turns the view left, unless work feedback is showing.
        if (preEndStatus == "1" && !main.@object.endingDay && !((float)main.@object.blackScreenInterfaceComponent.getAlphaState() > 0f))
        {
            if (main.@object.getDirection() == "left")
            {
                (main.getObject("endingText2").GetComponent(typeof(TextController)) as
                    TextController).setText("misc2_finale2~", null);
                closeAll();
                preEndStatus = "2";
            }
            else
            {
                if (main.getObject("workFeedback").activeInHierarchy)
                {
                    return;
                }
                main mainCamera = (main)UnityEngine.GameObject.Find("MainCamera").GetComponent(typeof(main));
                mainCamera.moveBackground("left");
            }
        }
    }

    /// <summary>
    /// Regular-ending routine, with the same steps as finalBueno up to step 5 but using the regular
    /// mailman chat and texts.
    /// </summary>
    public virtual void finalRegular()
    {
        // Step 5 disables screen movement on each frame where main does not report direction
        // "left". No later step follows in this method.
        if (preEndStatus == "5")
        {
            if (main.@object.getDirection() == "left")
            {
                return;
            }
            main.getObject("moveController").SetActive(false);
        }
        // Step 4 waits for the popup image object to become inactive, then queues the endless
        // mailman door-knock event with the "mailmanEndingRegular" chat.
        if (preEndStatus == "4")
        {
            if (main.getObject("endClubImage").activeInHierarchy)
            {
                return;
            }
            storyController story = main.@object.getStory("empty");
            Hashtable storyData = story.getStoryData();
            Array array = new Array();
            Hashtable hashtable = new Hashtable();
            hashtable["type"] = "knockDoor";
            hashtable["image"] = "Cartero";
            hashtable["forceAfterEnding"] = true;
            hashtable["endless"] = true;
            hashtable["conversation"] = ((storyData["chats"] as Hashtable)["mailmanEndingRegular"] as Hashtable);
            array.push(hashtable);
            main.@object.events.processEvents(array, story, true);
            main.getObject("moveController").SetActive(true);
            preEndStatus = "5";
        }
        // Step 3 waits out preEndTimer, then reveals the popup and plays its sound.
        if (preEndStatus == "3")
        {
            preEndTimer -= myTime.unscaledDeltaTime;
            if (preEndTimer <= 0f)
            {
                (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                main.getObject("endClubText").SetActive(true);
                main.@object.playSound("popUpFinalSonido");
                preEndStatus = "4";
            }
        }
        // Step 2 prepares the hidden popup with the regular mailman text and a hide-only button.
        if (preEndStatus == "2")
        {
            main.getObject("endClubContainer").transform.localPosition = new Vector3(-297.5f, 28.5f, -450);
            (main.getObject("endClubText").GetComponent(typeof(locationText)) as locationText).setText("endings_carteroRegular~");
            main.getObject("endClubText").SetActive(false);
            (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("endClubButton").GetComponent(typeof(unsuscribeOkInterface)) as unsuscribeOkInterface).onlyHide = true;
            preEndStatus = "3";
        }
        // Step 1 waits for the ending day to be over and the black screen to clear. Once the view
        // faces left, it closes the desktop and sets the regular closing text.
        if (preEndStatus == "1" && !main.@object.endingDay && !((float)main.@object.blackScreenInterfaceComponent.getAlphaState() > 0f))
        {
            if (main.@object.getDirection() == "left")
            {
                closeAll();
                (main.getObject("endingText2").GetComponent(typeof(TextController)) as
                    TextController).setText("misc2_finale3~", null);
                preEndStatus = "2";
            }
            else
            {
                if (main.getObject("workFeedback").activeInHierarchy)
                {
                    return;
                }
                main mainCamera = (main)UnityEngine.GameObject.Find("MainCamera").GetComponent(typeof(main));
                mainCamera.moveBackground("left");
            }
        }
    }

    /// <summary>
    /// Bad-ending routine, with the same step layout as finalRegular but using the "mailmanEnding"
    /// chat and its own texts.
    /// </summary>
    public virtual void finalMalo()
    {
        // Step 5 disables screen movement on each frame where main does not report direction
        // "left". No later step follows in this method.
        if (preEndStatus == "5")
        {
            if (main.@object.getDirection() == "left")
            {
                return;
            }
            main.getObject("moveController").SetActive(false);
        }
        // Step 4 waits for the popup image object to become inactive, then queues the endless
        // mailman door-knock event.
        if (preEndStatus == "4")
        {
            if (main.getObject("endClubImage").activeInHierarchy)
            {
                return;
            }
            storyController story = main.@object.getStory("empty");
            Hashtable storyData = story.getStoryData();
            Array array = new Array();
            Hashtable hashtable = new Hashtable();
            hashtable["type"] = "knockDoor";
            hashtable["image"] = "Cartero";
            hashtable["forceAfterEnding"] = true;
            hashtable["endless"] = true;
            hashtable["conversation"] = ((storyData["chats"] as Hashtable)["mailmanEnding"] as Hashtable);
            array.push(hashtable);
            main.@object.events.processEvents(array, story, true);
            main.getObject("moveController").SetActive(true);
            preEndStatus = "5";
        }
        // Step 3 waits out preEndTimer, then reveals the popup and plays its sound.
        if (preEndStatus == "3")
        {
            preEndTimer -= myTime.unscaledDeltaTime;
            if (preEndTimer <= 0f)
            {
                (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                main.getObject("endClubText").SetActive(true);
                main.@object.playSound("popUpFinalSonido");
                preEndStatus = "4";
            }
        }
        // Step 2 prepares the hidden popup with the bad-ending mailman text and a hide-only
        // button.
        if (preEndStatus == "2")
        {
            main.getObject("endClubContainer").transform.localPosition = new Vector3(-297.5f, 28.5f, -450);
            (main.getObject("endClubText").GetComponent(typeof(locationText)) as locationText).setText("endings_cartero3~");
            main.getObject("endClubText").SetActive(false);
            (main.getObject("endClubImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("endClubButton").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            (main.getObject("endClubButton").GetComponent(typeof(unsuscribeOkInterface)) as unsuscribeOkInterface).onlyHide = true;
            preEndStatus = "3";
        }
        // Step 1 waits for the ending day to be over and the black screen to clear. Once the view
        // faces left, it sets the closing text and closes the desktop.
        if (preEndStatus == "1" && !main.@object.endingDay && !((float)main.@object.blackScreenInterfaceComponent.getAlphaState() > 0f))
        {
            if (main.@object.getDirection() == "left")
            {
                (main.getObject("endingText2").GetComponent(typeof(TextController)) as
                    TextController).setText("misc2_finale4~", null);
                closeAll();
                preEndStatus = "2";
            }
            else
            {
                if (main.getObject("workFeedback").activeInHierarchy)
                {
                    return;
                }
                main mainCamera = (main)UnityEngine.GameObject.Find("MainCamera").GetComponent(typeof(main));
                mainCamera.moveBackground("left");
            }
        }
    }

    /// <summary>
    /// Demo ending: once the summary text is fully opaque and the ending day is over, the summary
    /// is hidden. preEndStatus is not changed, so the check repeats every frame.
    /// </summary>
    public virtual void endDemo()
    {
        if (preEndStatus == "1" && !main.@object.endingDay && !(((TextMeshPro)(main.getObject("summaryText").GetComponent(typeof(TextMeshPro)) as TextMeshPro)).color.a < 1f))
        {
            main.getObject("Summary").SetActive(false);
        }
    }

    /// <summary>
    /// Per-frame driver. The ending-text sequence takes priority, then the endings screen fade,
    /// then the selected pre-ending routine.
    /// </summary>
    public virtual void Update()
    {
        if (mustShowEndingText)
        {
            // Unscaled time keeps these fades running even if the game's time scale changes.
            mustShowEndingTextFloat += UnityEngine.Time.unscaledDeltaTime;
            // toBlack7 fades both the body and the header text out over one second. It then
            // activates and clicks endingBack and moves to toBlack8, which no branch handles.
            if (mustShowEndingTextStatus == "toBlack7")
            {
                float a = 1f - mustShowEndingTextFloat;
                Color color = (main.getObject("endingText2").GetComponent(typeof(TextMeshPro)) as TextMeshPro).color;
                float num = (color.a = a);
                Color color3 = ((main.getObject("endingText2").GetComponent(typeof(TextMeshPro)) as TextMeshPro).color = color);
                float num2 = 1f - mustShowEndingTextFloat;
                Color color4 = (main.getObject("endingTextHeader2").GetComponent(typeof(TextMeshPro)) as
                    TextMeshPro).color;
                float num3 = (color4.a = num2);
                Color color6 = ((main.getObject("endingTextHeader2").GetComponent(typeof(TextMeshPro))
                    as TextMeshPro).color = color4);
                if (mustShowEndingTextFloat > 1f)
                {
                    mustShowEndingTextFloat = 0f;
                    main.getObject("endingBack").SetActive(true);
                    (main.getObject("endingBack").GetComponent(typeof(endButtonBack)) as endButtonBack).click();
                    mustShowEndingTextStatus = "toBlack8";
                }
            }
            else if (mustShowEndingTextStatus == "toBlack6")
            {
                if (Input.GetMouseButtonDown(0))
                {
                    mustShowEndingTextStatus = "toBlack7";
                    mustShowEndingTextFloat = 0f;
                }
            }
            else if (mustShowEndingTextStatus == "toBlack5")
            {
                float num4 = mustShowEndingTextFloat;
                Color color7 = (main.getObject("endingText2").GetComponent(typeof(TextMeshPro)) as TextMeshPro).color;
                float num5 = (color7.a = num4);
                Color color9 = ((main.getObject("endingText2").GetComponent(typeof(TextMeshPro)) as TextMeshPro).color =
                    color7);
                if (mustShowEndingTextFloat > 1f)
                {
                    mustShowEndingTextStatus = "toBlack6";
                    mustShowEndingTextFloat = 0f;
                }
            }
            else if (mustShowEndingTextStatus == "toBlack4")
            {
                if (mustShowEndingTextFloat > 1f)
                {
                    mustShowEndingTextStatus = "toBlack5";
                    main.@object.playSound("monosFinalSonido");
                    mustShowEndingTextFloat = 0f;
                }
            }
            else if (mustShowEndingTextStatus == "toBlack3")
            {
                float num6 = mustShowEndingTextFloat;
                Color color10 = (main.getObject("endingTextHeader2").GetComponent(typeof(TextMeshPro)) as TextMeshPro).color;
                float num7 = (color10.a = num6);
                Color color12 = ((main.getObject("endingTextHeader2").GetComponent(typeof(TextMeshPro)) as TextMeshPro).color = color10);
                if (mustShowEndingTextFloat > 2f)
                {
                    mustShowEndingTextStatus = "toBlack4";
                }
            }
            else if (mustShowEndingTextStatus == "toBlack2")
            {
                if (mustShowEndingTextFloat > 2f)
                {
                    mustShowEndingTextFloat = 0f;
                    mustShowEndingTextStatus = "toBlack3";
                }
            }
            else if (mustShowEndingTextStatus == "toBlack")
            {
                (main.getObject("endingBgFundido").GetComponent(typeof(Animator)) as Animator).Play("toBlack");
                mustShowEndingTextFloat = 0f;
                mustShowEndingTextStatus = "toBlack2";
                main.getObject("mouse").SetActive(false);
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
        else
        {
            // In debug mode, the t, y and u keys start the evaluation, regular and good
            // pre-endings directly.
            if (main.@object.debugMode && Input.GetKeyDown("t"))
            {
                setPreEnd("evaluationPostFbi");
            }
            if (main.@object.debugMode && Input.GetKeyDown("y"))
            {
                setPreEnd("finalRegular");
            }
            if (main.@object.debugMode && Input.GetKeyDown("u"))
            {
                setPreEnd("finalBueno");
            }
            // Endings-screen fade started by end(). Steps are tested as 3, 2, 1, so each frame
            // advances at most one step.
            if (showEnd)
            {
                // Step 3 waits for the black screen to clear. It then plays the "toWhite"
                // animation on endingBgFundido and clears both showEnd and preEndStart, which also
                // stops any pre-ending routine.
                if (showEndStatus == "3" && !((float)main.@object.blackScreenInterfaceComponent.getAlphaState() > 0f))
                {
                    (main.getObject("endingBgFundido").GetComponent(typeof(Animator)) as Animator).Play("toWhite");
                    showEnd = false;
                    preEndStart = false;
                }
                // Step 2 waits for full black. It then starts the selected ending's music, moves
                // this object and the black screen to world x 0, y 0 and begins fading the black
                // screen out.
                if (showEndStatus == "2" && !((float)main.@object.blackScreenInterfaceComponent.getAlphaState() < 1f))
                {
                    (main.getObject("music").GetComponent(typeof(MusicController)) as MusicController).startEndMusic(selectedEnd);
                    int value = 0;
                    Vector3 position = transform.position;
                    float num = (position.x = value);
                    Vector3 position2 = (transform.position = position);
                    int num2 = 0;
                    Vector3 position3 = transform.position;
                    float num3 = (position3.y = num2);
                    Vector3 position4 = (transform.position = position3);
                    showEndStatus = "3";
                    int value2 = 0;
                    Vector3 position5 = main.@object.blackScreenInterfaceComponent.transform.position;
                    float num4 = (position5.x = value2);
                    Vector3 position6 = (main.@object.blackScreenInterfaceComponent.transform.position =
                        position5);
                    int num5 = 0;
                    Vector3 position7 = main.@object.blackScreenInterfaceComponent.transform.position;
                    float num6 = (position7.y = num5);
                    Vector3 position8 = (main.@object.blackScreenInterfaceComponent.transform.position =
                        position7);
                    main.@object.blackScreenInterfaceComponent.toWhite();
                }
                // Step 1 starts the black screen fading in and places it at world x 0, y 0.
                if (showEndStatus == "1")
                {
                    main.@object.blackScreenInterfaceComponent.toBlack(string.Empty);
                    int value3 = 0;
                    Vector3 position9 = main.@object.blackScreenInterfaceComponent.transform.position;
                    float num7 = (position9.x = value3);
                    Vector3 position10 = (main.@object.blackScreenInterfaceComponent.transform.position =
                        position9);
                    int num8 = 0;
                    Vector3 position11 = main.@object.blackScreenInterfaceComponent.transform.position;
                    float num9 = (position11.y = num8);
                    Vector3 position12 = (main.@object.blackScreenInterfaceComponent.transform.position =
                        position11);
                    showEndStatus = "2";
                }
            }
            else if (preEndStart)
            {
                if (preEnd == "failuresPostFbi" || preEnd == "failuresPreFbi")
                {
                    updateFailures();
                }
                if (preEnd == "evaluationPostFbi" || preEnd == "evaluationPreFbi")
                {
                    updateCameras();
                }
                if (preEnd == "uninstallPostFbi" || preEnd == "uninstallPreFbi")
                {
                    updateFbi();
                }
                if (preEnd == "finalMalo")
                {
                    finalMalo();
                }
                if (preEnd == "endDemo")
                {
                    endDemo();
                }
                if (preEnd == "finalRegular")
                {
                    finalRegular();
                }
                if (preEnd == "finalBueno")
                {
                    finalBueno();
                }
            }
        }
    }
}
