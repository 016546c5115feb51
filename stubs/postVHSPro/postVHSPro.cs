// Stand-in for the "VHS Pro" camera image effect (postVHSPro), which gives the in-game cameras their tape look.
// Written from the scripts' uses: every setting the scripts copy from an effect template onto a camera is kept
// as a field, with enabled/frameDisabled; the effect itself is not drawn (nothing renders here).
using UnityEngine;

public class postVHSPro : MonoBehaviour
{
    /// <summary>When true the effect holds a frozen frame instead of the live picture.</summary>
    public bool frameDisabled;

    // Screen / CRT
    public int crtMode;
    public int crtLinesMode;
    public float screenLinesNum = 240f;

    // Colour bleeding
    public bool bleedOn;
    public float bleedAmount = 1f;
    public bool bleedDebugOn;
    public int bleedLength = 21;
    public bool bleedCurveEditModeOn;
    public bool bleedCurveIQSyncOn;

    // Fisheye and cut-off
    public bool fisheyeOn;
    public float fisheyeBend = 2f;
    public int fisheyeType;
    public float fisheyeSize = 1.2f;
    public float cutoffX = 2f;
    public float cutoffY = 3f;
    public float cutoffFadeX = 100f;
    public float cutoffFadeY = 100f;

    // Vignette
    public bool vignetteOn;
    public float vignetteAmount = 1f;
    public float vignetteSpeed = 1f;

    // Noise
    public int noiseLinesMode;
    public float noiseLinesNum = 240f;
    public float noiseQuantizeX;
    public bool filmgrainOn;
    public float filmGrainAmount = 0.016f;
    public bool signalNoiseOn;
    public float signalNoiseAmount = 0.3f;
    public float signalNoisePower = 0.83f;
    public bool tapeNoiseOn;
    public float tapeNoiseTH = 0.63f;
    public float tapeNoiseAmount = 1f;
    public float tapeNoiseSpeed = 1f;
    public bool lineNoiseOn;
    public float lineNoiseAmount = 1f;
    public float lineNoiseSpeed = 5f;

    // Lines, stretch, twitch and jitter
    public bool scanLinesOn;
    public float scanLineWidth = 10f;
    public bool linesFloatOn;
    public float linesFloatSpeed = 1f;
    public bool stretchOn;
    public bool twitchHOn;
    public float twitchHFreq = 1f;
    public bool twitchVOn;
    public float twitchVFreq = 1f;
    public bool jitterHOn;
    public float jitterHAmount = 0.5f;
    public bool jitterVOn;
    public float jitterVAmount = 1f;
    public float jitterVSpeed = 1f;

    // Signal (YIQ) tweak
    public bool signalTweakOn;
    public float signalAdjustY;
    public float signalAdjustI;
    public float signalAdjustQ;
    public float signalShiftY = 1f;
    public float signalShiftI = 1f;
    public float signalShiftQ = 1f;
    public float gammaCorection = 1f;

    // Phosphor feedback
    public bool feedbackOn;
    public int feedbackMode;
    public float feedbackThresh = 0.1f;
    public float feedbackAmount = 2f;
    public float feedbackFade = 0.82f;
    public bool feedbackDebugOn;

    /// <summary>
    /// Rebuilds the effect from its current settings (the game calls it after a pause). The effect keeps no
    /// drawing state here, so the settings are simply taken as they are.
    /// </summary>
    public void reconfigure()
    {
    }
}
