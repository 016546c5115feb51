// Stand-in for the third-party SpriteMask component (a 2D mask that clips the sprites of the objects it lists;
// here the monitor's mask clips desktop icons, notifications and browser pages). Not UnityEngine's own
// SpriteMask: this one lives in the global namespace, as the scripts expect. Written from the scripts' calls:
// it marks the sprite renderers under its masked objects as visible inside the mask; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SpriteMask : MonoBehaviour
{
    /// <summary>The objects (with all their children) that this mask clips.</summary>
    public List<Transform> maskedObjects = new List<Transform>();

    public void Start()
    {
        updateMaskingComponents();
    }

    /// <summary>
    /// Applies the mask to every sprite renderer under the masked objects, including children created since
    /// the last update. Destroyed entries are dropped from the list.
    /// </summary>
    public void updateMaskingComponents()
    {
        maskedObjects.RemoveAll(t => !t);
        foreach (Transform root in maskedObjects)
        {
            foreach (SpriteRenderer r in root.GetComponentsInChildren<SpriteRenderer>(true))
                r.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        }
    }

    /// <summary>
    /// Re-applies every mask that clips the given transform (it lies under a masked object, under the mask
    /// itself, or holds masked objects), so that children added to it get clipped too.
    /// </summary>
    public static void updateFor(Transform t)
    {
        if (!t) return;
        foreach (Object found in Object.FindObjectsOfType(typeof(SpriteMask)))
        {
            var mask = (SpriteMask)found;
            if (mask.Clips(t)) mask.updateMaskingComponents();
        }
    }

    bool Clips(Transform t)
    {
        if (t.IsChildOf(transform)) return true;
        foreach (Transform masked in maskedObjects)
            if (masked && (t.IsChildOf(masked) || masked.IsChildOf(t))) return true;
        return false;
    }
}
