// Stand-in for the game engine's UI components (namespace UnityEngine.UI): the Graphic family the scripts use
// (Image, with its fill amount). They keep their state (sprite, colour, fill) and draw nothing.
// Written from the scripts' calls.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A UI element drawn with a colour and a material; nothing is drawn.</summary>
    public abstract partial class Graphic : UIBehaviour
    {
        Material mat;
        public Color color { get; set; } = Color.white;
        public virtual Material material { get => mat ??= new Material(); set => mat = value; }
        public bool raycastTarget { get; set; } = true;
        public virtual Texture mainTexture => null;
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) => color = useAlpha ? target : new Color(target.r, target.g, target.b, color.a);
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    /// <summary>A UI sprite. fillAmount (0..1) is kept clamped as in the engine.</summary>
    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

        float fill = 1;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => overrideValue ?? sprite; set => overrideValue = value; }
        Sprite overrideValue;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool preserveAspect { get; set; }
        public bool fillCenter { get; set; } = true;
        public override Texture mainTexture => sprite != null ? sprite.texture : null;
        public void SetNativeSize() { }
    }
}
