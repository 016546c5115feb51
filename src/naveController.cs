/*
 * Drives a ship status display for the "lostInSpace" story: an oxygen percentage, a countdown to
 * the next contact and a day label. Update sets up text references on first use and refreshes the
 * day label when main.day changes. Once per day from hour 9, it moves oxygen from the reserve into
 * the used amount. When the reserve reaches zero, it ends the story diary, sends a changeScene
 * event and plays a red flash. setData and collectData round-trip every state field through a
 * Hashtable with matching keys, and force() makes the next Update do a day refresh and an oxygen
 * step at once.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class naveController : MonoBehaviour
{
    private TMPro.TextMeshPro oxigeno;

    private TMPro.TextMeshPro contacto;

    private TMPro.TextMeshPro dias;

    private locationText diaDerecha;

    /// <summary>
    /// Starts at -1 so the first Update always sees a day change and runs updateState.
    /// </summary>
    private int currentDay = -1;

    /// <summary>
    /// Index for the day label strings, with key number 320 plus this value. It holds one past the
    /// day currently shown.
    /// </summary>
    private int dayCount;

    /// <summary>
    /// Game time of the next contact. It always falls at hour 12 of some day in units of
    /// main.hourConstant.
    /// </summary>
    private float nextContact;

    private int lastOxygenDay;

    /// <summary>
    /// Oxygen used so far. The oxygen text key is 299 plus this value, so 0 gives key 299.
    /// </summary>
    private int actualOxygen;

    /// <summary>
    /// Oxygen left in the reserve. It starts at 12, and each oxygen step subtracts the same amount
    /// it adds to actualOxygen.
    /// </summary>
    private int totalOxygen = 12;

    private bool ownStart;

    private bool finalMaloEjecutado;

    private bool finalMaloEjecutadoPrimerDia;

    private bool sinOxynEjectuado;

    private int endDay;

    /// <summary>
    /// One-frame flag. It is set by force() or by the bad ending, and cleared at the end of Update.
    /// </summary>
    private bool forceUpdate;

    public virtual void Start()
    {
    }

    public virtual void setData(Hashtable data)
    {
        // _start runs first so the text references exist. Its default nextContact and
        // lastOxygenDay are then overwritten by the stored values.
        if (!ownStart) _start();
        currentDay = RuntimeServices.UnboxInt32(data["currentDay"]);
        dayCount = RuntimeServices.UnboxInt32(data["dayCount"]);
        nextContact = RuntimeServices.UnboxSingle(data["nextContact"]);
        lastOxygenDay = RuntimeServices.UnboxInt32(data["lastOxygenDay"]);
        actualOxygen = RuntimeServices.UnboxInt32(data["actualOxygen"]);
        totalOxygen = RuntimeServices.UnboxInt32(data["totalOxygen"]);
        finalMaloEjecutado = RuntimeServices.UnboxBoolean(data["finalMaloEjecutado"]);
        finalMaloEjecutadoPrimerDia = RuntimeServices.UnboxBoolean(data["finalMaloEjecutadoPrimerDia"]);
        sinOxynEjectuado = RuntimeServices.UnboxBoolean(data["sinOxynEjectuado"]);
        endDay = RuntimeServices.UnboxInt32(data["endDay"]);
        forceUpdate = RuntimeServices.UnboxBoolean(data["forceUpdate"]);
        oxigeno.text = RuntimeServices.op_Addition(
            main.@object.getString(
                RuntimeServices.op_Addition(
                    RuntimeServices.op_Addition("lostInSpace_", (299+actualOxygen).ToString()),
                    "~dsasf")),
            "%");
        // Uses dayCount - 1 because updateState increments dayCount after drawing the label. The
        // stored count is one ahead of the day on screen, and this reproduces the same label.
        dias.text = main.@object.getString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("lostInSpace_",(320+dayCount-1).ToString()),"~Próxima comunicación:"));
        string b = RuntimeServices.op_Addition(RuntimeServices.op_Addition("lostInSpace_",(320+dayCount-1).ToString()),"~");
        diaDerecha.setText(b);

        if (main.@object.getStory("lostInSpace") && RuntimeServices.ToBool(main.@object.getVar("lostInSpace_finalMalo")))
        {
            oxigeno.color = Color.red;
        }

        // A rescued story overwrites all three texts and the day label through rescued().
        if (main.@object.getStory("lostInSpace") && RuntimeServices.ToBool(main.@object.getVar("lostInSpace_rescatada")))
        {
            rescued();
        }
    }

    /// <summary>
    /// Keys match setData one for one. setData unboxes each key, so every key must be present when
    /// the table is fed back.
    /// </summary>
    public virtual Hashtable collectData()
    {
        Hashtable hashtable = new Hashtable();
        hashtable["currentDay"] = currentDay;
        hashtable["dayCount"] = dayCount;
        hashtable["nextContact"] = nextContact;
        hashtable["lastOxygenDay"] = lastOxygenDay;
        hashtable["actualOxygen"] = actualOxygen;
        hashtable["totalOxygen"] = totalOxygen;
        hashtable["finalMaloEjecutado"] = finalMaloEjecutado;
        hashtable["finalMaloEjecutadoPrimerDia"] = finalMaloEjecutadoPrimerDia;
        hashtable["sinOxynEjectuado"] = sinOxynEjectuado;
        hashtable["endDay"] = endDay;
        hashtable["forceUpdate"] = forceUpdate;
        return hashtable;
    }

    /// <summary>
    /// Draws the day label for the current dayCount, then advances the counter for the next day.
    /// </summary>
    private void updateState()
    {
        currentDay = main.day;
        dias.text = main.@object.getString(RuntimeServices.op_Addition(RuntimeServices.op_Addition("lostInSpace_",(320+dayCount).ToString()),"~Próxima comunicación:"));
        string b = RuntimeServices.op_Addition(RuntimeServices.op_Addition("lostInSpace_",(320+dayCount).ToString()),"~");
        diaDerecha.setText(b);
        // On a forced update the label is redrawn but the counter does not advance, so forcing
        // does not skip a day.
        if (!forceUpdate) dayCount++;
    }

    /// <summary>
    /// Sets sinOxynEjectuado so updateTexts keeps showing the hatch text instead of a countdown.
    /// The hatch text variant depends on lostInSpace_noticiaRescate.
    /// </summary>
    public virtual void rescued()
    {
        sinOxynEjectuado = true;
        if (RuntimeServices.ToBool(main.@object.getVar("lostInSpace_noticiaRescate")))
        {
            contacto.text = main.@object.getString("lostInSpace_319~Escotilla abiera");
        }
        else
        {
            contacto.text = main.@object.getString("lostInSpace_318~Escotilla abiera");
        }
        oxigeno.text = main.@object.getString("lostInSpace_oxigenoVacio~Oxigeno vacio");
        dias.text = main.@object.getString("lostInSpace_misionVacio~MIsion vacio");
        diaDerecha.cleanText();
    }

    private void updateTexts()
    {
        // Time left until contact. Once it goes negative, the contact moves to hour 12 of the next
        // day, so the countdown never shows a past time.
        float f = nextContact - main.time;
        if (f < 0)
        {
            // Example: on day 3 this gives 12h + 96h = 108h, hour 12 of day 4 if time counts from
            // the start of day 0.
            nextContact = 12*main.hourConstant + (main.day+1)*24*main.hourConstant;
            f = nextContact - main.time;
        }
        if (sinOxynEjectuado)
        {
            if (RuntimeServices.ToBool(main.@object.getVar("lostInSpace_noticiaRescate")))
            {
                contacto.text = main.@object.getString("lostInSpace_319~Escotilla abiera");
            }
            else
            {
                contacto.text = main.@object.getString("lostInSpace_318~Escotilla abiera");
            }
        }
        else
        {
            var diff = f;
            // With hourConstant 60 and minConstant 1, diff 150 gives hours 2 and minutes 30. The
            // countdown text then shows hours + 1, so "3", rounding up to whole hours.
            int hours = (int)Mathf.Floor(diff / main.hourConstant);
            int minutes = (int)((diff - (hours * main.hourConstant)) / main.minConstant);

            string secondsText = (hours+1).ToString();

            // This case is checked first, so under 31 minutes with no whole hour left shows the
            // imminent text, whatever the story status is.
            if (hours == 0 && minutes < 31)
            {
                contacto.text = main.@object.getString("lostInSpace_313~Comuniación inminente");
            }
            else if (main.@object.getStory("lostInSpace") && main.@object.getStory("lostInSpace").getStatus(1) != "default")
            {
                contacto.text = main.@object.getString("lostInSpace_316~Hora");
            }
            else if (hours == 0)
            {
                contacto.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.@object.getString("lostInSpace_312~Próxima comunicación:"), " 1 "), main.@object.getString("lostInSpace_315~Hora"));
            }
            else
            {
                contacto.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.@object.getString("lostInSpace_312~Próxima comunicación:"), " "), secondsText), " "), main.@object.getString("lostInSpace_314~Horas"));
            }
        }
    }

    private void _start()
    {
        // The text objects are looked up by name among the parent's children, and the day label
        // under the grandparent's second child. That hierarchy has to exist when this runs.
        oxigeno = (TMPro.TextMeshPro) transform.parent.Find("textoPrimerPlano1").gameObject.GetComponent(typeof(TMPro.TextMeshPro));
        contacto = (TMPro.TextMeshPro) transform.parent.Find("textoPrimerPlano2").gameObject.GetComponent(typeof(TMPro.TextMeshPro));
        dias = (TMPro.TextMeshPro) transform.parent.Find("textoPrimerPlano3").gameObject.GetComponent(typeof(TMPro.TextMeshPro));
        diaDerecha = (locationText)transform.parent.parent.GetChild(1).Find("textoDia").gameObject.GetComponent(typeof(locationText));
        // The first contact is set at hour 12 of the current day.
        nextContact = (12*main.hourConstant) + (main.day * 24 * main.hourConstant);
        lastOxygenDay = main.day;
        // Shows the starting oxygen text, key 299, which matches actualOxygen 0.
        oxigeno.text = RuntimeServices.op_Addition(main.@object.getString("lostInSpace_299~dsasf"), "%");
        ownStart = true;
    }

    /// <summary>
    /// Only raises the flag. The next Update does the forced day refresh and oxygen step, then
    /// clears it.
    /// </summary>
    public virtual void force()
    {
        Debug.Log("Nave force");
        forceUpdate = true;
    }

    public virtual void Update()
    {
        // Does nothing at all while main.isInitFromSaving is true, not even the lazy setup.
        if (main.isInitFromSaving) return;
        if (!ownStart) _start();
        // After the rescue flag is set, nothing on this display updates again.
        if (RuntimeServices.ToBool(main.@object.getVar("lostInSpace_rescatada")))
        {
            return;
        }
        // Because && and || are not mixed here, forceUpdate alone is enough to refresh the day
        // label.
        if (currentDay != main.day || forceUpdate) updateState();
        // The bad ending is applied once. It also sets forceUpdate so the oxygen step below runs
        // in this same frame.
        if (main.@object.getStory("lostInSpace") && !finalMaloEjecutado && RuntimeServices.ToBool(main.@object.getVar("lostInSpace_finalMalo")))
        {
            oxigeno.color = Color.red;
            finalMaloEjecutado = true;
            forceUpdate = true;
        }

        // && binds tighter than ||, so forceUpdate alone enters this block, regardless of
        // sinOxynEjectuado, the day or the hour.
        if (!sinOxynEjectuado && (lastOxygenDay != main.day && main.hour >= 9 && main.@object.getStory("lostInSpace")) || forceUpdate)
        {
            lastOxygenDay = main.day;
            // The default step moves 2 units. The videoEnviado flag lowers it to 1 once, because
            // the flag is cleared right after. The rescatando flag also lowers it to 1.
            int amount = 2;
            if (RuntimeServices.ToBool(main.@object.getVar("videoEnviado",main.@object.getStory("lostInSpace"))))
            {
                main.@object.setVar("lostInSpace_videoEnviado",null);
                amount = 1;
            }
            else if (RuntimeServices.ToBool(main.@object.getVar("rescatando",main.@object.getStory("lostInSpace"))))
            {
                amount = 1;
            }
            // The bad ending overrides the amount. Its first step takes half the reserve rounded
            // down (12 gives 6, 7 gives 3), and every later step takes all of it.
            if (finalMaloEjecutado)
            {
                if (!finalMaloEjecutadoPrimerDia)
                {
                    finalMaloEjecutadoPrimerDia = true;
                    amount = (int)Mathf.Floor(totalOxygen / 2);
                    
                }
                else
                {
                    amount = totalOxygen;
                }
            }
            // Example: from 12 with 2 per day, the reserve reaches 0 after six steps.
            actualOxygen += amount;
            totalOxygen -= amount;
            oxigeno.text = RuntimeServices.op_Addition(
                main.@object.getString(
                    RuntimeServices.op_Addition(
                        RuntimeServices.op_Addition("lostInSpace_", (299+actualOxygen).ToString()),
                        "~dsasf")),
                "%");
            // Runs once. sinOxynEjectuado is set at the end, which stops later natural steps and
            // switches the contact text to the hatch message.
            if (totalOxygen <= 0 && !sinOxynEjectuado)
            {
                main.@object.getStory("lostInSpace").setEndDiary();
                UnityScript.Lang.Array array = new UnityScript.Lang.Array();
                Hashtable hashtable = new Hashtable();
                hashtable["type"] = "changeScene";
                hashtable["scene"] = "off";
                array.push(hashtable);
                main.@object.events.processEvents(array,main.@object.getStory("lostInSpace"));
                ((animationInterface)transform.parent.parent.GetChild(1).Find("capaRoja").gameObject.GetComponent(typeof(animationInterface))).Play("brilla");
                sinOxynEjectuado = true;
            }
        }
        updateTexts();
        // Cleared after the texts are drawn, so a forced update lasts exactly one frame.
        forceUpdate = false;
    }

    public virtual void Main()
    {
    }
}
