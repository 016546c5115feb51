/*
 * Drains a static hunger value, shared by all instances, from 100 toward 0 at a rate set by config
 * sections and multipliers, and shows it as the fill of the hungerForeground image. Update runs
 * updateAnimation, then ownStart once, then updateHunger. updateHunger collects time, subtracts
 * the rate about once a second, clamps to 0..100 and chooses a mode, which changeHungerMode turns
 * into lostPerSecond. reduceHunger queues an amount that updateLight blinks on the bar and then
 * adds. tripas plays a clip from tripasCorto or tripasLargo on a timer while hunger is below 60.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class HungerController : UnityEngine.MonoBehaviour
{
    private Image hungerShader;

    /// <summary>
    /// Base loss per second before the mode multiplier, sleep halving and easy-mode factor are
    /// applied.
    /// </summary>
    private float tmplostPerSecond;

    private float lostPerSecond;

    private float accumulatedTime;

    private string hungerMode;

    private float hungerModeModifier;

    private bool started;

    private float originalLostPerSecond;

    private string animationStatus;

    private float animationTime;

    private float sleepToAdd;

    private bool modFeedback;

    private float modFeedbackTime;

    private Hashtable multipliers;

    /// <summary>
    /// Each section's from value is its upper bound and its to value is its lower bound, so the
    /// bands run downward from standard to starving.
    /// </summary>
    private int section1_from;

    private int section1_to;

    private int section2_from;

    private int section2_to;

    private int section3_from;

    private int section3_to;

    private int section4_from;

    private int section4_to;

    private int section5_from;

    private int section5_to;

    /// <summary>
    /// Held in 0..100 by each clamp in updateHunger. updateLight and the debug keys can push it
    /// outside that range until the next clamp runs.
    /// </summary>
    [NonSerialized] public static float hunger = 100f;

    public UnityEngine.AudioClip[] tripasLargo;

    public UnityEngine.AudioClip[] tripasCorto;

    /// <summary>
    /// Seconds left before tripas may play again. updateAnimation also lowers it, so when both run
    /// in a frame the wait shrinks twice as fast.
    /// </summary>
    private float lastSound;

    public HungerController()
    {
        this.hungerMode = "standard";
        this.animationStatus = "none";
    }

    /// <summary>
    /// changeHungerMode rebuilds lostPerSecond from scratch, so this factor lasts only until the
    /// next mode change.
    /// </summary>
    public virtual void setEasyMode()
    {
        UnityEngine.Debug.Log("setEasyMode");
        this.lostPerSecond *= 0.65f;
    }

    public virtual void ownStart()
    {
        multipliers =
            (Hashtable)((Hashtable)main.genericConfig["hunger"])["multipliers"];
        Hashtable a =
            (Hashtable)((Hashtable)main.genericConfig["hunger"])["sections"];
        section1_from =
            RuntimeServices.UnboxInt32(((Hashtable)a["1"])["from"]);
        section1_to = RuntimeServices.UnboxInt32(((Hashtable)a["1"])["to"]);
        section2_from = RuntimeServices.UnboxInt32(((Hashtable)a["2"])["from"]);
        section2_to = RuntimeServices.UnboxInt32(((Hashtable)a["2"])["to"]);
        section3_from = RuntimeServices.UnboxInt32(((Hashtable)a["3"])["from"]);
        section3_to = RuntimeServices.UnboxInt32(((Hashtable)a["3"])["to"]);
        section4_from = RuntimeServices.UnboxInt32(((Hashtable)a["4"])["from"]);
        section4_to = RuntimeServices.UnboxInt32(((Hashtable)a["4"])["to"]);
        section5_from = RuntimeServices.UnboxInt32(((Hashtable)a["5"])["from"]);
        section5_to = RuntimeServices.UnboxInt32(((Hashtable)a["5"])["to"]);
        this.hungerShader =
            (Image)main.getObject("hungerForeground").GetComponent<Image>();
        // Two points per hourConstant seconds: with hourConstant 60 this is about 0.033 per
        // second.
        tmplostPerSecond = 2 / main.hourConstant;
        if (main.@object.easyMode) this.lostPerSecond *= 0.65f;
        // Needs the sleepContainer object with its SleepController, which changeHungerMode reads.
        this.changeHungerMode("standard");
        this.started = true;
    }

    private void changeHungerMode(string mode)
    {
        this.hungerMode = mode;
        // A mode outside the five names keeps multiplier 1.
        float a = 1f;
        if (this.hungerMode == "standard")
            a =
                RuntimeServices.UnboxSingle(
                    this.multipliers[(object)"standard"]);
        if (this.hungerMode == "hungry")
            a =
                RuntimeServices.UnboxSingle(this.multipliers[(object)"hungry"]);
        if (this.hungerMode == "veryHungry")
            a =
                RuntimeServices.UnboxSingle(
                    this.multipliers[(object)"veryHungry"]);
        if (this.hungerMode == "dangerouslyHungry")
            a =
                RuntimeServices.UnboxSingle(
                    this.multipliers[(object)"dangerouslyHungry"]);
        if (this.hungerMode == "starving")
            a =
                RuntimeServices.UnboxSingle(
                    this.multipliers[(object)"starving"]);
        // For example, base 0.05 and multiplier 1.5 give 0.075. That is halved to 0.0375 while
        // sleeping and becomes 0.024375 in easy mode. originalLostPerSecond keeps the value from
        // before the easy-mode factor.
        this.lostPerSecond = this.tmplostPerSecond * a;
        if (((SleepController)main.getObject("sleepContainer").GetComponent(typeof(SleepController))).mode ==
            "sleeping") this.lostPerSecond /= 2;
        this.originalLostPerSecond = this.lostPerSecond;
        if (main.@object.easyMode) this.lostPerSecond *= 0.65f;
    }

    /// <summary>
    /// Leaves hunger unchanged for now. Amounts add up in sleepToAdd and each call restarts the
    /// blink timer, so updateLight adds the total about 0.9 seconds after the last call.
    /// </summary>
    public virtual void reduceHunger(float q)
    {
        this.animationStatus = "one";
        this.animationTime = 0;
        this.sleepToAdd += q;
        this.modFeedback = true;
        this.modFeedbackTime = 0;
        ((SleepFeedback)main.getObject("iconoPollo").GetComponent(typeof(SleepFeedback)))
            .modify((int)q);
    }

    public virtual void updateImage()
    {
        this.hungerShader.fillAmount = HungerController.hunger / 100f;
    }

    private void updateHunger()
    {
        // Nothing drains while the pause clock object is missing or active, during preEnding, or
        // while time is stopped. accumulatedTime does not grow then either.
        if (!(bool)main.@object.pauseClockGO) return;
        if (main.@object.pauseClockGO.isActive()) return;
        if (main.@object.preEnding) return;
        if (UnityEngine.Time.timeScale == 0) return;
        accumulatedTime += myTime.deltaTime;
        // Loss is applied in steps once more than one second has collected: with lostPerSecond
        // 0.05 and 1.02 seconds stored, hunger drops by 0.051.
        if (!(accumulatedTime <= 1f))
        {
            HungerController.hunger -=
                this.lostPerSecond * accumulatedTime;
            updateImage();
            accumulatedTime = 0;
        }

        if (!(HungerController.hunger >= 0)) HungerController.hunger = 0;
        if (!(HungerController.hunger <= 100)) HungerController.hunger = 100;
        // Every matching test calls changeHungerMode on each frame. If configured bands overlap,
        // the last match in this order sets the rate.
        if (!(HungerController.hunger < section1_to))
            this.changeHungerMode("standard");
        if (!(HungerController.hunger >= section2_from) &&
            !(HungerController.hunger < section2_to))
            this.changeHungerMode("hungry");
        if (!(HungerController.hunger >= section3_from) &&
            !(HungerController.hunger < section3_to))
            this.changeHungerMode("veryHungry");
        if (!(HungerController.hunger >= section4_from) &&
            !(HungerController.hunger < section4_to))
            this.changeHungerMode("dangerouslyHungry");
        if (!(HungerController.hunger >= section5_from))
            this.changeHungerMode("starving");
    }

    public virtual void updateLight()
    {
        // Blinks the bar in 0.1-second slices, showing hunger plus sleepToAdd in the slices
        // starting at 0.1, 0.3, 0.5 and 0.7. After 0.9 seconds it adds sleepToAdd for good and
        // stops. At an exact slice boundary no branch matches and the fill stays as it was.
        float a = 0.1f;
        if (!this.modFeedback) return;
        if (!(this.modFeedbackTime >= a * 1))
            this.hungerShader.fillAmount = HungerController.hunger / 100f;
        else if (!(this.modFeedbackTime <= a * 1) &&
                 !(this.modFeedbackTime >= a * 2))
            this.hungerShader.fillAmount = (HungerController.hunger + this.sleepToAdd) / 100f;
        else if (!(this.modFeedbackTime <= a * 2) &&
                 !(this.modFeedbackTime >= a * 3))
            this.hungerShader.fillAmount = HungerController.hunger / 100f;
        else if (!(this.modFeedbackTime <= a * 3) &&
                 !(this.modFeedbackTime >= a * 4))
            this.hungerShader.fillAmount = (HungerController.hunger + this.sleepToAdd) / 100f;
        else if (!(this.modFeedbackTime <= a * 4) &&
                 !(this.modFeedbackTime >= a * 5))
            this.hungerShader.fillAmount = HungerController.hunger / 100f;
        else if (!(this.modFeedbackTime <= a * 5) &&
                 !(this.modFeedbackTime >= a * 6))
            this.hungerShader.fillAmount = (HungerController.hunger + this.sleepToAdd) / 100f;
        else if (!(this.modFeedbackTime <= a * 6) &&
                 !(this.modFeedbackTime >= a * 7))
            this.hungerShader.fillAmount = HungerController.hunger / 100f;
        else if (!(this.modFeedbackTime <= a * 7) &&
                 !(this.modFeedbackTime >= a * 8))
            this.hungerShader.fillAmount = (HungerController.hunger + this.sleepToAdd) / 100f;
        else if (!(this.modFeedbackTime <= a * 8) &&
                 !(this.modFeedbackTime >= a * 9))
            this.hungerShader.fillAmount = HungerController.hunger / 100f;
        else if (!(this.modFeedbackTime <= a * 9))
        {
            HungerController.hunger += this.sleepToAdd;
            this.hungerShader.fillAmount = HungerController.hunger / 100f;
            this.sleepToAdd = 0;
            this.modFeedback = false;
        }

        // Advanced after the checks, so each frame's slice is chosen from the time before that
        // frame's step.
        this.modFeedbackTime += myTime.deltaTime;
    }

    /// <summary>
    /// Below 60, a sound comes about every hourConstant seconds: a short clip while hunger is above
    /// 30 and a long one at 30 or less.
    /// </summary>
    public virtual void tripas()
    {
        if (main.endingGame) return;
        if (!(HungerController.hunger >= 60))
        {
            this.lastSound -= myTime.deltaTime;
            if (!(this.lastSound >= 0))
            {
                if (!(HungerController.hunger >= 60) &&
                    !(HungerController.hunger <= 30))
                    ((UnityEngine.AudioSource)GetComponent(
                            typeof(UnityEngine.AudioSource))).clip =
                        this.tripasCorto[
                            UnityEngine.Random.Range(0,
                                Extensions.get_length(tripasCorto))];
                else
                    ((UnityEngine.AudioSource)GetComponent(
                            typeof(UnityEngine.AudioSource))).clip =
                        this.tripasLargo[
                            UnityEngine.Random.Range(0,
                                Extensions.get_length(tripasLargo))];
                ((UnityEngine.Animator)
                    main.getObject("hungerForeground").GetComponent(
                        typeof(UnityEngine.Animator))).Play("aviso");
                if (main.@object.playerAvailable())
                    ((UnityEngine.AudioSource)GetComponent(
                            typeof(UnityEngine.AudioSource))).Play();
                // The animation plays and the timer resets even when the player is unavailable and
                // no clip is played.
                this.lastSound = main.hourConstant;
            }
        }
    }

    public virtual void updateAnimation()
    {
        if (UnityEngine.Time.timeScale == 0) return;
        // The blink and the tripas timer freeze while time is stopped or the pause clock is
        // active.
        if ((bool)main.@object.pauseClockGO &&
            main.@object.pauseClockGO.isActive()) return;
        this.lastSound -= myTime.deltaTime;
        updateLight();
    }

    public virtual void Update()
    {
        if (main.endingGame) return;
        updateAnimation();
        // ownStart must run before updateHunger, which uses the bounds, rate and image that
        // ownStart loads.
        if (!started) ownStart();
        updateHunger();
        // Debug keys shift hunger by 10, and the next unpaused updateHunger clamps the result.
        if (main.@object.debugMode && UnityEngine.Input.GetKeyDown("2"))
        {
            HungerController.hunger += 10;
        }

        if (main.@object.debugMode && UnityEngine.Input.GetKeyDown("s"))
            HungerController.hunger -= 10;
    }
}
