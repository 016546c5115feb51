/*
 * Keeps the player's money and the list of money movements, and shows them in the bank app.
 * addMoneyMovement records each change, updates the balance, plays a sound and refreshes the texts
 * and the visible list. setData and collectData move the list and the balance in and out as a
 * Hashtable. populateList draws at most eight movements, newest first, into eight template rows.
 * moveScroll shifts that window by bankListOffset and moves the scroll bar to match.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BankController : AppController
{
    /// <summary>
    /// Movement entries as Hashtables, oldest first; created on first use by addMoneyMovement or
    /// open, or replaced by setData.
    /// </summary>
    private Array moneyMovement;
    /// <summary>
    /// Number of the newest movements that populateList skips; 0 shows the latest eight.
    /// </summary>
    private int bankListOffset;
    public Transform scrollTop;
    public Transform scrollBottom;
    public Transform scrollBar;
    /// <summary>
    /// Scroll bar's y at offset 0, captured on the first moveScroll call while it is still 0.
    /// </summary>
    private float originalStartPosition;

    public virtual void Start()
    {
    }

    public override void moveScroll(string to)
    {
        if (originalStartPosition == 0)
        {
            originalStartPosition = scrollBar.transform.position.y;
        }

        if (to == "down")
        {
            // Stops once eight or fewer rows remain from the offset, so the last page stays full;
            // 12 movements allow offsets 0 to 4.
            if ((moneyMovement.length - bankListOffset) <= 8)
            {
                return;
            }

            bankListOffset++;
        }
        else
        {
            bankListOffset--;
            if (bankListOffset < 0)
            {
                bankListOffset = 0;
            }
        }

        populateList();
        // Step per offset is the scroll track span divided by hidden rows; with 12 movements and
        // ends at 5 and -3, each step is 8 / 4 = 2. With eight or fewer the offset stays 0.
        float distancepx = (scrollTop.transform.position.y - scrollBottom.transform.position.y) / Mathf.Max(moneyMovement.length - 8, 1);
        float pixelsPosition = originalStartPosition - distancepx * bankListOffset;
        Vector3 position = scrollBar.transform.position;
        position.y = pixelsPosition;
        scrollBar.transform.position = position;
    }

    public virtual void addMoneyMovement(System.Collections.Hashtable data)
    {
        if (moneyMovement == null)
        {
            moneyMovement = new Array();
        }

        // The date is stored incremented by one, so the list shows date + 1.
        int date = System.Convert.ToInt32(data["date"]);
        data["date"] = date + 1;
        int moneyAdded = default(int);
        string moneyReplaced = string.Empty;
        // Text quantities go through replaceText before int.Parse, so the result must be an
        // integer; other values are converted directly.
        if (!string.IsNullOrEmpty(data["quantity"] as string))
        {
            moneyReplaced = TextController.replaceText((string)data["quantity"], null, null);
            moneyAdded = Mathf.FloorToInt(int.Parse(moneyReplaced));
        }
        else
        {
            moneyAdded = System.Convert.ToInt32(data["quantity"]);
        }

        (main.getObject("iconoDinero").GetComponent(typeof(SleepFeedback)) as SleepFeedback).modify(moneyAdded);
        // total is the balance after this movement, computed before main.money is updated.
        data["total"] = main.money + moneyAdded;
        if (moneyAdded < 0)
        {
            main.playSoundFromResources("alpha/dinerosin");
        }
        else
        {
            main.playSoundFromResources("alpha/dinerocon");
        }

        moneyMovement.push(data);
        main.money += moneyAdded;
        // Achievement L27 is set whenever the balance goes above 499.
        if (!(main.money <= 499))
        {
            main.@object.setAchievement("L27");
        }

        updateApp();
        populateList();
        (main.getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController)) as MonitorCamerasController).updateBuyButtonState();
    }

    private void updateApp()
    {
        (main.getObject("moneyText").GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text = "$" + main.money;
        (main.getObject("bankTotal").GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text = main.@object.getString("bank_total~") + ": $" + main.money;
    }

    public virtual void setData(System.Collections.Hashtable data)
    {
        // Replaces the list and balance without sounds or achievements; collectData returns the
        // same two keys.
        moneyMovement = data["movements"] as Array;
        main.money = System.Convert.ToSingle(data["money"]);
        updateApp();
    }

    public virtual System.Collections.Hashtable collectData()
    {
        System.Collections.Hashtable ret = new System.Collections.Hashtable();
        ret["movements"] = moneyMovement;
        ret["money"] = main.money;
        return ret;
    }

    public override void Update()
    {
        // Debug mode only: key 3 adds 100 and key e removes 50, without recording a movement.
        if (main.@object.debugMode && Input.GetKeyDown("3"))
        {
            main.money += 100;
            updateApp();
        }

        if (main.@object.debugMode && Input.GetKeyDown("e"))
        {
            main.money -= 50;
            updateApp();
        }
    }

    private void populateList()
    {
        (main.getObject("bankTotal").GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text = main.@object.getString("bank", "total") + ": $" + main.money;
        GameObject objsept = main.getObject("bankEntries");
        int ikk = 1;
        // Walks down from the newest visible entry; with 12 movements and offset 2, indexes 9 to 2
        // fill rows 1 to 8.
        int neededindex = moneyMovement.length - 1 - bankListOffset;
        int minindex = neededindex - 7;
        if (minindex < 0)
        {
            minindex = 0;
        }

        for (int i = neededindex; i >= minindex; i--)
        {
            GameObject obj;
            float qty;
            System.Collections.Hashtable payment = moneyMovement[i] as System.Collections.Hashtable;
            // Row ikk reuses template tplbankEntry<ikk>, reparented under bankEntries and placed
            // at the y of bankEntriesPos<ikk> with x and z set to 0.
            GameObject entry = main.getObject("tplbankEntry" + ikk);
            entry.transform.parent = objsept.transform;
            Vector3 localPos = entry.transform.localPosition;
            localPos.x = 0;
            entry.transform.localPosition = localPos;
            localPos = entry.transform.localPosition;
            localPos.z = 0;
            entry.transform.localPosition = localPos;
            float y = main.getObject("bankEntriesPos" + ikk).transform.localPosition.y;
            localPos = entry.transform.localPosition;
            localPos.y = y;
            entry.transform.localPosition = localPos;
            obj = entry.transform.Find("bankEntryDate").gameObject;
            (obj.GetComponent(typeof(TextController)) as TextController).setText(payment["date"].ToString(), null);
            obj = entry.transform.Find("bankEntryConcept").gameObject;
            (obj.GetComponent(typeof(TextController)) as TextController).setText((string)payment["concept"], null);
            obj = entry.transform.Find("bankEntryQuantity").gameObject;
            qty = System.Convert.ToSingle(payment["quantity"]);
            // The sign is written separately and the amount as its absolute value, so -30 shows as
            // -$30.
            string sign = "+";
            if (qty < 0)
            {
                sign = "-";
            }

            (obj.GetComponent(typeof(TextController)) as TextController).setText(TextController.replaceText(sign + "$" + Mathf.Abs(qty), null, null), null);
            ikk++;
        }
    }

    public override void open()
    {
        // Makes sure the list exists before base.open and populateList read it.
        if (moneyMovement == null)
        {
            moneyMovement = new Array();
        }

        base.open();
        populateList();
    }
}
