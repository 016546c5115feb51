/*
 * Plays a heartbeat animation and sound once health is 25 or below, with per-tier waits read from
 * config on the first Update. restartCountdown picks the wait for the current tier and Update
 * counts it down with Time.deltaTime. When the wait has run out and the SleepFeedback on the same
 * object is not executing, Update calls executeHearth. isExecuting and endAnimation let callers
 * follow and end the beat that plays at 10 or below.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class HearthController : UnityEngine.MonoBehaviour
{
    private int tier;

    private float countdown;

    private UnityEngine.Animator myAnim;

    private SleepFeedback myNotify;

    private UnityEngine.AudioSource mySound;

    public UnityEngine.AudioClip soundTier1;

    public UnityEngine.AudioClip soundTier2;

    public UnityEngine.AudioClip soundTier3;

    private float tier1Float;

    private float tier2Float;

    private float tier3Float;

    private bool ownStart;

    private bool playingAnimation;

    /// <summary>
    /// Truncated health at the last beat in the band above 10 and up to 25. Because it starts at
    /// 25, the first beat in that band comes as soon as health drops below 25.
    /// </summary>
    private int lastHealthCheck;

    public HearthController() { this.lastHealthCheck = 25; }

    public virtual void Start()
    {
        this.myAnim = (UnityEngine.Animator)GetComponent(typeof(UnityEngine.Animator));
        this.myNotify = (SleepFeedback)GetComponent(typeof(SleepFeedback));
        this.mySound = (UnityEngine.AudioSource)GetComponent(typeof(UnityEngine.AudioSource));
    }

    /// <summary>
    /// Waits the interval of the current tier before the next beat: tier 1 above 25 health, tier 2
    /// down to 10, tier 3 at 10 or below, so the beats come faster as health falls.
    /// </summary>
    public virtual void restartCountdown()
    {
        this.tier = 1;
        if (!(HealthController.health > 25)) this.tier = 2;
        if (!(HealthController.health > 10)) this.tier = 3;
        if (this.tier == 1) this.countdown = this.tier1Float;
        if (this.tier == 2) this.countdown = this.tier2Float;
        if (this.tier == 3) this.countdown = this.tier3Float;
    }

    private void executeHearth()
    {
        // Above 25 nothing plays. Above 10 and up to 25, a beat plays only when health has fallen
        // below lastHealthCheck. At 10 or below, one plays whenever the source is silent, the
        // player is available and the Animator is enabled, and it reuses whatever clip is already
        // set.
        if (!(HealthController.health > 25))
            if (!(HealthController.health <= 10))
            {
                if (!(HealthController.health >= lastHealthCheck))
                {
                    // With health at 24.6 this stores 24, so a later reading of 24.2 does not beat
                    // again until health goes under 24.
                    this.lastHealthCheck = (int)HealthController.health;
                    myAnim.Play("tier1", 0, 0);
                    this.mySound.clip = this.soundTier1;
                    // The sound is panned 0.6 to the right when the direction is "left", and 0.6
                    // to the left otherwise.
                    if (main.@object.getDirection() == "left") this.mySound.panStereo = 0.6f;
                    else this.mySound.panStereo = -0.6f;
                    if (main.@object.playerAvailable()) this.mySound.Play();
                }
            }
            else if (!this.mySound.isPlaying && main.@object.playerAvailable() && myAnim.enabled)
            {
                this.playingAnimation = true;
                if (main.@object.getDirection() == "left") this.mySound.panStereo = 0.6f;
                else this.mySound.panStereo = -0.6f;
                myAnim.Play("tier1", 0, 0);
                this.mySound.Play();
            }
    }

    public virtual bool isExecuting()
    {
        return this.playingAnimation;
    }

    public virtual void endAnimation()
    {
        this.playingAnimation = false;
        // The low-health branch needs the Animator enabled, so after this no such beat starts
        // until the Animator is enabled again.
        myAnim.enabled = false;
    }

    public virtual void Update()
    {
        if (main.endingGame) return;
        if (!ownStart)
        {
            // Needs a "hearth" table in genericConfig holding tier1, tier2 and tier3 as boxed
            // floats. These are loaded only once, on the first Update that is not ending the game.
            tier1Float =
                RuntimeServices.UnboxSingle(((Hashtable)main.genericConfig["hearth"])["tier1"]);
            tier2Float =
                RuntimeServices.UnboxSingle(((Hashtable)main.genericConfig["hearth"])["tier2"]);
            tier3Float =
                RuntimeServices.UnboxSingle(((Hashtable)main.genericConfig["hearth"])["tier3"]);
            this.ownStart = true;
        }

        // Only restartCountdown sets countdown, so once it reaches zero executeHearth is tried on
        // every frame until restartCountdown runs.
        if (!(this.countdown <= 0))
            this.countdown -= UnityEngine.Time.deltaTime;
        else if (!this.myNotify.isExecuting()) this.executeHearth();
    }
}
