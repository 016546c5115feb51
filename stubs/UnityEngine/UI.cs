// Stand-in for the game engine's UI components (namespace UnityEngine.UI): the Graphic family the scripts use
// (Image, with its fill amount). They keep their state (the fill) and draw nothing.
// Written from the scripts' calls.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A UI element that draws; nothing is drawn.</summary>
    public abstract partial class Graphic : UIBehaviour { }

    public abstract partial class MaskableGraphic : Graphic { }

    /// <summary>A UI sprite. fillAmount (0..1) is kept clamped as in the engine.</summary>
    public partial class Image : MaskableGraphic
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}
