/*
 * Shows a signed amount over a sprite and fades it in and out with a timed state machine. A call
 * to modify writes the value into a main text and up to four shadow copies, and Update then steps
 * the phases, changing alpha over time. When textChange is assigned, updateText fades that label
 * out, shows the amount, and fades the label back in; otherwise updateImage fades the
 * SpriteRenderer out and back in around the amount. Amounts that arrive mid-sequence are queued
 * only in the textChange mode and are replayed in order, with time running five times faster while
 * a backlog exists. A HearthController on the same object pauses the clock while its isExecuting
 * reports true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class SleepFeedback : MonoBehaviour
{
    public SpriteRenderer image;
    public TMPro.TextMeshPro text;
    public TMPro.TextMeshPro textShadow;
    /// <summary>
    /// textShadow is used without a null check, so it must be assigned; shadows 2 to 4 are
    /// optional.
    /// </summary>
    public TMPro.TextMeshPro textShadow2;
    public TMPro.TextMeshPro textShadow3;
    public TMPro.TextMeshPro textShadow4;
    /// <summary>
    /// Whether this is assigned selects the sequence: updateText when set, updateImage when not.
    /// </summary>
    public TMPro.TextMeshPro textChange;
    /// <summary>
    /// Empty means idle; otherwise it holds the current phase name, from "first" up to "eight".
    /// </summary>
    string status= string.Empty;
    /// <summary>
    /// Progress within the current phase; several transitions keep it running instead of resetting
    /// it, so later phases continue the same ramp.
    /// </summary>
    float statusTime;
    /// <summary>
    /// Time multiplier: 1 normally, 5 while queued amounts are waiting.
    /// </summary>
    float multiply = 1;
    /// <summary>
    /// FIFO of pending amounts, filled by Add in modify and drained by Shift when a textChange
    /// sequence ends.
    /// </summary>
    UnityScript.Lang.Array moneyQueue = new UnityScript.Lang.Array();
    HearthController hc;
    public virtual new void Start ()
    {
        // Overwrites any inspector value with this object's own SpriteRenderer.
        image = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
        // hc stays null without a HearthController, and Update's pause check then never triggers.
        if(GetComponent(typeof(HearthController))) hc = (HearthController)GetComponent(typeof(HearthController));
        }
    public virtual void modify (int q)
    {
        multiply = 1;
        // A sequence is running, so the amount cannot be shown yet.
        if(status != string.Empty)
        {
            // Without textChange the amount is dropped and multiply stays 1.
            if(textChange)
            {
                moneyQueue.Add(q);
                multiply = 5;
                }
            }else _modify(q);
        }
    void _modify (int q)
    {
        multiply = 1;
        // After a dequeue, more waiting amounts keep the fast speed.
        if(moneyQueue.length > 0) multiply = 5;
        text.text = q.ToString();
        // Zero takes the negative branch: it shows red, as "-$0" in textChange mode and "0"
        // otherwise.
        if(q > 0)
        {
            text.text = "+" + text.text;
            text.color = Color.green;
            // In textChange mode 5 shows as "+$5", and -7 below as "-$7".
            if(textChange) text.text = "+$" + Mathf.Abs(q).ToString();
        }else
        {
            text.color = Color.red;
            if(textChange) text.text = "-$" + Mathf.Abs(q).ToString();
            }
        textShadow.text = text.text;
        if(textShadow2) textShadow2.text = text.text;
        if(textShadow3) textShadow3.text = text.text;
        if(textShadow4) textShadow4.text = text.text;
        // Text and shadows start fully transparent so the first phases can fade them in; only
        // alpha changes, never the colour.
        var textTint = text.color;
        textTint.a = 0;
        text.color = textTint;
        var shadowTint = textShadow.color;
        shadowTint.a = 0;
        textShadow.color = shadowTint;
        if(textShadow2)
        {
            var shadow2Tint = textShadow2.color;
            shadow2Tint.a = 0;
            textShadow2.color = shadow2Tint;
            }
        if(textShadow3)
        {
            var shadow3Tint = textShadow3.color;
            shadow3Tint.a = 0;
            textShadow3.color = shadow3Tint;
            }
        if(textShadow4)
        {
            var shadow4Tint = textShadow4.color;
            shadow4Tint.a = 0;
            textShadow4.color = shadow4Tint;
            }
        status = "first";
        // The Animator stays off for the whole sequence and is re-enabled only when the sequence
        // finishes.
        if(GetComponent(typeof(Animator))) ((Animator)GetComponent(typeof(Animator))).enabled = false;
        statusTime = 0;
        }
    public virtual new bool isExecuting ()
    {
        return status != string.Empty;
        }
    /// <summary>
    /// Phases are tested from last to first, so a phase entered at the bottom is not stepped again
    /// in the same frame. Timeline in statusTime units: first fades the image from 1 toward 0.5;
    /// second keeps fading it while the text rises; third brings the text to alpha 1 at 1.5; fourth
    /// holds for 3; fifth and sixth fade the text out while the image returns.
    /// </summary>
    void updateImage ()
    {
        if(status == "sixth")
        {
            var imageTint = image.color;
            // Continues the clock from fifth, so the image goes from 0 at 0.5 to 1 at 1.5 while
            // the text goes from 0.5 down to -0.5.
            imageTint.a = statusTime - 0.5f;
            image.color = imageTint;
            var textTint = text.color;
            textTint.a = 1 - statusTime;
            text.color = textTint;
            var shadowTint = textShadow.color;
            shadowTint.a = text.color.a;
            textShadow.color = shadowTint;
            if(textShadow2)
            {
                var shadow2Tint = textShadow2.color;
                shadow2Tint.a = textShadow.color.a;
                textShadow2.color = shadow2Tint;
                }
            if(textShadow3)
            {
                var shadow3Tint = textShadow3.color;
                shadow3Tint.a = textShadow.color.a;
                textShadow3.color = shadow3Tint;
                }
            if(textShadow4)
            {
                var shadow4Tint = textShadow4.color;
                shadow4Tint.a = textShadow.color.a;
                textShadow4.color = shadow4Tint;
                }
            // End of the sequence: the Animator resumes and the component becomes idle.
            if(statusTime >= 1.5f)
            {
                if(GetComponent(typeof(Animator))) ((Animator)GetComponent(typeof(Animator))).enabled = true;
                statusTime = 0;
                status = string.Empty;
                }
            }
        if(status == "fifth")
        {
            var textTint = text.color;
            textTint.a = 1 - statusTime;
            text.color = textTint;
            var shadowTint = textShadow.color;
            shadowTint.a = text.color.a;
            textShadow.color = shadowTint;
            if(textShadow2)
            {
                var shadow2Tint = textShadow2.color;
                shadow2Tint.a = textShadow.color.a;
                textShadow2.color = shadow2Tint;
                }
            if(textShadow3)
            {
                var shadow3Tint = textShadow3.color;
                shadow3Tint.a = textShadow.color.a;
                textShadow3.color = shadow3Tint;
                }
            if(textShadow4)
            {
                var shadow4Tint = textShadow4.color;
                shadow4Tint.a = textShadow.color.a;
                textShadow4.color = shadow4Tint;
                }
            // statusTime is not reset here, so sixth picks up at 0.5.
            if(statusTime > 0.5f) status = "sixth";
            }
        // A hold of 3 units is 1.5 s at multiply 1 and 0.3 s at multiply 5.
        if(status == "fourth" && statusTime >= 3)
        {
            status = "fifth";
            statusTime = 0;
            }
        if(status == "third")
        {
            var textTint = text.color;
            // Continues from second's clock: alpha 0.5 at statusTime 1, reaching 1 at 1.5.
            textTint.a = statusTime - 0.5f;
            text.color = textTint;
            var shadowTint = textShadow.color;
            shadowTint.a = text.color.a;
            textShadow.color = shadowTint;
            if(textShadow2)
            {
                var shadow2Tint = textShadow2.color;
                shadow2Tint.a = textShadow.color.a;
                textShadow2.color = shadow2Tint;
                }
            if(textShadow3)
            {
                var shadow3Tint = textShadow3.color;
                shadow3Tint.a = textShadow.color.a;
                textShadow3.color = shadow3Tint;
                }
            if(textShadow4)
            {
                var shadow4Tint = textShadow4.color;
                shadow4Tint.a = textShadow.color.a;
                textShadow4.color = shadow4Tint;
                }
            if(statusTime >= 1.5f)
            {
                status = "fourth";
                statusTime = 0;
                }
            }
        if(status == "second")
        {
            var imageTint = image.color;
            imageTint.a = 1 - statusTime;
            image.color = imageTint;
            var shadowTint = textShadow.color;
            shadowTint.a = text.color.a;
            textShadow.color = shadowTint;
            if(textShadow2)
            {
                var shadow2Tint = textShadow2.color;
                shadow2Tint.a = textShadow.color.a;
                textShadow2.color = shadow2Tint;
                }
            if(textShadow3)
            {
                var shadow3Tint = textShadow3.color;
                shadow3Tint.a = textShadow.color.a;
                textShadow3.color = shadow3Tint;
                }
            if(textShadow4)
            {
                var shadow4Tint = textShadow4.color;
                shadow4Tint.a = textShadow.color.a;
                textShadow4.color = shadow4Tint;
                }
            var textTint = text.color;
            // Negative until statusTime passes 0.5, so the text only becomes visible late in this
            // phase.
            textTint.a = statusTime - 0.5f;
            text.color = textTint;
            if(statusTime >= 1) status = "third";
            }
        // Image alpha falls from 1 to 0.5 as statusTime goes from 0 to 0.5.
        if(status == "first")
        {
            var imageTint = image.color;
            imageTint.a = 1 - statusTime;
            image.color = imageTint;
            if(statusTime > 0.5f) status = "second";
            }
        }
    /// <summary>
    /// Same reverse-order stepping as updateImage, but the textChange label fades out before the
    /// amount appears and fades back in after it. Phases seventh and eight follow, then any queued
    /// amount starts a new run.
    /// </summary>
    void updateText ()
    {
        // eight is a wait of 1.5 units with no visible change before the component goes idle.
        if(status == "eight" && statusTime >= 1.5f)
        {
            if(GetComponent(typeof(Animator))) ((Animator)GetComponent(typeof(Animator))).enabled = true;
            status = string.Empty;
            statusTime = 0;
            // Shift takes the oldest queued amount, and _modify restarts the sequence at first.
            if(moneyQueue.length > 0) _modify((int)moneyQueue.Shift());
            }
        if(status == "seventh")
        {
            var changeTint = textChange.color;
            changeTint.a = statusTime - 0.5f;
            textChange.color = changeTint;
            if(statusTime >= 1.5f)
            {
                // statusTime is at least 1.5 here, so the next check always moves the phase to
                // eight.
                status = string.Empty;
                if(statusTime >= 1) status = "eight";
                statusTime = 0;
                }
            }
        if(status == "sixth")
        {
            var changeTint = textChange.color;
            // Continues fifth's clock: the label goes from 0 at statusTime 0.5 to 0.5 at 1, then
            // seventh carries it to 1 at 1.5.
            changeTint.a = statusTime - 0.5f;
            textChange.color = changeTint;
            var textTint = text.color;
            textTint.a = 1 - statusTime;
            text.color = textTint;
            var shadowTint = textShadow.color;
            shadowTint.a = text.color.a;
            textShadow.color = shadowTint;
            if(textShadow2)
            {
                var shadow2Tint = textShadow2.color;
                shadow2Tint.a = textShadow.color.a;
                textShadow2.color = shadow2Tint;
                }
            if(textShadow3)
            {
                var shadow3Tint = textShadow3.color;
                shadow3Tint.a = textShadow.color.a;
                textShadow3.color = shadow3Tint;
                }
            if(textShadow4)
            {
                var shadow4Tint = textShadow4.color;
                shadow4Tint.a = textShadow.color.a;
                textShadow4.color = shadow4Tint;
                }
            if(statusTime >= 1) status = "seventh";
            }
        if(status == "fifth")
        {
            var textTint = text.color;
            textTint.a = 1 - statusTime;
            text.color = textTint;
            var shadowTint = textShadow.color;
            shadowTint.a = text.color.a;
            textShadow.color = shadowTint;
            if(textShadow2)
            {
                var shadow2Tint = textShadow2.color;
                shadow2Tint.a = textShadow.color.a;
                textShadow2.color = shadow2Tint;
                }
            if(textShadow3)
            {
                var shadow3Tint = textShadow3.color;
                shadow3Tint.a = textShadow.color.a;
                textShadow3.color = shadow3Tint;
                }
            if(textShadow4)
            {
                var shadow4Tint = textShadow4.color;
                shadow4Tint.a = textShadow.color.a;
                textShadow4.color = shadow4Tint;
                }
            if(statusTime > 0.5f) status = "sixth";
            }
        if(status == "fourth" && statusTime >= 3)
        {
            status = "fifth";
            statusTime = 0;
            }
        // Only the main text rises here; the shadows keep the alpha they had at the end of second.
        if(status == "third")
        {
            var textTint = text.color;
            textTint.a = statusTime - 0.5f;
            text.color = textTint;
            if(statusTime >= 1.5f)
            {
                status = "fourth";
                statusTime = 0;
                }
            }
        if(status == "second")
        {
            var changeTint = textChange.color;
            changeTint.a = 1 - statusTime;
            textChange.color = changeTint;
            var textTint = text.color;
            textTint.a = statusTime - 0.5f;
            text.color = textTint;
            var shadowTint = textShadow.color;
            shadowTint.a = text.color.a;
            textShadow.color = shadowTint;
            if(textShadow2)
            {
                var shadow2Tint = textShadow2.color;
                shadow2Tint.a = textShadow.color.a;
                textShadow2.color = shadow2Tint;
                }
            if(textShadow3)
            {
                var shadow3Tint = textShadow3.color;
                shadow3Tint.a = textShadow.color.a;
                textShadow3.color = shadow3Tint;
                }
            if(textShadow4)
            {
                var shadow4Tint = textShadow4.color;
                shadow4Tint.a = textShadow.color.a;
                textShadow4.color = shadow4Tint;
                }
            if(statusTime >= 1) status = "third";
            }
        if(status == "first")
        {
            // Disabled on every frame of this phase, not just once.
            if(GetComponent(typeof(Animator))) ((Animator)GetComponent(typeof(Animator))).enabled = false;
            var changeTint = textChange.color;
            changeTint.a = 1 - statusTime;
            textChange.color = changeTint;
            if(statusTime > 0.5f) status = "second";
            }
        }
    /// <summary>
    /// Steps the active sequence once per frame; nothing advances while idle or while the
    /// HearthController is busy.
    /// </summary>
    public virtual new void Update ()
    {
        if(status == string.Empty) return;
        // While paused, statusTime does not advance, so the animation freezes instead of skipping
        // ahead.
        if(hc && hc.isExecuting()) return;
        // A 0.016 s frame adds 0.032 units at multiply 1 and 0.16 at multiply 5, so the unpaused
        // textChange run of 8 units lasts about 4 s, or 0.8 s with a backlog.
        statusTime += myTime.unscaledDeltaTime * 2 * multiply;
        if(textChange) updateText(); else updateImage();
        }
    public virtual new void Main ()
    {
        }
}
