/*
 * Slides the newspaper object on and off screen over 0.2 s of unscaled time and word-wraps text
 * for it. Hiding it after show() saw plantEnd on the newspaper controller triggers the
 * gardenSnatcher ending.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class newspapperColliderController : MonoBehaviour
{
    private string state = string.Empty;

    private float timeStart;

    private float isMovingFrom;

    private float isMovingTo;

    private GameObject refGO;

    private NewspapperController refGOController;

    public bool isOpen;

    public bool regenerated;

    private bool mustEnd;

    public virtual void Start()
    {
        refGO = main.getObject("Newspapper");
        refGOController = (NewspapperController)refGO.GetComponent(typeof(NewspapperController));
    }

    public virtual string getState()
    {
        return state;
    }

    /// <summary>
    /// Greedy word wrap: a word starts a new line when the current line is non-empty and its length
    /// plus the word reaches chars, and i-- retries the same word on that line. Each word keeps a
    /// trailing space, which counts toward the limit, so "ab cd ef" with 6 gives "ab cd \nef ". A
    /// word longer than chars sits alone on its own line.
    /// </summary>
    public virtual string format(string str, int chars)
    {
        string[] array = str.Split(' ');
        string text = string.Empty;
        string text2 = string.Empty;
        for (int i = 0; i < array.Length; i++)
        {
            string text3 = array[i].ToString();
            if (text.Length > 0 && text.Length + text3.Length >= chars)
            {
                text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, text), "\n");
                i--;
                text = string.Empty;
            }
            else
            {
                text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(text, text3), " ");
            }
        }
        text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, text);
        return text2;
    }

    public virtual void show()
    {
        if (refGOController.plantEnd) mustEnd = true;
        isOpen = true;
        state = "show";
        timeStart = Time.unscaledTime;
        // Starts from wherever the paper currently is, so showing it during a hide reverses from
        // that point.
        isMovingFrom = refGO.transform.position.y;
        isMovingTo = 0;
        main.@object.playSound("abrirPeriodicoSound");
        ((NewspapperController)refGO.GetComponent(typeof(NewspapperController))).mustShow = false;
    }

    public virtual void hide()
    {
        if (!isOpen) return;
        isOpen = false;
        state = "hide";
        timeStart = Time.unscaledTime;
        isMovingFrom = refGO.transform.position.y;
        isMovingTo = -1001;
        // No close sound plays when the paper is already at the hidden position -1001.
        if (isMovingFrom != isMovingTo)
            main.@object.playSound("cerrarPeriodicoSound");
        ((NewspapperController)refGO.GetComponent(typeof(NewspapperController))).recentlyGeneratedNews = false;
        main.isInitFromSaving = false;
        GameObject gameObject = main.getObject("closeAll");
        gameObject.SetActive(false);
        regenerated = false;
    }

    public virtual bool closefFirstTime()
    {
        return !regenerated;
    }

    public virtual void Update()
    {

        if (state == "show" || state == "hide")
        {
            // Progress is measured in units of 0.2 s; Lerp clamps it, so the last frame lands
            // exactly on the target before the state clears.
            float num = (Time.unscaledTime - timeStart) / 0.2f;
            float y = Mathf.Lerp(isMovingFrom, isMovingTo, num);
            Vector3 vector = refGO.transform.position;
            vector.y = y;
            refGO.transform.position = vector;
            if (num > 1f)
            {
                if (state == "hide" && mustEnd)
                    ((EndController)main.getObject("endingGame").GetComponent(typeof(EndController))).end("gardenSnatcher");
                state = string.Empty;
            }
        }
    }
}
