// Stand-in for the engine's standard-assets image effects (UnityStandardAssets.ImageEffects): the blur the game
// puts on the main camera when the player is tired, and the colour-correction curves of the in-game cameras.
// Written from the scripts' uses: the settings are kept, but nothing is drawn.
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

        /// <summary>True while the curves have changed and the effect has not yet taken them.</summary>
        public bool updateTextures = true;

        /// <summary>Takes the current curves (the effect would bake them into a lookup table; nothing draws here).</summary>
        public void UpdateParameters()
        {
            updateTextures = false;
        }

        /// <summary>Rebuilds the effect after a pause: the curves are taken again.</summary>
        public void reconfigure()
        {
            updateTextures = true;
            UpdateParameters();
        }

        static AnimationCurve Identity() => new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
    }
}
