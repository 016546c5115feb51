/*
 * Drives day/night lighting for sets of sprite layers by changing their alpha and tint from the
 * global light level. Each frame, Update fades day layers with that level, fades night layers the
 * opposite way, and blends tint layers toward a night colour, unless fullLight has switched this
 * off. fullLight forces daylight and hides or shows the night-vision layers. It saves their alpha
 * and collider state in two name-keyed Hashtables, which normal reads back to restore them before
 * resuming the per-frame updates. A separate pool of objects can be switched on at random between
 * two hours and off again afterwards.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
[Serializable]
public class LightController : MonoBehaviour
{
    /// <summary>
    /// Starts in the per-frame lighting mode; fullLight clears this flag and normal sets it again.
    /// </summary>
    public LightController()
    {
        this.active = true;
    }

    public virtual void Start()
    {
    }

    public virtual void normal()
    {
        // Resumes the per-frame lighting in Update before restoring the saved night-vision state.
        this.active = true;
        for (int a = 0; a < Extensions.get_length(this.nightVisionLayers); ++a)
        {
            GameObject obj = this.nightVisionLayers[a];
            // Objects with no saved entry are skipped; entries are keyed by GameObject name, so
            // layers sharing a name share one saved value.
            if ((this.originalNightStatus != null) && (RuntimeServices.ToBool(this.originalNightStatus[obj.name])))
            {
                object originalNight = this.originalNightStatus[obj.name];
                // fullLight stored these alphas as boxed floats, so they are unboxed directly.
                float originalAlpha = RuntimeServices.UnboxSingle(originalNight);
                SpriteRenderer C1 = (SpriteRenderer)obj.GetComponent(typeof(SpriteRenderer));
                Color color1 = C1.color;
                color1.a = originalAlpha;
                C1.color = color1;

                // The saved enabled state is put back only when the object has a collider.
                if (((UnityEngine.Object)obj.GetComponent(typeof(Collider2D))) != null)
                {
                    ((Collider2D)obj.GetComponent(typeof(Collider2D))).enabled = RuntimeServices.UnboxBoolean(this.originalNightColliderStatus[obj.name]);
                }
            }
        }

        for (int b = 0; b < Extensions.get_length(this.nightVisionVisibleLayers); ++b)
        {
            GameObject obj = this.nightVisionVisibleLayers[b];
            if ((this.originalNightStatus != null) && (RuntimeServices.ToBool(this.originalNightStatus[obj.name])))
            {
                object originalNight = this.originalNightStatus[obj.name];
                // fullLight stored the alphas of the visible layers as strings, so they are parsed
                // back here.
                float originalAlpha = float.Parse((string)RuntimeServices.Coerce(originalNight, typeof(string)));
                SpriteRenderer C3 = (SpriteRenderer)obj.GetComponent(typeof(SpriteRenderer));
                Color color3 = C3.color;
                color3.a = originalAlpha;
                C3.color = color3;

                if (((UnityEngine.Object)obj.GetComponent(typeof(Collider2D))) != null)
                {
                    ((Collider2D)obj.GetComponent(typeof(Collider2D))).enabled = RuntimeServices.UnboxBoolean(this.originalNightColliderStatus[obj.name]);
                }
            }
        }
    }

    public virtual void fullLight()
    {
        // Stops Update from overwriting the forced values below until normal runs.
        this.active = false;

        for (int a = 0; a < Extensions.get_length(this.dayLayers); ++a)
        {
            int alpha1 = 1;
            SpriteRenderer C5 = (SpriteRenderer)this.dayLayers[a].GetComponent(typeof(SpriteRenderer));
            Color color5 = C5.color;
            color5.a = (float)alpha1;
            C5.color = color5;
        }
        for (int b = 0; b < Extensions.get_length(this.nightLayers); ++b)
        {
            int alpha2 = 0;
            SpriteRenderer C7 = (SpriteRenderer)this.nightLayers[b].GetComponent(typeof(SpriteRenderer));
            Color color7 = C7.color;
            color7.a = (float)alpha2;
            C7.color = color7;
        }
        for (int c = 0; c < Extensions.get_length(this.nightLayersTint); ++c)
        {
            SpriteRenderer C9 = (SpriteRenderer)this.nightLayersTint[c].GetComponent(typeof(SpriteRenderer));
            // Tint layers are set to white in red, green and blue, with their alpha left
            // untouched.
            int red = 1;
            Color color9 = C9.color;
            color9.r = (float)red;
            C9.color = color9;
            int g = 1;
            Color color11 = C9.color;
            color11.g = (float)g;
            C9.color = color11;
            int bValue = 1;
            Color color12 = C9.color;
            color12.b = (float)bValue;
            C9.color = color12;
        }
        for (int d = 0; d < Extensions.get_length(this.nightVisionLayers); ++d)
        {
            GameObject obj = this.nightVisionLayers[d];
            // Created here in case Update has not yet run its first frame.
            if ((this.originalNightStatus == null))
            {
                this.originalNightStatus = new Hashtable();
            }
            SpriteRenderer C5 = (SpriteRenderer)obj.GetComponent(typeof(SpriteRenderer));
            // The alpha is saved before it is set to 0 so normal can restore it; the collider is
            // saved and disabled so a hidden layer no longer takes part in collisions.
            this.originalNightStatus[obj.name] = C5.color.a;
            if (((UnityEngine.Object)obj.GetComponent(typeof(Collider2D))) != null)
            {
                Debug.Log("Tengo collider " + obj.transform.parent.parent.parent.name + "/" + obj.transform.parent.parent.name + "/" + obj.transform.parent.name + "/" + obj.name);
                if ((this.originalNightColliderStatus == null))
                {
                    this.originalNightColliderStatus = new Hashtable();
                }
                Collider2D C2 = (Collider2D)obj.GetComponent(typeof(Collider2D));
                this.originalNightColliderStatus[obj.name] = C2.enabled;
                C2.enabled = false;
            }
            int alpha3 = 0;
            SpriteRenderer C3 = (SpriteRenderer)obj.GetComponent(typeof(SpriteRenderer));
            Color color3 = C3.color;
            color3.a = (float)alpha3;
            C3.color = color3;
        }
        for (int e = 0; e < Extensions.get_length(this.nightVisionVisibleLayers); ++e)
        {
            GameObject obj2 = this.nightVisionVisibleLayers[e];
            // Relies on originalNightStatus already existing, which Update's first frame or the
            // loop above provides.
            IDictionary w2 = (IDictionary)this.originalNightStatus;
            object o1 = (object)obj2.name;
            SpriteRenderer C5 = (SpriteRenderer)obj2.GetComponent(typeof(SpriteRenderer));
            // Stored as a string, unlike the float saved for nightVisionLayers; normal parses it
            // back to match.
            w2[o1] = C5.color.a.ToString();

            if (((UnityEngine.Object)obj2.GetComponent(typeof(Collider2D))) != null)
            {
                if ((this.originalNightColliderStatus == null))
                {
                    this.originalNightColliderStatus = new Hashtable();
                }
                Collider2D C2 = (Collider2D)obj2.GetComponent(typeof(Collider2D));
                this.originalNightColliderStatus[obj2.name] = C2.enabled;
                // The collider state is flipped rather than forced off, after its prior value is
                // saved for normal.
                C2.enabled = !C2.enabled;
            }
            // These layers become fully opaque while full light is in effect.
            int alpha4 = 1;
            SpriteRenderer C6 = (SpriteRenderer)obj2.GetComponent(typeof(SpriteRenderer));
            Color color6 = C6.color;
            color6.a = (float)alpha4;
            C6.color = color6;
        }
    }

    public virtual void fillVariableArray()
    {
        // Example: 20 objects, a percent of 30 and a random offset of 5 give 20 / 100 × 35 = 7
        // picks, truncated toward zero; a negative result picks none.
        float randomVal = (float)UnityEngine.Random.Range(-this.variableActivationPercentThreshold, this.variableActivationPercentThreshold);
        int poolAmount = (int)(Extensions.get_length(this.variableActivation) * 1f / 100 * (this.variableActivationPercent * 1f + randomVal));
        this.variablesSelected = new UnityScript.Lang.Array();
        while (this.variablesSelected.length < poolAmount)
        {
            // Picks are drawn with replacement, so the same object may be chosen more than once
            // and count twice toward the pool.
            int sel = UnityEngine.Random.Range(0, Extensions.get_length(this.variableActivation) - 1);
            this.variablesSelected.Add(this.variableActivation[sel]);
            GameObject obj = (GameObject)this.variableActivation[sel];
            obj.SetActive(true);
        }
    }

    public virtual void processVariables()
    {
        // Once the hour reaches the start hour the pool is filled, and the null check keeps it
        // from being refilled on later frames.
        if ((main.hour >= this.variableActivationFromHour))
        {
            this.variablesInit = true;
            if ((this.variablesSelected == null))
            {
                this.fillVariableArray();
            }
        }
        // At or past the end hour, every picked object is switched off and the list is cleared, so
        // the next window draws a fresh pool.
        if ((this.variablesInit && (main.hour >= this.variableActivationToHour)))
        {
            this.variablesInit = false;
            for (int i = 0; i < this.variablesSelected.length; ++i)
            {
                object tmp = this.variablesSelected[i];
                // Entries stored as another type are converted to GameObject before use.
                GameObject current = (!(tmp is GameObject)) ? (GameObject)RuntimeServices.Coerce(tmp, typeof(GameObject)) : (GameObject)tmp;
                current.SetActive(false);
            }
            this.variablesSelected = null;
        }
    }

    public virtual void Update()
    {
        if ((!this.ownInt))
        {
            // The first frame creates empty state tables and always goes on to apply lighting,
            // even with a static hour.
            this.originalNightStatus = new Hashtable();
            this.originalNightColliderStatus = new Hashtable();
            this.ownInt = true;
        }
        else if ((this.staticHour != 0))
        {
            // With a static hour, later frames return here, so the lighting is applied only on the
            // first frame.
            return;
        }
        // Also skipped while fullLight is in effect.
        if ((!this.active))
        {
            return;
        }
        float perc = main.lightMod;
        if ((this.staticHour != 0))
        {
            // A nonzero staticHour replaces the global level with the one computed for that fixed
            // hour.
            perc = (float)main.@object.updateLight(this.staticHour);
        }
        for (int i = 0; i < Extensions.get_length(this.dayLayers); ++i)
        {
            SpriteRenderer C8 = (SpriteRenderer)this.dayLayers[i].GetComponent(typeof(SpriteRenderer));
            // Day layers without a SpriteRenderer are skipped.
            if (!C8)
            {
                continue;
            }
            Color color8 = C8.color;
            color8.a = (float)perc;
            C8.color = color8;
        }
        for (int j = 0; j < Extensions.get_length(this.nightLayers); ++j)
        {
            // Night layers get the complement: at perc 0.25, day layers have alpha 0.25 and night
            // layers 0.75.
            float perc2 = 1 - perc;
            SpriteRenderer C10 = (SpriteRenderer)this.nightLayers[j].GetComponent(typeof(SpriteRenderer));
            Color color10 = C10.color;
            color10.a = (float)perc2;
            C10.color = color10;
        }
        for (int k = 0; k < Extensions.get_length(this.nightLayersTint); ++k)
        {
            SpriteRenderer C9 = (SpriteRenderer)this.nightLayersTint[k].GetComponent(typeof(SpriteRenderer));
            // The tint moves from white toward nightLayersTintColor as the light falls; at perc
            // 0.25 it is 75 percent of the way.
            C9.color = Color32.Lerp((Color32)Color.white, this.nightLayersTintColor, 1 - perc);
        }
        // The random pool is handled only when there are objects to pick from.
        if (this.variableActivation.Length > 0)
        {
            this.processVariables();
        }
    }

    public UnityEngine.GameObject[] dayLayers;
    public UnityEngine.GameObject[] nightLayers;
    public UnityEngine.GameObject[] nightLayersTint;
    public Color32 nightLayersTintColor;
    public UnityEngine.GameObject[] nightVisionLayers;
    public UnityEngine.GameObject[] nightVisionVisibleLayers;
    public UnityEngine.GameObject[] nightVisionColliders;
    public UnityEngine.GameObject[] variableActivation;
    public float variableActivationPercent;
    public float variableActivationPercentThreshold;
    public float variableActivationFromHour;
    public float variableActivationToHour;
    public float variableActivationHourThreshold;
    /// <summary>
    /// Zero means the global light level is followed every frame; any other value fixes the light
    /// to that hour.
    /// </summary>
    public float staticHour;
    private bool variablesInit;
    private UnityScript.Lang.Array variablesSelected;
    private bool ownInt;
    public bool active;
    /// <summary>
    /// Saved alpha for each night-vision layer name, written by fullLight and read by normal.
    /// </summary>
    public Hashtable originalNightStatus;
    public Hashtable originalNightColliderStatus;
}
