/*
 * Plays a timed blackout sequence. init() fades the screen to black and lowers the background
 * audio. Update then waits for full black, plays latigoSound and forces speed 12, waits five units
 * of time, and fades to white while restoring the sounds. Finally it restores speed, cursor and
 * mouse and runs the stored events against the autumnPlace story. status holds the current step,
 * and only one branch runs per frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class peoleController : MonoBehaviour
{
    private bool inited;

    private string status = string.Empty;

    private float time;

    private UnityScript.Lang.Array events;

    private blackScreenInterface blackScreenInterfaceComponent;

    public virtual void Start()
    {
        
    }

    public virtual void Update()
    {
        // Idle until init() runs, and idle again once the sequence clears inited.
        if (!inited) return;
        if (status == "hide")
        {
            // Waits for the black screen's alpha to drop to 0 before handing control back.
            if (blackScreenInterfaceComponent.getBgAlphaState() > 0)
            {
                return;
            }
            else
            {
                status = string.Empty;
                main.@object.ignoreSpeed = false;
                main.@object.forceSpeed(1);
                inited = false;

                main.getObject("mouse").SetActive(true);
                Debug.Log("Cursor.lockState=CursorLockMode.None");
                Cursor.lockState = CursorLockMode.None;
                // The events run only after speed, cursor and mouse have been restored.
                main.@object.events.processEvents(events, main.@object.getStory("autumnPlace"));
            }
        }
        else if (status == "wait")
        {
            // Counted with myTime.unscaledDeltaTime; after five units the door closes, the screen
            // fades to white and the sounds come back up.
            time += myTime.unscaledDeltaTime;
            if (time >= 5)
            {
                status = "hide";
                ((doorController)main.getObject("door").GetComponent(typeof(doorController))).closeDoor();
                ((blackScreenInterface)main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface))).toWhite();
                main.@object.ignoreSpeed = false;
                ((AudioController)main.getObject("fondo1Sound").GetComponent(typeof(AudioController))).addModify("up");
                ((AudioController)main.getObject("fondo2Sound").GetComponent(typeof(AudioController))).addModify("up");
                ((AudioController)main.getObject("sounds").GetComponent(typeof(AudioController))).addModify("up");
                ((AudioController)main.getObject("neveraSound").GetComponent(typeof(AudioController))).addModify("up");
                ((AudioController)main.getObject("latigoSound").GetComponent(typeof(AudioController))).addModify("fullDown");
            }
        }
        else if (status == "waitBlack")
        {
            // Nothing else starts until toBlack has raised the background alpha to 1.
            if (blackScreenInterfaceComponent.getBgAlphaState() < 1)
            {
                return;
            }
            else
            {
                ((AudioSource)main.getObject("latigoSound").GetComponent(typeof(AudioSource))).Play();
                ((AudioController)main.getObject("latigoSound").GetComponent(typeof(AudioController))).addModify("up");
                main.@object.forceSpeed(12);
                status = "wait";
                time = 0;
            }
        }
    }

    public virtual void init(UnityScript.Lang.Array ev)
    {
        events = ev;
        Debug.Log("PELOE EVENTE");
        main.getObject("mouse").SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Debug.Log("Cursor.lockState=CursorLockMode.Locked");
        ((blackScreenInterface)main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface))).toBlack("peole");
        // Moves the black screen to x=0, y=0 so it covers the view; its component is cached below
        // for the alpha checks in Update.
        int n = 0;
        Vector3 vector = main.getObject("blackScreen").transform.position;
        vector.x = n;
        main.getObject("blackScreen").transform.position = vector;
        int n2 = 0;
        Vector3 vector2 = main.getObject("blackScreen").transform.position;
        vector2.y = n2;
        main.getObject("blackScreen").transform.position = vector2;
        inited = true;
        status = "waitBlack";
        main.@object.ignoreSpeed = true;
        blackScreenInterfaceComponent = (blackScreenInterface)main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface));
        ((MusicController)main.getObject("music").GetComponent(typeof(MusicController))).fadeOut();
        ((AudioController)main.getObject("fondo1Sound").GetComponent(typeof(AudioController))).addModify("fullDown");
        ((AudioController)main.getObject("fondo2Sound").GetComponent(typeof(AudioController))).addModify("fullDown");
     
    }
}
