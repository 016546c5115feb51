// Stand-in for the engine's standard-assets image effects (UnityStandardAssets.ImageEffects): the blur the game
// puts on the main camera when the player is tired, and the colour-correction curves of the in-game cameras.
// Written from the scripts' uses: the settings are kept (the curves are baked into a lookup table as the effect
// would), but nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        /// <summary>How far the blur spreads; 0 is no blur.</summary>
        public float blurSize = 3f;
    }

    public enum ColorCorrectionMode
    {
        Simple = 0,
        Advanced = 1,
    }

    public class ColorCorrectionCurves : MonoBehaviour
    {
        public AnimationCurve redChannel = Identity();
        public AnimationCurve greenChannel = Identity();
        public AnimationCurve blueChannel = Identity();

        public bool useDepthCorrection;
        public AnimationCurve zCurve = Identity();
        public AnimationCurve depthRedChannel = Identity();
        public AnimationCurve depthGreenChannel = Identity();
        public AnimationCurve depthBlueChannel = Identity();

        public float saturation = 1f;

        public bool selectiveCc;
        public Color selectiveFromColor = Color.white;
        public Color selectiveToColor = Color.white;

        public ColorCorrectionMode mode;

        /// <summary>True while the curves have changed and the lookup table is not yet rebuilt.</summary>
        public bool updateTextures = true;

        // Lookup table the curves are baked into: rows 0-2 red, green and blue, rows 3-5 the depth curves,
        // row 6 the depth (z) curve; 256 steps across.
        Texture2D ramp;

        /// <summary>Bakes the current curves into the lookup table.</summary>
        public void UpdateParameters()
        {
            if (ramp == null) ramp = new Texture2D(256, 7, TextureFormat.ARGB32, false);
            AnimationCurve[] curves = { redChannel, greenChannel, blueChannel, depthRedChannel, depthGreenChannel, depthBlueChannel, zCurve };
            for (int row = 0; row < curves.Length; row++)
            {
                for (int i = 0; i < 256; i++)
                {
                    float v = curves[row] == null ? i / 255f : Mathf.Clamp01(curves[row].Evaluate(i / 255f));
                    ramp.SetPixel(i, row, new Color(v, v, v, 1f));
                }
            }
            ramp.Apply();
            updateTextures = false;
        }

        /// <summary>Rebuilds the effect after a pause: the lookup table is baked again.</summary>
        public void reconfigure()
        {
            updateTextures = true;
            UpdateParameters();
        }

        static AnimationCurve Identity() => new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
    }
}
