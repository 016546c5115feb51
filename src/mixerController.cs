/*
 * Drives the exposed parameters and snapshots of one AudioMixer: volume settings, filter cutoffs,
 * a left or right listening snapshot and a one-second fade-in of in-game volume. move() and toUp()
 * only set state. Update then animates either the volume ramp or the chat notification pan, never
 * both in the same frame.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

[Serializable]
public class mixerController : MonoBehaviour
{
    public AudioMixer mixer;

    private float timeUp = 10;

    private AudioSource chat;

    private string gotoString;

    private bool ownStart;

    private bool isGoingUp;

    private float gotoTime;

    public virtual void Start()
    {
        // The chat notification source is looked up only outside the start and demo scenes.
        if (SceneManager.GetActiveScene().name != "StartScene")
            if (SceneManager.GetActiveScene().name != "DemoScene")
                if (SceneManager.GetActiveScene().name != "DemoSceneEnd")
                    chat = (AudioSource)main.getObject("chatNotificationNoise").GetComponent(typeof(AudioSource));
    }

    public virtual void enableCutoff()
    {
        mixer.SetFloat("cutOff", 11000f);
    }

    public virtual void disableCutoff()
    {
        mixer.SetFloat("cutOff", 22000f);
    }

    public virtual void updateVolumes()
    {

        // A setting n becomes the fraction (n + 1) / 10 and then 20 times its natural log. The
        // default 9 gives 1.0 and 0 dB, while 4 gives 0.5 and about -13.9 dB. The 0.001 floor is
        // reached only if a stored value is -1, and it keeps Log from returning negative infinity.
        float floatVol = ((PlayerPrefs.GetInt("fxVol", 9) + 1) * 1f / 10f);
        float floatVol2 = ((PlayerPrefs.GetInt("musicVol", 9) + 1) * 1f / 10f);
        if (floatVol2 == 0) floatVol2 = 0.001f;
        if (floatVol == 0) floatVol = 0.001f;
        floatVol = Mathf.Log(floatVol) * 20;
        floatVol2 = Mathf.Log(floatVol2) * 20;
        mixer.SetFloat("musicVolume", floatVol2);
        mixer.SetFloat("fxVolume", floatVol);
    }

    public virtual void move(string to)
    {
        // left goes to the Original snapshot and right to Derecha, each over 0.1 s; the string is
        // kept so Update can also pan the chat sound.
        if (to == "left") toFront();
        if (to == "right") toBack();
        gotoString = to;
        gotoTime = 0;
    }

    public virtual void abrirNevera()
    {
        mixer.SetFloat("neveraPass", 22000f);
    }

    public virtual void cerrarNevera()
    {
        mixer.SetFloat("neveraPass", 208f);
    }

    public virtual void toStart()
    {
        AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[] {
mixer.FindSnapshot("Original")
};
        Debug.Log("Mixer a Original");
        float[] weights = new float[] {
1.0F
};
        mixer.TransitionToSnapshots(snapshots, weights, 0.1f);
    }

    public virtual void toBack()
    {
        AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[] {
mixer.FindSnapshot("Derecha")
};
        float[] weights = new float[] {
1.0F
};
        mixer.TransitionToSnapshots(snapshots, weights, 0.1f);
    }

    public virtual void toFront()
    {
        AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[] {
mixer.FindSnapshot("Original")
};
        float[] weights = new float[] {
1.0F
};
        mixer.TransitionToSnapshots(snapshots, weights, 0.1f);
    }

    public virtual void toUp()
    {
        isGoingUp = true;
        timeUp = 0;
    }

    public virtual void Update()
    {

        if (!ownStart)
            ownStart = true;
        else
            if (isGoingUp)
        {
            // Each frame step is capped at 0.1 s so a long stall cannot jump the fade;
            // inGameVolume rises from -80 to 0 over one second of unscaled time.
            if (Time.unscaledDeltaTime > 0.1f) timeUp += 0.1f;
            else timeUp += Time.unscaledDeltaTime;
            mixer.SetFloat("inGameVolume", Mathf.Lerp(-80, 0, timeUp));
            if (timeUp > 1) isGoingUp = false;
        }
        else
        {
            if (string.IsNullOrEmpty(gotoString)) return;
            if (gotoString == "left")
            {
                // Multiplying by 10 makes the pan take about a tenth of a second; Lerp clamps its
                // input, so overshooting 1 simply ends on the target.
                gotoTime += myTime.deltaTime * 10;
                chat.panStereo = Mathf.Lerp(-1, 0, gotoTime);
                if (gotoTime > 1) gotoString = null;
            }
            if (gotoString == "right")
            {
                gotoTime += myTime.deltaTime * 10;
                chat.panStereo = Mathf.Lerp(0, -1, gotoTime);
                if (gotoTime > 1) gotoString = null;
            }
        }
    }
}
