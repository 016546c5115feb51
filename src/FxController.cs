/*
 * Plays a random clip from fxs about every two hourConstant periods and the alarm clip about every
 * five, through the one AudioSource found in Start. Update counts both timers down, and each sound
 * pushes the other timer back by twice its own clip length.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FxController : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioClip[] fxs;

    public UnityEngine.AudioClip alarm;

    private bool ownInit;

    private float waitTimeFx;

    private float waitTimeAlarm;

    private UnityEngine.AudioSource mySound;

    /// <summary>
    /// Keys are clip indexes as strings. An entry marks that clip as already played in the current
    /// cycle.
    /// </summary>
    private Hashtable fxConsumed;

    public FxController() { this.fxConsumed = new Hashtable(); }

    public virtual void Start()
    {
        this.mySound = (UnityEngine.AudioSource)GetComponent(typeof(UnityEngine.AudioSource));
    }

    private void playFx()
    {
        waitTimeFx = 2 * main.hourConstant;
        // The timer is reset before this check, so when no player is available this slot is
        // skipped rather than postponed.
        if (!main.@object.playerAvailable()) return;
        bool a = true;
        int b;
        b = default(int);
        while (a)
        {
            b = UnityEngine.Random.Range(0, Extensions.get_length(fxs));
            if (RuntimeServices.ToBool(fxConsumed[b.ToString()]))
            {
                continue;
            }
            fxConsumed[b.ToString()] = true;
            mySound.clip = this.fxs[b];
            // Once every index is marked, the set is emptied, so each clip plays once per cycle.
            // With three clips, the third distinct pick clears the set, and that same clip may
            // come up first in the next cycle.
            if (fxConsumed.Count == Extensions.get_length(fxs)) fxConsumed.Clear();
            break;
        }

        this.mySound.Play();
        waitTimeAlarm += this.mySound.clip.length * 2;
    }

    private void playAlarm()
    {
        waitTimeAlarm = 5 * main.hourConstant;
        this.mySound.clip = this.alarm;
        this.mySound.Play();
        waitTimeFx += this.mySound.clip.length * 2;
    }

    public virtual void Update()
    {
        if (!ownInit)
        {
            this.ownInit = true;
            waitTimeFx = 2 * main.hourConstant;
            waitTimeAlarm = 5 * main.hourConstant;
        }

        if (main.endingGame) return;
        waitTimeFx -= myTime.deltaTime;
        waitTimeAlarm -= myTime.deltaTime;
        // Only one sound starts per frame, and the alarm wins when both timers have run out.
        if (!(waitTimeAlarm >= 0)) this.playAlarm();
        else if (!(this.waitTimeFx >= 0)) this.playFx();
    }
}
