/*
 * Runs the first-day intro as a frame-driven state machine keyed by the string in init: it fades
 * black overlays, the text and two sprites in and out, and zooms the main camera in and back out.
 * Nothing happens until active() is called. The first active frame reads the firstDayEnabled
 * config; when the intro is off or the game is loading from a save, it installs the camera app
 * right away and disables this object. Otherwise the sequence runs from the empty state to
 * showConditions and waits there for aceptAgreement(). It then continues through the install
 * animations and ends by calling install(). initTime is the per-state timer, and most states reset
 * it to 0 when they hand over.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class firstdayController : MonoBehaviour
{
    /// <summary>
    /// Seconds spent in the current state, accumulated from myTime.deltaTime; fades use it directly
    /// as alpha, so one second is one full fade.
    /// </summary>
    private float initTime;

    /// <summary>
    /// Current state name; empty means the opening two-second hold.
    /// </summary>
    private string init = string.Empty;

    public bool isActive = true;

    /// <summary>
    /// Camera local position saved before the close-up zoom and restored when firstFadeIn finishes.
    /// </summary>
    private Vector3 camOriginalposition;

    private bool inited;

    /// <summary>
    /// Keeps Update idle until active() is called.
    /// </summary>
    private bool waitToBeActivated = true;

    /// <summary>
    /// Puts this object at x=0, y=0 and makes the bar, the mono sprite and the first-day text fully
    /// transparent, so the waitColors states can fade them in from zero.
    /// </summary>
    public virtual void Start()
    {

        Vector3 vector = transform.position;
        vector.x = 0;
        transform.position = vector;
        int n = 0;
        Vector3 vector2 = transform.position;
        vector2.y = n;
        transform.position = vector2;
        initTime = 0;
        int n2 = 0;
        Color color = ((SpriteRenderer)main.getObject("barra").GetComponent(typeof(SpriteRenderer))).color;
        color.a = n2;
        ((SpriteRenderer)main.getObject("barra").GetComponent(typeof(SpriteRenderer))).color = color;
        int n3 = 0;
        Color color2 = ((SpriteRenderer)main.getObject("mono").GetComponent(typeof(SpriteRenderer))).color;
        color2.a = n3;
        ((SpriteRenderer)main.getObject("mono").GetComponent(typeof(SpriteRenderer))).color = color2;
        int n4 = 0;
        Color color3 = ((TMPro.TextMeshPro)main.getObject("firstdayText").GetComponent(typeof(TMPro.TextMeshPro))).color;
        color3.a = n4;
        ((TMPro.TextMeshPro)main.getObject("firstdayText").GetComponent(typeof(TMPro.TextMeshPro))).color = color3;
        main.getObject("firstdayinstalling").SetActive(false);
    }

    /// <summary>
    /// Jumps to firstFadeIn from any state. It resets initTime because firstFadeOut hands over
    /// without doing so. It also hides and locks the cursor and turns the black overlay back on so
    /// it can fade in.
    /// </summary>
    public virtual void aceptAgreement()
    {
        initTime = 0;
        main.getObject("mouse").SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        main.getObject("firstdayBlack").SetActive(true);
        init = "firstFadeIn";
    }

    public virtual void active()
    {
        waitToBeActivated = false;
    }

    public virtual void Update()
    {
        if (waitToBeActivated) return;

        main.getObject("firstdayContainer");
        if (!inited)
        {
            // Config values are boxed, so the flag is unboxed; a game restored from a save always
            // skips the intro.
            isActive = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(main.genericConfig["firstDayEnabled"]);
            if (main.isInitFromSaving)
                isActive = false;
            inited = true;
        }
        // With the intro off, the day is marked as not ended and the camera app is installed
        // unless restoring from a save; the object then disables itself so Update stops running.
        if (!isActive)
        {
            main.@object.dayEnded = false;
            if (!main.isInitFromSaving)
                ((installAppInterface)main.getObject("desktopMonitorCameras").GetComponent(typeof(installAppInterface))).install();
            gameObject.SetActive(false);
        }
        else
        {
            float normalizedTime;
            // The state blocks are separate ifs placed in reverse order of the sequence, so a
            // state set by one block is not entered until the next frame; reordering them would
            // let a single frame run two states.
            if (init == "fadeToBlack")
            {
                Color color = ((SpriteRenderer)main.getObject("firstdayBlack").GetComponent(typeof(SpriteRenderer))).color;
                // The overlay is at full alpha after firstFadeIn, so this fades it out; at
                // initTime 0.25 the alpha is 0.75.
                color.a = 1 - initTime;
                ((SpriteRenderer)main.getObject("firstdayBlack").GetComponent(typeof(SpriteRenderer))).color = color;
                initTime += myTime.deltaTime;
                if (initTime > 1)
                {
                    gameObject.SetActive(false);
                    ((installAppInterface)main.getObject("desktopMonitorCameras").GetComponent(typeof(installAppInterface))).install();
                    gameObject.SetActive(false);
                }
            }
            if (init == "fade")
            {
                // The timer advances before the alpha is set, so the bar, mono sprite and text
                // fade out together over about one second.
                initTime += myTime.deltaTime;
                Color color2 = ((SpriteRenderer)main.getObject("barra").GetComponent(typeof(SpriteRenderer))).color;
                color2.a = 1 - initTime;
                ((SpriteRenderer)main.getObject("barra").GetComponent(typeof(SpriteRenderer))).color = color2;
                Color color3 = ((SpriteRenderer)main.getObject("mono").GetComponent(typeof(SpriteRenderer))).color;
                color3.a = 1 - initTime;
                ((SpriteRenderer)main.getObject("mono").GetComponent(typeof(SpriteRenderer))).color = color3;
                Color color4 = ((TMPro.TextMeshPro)main.getObject("firstdayText").GetComponent(typeof(TMPro.TextMeshPro))).color;
                color4.a = 1 - initTime;
                ((TMPro.TextMeshPro)main.getObject("firstdayText").GetComponent(typeof(TMPro.TextMeshPro))).color = color4;
                if (initTime > 1f)
                {
                    initTime = 0;
                    init = "fadeToBlack";
                }
            }
            if (init == "waitToDisspear")
            {
                initTime += myTime.deltaTime;
                if (initTime > 2)
                {
                    init = "fade";
                    initTime = 0;
                }
            }
            if (init == "waitSecondAnimation")
            {
                // A normalizedTime above 1 means the current state of layer 0 has played past its
                // full length once.
                normalizedTime = ((Animator)main.getObject("animationInstall").GetComponent(typeof(Animator))).GetCurrentAnimatorStateInfo(0).normalizedTime;
                if (normalizedTime > 1f)
                {
                    initTime = 0;
                    init = "waitToDisspear";
                }
            }
            if (init == "waitFirstAnimation")
            {
                normalizedTime = ((Animator)main.getObject("animationInstall").GetComponent(typeof(Animator))).GetCurrentAnimatorStateInfo(0).normalizedTime;
                // The install animation must have finished and main.ready must also be true, so
                // the intro can stay here for as long as ready is false.
                if (normalizedTime > 1f && main.ready)
                {

                    initTime = 0;
                    main.getObject("firstdayinstalling").SetActive(false);
                    ((Animator)main.getObject("animationInstall").GetComponent(typeof(Animator))).Play("install2");
                    init = "waitSecondAnimation";
                }
            }
            if (init == "waitColors2")
            {
                initTime += myTime.deltaTime;
                Color color5 = ((SpriteRenderer)main.getObject("barra").GetComponent(typeof(SpriteRenderer))).color;
                color5.a = initTime;
                ((SpriteRenderer)main.getObject("barra").GetComponent(typeof(SpriteRenderer))).color = color5;
                Color color6 = ((SpriteRenderer)main.getObject("mono").GetComponent(typeof(SpriteRenderer))).color;
                color6.a = initTime;
                ((SpriteRenderer)main.getObject("mono").GetComponent(typeof(SpriteRenderer))).color = color6;
                if (initTime > 1f)
                {
                    initTime = 0;
                    // Shows the installing indicator, starts main's initFromScratch coroutine on
                    // the camera object and plays the install animation, whose end
                    // waitFirstAnimation watches for.
                    main.getObject("firstdayinstalling").SetActive(true);
                    StartCoroutine(((main)main.getObject("MainCamera").GetComponent(typeof(main))).initFromScratch());
                    ((Animator)main.getObject("animationInstall").GetComponent(typeof(Animator))).Play("install");
                    init = "waitFirstAnimation";              
                }
            }
            if (init == "waitColors")
            {
                initTime += myTime.deltaTime;
                Color color7 = ((TMPro.TextMeshPro)main.getObject("firstdayText").GetComponent(typeof(TMPro.TextMeshPro))).color;
                color7.a = initTime;
                ((TMPro.TextMeshPro)main.getObject("firstdayText").GetComponent(typeof(TMPro.TextMeshPro))).color = color7;
                if (initTime > 1f)
                {

                    initTime = 0;
                    init = "waitColors2";
                }
            }
            if (init == "firstFadeIn")
            {
                initTime += myTime.deltaTime;
                Color color8 = ((SpriteRenderer)main.getObject("firstdayBlack").GetComponent(typeof(SpriteRenderer))).color;
                color8.a = initTime;
                ((SpriteRenderer)main.getObject("firstdayBlack").GetComponent(typeof(SpriteRenderer))).color = color8;
                if (initTime > 1)
                {

                    // The overlay is now opaque, so the camera returns unseen from the close-up to
                    // its saved position and size 135, and the agreement monitor is moved far away
                    // to x=50000.
                    main.getObject("MainCamera").transform.localPosition = camOriginalposition;
                    ((Camera)main.getObject("MainCamera").GetComponent(typeof(Camera))).orthographicSize = 135;
                    initTime = 0;
                    init = "waitColors";
                    int num = 50000;
                    Vector3 vector = main.getObject("MonitorAgreement").transform.position;
                    vector.x = num;
                    main.getObject("MonitorAgreement").transform.position = vector;
                }
            }
            // Keeps the mouse visible and the cursor free on every frame until aceptAgreement()
            // changes the state.
            if (init == "showConditions")
            {
                main.getObject("mouse").SetActive(true);
                Cursor.lockState = CursorLockMode.None;
            }
            if (init == "firstFadeOut")
            {
                initTime += myTime.deltaTime;
                Color color9 = ((SpriteRenderer)main.getObject("firstdayBlack").GetComponent(typeof(SpriteRenderer))).color;
                color9.a = 1 - initTime;
                ((SpriteRenderer)main.getObject("firstdayBlack").GetComponent(typeof(SpriteRenderer))).color = color9;
                // The state changes without resetting initTime; aceptAgreement() resets it before
                // firstFadeIn.
                if (initTime > 1)
                {

                    main.getObject("firstdayBlack").SetActive(false);
                    init = "showConditions";
                }
            }
            // Opening hold: each frame hides the mouse, parks the black screen at x=5000 and locks
            // the cursor. After two seconds it saves the camera position, zooms to size 66 at
            // local x=3, y=28 and starts firstFadeOut.
            if (init == String.Empty)
            {
                main.getObject("mouse").SetActive(false);
                int num6 = 5000;
                Vector3 vector4 = main.getObject("blackScreen").transform.position;
                vector4.x = num6;
                main.getObject("blackScreen").transform.position = vector4;
                Cursor.lockState = CursorLockMode.Locked;
                initTime += myTime.deltaTime;
                if (initTime > 2f)
                {

                    initTime = 0;
                    init = "firstFadeOut";
                    camOriginalposition = main.getObject("MainCamera").transform.localPosition;
                    ((Camera)main.getObject("MainCamera").GetComponent(typeof(Camera))).orthographicSize = 66;
                    int num2 = 3;
                    Vector3 vector2 = main.getObject("MainCamera").transform.localPosition;
                    vector2.x = num2;
                    main.getObject("MainCamera").transform.localPosition = vector2;
                    int num3 = 28;
                    Vector3 vector3 = main.getObject("MainCamera").transform.localPosition;
                    vector3.y = num3;
                    main.getObject("MainCamera").transform.localPosition = vector3;
                }
            }
        }
    }
}
