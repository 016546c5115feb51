/*
 * Keeps an operator character animated in the callCenter story by queueing random animation and
 * wait actions into the story's first script controller. Update works only when the object sits
 * three levels below "storiesContainer", the blueScreen sprite is hidden, the script is idle and
 * no busy or ending flag is set. It picks a mood state from story variables and accepts a new
 * state only once per day from hour 9. It then queues five animation and wait pairs, which keeps
 * the script playing and Update waiting until the batch finishes.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class operadoraController : MonoBehaviour
{
    private float waitTime;

    private string doing;

    /// <summary>
    /// Starts as "estado4", the same state chosen when no mood flag is set.
    /// </summary>
    private string lastState = "estado4";

    /// <summary>
    /// Day on which lastState last changed. Together with the hour check, it limits changes to one
    /// per day.
    /// </summary>
    private int lastStateDay;

    private TemplateScriptController script;

    private bool ownStart;

    private SpriteRenderer blueScreenSpr;

    private bool firstTime = true;

    public virtual void Start()
    {
        waitTime = UnityEngine.Random.Range(0f, 5f);
    }

    /// <summary>
    /// Builds a non-blocking animation action for "teleoperadora". num is 0 to 99: under 60 blinks,
    /// 60 to 79 types, and the rest stays still. "estado1" uses the sad variants and every other
    /// state the happy ones. For example, 72 with "estado2" gives "estado2_alegreEscribiendo".
    /// </summary>
    public virtual Hashtable getAction(string state)
    {
        Hashtable hashtable = new Hashtable();
        hashtable["id"] = "teleoperadora";
        hashtable["action"] = "animation";
        hashtable["waitFinish"] = false;
        int num = UnityEngine.Random.Range(0, 100);
        string text = string.Empty;
        if (num < 60)
        {
            if (state == "estado1")
            {
                text = RuntimeServices.op_Addition(state, "_tristeParpadea");
            }
            else
            {
                text = RuntimeServices.op_Addition(state, "_alegreParpadea");
            }
        }
        else if (num >= 60 && num < 80)
        {
            if (state == "estado1")
            {
                text = RuntimeServices.op_Addition(state, "_tristeEscribiendo");
            }
            else
            {
                text = RuntimeServices.op_Addition(state, "_alegreEscribiendo");
            }
        }
        else if (state == "estado1")
        {
            text = RuntimeServices.op_Addition(state, "_tristeQuieta");
        }
        else
        {
            text = RuntimeServices.op_Addition(state, "_alegreQuieta");
        }
        hashtable["animation"] = text;
        return hashtable;
    }

    private void startMe()
    {
        // Outside "storiesContainer" the setup is skipped and ownStart stays false, so it is
        // retried every frame.
        if (((UnityEngine.Object)transform.parent.parent.parent).name != "storiesContainer")
        {
            return;
        }
        ownStart = true;
        script = ((storyController)transform.parent.parent.GetComponent(typeof(storyController))).getScriptController(0);
        blueScreenSpr = (SpriteRenderer)transform.parent.Find("blueScreen").gameObject.GetComponent(typeof(SpriteRenderer));
    }

    public virtual void Update()
    {
        if (!ownStart)
        {
            startMe();
        }
        if (((UnityEngine.Object)transform.parent.parent.parent).name != "storiesContainer")
        {
            return;
        }
        if (blueScreenSpr.enabled)
        {
            return;
        }
        if (script.isPlaying())
        {
            return;
        }
        // While any of these flags is set, nothing is queued and the current state is left as it
        // is.
        if (RuntimeServices.ToBool(main.@object.getVar("callCenter_finHistoria")) || RuntimeServices.ToBool(main.@object.getVar("callCenter_telefonistaOcupada")) || RuntimeServices.ToBool(main.@object.getVar("callCenter_hablandoTelefono")))
        {
            return;
        }
        string text = "estado4";
        // "callCenter_estado3" maps to "estado1", the sad state, and overrides "estado2" when both
        // are set.
        if (RuntimeServices.ToBool(main.@object.getVar("callCenter_estado2")))
        {
            text = "estado2";
        }
        if (RuntimeServices.ToBool(main.@object.getVar("callCenter_estado3")))
        {
            text = "estado1";
        }
        // A different state is accepted only on a day other than lastStateDay and from hour 9.
        // Otherwise the old state is kept. For example, a flag set at hour 14 of day 5 after a
        // change that day waits until hour 9 of day 6.
        if (lastState != text || string.IsNullOrEmpty(lastState))
        {
            if (lastStateDay != main.day && main.hour >= 9)
            {
                lastState = text;
                lastStateDay = main.day;
            }
            else
            {
                text = lastState;
            }
        }
        // On the first run the Animator jumps straight to the still pose of the chosen state
        // before any queued actions play.
        if (firstTime)
        {
            ((Animator)GetComponent(typeof(Animator))).Play(RuntimeServices.op_Addition(text, "_alegreQuieta"));
            firstTime = false;
        }
        UnityScript.Lang.Array array = new UnityScript.Lang.Array();
        // Five animation and wait pairs. Random.Range(1, 3) on integers returns 1 or 2, stored as
        // a string for the wait time.
        for (int i = 0; i < 5; i++)
        {
            array.push(getAction(text));
            Hashtable hashtable = new Hashtable();
            hashtable["id"] = "teleoperadora";
            hashtable["action"] = "wait";
            hashtable["time"] = UnityEngine.Random.Range(1, 3).ToString();
            array.push(hashtable);
        }
        ((TemplateScriptController)((storyController)transform.parent.parent.GetComponent(typeof(storyController))).getScriptController(0)).insertActions(array);
    }

    public virtual void Main()
    {
    }
}
