/*
 * Runs a per-story script of hashtable steps against the objects under this component's child tree
 * and records what ran. Play or insertActions expands the steps through processActionsQueue into
 * the pending queue noActives. Each Update moves the next pending step into actives through
 * startAnimation, which resolves the step's target object, and executeAnimations then calls
 * _execute on it every frame until it reports that it is done. A step that sets forceNextStep
 * makes Update call itself, so the following step starts in the same frame. Each started step is
 * also copied into originalQueue with a snapshot from getGameObjectStatus, and
 * assignRecordingObject replays the recent part of that history into a recObject.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TemplateScriptController : MonoBehaviour
{
    /// <summary>
    /// The raw step list last passed to Play. While it is null, Update does nothing and
    /// insertActions starts a fresh Play instead of inserting.
    /// </summary>
    public UnityScript.Lang.Array script;

    /// <summary>
    /// Object passed to configure; the say action hands it to the text display together with each
    /// line of text.
    /// </summary>
    private GameObject mainGameObject;

    /// <summary>
    /// Set by steps that finish at once in _execute; Update loops on it to start the next pending
    /// step in the same frame instead of waiting for the next frame.
    /// </summary>
    private bool forceNextStep;

    /// <summary>
    /// History of started steps, filled by addToOriginalQueue. Each entry carries a snapshot of the
    /// children and, once the next step starts, a taskEnd time; assignRecordingObject reads it from
    /// the end.
    /// </summary>
    private UnityScript.Lang.Array originalQueue;

    /// <summary>
    /// Each direct child's id, local position and renderer state, captured when Play runs.
    /// </summary>
    private UnityScript.Lang.Array originalStatus;

    /// <summary>
    /// Toggled by setPause; while it is true Update returns at once, so no step advances.
    /// </summary>
    private bool pause;

    private UnityScript.Lang.Array pausedAnimations;

    /// <summary>
    /// Receiver of step callbacks while bound; set by assignRecordingObject and cleared by
    /// unbindRecordingObject.
    /// </summary>
    private recObject recordingObject;

    private UnityScript.Lang.Array consumedEvents;

    /// <summary>
    /// Set by setValidVideo and cleared by unsetValidVideo; assignRecordingObject passes it on to a
    /// newly bound recorder.
    /// </summary>
    public bool isVideoCorrect;

    public bool isVideoCorrectNight;

    /// <summary>
    /// Set by blinkLed and cleared by stopLed.
    /// </summary>
    public bool action;

    /// <summary>
    /// Holds the blinkLed step's fixed flag; stopLed clears it.
    /// </summary>
    public bool actionStatic;

    public ledInterface led;

    /// <summary>
    /// Values substituted for the {internalVar} to {internalVar4} placeholders in ids, variable
    /// names and animation names. They are set by the setInternalVar actions or by the setters
    /// below.
    /// </summary>
    private string internalVar;

    private string internalVar2;

    private string internalVar3;

    private string internalVar4;

    /// <summary>
    /// Round-robin index into a setInternalVar value array; starting at -1 makes the first pick
    /// index 0.
    /// </summary>
    private int internalVarPointer = -1;

    /// <summary>
    /// Maps each value picked at random by setInternalVar to the Time.time of that pick, for the
    /// notRepeatSeconds rule. Counters 2 to 4 serve the matching numbered actions.
    /// </summary>
    private Hashtable internalVarCounter;

    private Hashtable internalVarCounter2;

    private Hashtable internalVarCounter3;

    private Hashtable internalVarCounter4;

    private UnityScript.Lang.Array sustitute;

    private Hashtable toAdd;

    /// <summary>
    /// Per-child component records read by getGameObjectStatus, keyed by child name.
    /// </summary>
    private Dictionary<string, RecordedDataItem> gameObjectData;

    private float accumulatedTime;

    private storyController sc;

    private float left;

    private float right;

    private float top;

    private float bottom;

    private float ownTime;

    /// <summary>
    /// Pending steps in run order; Update shifts the head into actives only when actives is empty.
    /// </summary>
    private UnityScript.Lang.Array noActives;

    /// <summary>
    /// Steps currently running; executeAnimations removes each one whose _execute call returns
    /// null.
    /// </summary>
    private UnityScript.Lang.Array actives;

    /// <summary>
    /// Time.time at which the current step started.
    /// </summary>
    private float actionInitTime;

    /// <summary>
    /// Seconds elapsed in the current step, summed from myTime.deltaTime in frames where no new
    /// step starts; the timed actions compare against it.
    /// </summary>
    private float actionInitOwn;

    private bool idle = true;

    /// <summary>
    /// Creates the collections needed before Play; the step lists and the history stay null until
    /// Play, emptyQueue or insertActions create them.
    /// </summary>
    public TemplateScriptController()
    {
        this.sustitute = new UnityScript.Lang.Array();
        this.toAdd = new Hashtable();
        this.gameObjectData = new Dictionary<string, RecordedDataItem>();
    }

    public virtual string getInternalVar1()
    {
        return this.internalVar;
    }

    public virtual string getInternalVar2()
    {
        return this.internalVar2;
    }

    public virtual string getInternalVar3()
    {
        return this.internalVar3;
    }

    public virtual string getInternalVar4()
    {
        return this.internalVar4;
    }

    public virtual int getInternalVarPointer()
    {
        return this.internalVarPointer;
    }

    /// <summary>
    /// The next roundRobin pick in setInternalVar uses index v + 1, wrapping to 0 past the end of
    /// the value array.
    /// </summary>
    public virtual void setInternalVarPointer(int v)
    {
        this.internalVarPointer = v;
    }

    /// <summary>
    /// After this call, started steps and setValidVideo no longer reach a recorder.
    /// </summary>
    public virtual void unbindRecordingObject()
    {
        this.recordingObject = null;
    }

    /// <summary>
    /// Builds one hashtable per direct child. Each holds the child's name as id; its local x, y and
    /// z plus the world y euler angle as rotation; its renderer state; activeInHierarchy; the
    /// animation name, speed and layer-0 normalized time when it has an animationInterface; and the
    /// locationText id when that component exists.
    /// </summary>
    private UnityScript.Lang.Array getGameObjectStatus()
    {
        UnityScript.Lang.Array gameObjectsStatus = new UnityScript.Lang.Array();
        for (int childIterationIndex = 0; childIterationIndex < this.transform.childCount; childIterationIndex++)
        {
            Hashtable gameObjectStatus = new Hashtable();
            GameObject childGameObject = this.transform.GetChild(childIterationIndex).gameObject;
            gameObjectStatus["id"] = childGameObject.name;
            // The position entry is a nested hashtable of plain floats, so the snapshot can be
            // stored without Unity vector types.
            gameObjectStatus["position"] = new Hashtable();
            (gameObjectStatus["position"] as Hashtable)["x"] = childGameObject.transform.localPosition.x;
            (gameObjectStatus["position"] as Hashtable)["y"] = childGameObject.transform.localPosition.y;
            (gameObjectStatus["position"] as Hashtable)["z"] = childGameObject.transform.localPosition.z;
            (gameObjectStatus["position"] as Hashtable)["rotation"] = childGameObject.transform.eulerAngles.y;
            // Component references come from gameObjectData when the child's name is a key there,
            // and otherwise straight from the child.
            RecordedDataItem itemData = null;
            if (!this.gameObjectData.ContainsKey(childGameObject.name))
            {
                itemData = new RecordedDataItem();
                itemData.renderer = (Renderer)childGameObject.GetComponent(typeof(Renderer));
                itemData.animationInterface = (animationInterface)childGameObject.GetComponent(typeof(animationInterface));
                itemData.Animator = (Animator)childGameObject.GetComponent(typeof(Animator));
                // locationText is stored only when the component exists, so the check further down
                // skips the id for other children.
                if ((bool)((locationText)childGameObject.GetComponent(typeof(locationText))))
                {
                    itemData.locationText = (locationText)childGameObject.GetComponent(typeof(locationText));
                }
            }
            else
            {
                itemData = this.gameObjectData[childGameObject.name];
            }
            // A child without a Renderer counts as active.
            gameObjectStatus["active"] = true;
            if ((bool)(UnityEngine.Object)itemData.renderer)
            {
                gameObjectStatus["active"] = ((Renderer)itemData.renderer).enabled;
            }
            gameObjectStatus["goActive"] = childGameObject.activeInHierarchy;
            if ((bool)(UnityEngine.Object)itemData.animationInterface)
            {
                gameObjectStatus["animationName"] = ((animationInterface)itemData.animationInterface).getAnimationName();
                gameObjectStatus["animationSpeed"] = ((animationInterface)itemData.animationInterface).getAnimationSpeed();
                // Layer 0's normalized time: the integer part counts completed loops and the
                // fraction is progress through the current one.
                gameObjectStatus["animationTime"] = ((Animator)itemData.Animator).GetCurrentAnimatorStateInfo(0).normalizedTime;
            }
            if ((bool)(UnityEngine.Object)itemData.locationText)
            {
                gameObjectStatus["locationTextId"] = ((locationText)itemData.locationText).getId();
            }
            gameObjectsStatus.Add(gameObjectStatus);
        }
        return gameObjectsStatus;
    }

    /// <summary>
    /// Changing a variable affects ids and names resolved from now on; targets that running steps
    /// already resolved are not looked up again.
    /// </summary>
    public virtual void setInternalVar(string str)
    {
        this.internalVar = str;
    }

    public virtual void setInternalVar2(string str)
    {
        this.internalVar2 = str;
    }

    public virtual void setInternalVar3(string str)
    {
        this.internalVar3 = str;
    }

    public virtual void setInternalVar4(string str)
    {
        this.internalVar4 = str;
    }

    /// <summary>
    /// Binds a recorder and brings it up to date. It sends, in this order, the recent history from
    /// originalQueue, the four internal variables, an initial status, the step running now, the
    /// current hour and the video-validity flags.
    /// </summary>
    public virtual void assignRecordingObject(recObject _recordingObject)
    {
        TemplateScriptController templateScriptController = this;
        this.recordingObject = _recordingObject;
        UnityScript.Lang.Array actionsToBack = new UnityScript.Lang.Array();
        float startTimeScale = Time.timeScale;
        // The newest history entry has no taskEnd yet, because addToOriginalQueue stamps an entry
        // only when the next one is pushed. The walk therefore starts one entry before the end,
        // and with fewer than two entries nothing is replayed.
        int index = -1;
        if (this.originalQueue != null)
        {
            index = this.originalQueue.length - 2;
        }
        if (index > -1)
        {
            for (int i = this.originalQueue.length - 2; i >= 0; i--)
            {
                Hashtable actionTemp = (Hashtable)RuntimeServices.Coerce(this.originalQueue[i], typeof(Hashtable));
                // taskEnd and the current time both come from myTime.time.
                float value = RuntimeServices.UnboxSingle(actionTemp["taskEnd"]);
                value = myTime.time - value;
                // Walks backwards and stops at the first entry that ended more than 3 seconds ago,
                // unless that entry is a setin step, which is taken whatever its age. At time 100,
                // with entries ending at 90 (a move), 98.5 and 99, it collects 99 and 98.5 and
                // stops at 90.
                if (!(value <= 3) && !RuntimeServices.EqualityOperator(actionTemp["action"], "setin"))
                {
                    break;
                }
                actionsToBack.push(actionTemp);
            }
            // actionsToBack was filled newest first, so it is sent in reverse, giving the recorder
            // the oldest entry first.
            for (int i = actionsToBack.length - 1; i >= 0; i--)
            {
                this.recordingObject.endActionCallback((Hashtable)RuntimeServices.Coerce(actionsToBack[i], typeof(Hashtable)));
            }
        }
        this.recordingObject.setInternalVar(this.internalVar);
        this.recordingObject.setInternalVar2(this.internalVar2);
        this.recordingObject.setInternalVar3(this.internalVar3);
        this.recordingObject.setInternalVar4(this.internalVar4);
        Hashtable nextAction = null;
        // A recorder that already has a first action keeps that action's own snapshot as its
        // initial status; otherwise a snapshot of the children taken now is used.
        if (RuntimeServices.ToBool(this.recordingObject.getFirstAction()))
        {
            this.recordingObject.fillInitStatus(((this.recordingObject.getFirstAction() as Hashtable)["originalGameObjectsPositions"] as UnityScript.Lang.Array));
        }
        else
        {
            this.recordingObject.fillInitStatus(templateScriptController.getGameObjectStatus());
        }
        // getCurrentEvents gives the single running step, or a hashtable whose actions key holds
        // all running steps. It is null only before any step list exists, and in that case a bare
        // snapshot is sent instead.
        Hashtable current = (Hashtable)RuntimeServices.Coerce(this.getCurrentEvents(), typeof(Hashtable));
        if (current == null)
        {
            current = new Hashtable();
            current["originalGameObjectsPositions"] = templateScriptController.getGameObjectStatus();
        }
        this.recordingObject.endActionCallback(current);
        this.recordingObject.setHourRecord(main.hour);
        if (this.isVideoCorrect)
        {
            this.recordingObject.setValid();
        }
        if (this.isVideoCorrectNight)
        {
            this.recordingObject.setValidNight();
        }
    }

    /// <summary>
    /// Must be called before steps that use sc run. setVar, the wait-on-variable actions,
    /// predefined-action expansion, say and several others read it.
    /// </summary>
    public virtual void configure(GameObject go, storyController story)
    {
        this.sc = story;
        this.mainGameObject = go;
    }

    public virtual bool isPaused()
    {
        return this.pause;
    }

    /// <summary>
    /// Drops both the pending and the running steps, so isPlaying then returns false.
    /// </summary>
    public virtual void emptyQueue()
    {
        this.noActives = new UnityScript.Lang.Array();
        this.actives = new UnityScript.Lang.Array();
    }

    public virtual GameObject getMainGameObject()
    {
        return this.mainGameObject;
    }

    public virtual UnityScript.Lang.Array getOriginalQueue()
    {
        return this.originalQueue;
    }

    public virtual UnityScript.Lang.Array getOriginalStatus()
    {
        return this.originalStatus;
    }

    public virtual storyController getSC()
    {
        return this.sc;
    }

    /// <summary>
    /// Filters s through main's processConditions and replaces every predefinedAction step with the
    /// steps listed under script.predefinedActions[name] in the story data. If any step was
    /// replaced, the whole result is run through again, so nested predefined actions and their
    /// conditions are handled too. A null result from processConditions yields an empty array.
    /// </summary>
    public virtual UnityScript.Lang.Array processActionsQueue(UnityScript.Lang.Array s)
    {
        UnityScript.Lang.Array r = new UnityScript.Lang.Array();
        // Conditions are checked here with a null third argument; Update checks a group's actions
        // again, passing an empty string.
        UnityScript.Lang.Array actionsQueue = main.@object.processConditions(s, this.sc, null);
        UnityScript.Lang.Array r3;
        if (actionsQueue == null)
        {
            r3 = r;
        }
        else
        {
            int index = actionsQueue.length;
            bool searchedActions = false;
            for (int i = 0; i < index; i++)
            {
                Hashtable action = (actionsQueue[i] as Hashtable);
                if (RuntimeServices.EqualityOperator(action["action"], "predefinedAction"))
                {
                    searchedActions = true;
                    Hashtable p = (((Hashtable)this.sc.getStoryData())["script"] as Hashtable);
                    // The name must be a key in predefinedActions. The listed step hashtables
                    // themselves go into the result, so a step without param1 is the same object
                    // on every use.
                    UnityScript.Lang.Array queueAct = (p["predefinedActions"] as Hashtable)[action["name"] as string] as UnityScript.Lang.Array;
                    foreach (Hashtable item in queueAct)
                    {
                        Hashtable step = item;
                        if (RuntimeServices.ToBool(action["param1"]))
                        {
                            // param1 goes into a copy, so the shared predefined entry keeps none
                            // for later uses of the same predefined action.
                            step = new Hashtable(item);
                            step["param1"] = action["param1"];
                        }
                        r.Add(step);
                    }
                }
                else
                {
                    r.Add(action);
                }
            }
            // Recursion ends once a pass finds no predefinedAction step.
            r3 = (!searchedActions) ? r : this.processActionsQueue(r);
        }
        return r3;
    }

    /// <summary>
    /// Starts a new run: it resets the step lists and the history, expands s into the pending queue
    /// and records each direct child's starting state. Steps begin on later Update calls, not here.
    /// </summary>
    public virtual void Play(UnityScript.Lang.Array s)
    {
        this.noActives = new UnityScript.Lang.Array();
        this.consumedEvents = new UnityScript.Lang.Array();
        this.actives = new UnityScript.Lang.Array();
        this.script = s;
        this.noActives = this.processActionsQueue(s);
        this.originalQueue = new UnityScript.Lang.Array();
        this.originalStatus = new UnityScript.Lang.Array();
        for (int iterationIndex = 0; iterationIndex < this.gameObject.transform.childCount; iterationIndex++)
        {
            GameObject childGameObject = this.gameObject.transform.GetChild(iterationIndex).gameObject;
            Hashtable originalStatus = new Hashtable();
            originalStatus["id"] = childGameObject.name;
            // Stored as the whole Vector3, unlike getGameObjectStatus, which stores x, y and z as
            // separate floats.
            originalStatus["position"] = childGameObject.transform.localPosition;
            originalStatus["active"] = true;
            if ((bool)((Renderer)childGameObject.GetComponent(typeof(Renderer))))
            {
                originalStatus["active"] = ((Renderer)childGameObject.GetComponent(typeof(Renderer))).enabled;
            }
            this.originalStatus.push(originalStatus);
        }
    }

    /// <summary>
    /// Converts script pixel coordinates to local units by subtracting 126 and 87 and scaling by
    /// 0.01, so (126, 87) maps to (0, 0) and (226, 37) becomes (1, -0.5).
    /// </summary>
    public virtual Vector2 calculatePosition(Vector2 pos)
    {
        pos.x = (pos.x - 126) * 0.01f;
        pos.y = (pos.y - 87) * 0.01f;
        return pos;
    }

    /// <summary>
    /// True once Play has run while any step is pending or running; a null actives list also counts
    /// as playing.
    /// </summary>
    public virtual bool isPlaying()
    {
        return this.script != null && this.noActives != null && (this.actives == null || this.actives.length > 0 || this.noActives.length > 0);
    }

    private void initPlay()
    {
        this.noActives = new UnityScript.Lang.Array();
        this.actives = new UnityScript.Lang.Array();
    }

    /// <summary>
    /// Adds actions to a running script ahead of whatever is pending, or starts a fresh Play when
    /// nothing has been played. When the running step is waitToVar, waitToNotVar or waitToTime,
    /// that wait is taken off and queued right after the new actions, so they run first. Otherwise
    /// the new actions go to the front of the queue, and any pending step marked instant starts at
    /// once instead of waiting.
    /// </summary>
    public virtual void insertActions(UnityScript.Lang.Array actions)
    {
        TemplateScriptController templateScriptController = this;
        if (this.script == null)
        {
            this.Play(actions);
            return;
        }
        UnityScript.Lang.Array newActions = new UnityScript.Lang.Array();
        UnityScript.Lang.Array actionsQueue = this.processActionsQueue(actions);
        if (this.actives == null)
        {
            this.actives = new UnityScript.Lang.Array();
        }
        Hashtable action;
        UnityScript.Lang.Array array;
        IEnumerator enumerator;
        if (this.actives.length > 0 && RuntimeServices.ToBool(this.actives[0]))
        {
            if (RuntimeServices.EqualityOperator(
                ((Hashtable)this.actives[0])["action"], 
                "waitToVar") || 
                RuntimeServices.EqualityOperator(
                ((Hashtable)this.actives[0])["action"], 
                "waitToNotVar") || 
                RuntimeServices.EqualityOperator(((Hashtable)this.actives[0])["action"], 
                "waitToTime"))
            {
                action = (this.actives[0] as Hashtable);
                this.actives = new UnityScript.Lang.Array();
                array = new UnityScript.Lang.Array();
                enumerator = UnityRuntimeServices.GetEnumerator(actionsQueue);
                while (enumerator.MoveNext())
                {
                    Hashtable item = (Hashtable)RuntimeServices.Coerce(enumerator.Current, typeof(Hashtable));
                    array.push(item);
                }
                // The wait goes back in behind the inserted actions and ahead of everything that
                // was already pending; it is prepared again by startAnimation when Update takes
                // it.
                array.push(action);
                IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(this.noActives);
                while (enumerator2.MoveNext())
                {
                    Hashtable item2 = (Hashtable)RuntimeServices.Coerce(enumerator2.Current, typeof(Hashtable));
                    array.push(item2);
                }
                this.noActives = array;
                return;
            }
        }
        // Pending order after this: the new actions, then the old pending steps in their previous
        // order, without the instant ones.
        newActions = this.noActives;
        this.noActives = new UnityScript.Lang.Array();
        IEnumerator enumerator3 = UnityRuntimeServices.GetEnumerator(actionsQueue);
        while (enumerator3.MoveNext())
        {
            Hashtable item3 = (Hashtable)RuntimeServices.Coerce(enumerator3.Current, typeof(Hashtable));
            this.noActives.push(item3);
        }
        IEnumerator enumerator4 = UnityRuntimeServices.GetEnumerator(newActions);
        while (enumerator4.MoveNext())
        {
            object now = enumerator4.Current;
            // Instant steps join the running ones now, so the inserted actions do not hold them
            // back.
            if (RuntimeServices.ToBool((now as Hashtable)["instant"]))
            {
                templateScriptController.startAnimation((Hashtable)RuntimeServices.Coerce(now, typeof(Hashtable)));
            }
            else
            {
                this.noActives.push(now);
            }
        }
        IEnumerator enumerator5 = UnityRuntimeServices.GetEnumerator(this.noActives);
        while (enumerator5.MoveNext())
        {
            Hashtable noActive2 = (Hashtable)RuntimeServices.Coerce(enumerator5.Current, typeof(Hashtable));
        }
    }

    /// <summary>
    /// Prepares a step and adds it to actives. The id is normalised in place: '&gt;' becomes '/'
    /// and whitespace is trimmed. A local copy then has its placeholders filled from the non-empty
    /// internal variables and from param1; an empty variable leaves its placeholder in the id. If
    /// no object is found under this object's grandparent/parent/self path, the error is logged and
    /// the step never runs.
    /// </summary>
    public virtual void startAnimation(Hashtable step)
    {
        if (RuntimeServices.EqualityOperator(step.ContainsKey("action"), "comment"))
        {
            return;
        }
        // A step without an id is skipped, and the next pending step starts on a later Update.
        if (!step.ContainsKey("id"))
        {
            return;
        }
        // Only the separator change and the trim are written back, so the stored id keeps its
        // placeholders and is resolved again if the step is reused.
        step["id"] = (step["id"] as string).Replace(">", "/").Trim();
        string id = step["id"] as string;
        if (!string.IsNullOrEmpty(this.internalVar))
        {
            id = id.Replace("{internalVar}", this.internalVar);
        }
        if (!string.IsNullOrEmpty(this.internalVar2))
        {
            id = id.Replace("{internalVar2}", this.internalVar2);
        }
        if (!string.IsNullOrEmpty(this.internalVar3))
        {
            id = id.Replace("{internalVar3}", this.internalVar3);
        }
        if (!string.IsNullOrEmpty(this.internalVar4))
        {
            id = id.Replace("{internalVar4}", this.internalVar4);
        }
        if (RuntimeServices.ToBool(step["param1"]))
        {
            id = id.Replace("{param1}", RuntimeServices.Coerce(step["param1"], typeof(string)) as string);
        }
        // With grandparent A, parent B, this object C and id door/left, the path looked up is
        // A/B/C/door/left.
        GameObject goTarget = main.getObject($"{this.transform.parent.parent.name}/{this.transform.parent.name}/{this.name}/{id}");
        if (!goTarget)
        {
            Debug.Log($"ERROR anim not found. id:{id} ({this.name}) LONG:{this.transform.parent.parent.name}/{this.transform.parent.name}/{this.name}/{id} Action:{step["action"]}");
            return;
        }
        // An object with an Animator gets an animationInterface, which the move, animation and say
        // actions call.
        if ((bool)goTarget.GetComponent(typeof(Animator)) && !(animationInterface)goTarget.GetComponent(typeof(animationInterface)))
        {
            goTarget.AddComponent(typeof(animationInterface));
        }
        step["gameObject"] = goTarget;
        // A step with a position gets preadjustedPosition, its target in local units, and
        // startPreadjustedPosition, where the object stands now. The value 'current' in either
        // coordinate keeps both coordinates where the object is.
        if (step.ContainsKey("position"))
        {
            Vector2 p3;
            if (RuntimeServices.EqualityOperator((step["position"] as Hashtable)["x"], "current") || RuntimeServices.EqualityOperator((step["position"] as Hashtable)["y"], "current"))
            {
                p3 = goTarget.transform.localPosition;
            }
            else
            {
                p3 = this.calculatePosition(new Vector2(RuntimeServices.UnboxSingle((step["position"] as Hashtable)["x"]), RuntimeServices.UnboxSingle((step["position"] as Hashtable)["y"])));
            }
            step["preadjustedPosition"] = new Hashtable();
            (step["preadjustedPosition"] as Hashtable)["x"] = p3.x;
            (step["preadjustedPosition"] as Hashtable)["y"] = p3.y;
            step["startPreadjustedPosition"] = new Hashtable();
            (step["startPreadjustedPosition"] as Hashtable)["x"] = goTarget.transform.localPosition.x;
            (step["startPreadjustedPosition"] as Hashtable)["y"] = goTarget.transform.localPosition.y;
        }

        // originalPosition is the start point for Sinerp and Walking movement and for the
        // already-at-target check in move.
        step["originalPosition"] = new Vector2(goTarget.transform.localPosition.x, goTarget.transform.localPosition.y);
        // Clearing actionConfigured makes _execute repeat its first-call setup when a step
        // hashtable is started again.
        if (RuntimeServices.ToBool(step["actionConfigured"]))
        {
            step.Remove("actionConfigured");
        }
        this.actives.push(step);
    }

    /// <summary>
    /// Advances one running step by one frame. It returns the step to keep it running on the next
    /// frame, or null once it is done, and executeAnimations then removes it. Every action is
    /// tested by its own if, so a step that does not return early falls through to null and
    /// finishes this frame; an unknown action finishes at once. Most actions that finish
    /// immediately set forceNextStep, so Update starts the next step in the same frame.
    /// </summary>
    private Hashtable _execute(Hashtable obj)
    {
        GameObject go = obj["gameObject"] as GameObject;
        Vector2 originalPosition = (Vector2)obj["originalPosition"];
        string action = RuntimeServices.Coerce(obj["action"], typeof(string)) as string;

        // blinkLed plays the LED sound only outside the video scene container, only when the sound
        // is not already playing and only when the monitor cameras are open. Volume drops by 0.02
        // per camera, so 10 cameras give 0.8. For an object whose name ends in B the secondary
        // camera must also be bought, and the sound never plays while the game is ending.
        if (action == "blinkLed")
        {
            if (this.transform.parent.parent.name != "videoSceneContainer" && 
                !((AudioSource)main.getObject("ledBrillaSound").GetComponent(typeof(AudioSource))).isPlaying && 
                ((MonitorCamerasController)main.getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController))).isOpen())
            {
                ((AudioSource)main.getObject("ledBrillaSound").GetComponent(typeof(AudioSource))).volume = 1f - main.totalCameras * 0.02f;
                if (main.@object.playerAvailable())
                {
                    if (this.name.Substring(this.name.Length - 1, 1) == "B")
                    {
                        if (this.sc.secondaryCamBought && !main.endingGame)
                        {
                            ((AudioSource)main.getObject("ledBrillaSound").GetComponent(typeof(AudioSource))).Play();
                        }
                    }
                    else if (!main.endingGame)
                    {
                        ((AudioSource)main.getObject("ledBrillaSound").GetComponent(typeof(AudioSource))).Play();
                    }
                }
            }
            // actionStatic follows the step's fixed flag, and action is set whether or not the
            // sound played.
            this.actionStatic = false;
            if (RuntimeServices.ToBool(obj["fixed"]))
            {
                this.actionStatic = true;
            }
            this.action = true;
            this.forceNextStep = true;
        }
        if (action == "stopLed")
        {
            this.actionStatic = false;
            this.action = false;
        }
        // wait keeps running while the game is stopped (timeScale 0). Each condition that is met
        // clears keepChecking. If none is met, the step ends once its elapsed time reaches 'time',
        // which may be a number or a numeric string.
        if (action == "wait")
        {
            if (Time.timeScale == 0)
            {
                return obj;
            }
            bool keepChecking = true;
            // waitVar ends the wait once the named global variable is truthy; unlike setVar, the
            // name is used as given, with no story prefix.
            if (obj.ContainsKey("waitVar"))
            {
                if (RuntimeServices.ToBool(main.@object.getVar(RuntimeServices.Coerce(obj["waitVar"], typeof(string)) as string)))
                {
                    keepChecking = false;
                }
            }
            if (obj.ContainsKey("waitNotVar"))
            {
                if (!RuntimeServices.ToBool(main.@object.getVar(RuntimeServices.Coerce(obj["waitNotVar"], typeof(string)) as string)))
                {
                    keepChecking = false;
                }
            }
            // waitRandom holds 'min-max'. The first call stores a deadline of main.time plus a
            // whole number from min to max - 1 (Random.Range's integer upper bound is exclusive)
            // times main.minConstant, so '2-5' picks 2, 3 or 4. Later calls end the wait once
            // main.time reaches that deadline.
            if (obj.ContainsKey("waitRandom"))
            {
                if (!obj.ContainsKey("time"))
                {
                    string[] waitTimes = (obj["waitRandom"] as string).Split(new char[] { "-"[0] });
                    obj["time"] = main.time + UnityEngine.Random.Range(int.Parse(waitTimes[0]), int.Parse(waitTimes[1])) * main.minConstant;
                }
                else
                {
                    float t = RuntimeServices.UnboxSingle(obj["time"]);
                    if (main.time >= t)
                    {
                        keepChecking = false;
                    }
                    else
                    {
                        return obj;
                    }
                }
            }
            if (obj.ContainsKey("waitToHour"))
            {
                keepChecking = false;
                // The current time as hour plus tenths, with minutes cut down to whole tenths of
                // an hour: 3:45 gives 3 + 7/10 = 3.7, and a waitToHour of '3.5' ends from 3:30 on.
                // waitToHour always clears keepChecking, so the plain time limit never applies
                // with it.
                int partialMinute2 = (int)(main.minutes * 1f / 60 * 10);
                float waitToHour = float.Parse(obj["waitToHour"] as string);
                float hourWithPartialMinute = main.hour + partialMinute2 * 1f / 10f;
                if (!(float.Parse(obj["waitToHour"] as string) <= hourWithPartialMinute))
                {
                    return obj;
                }
            }
            if (keepChecking)
            {
                float waitTime;
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(obj["time"]), typeof(string)))
                {
                    waitTime = float.Parse(RuntimeServices.Coerce(obj["time"], typeof(string)) as string);
                }
                else
                {
                    waitTime = RuntimeServices.UnboxSingle(obj["time"]);
                }
                // The plain timer: 'time' counts seconds of myTime since the step started, so with
                // 'time' 2 the step ends on the first frame where actionInitOwn is 2 or more.
                if (!(waitTime <= this.actionInitOwn))
                {
                    return obj;
                }
            }
        }
        // enable does nothing, and does not force the next step, on an object whose VideoHidden
        // has isVideo set. When the object has no Renderer of its own, only its direct children's
        // renderers are switched on.
        if (action == "enable")
        {
            if (!((VideoHidden)go.GetComponent(typeof(VideoHidden))) || !((VideoHidden)go.GetComponent(typeof(VideoHidden))).isVideo)
            {
                if ((bool)go.GetComponent(typeof(Collider)))
                {
                    ((Collider)go.GetComponent(typeof(Collider))).enabled = true;
                }
                if ((bool)go.GetComponent(typeof(PolygonCollider2D)))
                {
                    ((PolygonCollider2D)go.GetComponent(typeof(PolygonCollider2D))).enabled = true;
                }
                if ((bool)go.GetComponent(typeof(MeshRenderer)))
                {
                    ((MeshRenderer)go.GetComponent(typeof(MeshRenderer))).enabled = true;
                }
                if ((bool)go.GetComponent(typeof(Renderer)))
                {
                    ((Renderer)go.GetComponent(typeof(Renderer))).enabled = true;
                }
                else
                {
                    int i = 0;
                    while (i < go.transform.childCount)
                    {
                        GameObject childGameObject = go.transform.GetChild(i).gameObject;
                        if ((bool)childGameObject.GetComponent(typeof(Renderer)))
                        {
                            ((Renderer)childGameObject.GetComponent(typeof(Renderer))).enabled = true;
                        }
                        i++;
                    }
                }
                this.forceNextStep = true;
            }
        }
        // disable switches off the colliders and the renderer, or the direct children's renderers
        // when the object has none; deeper descendants are untouched.
        if (action == "disable")
        {
            if ((bool)go.GetComponent(typeof(Collider)))
            {
                ((Collider)go.GetComponent(typeof(Collider))).enabled = false;
            }
            if ((bool)go.GetComponent(typeof(PolygonCollider2D)))
            {
                ((PolygonCollider2D)go.GetComponent(typeof(PolygonCollider2D))).enabled = false;
            }
            if ((bool)go.GetComponent(typeof(Renderer)))
            {
                ((Renderer)go.GetComponent(typeof(Renderer))).enabled = false;
            }
            else
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    GameObject childGameObject = go.transform.GetChild(i).gameObject;
                    if ((bool)childGameObject.GetComponent(typeof(Renderer)))
                    {
                        ((Renderer)childGameObject.GetComponent(typeof(Renderer))).enabled = false;
                    }
                }
                if ((bool)go.GetComponent(typeof(Renderer)))
                {
                    ((Renderer)go.GetComponent(typeof(Renderer))).enabled = false;
                }
            }
            this.forceNextStep = true;
        }
        // fullDisable and fullEnable toggle the object itself, which also hides or shows all its
        // descendants; fullEnable then restarts a TextController on it.
        if (action == "fullDisable")
        {
            go.SetActive(false);
            this.forceNextStep = true;
        }
        if (action == "fullEnable")
        {
            go.SetActive(true);
            if ((bool)go.GetComponent(typeof(TextController)))
            {
                ((TextController)go.GetComponent(typeof(TextController))).restart();
            }
            this.forceNextStep = true;
        }
        // Only the name is logged here; expanding the step into its listed steps is done by
        // processActionsQueue.
        if (action == "predefinedAction")
        {
            string name = RuntimeServices.Coerce(obj["name"], typeof(string)) as string;
            Debug.Log("predefinedName " + name);
            Hashtable root = ((Hashtable)this.sc.getStoryData())["predefinedActions"] as Hashtable;
        }
        if (action == "setInternalVar")
        {
            // Inside the video scene container setInternalVar does nothing and the step ends.
            if (this.transform.parent.parent.name == "videoSceneContainer")
            {
                return null;
            }
            if (this.internalVarCounter == null)
            {
                this.internalVarCounter = new Hashtable();
            }
            string v = null;
            if (obj["value"] is UnityScript.Lang.Array)
            {
                UnityScript.Lang.Array array = obj["value"] as UnityScript.Lang.Array;
                // roundRobin walks the array in order, so for three values the pointer goes 0, 1,
                // 2, 0 and so on. These picks are not entered in the repeat table.
                if (obj.ContainsKey("roundRobin"))
                {
                    this.internalVarPointer++;
                    if (this.internalVarPointer >= array.length)
                    {
                        this.internalVarPointer = 0;
                    }
                    v = (RuntimeServices.Coerce(array[this.internalVarPointer], typeof(string)) as string);
                }
                else
                {
                    // A random pick is drawn again while notRepeatSeconds is set and that value
                    // was picked fewer than that many seconds ago; a value never picked before is
                    // accepted at once. With notRepeatSeconds 30, a value picked at time 100 is
                    // refused until time 130.
                    bool valid_value = false;
                    do
                    {
                        v = (RuntimeServices.Coerce(array[UnityEngine.Random.Range(0, array.Count)], typeof(string)) as string);
                        if (obj.ContainsKey("notRepeatSeconds") && this.internalVarCounter != null && RuntimeServices.ToBool(this.internalVarCounter[v]))
                        {
                            float notRepeatSeconds = RuntimeServices.UnboxSingle(obj["notRepeatSeconds"]);
                            float savedTime = RuntimeServices.UnboxSingle(this.internalVarCounter[v]);
                            // The last-used time of each value is stored as Time.time, the same
                            // clock it is compared against.
                            if (Time.time - savedTime >= notRepeatSeconds)
                            {
                                valid_value = true;
                            }
                        }
                        else
                        {
                            valid_value = true;
                        }
                    }
                    while (!valid_value);
                    this.internalVarCounter[v] = Time.time;
                }
            }
            else
            {
                v = (obj["value"] as string);
            }
            // The choice is also kept on the step hashtable, where getCurrentEvents exposes it.
            obj["selectedValue"] = v;
            this.internalVar = v;
            // The value is passed on to the storyController as well.
            this.sc.setInternalVar(this.internalVar);
            this.forceNextStep = true;
        }
        // setInternalVar2, 3 and 4 use setInternalVar's random pick and repeat rule with their own
        // counter tables. They have no roundRobin, run inside the video scene container too, and
        // do not store selectedValue.
        if (action == "setInternalVar2")
        {
            if (this.internalVarCounter2 == null)
            {
                this.internalVarCounter2 = new Hashtable();
            }
            string v2 = null;
            if (obj["value"] is UnityScript.Lang.Array)
            {
                UnityScript.Lang.Array array2 = obj["value"] as UnityScript.Lang.Array;
                bool valid_value2 = false;
                do
                {
                    v2 = (RuntimeServices.Coerce(array2[UnityEngine.Random.Range(0, array2.Count)], typeof(string)) as string);
                    if (obj.ContainsKey("notRepeatSeconds") && this.internalVarCounter2 != null && RuntimeServices.ToBool(this.internalVarCounter2[v2]))
                    {
                        float notRepeatSeconds2 = RuntimeServices.UnboxSingle(obj["notRepeatSeconds"]);
                        float savedTime2 = RuntimeServices.UnboxSingle(this.internalVarCounter2[v2]);
                        if (Time.time - savedTime2 >= notRepeatSeconds2)
                        {
                            valid_value2 = true;
                        }
                    }
                    else
                    {
                        valid_value2 = true;
                    }
                }
                while (!valid_value2);
                this.internalVarCounter2[v2] = Time.time;
            }
            else
            {
                v2 = (obj["value"] as string);
            }
            this.internalVar2 = v2;
            this.sc.setInternalVar2(this.internalVar2);
            this.forceNextStep = true;
        }
        if (action == "setInternalVar3")
        {
            if (this.internalVarCounter3 == null)
            {
                this.internalVarCounter3 = new Hashtable();
            }
            string v3 = null;
            if (obj["value"] is UnityScript.Lang.Array)
            {
                UnityScript.Lang.Array array3 = obj["value"] as UnityScript.Lang.Array;
                bool valid_value3 = false;
                do
                {
                    v3 = (RuntimeServices.Coerce(array3[UnityEngine.Random.Range(0, array3.Count)], typeof(string)) as string);
                    if (obj.ContainsKey("notRepeatSeconds") && this.internalVarCounter3 != null && RuntimeServices.ToBool(this.internalVarCounter3[v3]))
                    {
                        float notRepeatSeconds3 = RuntimeServices.UnboxSingle(obj["notRepeatSeconds"]);
                        float savedTime3 = RuntimeServices.UnboxSingle(this.internalVarCounter3[v3]);
                        if (Time.time - savedTime3 >= notRepeatSeconds3)
                        {
                            valid_value3 = true;
                        }
                    }
                    else
                    {
                        valid_value3 = true;
                    }
                }
                while (!valid_value3);
                this.internalVarCounter3[v3] = Time.time;
            }
            else
            {
                v3 = (obj["value"] as string);
            }
            this.internalVar3 = v3;
            this.sc.setInternalVar3(this.internalVar3);
            this.forceNextStep = true;
        }
        // pauseCamera and emptyQueue finish at once without forcing the next step. emptyQueue also
        // replaces actives during executeAnimations' loop, which checks the list length before
        // removing anything.
        if (action == "pauseCamera")
        {
            this.sc.pauseCamera();
        }
        if (action == "emptyQueue")
        {
            this.emptyQueue();
        }
        if (action == "setInternalVar4")
        {
            if (this.internalVarCounter4 == null)
            {
                this.internalVarCounter4 = new Hashtable();
            }
            string v4 = null;
            if (obj["value"] is UnityScript.Lang.Array)
            {
                UnityScript.Lang.Array array4 = obj["value"] as UnityScript.Lang.Array;
                bool valid_value4 = false;
                do
                {
                    v4 = (RuntimeServices.Coerce(array4[UnityEngine.Random.Range(0, array4.Count)], typeof(string)) as string);
                    if (obj.ContainsKey("notRepeatSeconds") && this.internalVarCounter4 != null && RuntimeServices.ToBool(this.internalVarCounter4[v4]))
                    {
                        float notRepeatSeconds4 = RuntimeServices.UnboxSingle(obj["notRepeatSeconds"]);
                        float savedTime4 = RuntimeServices.UnboxSingle(this.internalVarCounter4[v4]);
                        if (Time.time - savedTime4 >= notRepeatSeconds4)
                        {
                            valid_value4 = true;
                        }
                    }
                    else
                    {
                        valid_value4 = true;
                    }
                }
                while (!valid_value4);
                this.internalVarCounter4[v4] = Time.time;
            }
            else
            {
                v4 = (obj["value"] as string);
            }
            this.internalVar4 = v4;
            this.sc.setInternalVar4(this.internalVar4);
            this.forceNextStep = true;
        }
        // A night step sets only the night flag; otherwise a bound recorder is marked valid at
        // once as well.
        if (action == "setValidVideo")
        {
            if (RuntimeServices.ToBool(obj["night"]))
            {
                this.isVideoCorrectNight = true;
            }
            else
            {
                if (this.recordingObject != null)
                {
                    this.recordingObject.setValid();
                }
                this.isVideoCorrect = true;
            }
            this.forceNextStep = true;
        }
        if (action == "unsetValidVideo")
        {
            this.isVideoCorrect = false;
            this.isVideoCorrectNight = false;
            this.forceNextStep = true;
        }
        // setin jumps to the step's target position and keeps z. The step needs a 'position' so
        // that startAnimation has built preadjustedPosition.
        if (action == "setin")
        {
            float xPosition = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["x"]);
            Vector3 newPosition = go.transform.localPosition;
            newPosition.x = xPosition;
            go.transform.localPosition = newPosition;
            float yPosition = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["y"]);
            newPosition = go.transform.localPosition;
            newPosition.y = yPosition;
            go.transform.localPosition = newPosition;
            this.forceNextStep = true;
        }
        // flip writes 180 or 0 straight into the y component of the rotation quaternion; any other
        // direction only advances to the next step.
        if (action == "flip")
        {
            string direction = obj["direction"] as string;
            if (direction == "left")
            {
                int yAngle = 180;
                Quaternion rotation = go.transform.rotation;
                rotation.y = yAngle;
                go.transform.rotation = rotation;
            }
            if (direction == "right")
            {
                int yAngle2 = 0;
                Quaternion rotation = go.transform.rotation;
                rotation.y = yAngle2;
                go.transform.rotation = rotation;
            }
            this.forceNextStep = true;
        }
        if (action == "setz")
        {
            float zPosition = RuntimeServices.UnboxSingle(obj["z"]);
            Vector3 newPosition = go.transform.localPosition;
            newPosition.z = zPosition;
            go.transform.localPosition = newPosition;
            this.forceNextStep = true;
        }
        // stop clears the pending queue; running steps finish as usual.
        if (action == "stop")
        {
            this.noActives = new UnityScript.Lang.Array();
        }
        // setVar does nothing inside the video scene container. The name has its placeholders
        // filled and is stored under the story id plus '_', so story 3 and name door give
        // '3_door'. The value 'unset' stores null.
        if (action == "setVar")
        {
            if (this.transform.parent.parent.name == "videoSceneContainer")
            {
                return null;
            }
            string varName = obj["name"] as string;
            if (!string.IsNullOrEmpty(this.internalVar))
            {
                varName = varName.Replace("{internalVar}", this.internalVar);
            }
            if (!string.IsNullOrEmpty(this.internalVar2))
            {
                varName = varName.Replace("{internalVar2}", this.internalVar2);
            }
            if (!string.IsNullOrEmpty(this.internalVar3))
            {
                varName = varName.Replace("{internalVar3}", this.internalVar3);
            }
            if (!string.IsNullOrEmpty(this.internalVar4))
            {
                varName = varName.Replace("{internalVar4}", this.internalVar4);
            }
            string fullVarName = this.sc.getStoryId() + "_" + varName;
            string value = obj["value"] as string;
            if (value == "unset")
            {
                main.@object.setVar(fullVarName, null);
            }
            else
            {
                main.@object.setVar(fullVarName, value);
            }
            this.forceNextStep = true;
        }
        // waitToVar and waitToNotVar poll the story-prefixed global variable every frame and end
        // once it is truthy, or for waitToNotVar falsy; the name gets no placeholder substitution.
        if (action == "waitToVar")
        {
            string var = obj["name"] as string;
            string fullVarName2 = this.sc.getStoryId() + "_" + var;
            if (!RuntimeServices.ToBool(main.@object.getVar(fullVarName2)))
            {
                return obj;
            }
        }
        if (action == "waitToNotVar")
        {
            string var2 = obj["name"] as string;
            string fullVarName3 = this.sc.getStoryId() + "_" + var2;
            if (RuntimeServices.ToBool(main.@object.getVar(fullVarName3)))
            {
                return obj;
            }
        }
        // A missing or zero camera value selects camera 0. This action and triggerEvents finish
        // without forcing the next step.
        if (action == "showEndCamera")
        {
            int cameraNumber = 0;
            if (RuntimeServices.ToBool(obj["camera"]))
            {
                cameraNumber = RuntimeServices.UnboxInt32(obj["camera"]);
            }
            this.sc.showEndCamera(cameraNumber);
        }
        // waitToTime holds while its whole hour is later than main.hour, so '4' ends as soon as
        // the hour reaches 4.
        if (action == "waitToTime")
        {
            int waitToTimeHour = int.Parse(RuntimeServices.Coerce(obj["time"], typeof(string)) as string);
            if (waitToTimeHour > main.hour)
            {
                return obj;
            }
        }
        if (action == "triggerEvents")
        {
            string genericEvents = obj["events"] as string;
            this.sc.executeGenericEvents(genericEvents);
        }
        if (action == "log")
        {
            Debug.Log(obj["string"]);
            this.forceNextStep = true;
        }
        // move configures itself once, marked by actionConfigured: physics for objects with a
        // collider, a phase for the walking curve, a subanimation, random target jitter, a facing
        // and a duration derived from speed. On every frame after that it places the object by
        // progress tVal and keeps running until tVal reaches 1.
        if (action == "move")
        {
            if (!obj.ContainsKey("actionConfigured"))
            {
                // An object with a collider but no Rigidbody2D gets a movableInterface and a
                // kinematic Rigidbody2D; positions then go through movableInterface further down.
                if (((bool)go.GetComponent(typeof(Collider)) || (bool)go.GetComponent(typeof(PolygonCollider2D))) && !(Rigidbody2D)go.GetComponent(typeof(Rigidbody2D)))
                {
                    go.AddComponent(typeof(movableInterface));
                    go.AddComponent(typeof(Rigidbody2D));
                    ((Rigidbody2D)go.GetComponent(typeof(Rigidbody2D))).bodyType = UnityEngine.RigidbodyType2D.Kinematic;
                }
                obj["transform"] = go.transform;
                // randomKey shifts where on the Walking curve this step starts.
                obj["randomKey"] = UnityEngine.Random.Range(0f, 1f);
                if (RuntimeServices.ToBool(obj["subanimation"]))
                {
                    string subAnimName = obj["subanimation"] as string;
                    if (!string.IsNullOrEmpty(this.internalVar))
                    {
                        subAnimName = subAnimName.Replace("{internalVar}", this.internalVar);
                    }
                    if (!string.IsNullOrEmpty(this.internalVar2))
                    {
                        subAnimName = subAnimName.Replace("{internalVar2}", this.internalVar2);
                    }
                    if (!string.IsNullOrEmpty(this.internalVar3))
                    {
                        subAnimName = subAnimName.Replace("{internalVar3}", this.internalVar3);
                    }
                    if (!string.IsNullOrEmpty(this.internalVar4))
                    {
                        subAnimName = subAnimName.Replace("{internalVar4}", this.internalVar4);
                    }
                    // Placeholders whose variable is empty are removed instead of being left in
                    // the name.
                    subAnimName = subAnimName.Replace("{internalVar}", string.Empty);
                    subAnimName = subAnimName.Replace("{internalVar2}", string.Empty);
                    subAnimName = subAnimName.Replace("{internalVar3}", string.Empty);
                    subAnimName = subAnimName.Replace("{internalVar4}", string.Empty);
                    ((animationInterface)go.GetComponent(typeof(animationInterface))).Play(subAnimName);
                }
                // Thresholds are in script pixels and become local units when multiplied by 0.01,
                // so 20 shifts the target by up to 0.2 either way.
                if (RuntimeServices.ToBool(obj["positionXThreshold"]))
                {
                    float positionXThreshold = RuntimeServices.UnboxSingle(obj["positionXThreshold"]);
                    positionXThreshold *= 0.01f;
                    float positionX = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["x"]);
                    positionX += UnityEngine.Random.Range(-positionXThreshold, positionXThreshold);
                    (obj["preadjustedPosition"] as Hashtable)["x"] = positionX;
                }
                if (RuntimeServices.ToBool(obj["positionYThreshold"]))
                {
                    float positionYThreshold = RuntimeServices.UnboxSingle(obj["positionYThreshold"]);
                    positionYThreshold *= 0.01f;
                    float positionY = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["y"]);
                    positionY += UnityEngine.Random.Range(-positionYThreshold, positionYThreshold);
                    (obj["preadjustedPosition"] as Hashtable)["y"] = positionY;
                }
                if (RuntimeServices.ToBool(obj["flip"]))
                {
                    string flip = obj["flip"] as string;
                    if (flip == "left")
                    {
                        int yAngle = 180;
                        Quaternion rotation = go.transform.rotation;
                        rotation.y = yAngle;
                        go.transform.rotation = rotation;
                    }
                    if (flip == "right")
                    {
                        int yAngle2 = 0;
                        Quaternion rotation = go.transform.rotation;
                        rotation.y = yAngle2;
                        go.transform.rotation = rotation;
                    }
                    // auto faces along the move: 0 when the target lies to the right of the
                    // object, 180 otherwise, including when the x values are equal.
                    if (flip == "auto")
                    {
                        float xPosition = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["x"]);
                        if (!(go.transform.localPosition.x < xPosition))
                        {
                            int yAngle3 = 180;
                            Quaternion rotation = go.transform.rotation;
                            rotation.y = yAngle3;
                            go.transform.rotation = rotation;
                        }
                        else
                        {
                            int yAngle4 = 0;
                            Quaternion rotation = go.transform.rotation;
                            rotation.y = yAngle4;
                            go.transform.rotation = rotation;
                        }
                    }
                }
                // Duration from speed: both ends are in local units, the distance is multiplied by
                // 100 to get script pixels and halved. A 300-pixel distance at speed 50 gives
                // 300/50/2 = 3 s.
                if (RuntimeServices.ToBool(obj["speed"]))
                {
                    Vector3 vec = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0f);
                    float destinyPositionX = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["x"]);
                    float destinyPositionY = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["y"]);
                    Vector3 destiny = new Vector3(destinyPositionX, destinyPositionY, 0f);
                    float distance = Vector3.Distance(vec, destiny) * 100;
                    float speed = RuntimeServices.UnboxSingle(obj["speed"]);
                    obj["time"] = distance / speed / 2f;
                }
                obj["actionConfigured"] = true;
            }
            // Progress is elapsed step time over duration, capped at 1. A zero duration or an
            // object already at its target ends the move on its first frame. With time 4, tVal is
            // 0.25 after 1 second.
            float time = RuntimeServices.UnboxSingle(obj["time"]);
            Transform transform = RuntimeServices.Coerce(obj["transform"], typeof(Transform)) as Transform;
            float tVal;
            if (time == 0 || (RuntimeServices.EqualityOperator(originalPosition.x, (obj["preadjustedPosition"] as Hashtable)["x"]) && RuntimeServices.EqualityOperator(originalPosition.y, (obj["preadjustedPosition"] as Hashtable)["y"])))
            {
                tVal = 1;
            }
            else
            {
                tVal = this.actionInitOwn / time;
            }
            if (tVal > 1)
            {
                tVal = 1;
            }
            Vector2 vec2 = default(Vector2);
            Vector2 finalPosition = vec2;
            // Sinerp eases from originalPosition. Walking moves x linearly and sets y to the
            // target y plus the walking curve, divided by yDivisor (1 by default). With no
            // movementType, x and y move linearly from startPreadjustedPosition to the target.
            if (obj.ContainsKey("movementType"))
            {
                if (RuntimeServices.EqualityOperator(obj["movementType"], "Sinerp"))
                {
                    finalPosition.x = Mathfx.Sinerp(originalPosition.x, RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["x"]), tVal);
                    finalPosition.y = Mathfx.Sinerp(originalPosition.y, RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["y"]), tVal);
                }
                else if (RuntimeServices.EqualityOperator(obj["movementType"], "Walking"))
                {
                    float randomKey = RuntimeServices.UnboxSingle(obj["randomKey"]);
                    // The curve input is the fractional part of seconds since the step started
                    // plus randomKey: 2.3 s and a randomKey of 0.4 give xcoord 2.7 and input 0.7.
                    float xcoord = Time.time - this.actionInitTime + randomKey;
                    float a = UnityEngine.Mathf.Floor(xcoord);
                    float b = xcoord - a;
                    float height = ((WalkingCurve)main.getObject("walkingCurve").GetComponent(typeof(WalkingCurve))).curve.Evaluate(b);
                    float originalYPosition = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["y"]);
                    float negativeHeight = 1;
                    if (obj.ContainsKey("yDivisor"))
                    {
                        negativeHeight = RuntimeServices.UnboxSingle(obj["yDivisor"]);
                    }
                    finalPosition.y = originalYPosition + height / negativeHeight;
                    finalPosition.x = UnityEngine.Mathf.Lerp(originalPosition.x, RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["x"]), tVal);
                }
            }
            else
            {
                finalPosition.x = UnityEngine.Mathf.Lerp(RuntimeServices.UnboxSingle((obj["startPreadjustedPosition"] as Hashtable)["x"]), RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["x"]), tVal);
                finalPosition.y = UnityEngine.Mathf.Lerp(RuntimeServices.UnboxSingle((obj["startPreadjustedPosition"] as Hashtable)["y"]), RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["y"]), tVal);
            }
            // Scale moves linearly from scaleInit to scaleEnd. y is then set equal to x, so the
            // object scales evenly in x and y and z is left alone.
            if (obj.ContainsKey("scaleInit"))
            {
                float initScaleEnd = 0f;
                float endPositionY = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["y"]);   
                float tmpScale = UnityEngine.Mathf.Lerp(RuntimeServices.UnboxSingle(obj["scaleInit"]), RuntimeServices.UnboxSingle(obj["scaleEnd"]), tVal);
                Vector3 localScale = transform.localScale;
                localScale.x = tmpScale;
                transform.localScale = localScale;
                float scaleFactor = transform.localScale.x;
                localScale = transform.localScale;
                localScale.y = scaleFactor;
                transform.localScale = localScale;
            }
            // While the move is unfinished, timeScale is below 2 and the object has a
            // movableInterface, the position is handed to movableInterface. On the last frame, at
            // timeScale 2 or more, or without movableInterface, the transform is set directly, and
            // a pending movableInterface update is cancelled when the move ends.
            if ((bool)go.GetComponent(typeof(movableInterface)) && !(Time.timeScale >= 2) && !(tVal >= 1f))
            {
                ((movableInterface)go.GetComponent(typeof(movableInterface))).x = finalPosition.x;
                ((movableInterface)go.GetComponent(typeof(movableInterface))).y = finalPosition.y;
                ((movableInterface)go.GetComponent(typeof(movableInterface))).mustUpdate = true;
            }
            else
            {
                if (tVal == 1 && (bool)go.GetComponent(typeof(movableInterface)))
                {
                    ((movableInterface)go.GetComponent(typeof(movableInterface))).mustUpdate = false;
                }
                float xpos = finalPosition.x;
                Vector3 movePosition = transform.localPosition;
                movePosition.x = xpos;
                transform.localPosition = movePosition;
                float ypos = finalPosition.y;
                movePosition = transform.localPosition;
                movePosition.y = ypos;
                transform.localPosition = movePosition;
            }
            // The end flip and the end animation run once, on the frame where tVal reaches 1. A
            // step with only a subanimation returns the object to 'default'.
            if (!(tVal >= 1))
            {
                return obj;
            }
            if (RuntimeServices.ToBool(obj["endFlip"]))
            {
                string flip = obj["endFlip"] as string;
                if (flip == "left")
                {
                    int yAngle = 180;
                    Quaternion rotation = transform.rotation;
                    rotation.y = yAngle;
                    transform.rotation = rotation;
                }
                if (flip == "right")
                {
                    int yAngle2 = 0;
                    Quaternion rotation = transform.rotation;
                    rotation.y = yAngle2;
                    transform.rotation = rotation;
                }
            }
            if (RuntimeServices.ToBool(obj["endAnimation"]))
            {
                string animName = obj["endAnimation"] as string;
                if (!string.IsNullOrEmpty(this.internalVar))
                {
                    animName = animName.Replace("{internalVar}", this.internalVar);
                }
                if (!string.IsNullOrEmpty(this.internalVar2))
                {
                    animName = animName.Replace("{internalVar2}", this.internalVar2);
                }
                // Whatever placeholders remain are stripped below.
                if (!string.IsNullOrEmpty(this.internalVar3))
                {
                    animName = animName.Replace("{internalVar3}", this.internalVar3);
                }
                if (!string.IsNullOrEmpty(this.internalVar4))
                {
                    animName = animName.Replace("{internalVar4}", this.internalVar4);
                }
                animName = animName.Replace("{internalVar}", string.Empty);
                animName = animName.Replace("{internalVar2}", string.Empty);
                animName = animName.Replace("{internalVar3}", string.Empty);
                animName = animName.Replace("{internalVar4}", string.Empty);
                ((animationInterface)go.GetComponent(typeof(animationInterface))).Play(animName);
            }
            else if (RuntimeServices.ToBool(obj["subanimation"]))
            {
                ((animationInterface)go.GetComponent(typeof(animationInterface))).Play("default");
            }
        }
        // scroll moves a TextMeshPro text to the left until it passes a computed end point. The
        // first call snaps the text to its target and uses helper objects under the same parent to
        // convert between local and world space. It measures the text width from the first to the
        // last character's top-left corner. The end point is endPosition moved left by that width,
        // and in y by half the width times the slope from position to endPosition.
        if (action == "scroll")
        {
            if (!RuntimeServices.ToBool(obj["actionConfigured"]))
            {
                float posX = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["x"]);
                Vector3 goPosition = go.transform.localPosition;
                goPosition.x = posX;
                go.transform.localPosition = goPosition;
                float posY = RuntimeServices.UnboxSingle((obj["preadjustedPosition"] as Hashtable)["y"]);
                goPosition = go.transform.localPosition;
                goPosition.y = posY;
                go.transform.localPosition = goPosition;
                float x = RuntimeServices.UnboxSingle((obj["position"] as Hashtable)["x"]);
                float y = RuntimeServices.UnboxSingle((obj["position"] as Hashtable)["y"]);
                UnityEngine.Vector3 position = go.transform.position;
                Vector3 startPosition = new Vector3(x, y, position.z);
                Vector3 finalPosition2 = new Vector3(RuntimeServices.UnboxSingle((obj["endPosition"] as Hashtable)["x"]), RuntimeServices.UnboxSingle((obj["endPosition"] as Hashtable)["y"]), startPosition.z);
                Vector3 dist = finalPosition2 - startPosition;
                GameObject go1 = new GameObject("TEEEEST3");
                go1.transform.parent = go.transform.parent;
                float xPos = go.transform.localPosition.x;
                Vector3 go1Position = go1.transform.localPosition;
                go1Position.x = xPos;
                go1.transform.localPosition = go1Position;
                float yPos = go.transform.localPosition.y;
                go1Position = go1.transform.localPosition;
                go1Position.y = yPos;
                go1.transform.localPosition = go1Position;
                Vector2 firstPosition = this.calculatePosition(new Vector2(RuntimeServices.UnboxSingle((obj["endPosition"] as Hashtable)["x"]), RuntimeServices.UnboxSingle((obj["endPosition"] as Hashtable)["y"])));
                GameObject go2 = new GameObject("TEEEEST2");
                go2.transform.parent = go.transform.parent;
                float xPos2 = firstPosition.x;
                Vector3 go2Position = go2.transform.localPosition;
                go2Position.x = xPos2;
                go2.transform.localPosition = go2Position;
                float yPos2 = firstPosition.y;
                go2Position = go2.transform.localPosition;
                go2Position.y = yPos2;
                go2.transform.localPosition = go2Position;
                Vector2 backPosition = (Vector2)go2.transform.position;
                TMP_TextInfo textInfo = ((TMPro.TextMeshPro)go.GetComponent(typeof(TMPro.TextMeshPro))).textInfo;
                TMP_CharacterInfo firstChar = textInfo.characterInfo[0];
                TMP_CharacterInfo lastChar = textInfo.characterInfo[textInfo.characterCount - 1];
                UnityEngine.Vector3 v1 = this.transform.TransformPoint(new Vector3(firstChar.topLeft.x, firstChar.topLeft.y, 0f));
                UnityEngine.Vector3 v2 = this.transform.TransformPoint(new Vector3(lastChar.topLeft.x, lastChar.topLeft.y, 0f));
                float toUp = v2.x - v1.x;
                backPosition.x = backPosition.x - toUp;
                // With a width of 4 and a path of (100, -50), the slope is -0.5, so y moves up by
                // 4 / 2 × 0.5 = 1.
                backPosition.y = backPosition.y - toUp / 2 * (dist.y / dist.x);
                obj["calculatedStartPosition"] = go.transform.localPosition;
                GameObject go3 = new GameObject("TEEEEST");
                go3.transform.parent = go.transform.parent;
                float o = backPosition.x;
                Vector3 go3Position = go3.transform.position;
                go3Position.x = o;
                go3.transform.position = go3Position;
                float o2 = backPosition.y;
                go3Position = go3.transform.position;
                go3Position.y = o2;
                go3.transform.position = go3Position;
                // Destroy takes effect at the end of the frame, so go3's local position can still
                // be read on the lines that follow.
                UnityEngine.Object.Destroy(go3);
                float yPos3 = go3.transform.localPosition.y;
                go3Position = go3.transform.localPosition;
                go3Position.y = yPos3;
                go3.transform.localPosition = go3Position;
                obj["calculatedEndPosition"] = go3.transform.localPosition;
                obj["countTime"] = 0;
                obj["actionConfigured"] = true;
            }
            Vector3 calculatedStartPosition = (Vector3)(obj["calculatedStartPosition"]);
            Vector3 calculatedEndPosition = (Vector3)(obj["calculatedEndPosition"]);
            float time = RuntimeServices.UnboxSingle(obj["time"]);
            float countTime = RuntimeServices.UnboxSingle(obj["countTime"]);
            float tValScroll = countTime / time;
            // Each frame moves the text along its own left direction at 10 × 2.5 = 25 units per
            // second of myTime and forces local z to 0. The step ends once its x is at or left of
            // calculatedEndPosition.x.
            obj["countTime"] = countTime + (myTime.deltaTime * 2.5f);
            go.transform.Translate(-UnityEngine.Vector3.right * 10f * (myTime.deltaTime * 2.5f));
            int zeroAlways = 0;
            Vector3 scrollPosition = go.transform.localPosition;
            scrollPosition.z = zeroAlways;
            go.transform.localPosition = scrollPosition;
            if (!(calculatedEndPosition.x >= go.transform.localPosition.x))
            {
                return obj;
            }
        }
        // changeItemId substitutes only {internalVar} into newId, then calls the
        // StoryItemInterface's Start again.
        if (action == "changeItemId")
        {
            string wordId = RuntimeServices.Coerce(obj["newId"], typeof(string)) as string;
            if (!string.IsNullOrEmpty(this.internalVar))
            {
                wordId = wordId.Replace("{internalVar}", this.internalVar);
            }
            ((StoryItemInterface)go.GetComponent(typeof(StoryItemInterface))).wordId = wordId;
            ((StoryItemInterface)go.GetComponent(typeof(StoryItemInterface))).Start();
            this.forceNextStep = true;
        }
        // The color target is the object named 'camera' plus the story id plus '_2', and a
        // colorController is added to it on first use. disableCorrectionColor expects that
        // controller to be on the object whenever the object exists.
        if (action == "activateCorrectionColor" && (bool)main.getObject("camera" + this.sc.getStoryId() + "_2"))
        {
            GameObject goColor = main.getObject("camera" + this.sc.getStoryId() + "_2");
            if (!(colorController)goColor.GetComponent(typeof(colorController)))
            {
                goColor.AddComponent(typeof(colorController));
            }
            ((colorController)goColor.GetComponent(typeof(colorController))).startColors();
        }
        if (action == "disableCorrectionColor")
        {
            GameObject goColor2 = main.getObject("camera" + this.sc.getStoryId() + "_2");
            if ((bool)goColor2)
            {
                ((colorController)goColor2.GetComponent(typeof(colorController))).stopColors();
            }
        }
        // changeAlpha fades the sprite's alpha from its starting value to "q" over "time".
        // Progress is measured with Time.time, the same clock the notRepeat timers use.
        if (action == "changeAlpha")
        {
            // The first call stores the starting alpha and the start time. Mathf.Lerp clamps its
            // t, so after the end the alpha stays at q; with time 2, one second in gives the
            // midpoint.
            if (!RuntimeServices.ToBool(obj["actionConfigured"]))
            {
                obj["originalAlpha"] = go.GetComponent<UnityEngine.SpriteRenderer>().color.a;
                obj["startTime"] = Time.time;
                obj["actionConfigured"] = true;
            }
            float time = RuntimeServices.UnboxSingle(obj["time"]);
            float startTime = RuntimeServices.UnboxSingle(obj["startTime"]);
            float t2 = (Time.time - startTime) / time;
            float newAlpha = UnityEngine.Mathf.Lerp(RuntimeServices.UnboxSingle(obj["originalAlpha"]), RuntimeServices.UnboxSingle(obj["q"]), t2);
            Color spriteColor = go.GetComponent<UnityEngine.SpriteRenderer>().color;
            spriteColor.a = newAlpha;
            go.GetComponent<UnityEngine.SpriteRenderer>().color = spriteColor;
            if (!(t2 >= 1))
            {
                return obj;
            }
        }
        // The first call sets the facing, resets the Animator speed to 1, shows the sprite,
        // resolves the animation name and starts it through animationInterface. At timeScale above
        // 2 the step finishes at once, except for 'explota'. Otherwise later frames keep it
        // running while waitFinish is set and the animation still reports playing, or indefinitely
        // when loop is set. Without either, it ends on the next frame.
        if (action == "animation")
        {
            if (!RuntimeServices.ToBool(obj["actionConfigured"]))
            {
                if (RuntimeServices.ToBool(obj["flip"]))
                {
                    string flip = obj["flip"] as string;
                    if (flip == "left")
                    {
                        int yAngle = 180;
                        Quaternion rotation = go.transform.rotation;
                        rotation.y = yAngle;
                        go.transform.rotation = rotation;
                    }
                    if (flip == "right")
                    {
                        int yAngle2 = 0;
                        Quaternion rotation = go.transform.rotation;
                        rotation.y = yAngle2;
                        go.transform.rotation = rotation;
                    }
                }
                ((UnityEngine.Animator)go.GetComponent(typeof(UnityEngine.Animator))).speed = 1;
                if ((bool)go.GetComponent(typeof(SpriteRenderer)))
                {
                    ((Renderer)go.GetComponent(typeof(SpriteRenderer))).enabled = true;
                }
                string animation2 = obj["animation"] as string;
                if (!string.IsNullOrEmpty(this.internalVar))
                {
                    animation2 = animation2.Replace("{internalVar}", this.internalVar);
                }
                if (!string.IsNullOrEmpty(this.internalVar2))
                {
                    animation2 = animation2.Replace("{internalVar2}", this.internalVar2);
                }
                if (!string.IsNullOrEmpty(this.internalVar3))
                {
                    animation2 = animation2.Replace("{internalVar3}", this.internalVar3);
                }
                if (!string.IsNullOrEmpty(this.internalVar4))
                {
                    animation2 = animation2.Replace("{internalVar4}", this.internalVar4);
                }
                animation2 = animation2.Replace("{internalVar}", string.Empty);
                animation2 = animation2.Replace("{internalVar2}", string.Empty);
                animation2 = animation2.Replace("{internalVar3}", string.Empty);
                animation2 = animation2.Replace("{internalVar4}", string.Empty);
                float totalAnimationTime = ((animationInterface)go.GetComponent(typeof(animationInterface))).Play(animation2, -1, this.actionInitOwn);
                obj["actionConfigured"] = true;
                if (!(Time.timeScale <= 2) && animation2 != "explota")
                {
                    this.forceNextStep = true;
                }
                else
                {
                    return obj;
                }
            }
            else
            {
                if (RuntimeServices.ToBool(obj["waitFinish"]) && !RuntimeServices.ToBool(obj["loop"]) && ((animationInterface)go.GetComponent(typeof(animationInterface))).isPlayingWaitFinish())
                {
                    return obj;
                }
                if (RuntimeServices.ToBool(obj["loop"]))
                {
                    return obj;
                }
            }
        }
        // pauseAnimationStep lets a running animation reach its next whole loop and then freezes
        // it. It stores the integer part of normalizedTime and holds until that changes, so from
        // 2.4 it stops at 3.0. A frozen Animator is first set back to speed 1, and the step keeps
        // running.
        if (action == "pauseAnimationStep")
        {
            if (go.GetComponent<UnityEngine.Animator>().speed == 1)
            {
                float animatorTime = go.GetComponent<UnityEngine.Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
                if (!RuntimeServices.ToBool(obj["loopTime"]))
                {
                    int animTime = (int)animatorTime;
                    obj["loopTime"] = animTime;
                }
                int savedAnimTime = RuntimeServices.UnboxInt32(obj["loopTime"]);
                int fixedAnimTime = (int)animatorTime;
                if (fixedAnimTime == savedAnimTime)
                {
                    return obj;
                }
                go.GetComponent<UnityEngine.Animator>().speed = 0;
            }
            else
            {
                go.GetComponent<UnityEngine.Animator>().speed = 1;
                return obj;
            }
        }
        // pauseAnimation toggles between speed 0 and 1 and finishes at once; any speed other than
        // 1 counts as paused.
        if (action == "pauseAnimation")
        {
            if (go.GetComponent<UnityEngine.Animator>().speed == 1)
            {
                go.GetComponent<UnityEngine.Animator>().speed = 0;
            }
            else
            {
                go.GetComponent<UnityEngine.Animator>().speed = 1;
            }
        }
        // say shows a line of text for a time based on its word count, keeps it shown while the
        // selected camera belongs to this story, then clears it. The first call stores the wait:
        // half a second per space-separated word and at least 2.5 s, so 8 words stay 4 s and 3
        // words stay 2.5 s.
        if (action == "say")
        {
            string textTemp = RuntimeServices.Coerce(obj["text"], typeof(string)) as string;
            float waitTime;
            string textId = obj["id"] as string;
            if (!string.IsNullOrEmpty(this.internalVar))
            {
                textId = textId.Replace("{internalVar}", this.internalVar);
            }
            if (!string.IsNullOrEmpty(this.internalVar2))
            {
                textId = textId.Replace("{internalVar2}", this.internalVar2);
            }
            if (!string.IsNullOrEmpty(this.internalVar3))
            {
                textId = textId.Replace("{internalVar3}", this.internalVar3);
            }
            if (!string.IsNullOrEmpty(this.internalVar4))
            {
                textId = textId.Replace("{internalVar4}", this.internalVar4);
            }
            if (RuntimeServices.ToBool(obj["param1"]))
            {
                textId = textId.Replace("{param1}", RuntimeServices.Coerce(obj["param1"], typeof(string)) as string);
            }
            if (!obj.ContainsKey("actionConfigured"))
            {
                if (RuntimeServices.ToBool(obj["subanimation"]) && (bool)go.GetComponent(typeof(Animator)))
                {
                    string subAnimName = RuntimeServices.Coerce(obj["subanimation"], typeof(string)) as string;
                    if (!string.IsNullOrEmpty(this.internalVar))
                    {
                        subAnimName = subAnimName.Replace("{internalVar}", this.internalVar);
                    }
                    if (!string.IsNullOrEmpty(this.internalVar2))
                    {
                        subAnimName = subAnimName.Replace("{internalVar2}", this.internalVar2);
                    }
                    if (!string.IsNullOrEmpty(this.internalVar3))
                    {
                        subAnimName = subAnimName.Replace("{internalVar3}", this.internalVar3);
                    }
                    if (!string.IsNullOrEmpty(this.internalVar4))
                    {
                        subAnimName = subAnimName.Replace("{internalVar4}", this.internalVar4);
                    }
                    subAnimName = subAnimName.Replace("{internalVar}", string.Empty);
                    subAnimName = subAnimName.Replace("{internalVar2}", string.Empty);
                    subAnimName = subAnimName.Replace("{internalVar3}", string.Empty);
                    subAnimName = subAnimName.Replace("{internalVar4}", string.Empty);
                    ((animationInterface)go.GetComponent(typeof(animationInterface))).Play(subAnimName);
                }
                string anchor = "center";
                if (RuntimeServices.ToBool(obj["anchor"]))
                {
                    anchor = (RuntimeServices.Coerce(obj["anchor"], typeof(string)) as string);
                }
                // Inside the video scene container the text goes to the video player, except on an
                // object whose VideoHidden has isVideo set. textConfigured stays unset there, so
                // the check below also adds the text through main.addText on the same frame.
                if (this.transform.parent.parent.name == "videoSceneContainer")
                {
                    if ((bool)go.GetComponent(typeof(VideoHidden)))
                    {
                        if (!((VideoHidden)go.GetComponent(typeof(VideoHidden))).isVideo)
                        {
                            ((VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController))).addText(textTemp, mainGameObject, textId, anchor);
                        }
                    }
                    else
                    {
                        ((VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController))).addText(textTemp, mainGameObject, textId, anchor);
                    }
                }
                else
                {
                    obj["textConfigured"] = main.addText(textTemp, mainGameObject, textId, anchor);
                }
                UnityScript.Lang.Array words = RuntimeServices.Coerce(textTemp.Split(new char[] { " "[0] }), typeof(UnityScript.Lang.Array)) as UnityScript.Lang.Array;
                waitTime = words.length * 0.5f;
                if (!(waitTime >= 2.5f))
                {
                    waitTime = 2.5f;
                }
                obj["wait"] = waitTime;
                obj["actionConfigured"] = true;
            }
            else
            {
                waitTime = RuntimeServices.UnboxSingle(obj["wait"]);
            }
            // textConfigured is checked again every frame. When it is unset, the text is added
            // again without an anchor. When no camera is selected, or the selected camera's parent
            // has a different storyController, it is cleared so the next frame adds the text
            // again.
            if (!RuntimeServices.ToBool(obj["textConfigured"]))
            {
                obj["textConfigured"] = main.addText(textTemp, mainGameObject, textId);
            }
            else if ((bool)main.selectedCamera)
            {
                if (!object.ReferenceEquals((storyController)main.selectedCamera.transform.parent.GetComponent(typeof(storyController)), this.sc))
                {
                    obj["textConfigured"] = false;
                }
            }
            else
            {
                obj["textConfigured"] = false;
            }
            // The text stays until the step's elapsed time reaches the wait, or is cleared at once
            // when timeScale is above 2.
            if (!(this.actionInitOwn >= waitTime) && !(Time.timeScale > 2))
            {
                return obj;
            }
            if (this.transform.parent.parent.name == "videoSceneContainer")
            {
                ((VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController))).clearText();
            }
            else
            {
                main.clearText(mainGameObject);
            }
            // After the text is cleared, endanimation plays when it is set; otherwise a
            // subanimation returns the object to 'default'.
            if (obj != null && RuntimeServices.ToBool(obj["endanimation"]) && (bool)go.GetComponent(typeof(Animator)))
            {
                string animName2 = RuntimeServices.Coerce(obj["endanimation"], typeof(string)) as string;
                if (!string.IsNullOrEmpty(this.internalVar))
                {
                    animName2 = animName2.Replace("{internalVar}", this.internalVar);
                }
                if (!string.IsNullOrEmpty(this.internalVar2))
                {
                    animName2 = animName2.Replace("{internalVar2}", this.internalVar2);
                }
                if (!string.IsNullOrEmpty(this.internalVar3))
                {
                    animName2 = animName2.Replace("{internalVar3}", this.internalVar3);
                }
                if (!string.IsNullOrEmpty(this.internalVar4))
                {
                    animName2 = animName2.Replace("{internalVar4}", this.internalVar4);
                }
                animName2 = animName2.Replace("{internalVar}", string.Empty);
                animName2 = animName2.Replace("{internalVar2}", string.Empty);
                animName2 = animName2.Replace("{internalVar3}", string.Empty);
                animName2 = animName2.Replace("{internalVar4}", string.Empty);
                ((animationInterface)go.GetComponent(typeof(animationInterface))).Play(animName2);
            }
            else if (RuntimeServices.ToBool(obj["subanimation"]) && (bool)go.GetComponent(typeof(Animator)))
            {
                ((animationInterface)go.GetComponent(typeof(animationInterface))).Play("default");
            }
        }
        return null;
    }

    /// <summary>
    /// Runs _execute once on every running step. A finished step is removed and the index stepped
    /// back so the next step is not skipped. The length check covers emptyQueue having replaced
    /// actives during the call. Steps added during the loop also run this frame.
    /// </summary>
    private void executeAnimations()
    {
        TemplateScriptController templateScriptController = this;
        int index = 0;
        while (index < this.actives.length)
        {
            Hashtable actionTemp = (this.actives[index] as Hashtable);
            Hashtable r = templateScriptController._execute(actionTemp);
            if (r == null && this.actives.length > index)
            {
                this.actives.RemoveAt(index);
                index--;
            }
            index++;
        }
    }

    /// <summary>
    /// Returns null before any step list exists, the step itself when exactly one is running, and
    /// otherwise a hashtable whose actions key holds the live actives list, which is empty when no
    /// step runs.
    /// </summary>
    public virtual object getCurrentEvents()
    {
        object result;
        if (this.actives == null)
        {
            result = null;
        }
        else if (this.actives.length == 1)
        {
            result = this.actives[0];
        }
        else
        {
            Hashtable resultHashtable = new Hashtable();
            resultHashtable["actions"] = this.actives;
            result = resultHashtable;
        }
        return result;
    }

    /// <summary>
    /// Toggles every Animator under the first child of the video scene container: pausing sets
    /// speed 0 and resuming sets speed 1. The flag flips afterwards, so t is chosen from the state
    /// being left.
    /// </summary>
    public virtual void setPause()
    {
        GameObject storyVideo = main.getObject("videoSceneContainer").transform.GetChild(0).gameObject;
        Component[] animatorComponent = storyVideo.GetComponentsInChildren(typeof(Animator));
        int t = 0;
        if (this.pause)
        {
            t = 1;
        }
        Component[] array = animatorComponent;
        for (int index = 0; index < array.Length; index++)
        {
            Animator animatorAux2 = (Animator)array[index];
            animatorAux2.speed = t;
        }
        this.pause = !this.pause;
    }

    /// <summary>
    /// Appends a started step to the history only when the story is recordable and timeScale is at
    /// most 2. The previous entry gets its taskEnd now and the new one a snapshot of the children,
    /// so every entry but the last has an end time. originalQueue must already exist, which Play
    /// ensures.
    /// </summary>
    public virtual void addToOriginalQueue(Hashtable action)
    {
        TemplateScriptController templateScriptController = this;
        if (!this.sc.recordable)
        {
            return;
        }
        if (!(Time.timeScale <= 2))
        {
            return;
        }
        if (this.originalQueue.length > 0)
        {
            (this.originalQueue[this.originalQueue.length - 1] as Hashtable)["taskEnd"] = myTime.time;
        }
        action["originalGameObjectsPositions"] = templateScriptController.getGameObjectStatus();
        this.originalQueue.push(action);
    }

    /// <summary>
    /// Each frame advances the running steps. If none remain and a step is pending, it starts that
    /// step; otherwise it adds this frame's myTime.deltaTime to the step's elapsed time. Starting a
    /// step resets its timers, records a key-by-key copy of it, notifies a bound recorder and
    /// starts the step or each of its grouped actions.
    /// </summary>
    public virtual void Update()  
    {
        TemplateScriptController templateScriptController = this;
        if (this.pause || this.script == null)
        {
            return;
        }
        templateScriptController.executeAnimations();
        if (this.actives.length == 0 && this.noActives.length > 0)
        {
            // Shift takes the head, so the queue runs in order.
            Hashtable nextAction = (Hashtable)RuntimeServices.Coerce(this.noActives.Shift(), typeof(Hashtable));
            // actionInitTime is the step's start on Time.time, the clock the Walking curve reads.
            this.actionInitTime = Time.time;
            this.actionInitOwn = 0;
            Hashtable orig = new Hashtable();
            // A step with an actions list is a group. Its members are copied one by one for the
            // history, filtered again by processConditions and all started together, so Update
            // moves on only after each of them has finished.
            if (RuntimeServices.ToBool(nextAction["actions"]))
            {
                orig["actions"] = new UnityScript.Lang.Array();
                UnityScript.Lang.Array array = nextAction["actions"] as UnityScript.Lang.Array;
                foreach (Hashtable obj in array)
                {
                    Hashtable newHashtable = new Hashtable();
                    IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(obj.Keys);
                    while (enumerator.MoveNext())
                    {
                        string o = RuntimeServices.Coerce(enumerator.Current, typeof(string)) as string;
                        newHashtable[o] = obj[o];
                    }
                    (orig["actions"] as UnityScript.Lang.Array).push(newHashtable);
                }
            }
            else
            {
                IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(nextAction.Keys);
                while (enumerator2.MoveNext())
                {
                    string o2 = RuntimeServices.Coerce(enumerator2.Current, typeof(string)) as string;
                    orig[o2] = nextAction[o2];
                }
            }
            // The copy keeps keys that _execute adds or replaces later out of the history; nested
            // values such as a position hashtable are shared, not copied.
            this.addToOriginalQueue(orig);
            if (this.recordingObject != null)
            {
                this.recordingObject.endActionCallback(orig);
            }
            if (RuntimeServices.ToBool(nextAction["actions"]))
            {
                UnityScript.Lang.Array actionsQueue = main.@object.processConditions(nextAction["actions"] as UnityScript.Lang.Array, this.sc, string.Empty);
                for (int index = 0; index < actionsQueue.length; index++)
                {
                    TemplateScriptController templateScriptController3 = this;
                    templateScriptController3.startAnimation((Hashtable)RuntimeServices.Coerce(actionsQueue[index], typeof(Hashtable)));
                }
            }
            else
            {
                this.startAnimation(nextAction);
            }
            // Each forced pass runs executeAnimations at once, so a chain of steps that finish
            // immediately all happen within this frame. The chain stops at a step that keeps
            // running, because the nested Update then starts nothing new.
            while (this.forceNextStep)
            {
                this.forceNextStep = false;
                this.Update();
            }
        }
        else
        {
            // Elapsed time advances only on frames where no new step starts, so a step's first
            // frame counts from 0.
            this.actionInitOwn += myTime.deltaTime;
        }
    }
}
