/*
 * Tracks the player's rent to a landlord: how much is owed, how many payments were missed, which
 * note and dialogue line come next. Update does a one-time setup, then calls checkDay once per new
 * day, and checkDay queues a door-knock visit every third day or daily while a payment is missing.
 * getLandlordConversation and getLandlordNote advance the shared counters when the visit or a
 * missed visit is handled. Three missed payments trigger the police visit. setData and collectData
 * save and restore the counters, and a load blocks the first-run setup in Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LandlordController : MonoBehaviour
{
    /// <summary>
    /// Starts at -1 so the first Update on day 0 still passes the lastDayChecked &lt; main.day test
    /// and runs checkDay.
    /// </summary>
    private int lastDayChecked = -1;
    /// <summary>
    /// Count of unpaid visits in a row; reaching 3 in getLandlordNote or getLandlordConversation
    /// sends the police.
    /// </summary>
    private int missingPayments;
    /// <summary>
    /// Chooses the note text in getLandlordNote: 0 for the first note, 1 for the second. A payment
    /// resets it to 0.
    /// </summary>
    private int noteStatus;
    /// <summary>
    /// Set once the first-run setup in Update has run or data was loaded, so the calendar marks and
    /// easy-mode amounts are applied at most once.
    /// </summary>
    private bool ownStart;
    /// <summary>
    /// Base payment kept separately so checkDay can restore the easy-mode amount instead of
    /// recomputing it from rentPerDay.
    /// </summary>
    private int originalDebtPayment = 90;
    public int debtPayment = 90;
    /// <summary>
    /// Index 0..6 into the cycle of landlord greeting lines; wraps back to 0 after 6.
    /// </summary>
    private int payCount;
    
    public LandlordController()
    {
    }
    
    public virtual void  Start()
    {
    }
    
    /// <summary>
    /// Restores the counters written by collectData and sets ownStart so Update skips its first-run
    /// setup. Every key except payCount must be present and convertible, because Convert.ToInt32 on
    /// a missing key yields 0 rather than failing.
    /// </summary>
    public virtual void  setData(Hashtable d)
    {
        lastDayChecked = System.Convert.ToInt32(d["lastDayChecked"]);
        missingPayments = System.Convert.ToInt32(d["missingPayments"]);
        noteStatus = System.Convert.ToInt32(d["noteStatus"]);
        originalDebtPayment = System.Convert.ToInt32(d["originalDebtPayment"]);
        debtPayment = System.Convert.ToInt32(d["debtPayment"]);
        // payCount is taken only when stored and non-zero, so saves without it keep the current
        // value.
        if (d["payCount"] != null && System.Convert.ToInt32(d["payCount"]) != 0)
        {
            payCount = System.Convert.ToInt32(d["payCount"]);
        }
        ownStart = true;
    }
    
    /// <summary>
    /// Keys match those read by setData; ownStart is not saved because setData sets it itself.
    /// </summary>
    public virtual Hashtable collectData()
    {
        Hashtable d = new Hashtable();
        d["lastDayChecked"] = lastDayChecked;
        d["missingPayments"] = missingPayments;
        d["noteStatus"] = noteStatus;
        d["originalDebtPayment"] = originalDebtPayment;
        d["debtPayment"] = debtPayment;
        d["payCount"] = payCount;
        return d;
    }

    /// <summary>
    /// Queues a police door-knock using the "police" chat of the "empty" story. It does nothing
    /// unless genericConfig["endGame"] is true, and that entry must hold a bool for the cast to
    /// succeed.
    /// </summary>
    private void sendPolice()
    {
        if (!(bool)main.genericConfig["endGame"])
        {
            return;
        }

        Hashtable police = new Hashtable();
        storyController story = main.@object.getStory("empty");
        Hashtable storyData = story.getStoryData();
        police["type"] = "knockDoor";
        police["image"] = "PoliciaCasera";
        police["conversation"] = (storyData["chats"] as Hashtable)["police"] as Hashtable;
        // whenHome asks the event system to deliver the knock while the player is at home.
        police["whenHome"] = true;
        UnityScript.Lang.Array newEvents = new UnityScript.Lang.Array();
        newEvents.push(police);
        main.@object.events.processEvents(newEvents, story);
    }
    
    /// <summary>
    /// Handles a visit the player missed by leaving a note. It returns the events to process: the
    /// note plus a calendar reminder for the next afternoon, or an empty array once the third miss
    /// has sent the police.
    /// </summary>
    public virtual UnityScript.Lang.Array getLandlordNote()
    {
        Hashtable note = new Hashtable();
        note["type"] = "addNote";
        note["landlord"] = true;
        int rentPenalty = System.Convert.ToInt32(main.genericConfig["rentPenalty"]);
        ((doorController)main.getObject("door").GetComponent(typeof(doorController))).removeLandlordNotes();
        // A noteStatus of 2 or more sets no text on the note.
        if (noteStatus == 0)
        {
            note["text"] = "misc_landlordFirstNote~";
        }
        else if (noteStatus == 1)
        {
            note["text"] = "misc_landlordSecondNote~";
        }
        UnityScript.Lang.Array ret = new UnityScript.Lang.Array();
        ret.push(note);
        noteStatus++;
        missingPayments++;
        // Example: missingPayments 1 becomes 2 and the note plus reminder are returned; 2 becomes
        // 3 and the police are sent instead.
        if (missingPayments >= 3)
        {
            this.sendPolice();
            return new UnityScript.Lang.Array();
        }
        else
        {
            Hashtable calls = new Hashtable();
            calls["type"] = "addCalendarEvent";
            calls["day"] = main.day + 1;
            calls["text"] = "misc2_caseraCalendario~";
            calls["when"] = "afternoon";
            ret.push(calls);
            return ret;
        }
    }
    
    public virtual int getLandlordDebt()
    {
        return debtPayment;
    }
    
    /// <summary>
    /// True when one more miss would reach the police threshold of 3.
    /// </summary>
    public virtual bool lastPayment()
    {
        return missingPayments >= 2;
    }
    
    /// <summary>
    /// Picks and prepares the chat for a landlord visit from two facts: whether a payment is
    /// already outstanding and whether main.money covers debtPayment. It writes the chosen line
    /// text, goto targets and onInitTalk events straight into the chat tables from the "empty"
    /// story, then returns one of them. Each branch advances payCount, so consecutive visits rotate
    /// through the greeting lines.
    /// </summary>
    public virtual Hashtable getLandlordConversation()
    {
        LandlordController it = this;
        storyController story = main.@object.getStory("empty");
        Hashtable storyData = story.getStoryData();
        Hashtable chats = storyData["chats"] as Hashtable;
        BankController bank = (BankController)(main.getObject("Bank").GetComponent(typeof(BankController)));
        Hashtable info = null;
        Hashtable extra = null;
        string firstLine;
        string secondLine;
        if (missingPayments > 0)
        {
            // The unpaid visit counts as a further miss before anything else is decided. For
            // example, 1 becomes 2 and the no-money path goes on, while 2 becomes 3 and ends the
            // game.
            missingPayments++;
            if (main.money < debtPayment)
            {
                if (missingPayments >= 3)
                {
                    it.sendPolice();
                    return chats["landlordGameOver"] as Hashtable;
                }
                ((CalendarController)(main.getObject("Calendar").GetComponent(typeof(CalendarController)))).addEvent(main.day + 1, "misc2_caseraCalendario~", "afternoon");
                firstLine = string.Empty;
                secondLine = string.Empty;
                // Each payCount from 0 to 6 selects one pair of line keys. Any other value leaves
                // them empty and produces "empty_~".
                if (payCount == 0)
                {
                    firstLine = "60";
                    secondLine = "62";
                }
                if (payCount == 1)
                {
                    firstLine = "54";
                    secondLine = "56";
                }
                if (payCount == 2)
                {
                    firstLine = "113";
                    secondLine = "114";
                }
                if (payCount == 3)
                {
                    firstLine = "115";
                    secondLine = "116";
                }
                if (payCount == 4)
                {
                    firstLine = "117";
                    secondLine = "118";
                }
                if (payCount == 5)
                {
                    firstLine = "119";
                    secondLine = "120";
                }
                if (payCount == 6)
                {
                    firstLine = "121";
                    secondLine = "122";
                }
                firstLine = "empty_" + firstLine + "~";
                ((chats["landlordDebtNoMoney"] as Hashtable)["1"] as Hashtable)["text"] = firstLine;
                // Example: payCount 6 uses the last pair, becomes 7 and wraps to 0.
                payCount++;
                if (payCount > 6)
                {
                    payCount = 0;
                }
                return chats["landlordDebtNoMoney"] as Hashtable;
            }
            else
            {
                // Paying clears the note sequence. The payment event subtracts debtPayment, and
                // the karma event uses the late-payment value.
                noteStatus = 0;
                info = new Hashtable();
                info["type"] = "addMoney";
                info["concept"] = "misc2_casera~Alquiler";
                info["date"] = main.day;
                info["q"] = -debtPayment;
                extra = new Hashtable();
                extra["type"] = "modifyKarma";
                // The same two event tables are pushed onto both nodes 2 and 3, because the goto
                // set below decides which node the player reaches.
                extra["q"] = "{%karmaPagoNoEnFecha}";
                ((chats["landlordDebtMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] = new UnityScript.Lang.Array();
                (((chats["landlordDebtMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] as UnityScript.Lang.Array).Push(info);
                (((chats["landlordDebtMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] as UnityScript.Lang.Array).Push(extra);
                ((chats["landlordDebtMoney"] as Hashtable)["3"] as Hashtable)["onInitTalk"] = new UnityScript.Lang.Array();
                (((chats["landlordDebtMoney"] as Hashtable)["3"] as Hashtable)["onInitTalk"] as UnityScript.Lang.Array).Push(info);
                (((chats["landlordDebtMoney"] as Hashtable)["3"] as Hashtable)["onInitTalk"] as UnityScript.Lang.Array).Push(extra);
                // missingPayments has already been incremented, so 2 means exactly one earlier
                // miss and leads to node "2"; higher counts lead to node "3".
                if (missingPayments == 2)
                {
                    ((((chats["landlordDebtMoney"] as Hashtable)["1"] as Hashtable)["texts"] as UnityScript.Lang.Array)[0] as Hashtable)["goto"] = "2";
                }
                else
                {
                    ((((chats["landlordDebtMoney"] as Hashtable)["1"] as Hashtable)["texts"] as UnityScript.Lang.Array)[0] as Hashtable)["goto"] = "3";
                }
                // Reset only after the goto choice, which depends on the count.
                missingPayments = 0;
                firstLine = string.Empty;
                secondLine = string.Empty;
                if (payCount == 0)
                {
                    firstLine = "60";
                    secondLine = "62";
                }
                if (payCount == 1)
                {
                    firstLine = "54";
                    secondLine = "56";
                }
                if (payCount == 2)
                {
                    firstLine = "113";
                    secondLine = "114";
                }
                if (payCount == 3)
                {
                    firstLine = "115";
                    secondLine = "116";
                }
                if (payCount == 4)
                {
                    firstLine = "117";
                    secondLine = "118";
                }
                if (payCount == 5)
                {
                    firstLine = "119";
                    secondLine = "120";
                }
                if (payCount == 6)
                {
                    firstLine = "121";
                    secondLine = "122";
                }
                firstLine = "empty_" + firstLine + "~";
                ((chats["landlordDebtMoney"] as Hashtable)["1"] as Hashtable)["text"] = firstLine;
                payCount++;
                if (payCount > 6)
                {
                    payCount = 0;
                }
                return chats["landlordDebtMoney"] as Hashtable;
            }
        }
        else
        {
            // First unpaid visit: it starts the miss count at 1, and later notes and visits build
            // on that.
            if (main.money < debtPayment)
            {
                missingPayments = 1;
                ((CalendarController)(main.getObject("Calendar").GetComponent(typeof(CalendarController)))).addEvent(main.day + 1, "misc2_caseraCalendario~", "afternoon");
                firstLine = string.Empty;
                secondLine = string.Empty;
                if (payCount == 0)
                {
                    firstLine = "60";
                    secondLine = "62";
                }
                if (payCount == 1)
                {
                    firstLine = "54";
                    secondLine = "56";
                }
                if (payCount == 2)
                {
                    firstLine = "113";
                    secondLine = "114";
                }
                if (payCount == 3)
                {
                    firstLine = "115";
                    secondLine = "116";
                }
                if (payCount == 4)
                {
                    firstLine = "117";
                    secondLine = "118";
                }
                if (payCount == 5)
                {
                    firstLine = "119";
                    secondLine = "120";
                }
                if (payCount == 6)
                {
                    firstLine = "121";
                    secondLine = "122";
                }
                firstLine = "empty_" + firstLine + "~";
                ((chats["landlordNoMoney"] as Hashtable)["1"] as Hashtable)["text"] = firstLine;
                payCount++;
                if (payCount > 6)
                {
                    payCount = 0;
                }
                return chats["landlordNoMoney"] as Hashtable;
            }
            else
            {
                // On-time payment: the counters are cleared and the karma event uses the on-time
                // value.
                noteStatus = 0;
                missingPayments = 0;
                info = new Hashtable();
                info["type"] = "addMoney";
                info["concept"] = "misc2_casera~Alquiler";
                info["date"] = main.day;
                info["q"] = -debtPayment;
                extra = new Hashtable();
                extra["type"] = "modifyKarma";
                extra["q"] = "{%karmaPagoEnFecha}";
                // missingPayments was just set to 0, so this block runs: node 2 gets node 3's text
                // and a fresh onInitTalk holding the payment. The karma event is appended after
                // it.
                if (missingPayments == 0)
                {
                    ((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["text"] = ((chats["landlordMoney"] as Hashtable)["3"] as Hashtable)["text"];
                    ((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] = new UnityScript.Lang.Array();
                    (((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] as UnityScript.Lang.Array).Push(info);
                }
                if (missingPayments == 1)
                {
                    ((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["text"] = ((chats["landlordMoney"] as Hashtable)["4"] as Hashtable)["text"];
                    ((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] = new UnityScript.Lang.Array();
                    (((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] as UnityScript.Lang.Array).Push(info);
                }
                if (missingPayments == 2)
                {
                    ((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["text"] = ((chats["landlordMoney"] as Hashtable)["5"] as Hashtable)["text"];
                    ((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] = new UnityScript.Lang.Array();
                    (((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] as UnityScript.Lang.Array).Push(info);
                }
                (((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["onInitTalk"] as UnityScript.Lang.Array).Push(extra);
                firstLine = string.Empty;
                secondLine = string.Empty;
                if (payCount == 0)
                {
                    firstLine = "60";
                    secondLine = "62";
                }
                if (payCount == 1)
                {
                    firstLine = "54";
                    secondLine = "56";
                }
                if (payCount == 2)
                {
                    firstLine = "113";
                    secondLine = "114";
                }
                if (payCount == 3)
                {
                    firstLine = "115";
                    secondLine = "116";
                }
                if (payCount == 4)
                {
                    firstLine = "117";
                    secondLine = "118";
                }
                if (payCount == 5)
                {
                    firstLine = "119";
                    secondLine = "120";
                }
                if (payCount == 6)
                {
                    firstLine = "121";
                    secondLine = "122";
                }
                firstLine = "empty_" + firstLine + "~";
                // Only this on-time branch uses secondLine, writing it to node 2 after node 1 gets
                // firstLine.
                secondLine = "empty_" + secondLine + "~";
                ((chats["landlordMoney"] as Hashtable)["1"] as Hashtable)["text"] = firstLine;
                ((chats["landlordMoney"] as Hashtable)["2"] as Hashtable)["text"] = secondLine;
                payCount++;
                if (payCount > 6)
                {
                    payCount = 0;
                }
                return chats["landlordMoney"] as Hashtable;
            }
        }
    }
    
    /// <summary>
    /// Queues a future landlord door-knock that carries the current debtPayment. Only "tomorrow"
    /// adds a "+1" day offset; any other value, such as "today", leaves the day key out.
    /// </summary>
    private void configVisit(string when)
    {
        Hashtable d = new Hashtable();
        storyController story = main.@object.getStory("empty");
        Hashtable storyData = story.getStoryData();
        d["type"] = "knockDoor";
        d["image"] = "Casera";
        d["debt"] = debtPayment;
        d["missing"] = new UnityScript.Lang.Array();
        d["repeat"] = false;
        d["when"] = "future";
        if (when == "tomorrow")
        {
            d["day"] = "+1";
        }
        // Unity's integer Random.Range excludes the maximum, so the hour is 13 to 15 and the
        // minute 0 to 98.
        int rh = Random.Range(13,16);
        int rm = Random.Range(0,99);
        string adRm = null;
        // Minutes below 10 get a leading zero; hour 14 and minute 7 give "14.07".
        if (rm < 10) {
            adRm = "0"+rm;
        } else {
            adRm = rm.ToString();
        }
        d["hour"] = rh+"."+adRm;
        UnityScript.Lang.Array newEvents = new UnityScript.Lang.Array();
        newEvents.push(d);
        main.@object.events.processEvents(newEvents, story);
    }
    
    /// <summary>
    /// Days until the next rent visit, 1 to 3, or 0 while a payment is outstanding. Example: day 4
    /// gives 4 % 3 = 1, so 2 days; day 3 gives 3.
    /// </summary>
    public virtual float getNextPayment()
    {
        if (missingPayments > 0)
        {
            return 0;
        }
        float zz = main.day * 1.0f;
        float m = zz % 3.0f;
        return 3 - m;
    }
    
    /// <summary>
    /// Runs once per new day from Update. It must set lastDayChecked before anything else so that
    /// later frames of the same day skip it.
    /// </summary>
    private void  checkDay()
    {
        LandlordController it = this;
        lastDayChecked = main.day;
        // While money is owed the landlord comes back every day, without recomputing the debt.
        if (missingPayments > 0)
        {
            it.configVisit("today");
            return;
        }
        // Only days where day + 1 is a multiple of 3 (days 2, 5, 8, ...) are rent days, matching
        // the calendar marks placed in Update.
        if ((main.day + 1) % 3 != 0)
            return;
        int rentPerDay = System.Convert.ToInt32(main.genericConfig["rentPerDay"]);
        // The rent for a visit covers three days. With rentPerDay 30 the payment is 90; easy mode
        // keeps its halved base payment.
        debtPayment = main.@object.easyMode ? originalDebtPayment : rentPerDay * 3;
        it.configVisit("today");
    }
    
    /// <summary>
    /// Runs the first-run setup once, then checks each frame whether the day has moved on. If
    /// main.day jumps several days at once, checkDay runs only once, for the current day.
    /// </summary>
    public virtual void Update()
    {
        LandlordController it = this;
        if (!ownStart)
        {
            CalendarController calendar = (CalendarController)main.getObject("Calendar").GetComponent(typeof(CalendarController));
            // k from 1 to 5 marks days 2, 5, 8, 11 and 14, the first five rent days.
            for (int k = 1; k < 6; k++)
            {
                int day = k * 3 - 1;
                calendar.addEvent(day, "misc2_caseraCalendario~", "afternoon", false, string.Empty);
            }
            if (main.@object.easyMode)
            {
                // Easy mode halves the default payment of 90. The base is stored as well so
                // checkDay keeps 45.
                originalDebtPayment = 45;
                debtPayment = 45;
            }
            ownStart = true;
        }
        if (lastDayChecked < main.day)
        {
            it.checkDay();
        }
    }
    
    public virtual void Main()
    {
    }
}
