/*
 * F4 enables and F5 disables the postVHSPro and ColorCorrectionCurves effects on each direct child
 * of the object looked up as "camerasContainer". Children lacking a given component are skipped,
 * and deeper descendants are not visited.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityScript.Lang;

[Serializable]
public class testTT : MonoBehaviour {
    public virtual void Start(){
    }
    public virtual void Update(){
        if (Input.GetKeyDown("f4")){
            GameObject gameObject = main.getObject("camerasContainer");
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                var canvas = gameObject.transform.GetChild(i).gameObject;
                // The cast to UnityEngine.Object uses Unity's implicit bool conversion, which is
                // false for a missing or destroyed component.
                if (((UnityEngine.Object)canvas.GetComponent(typeof(postVHSPro)))){
                    ((Behaviour)canvas.GetComponent(typeof(postVHSPro))).enabled = true;
                }
                if (((UnityEngine.Object)canvas.GetComponent(typeof(ColorCorrectionCurves)))){
                    ((Behaviour)canvas.GetComponent(typeof(ColorCorrectionCurves))).enabled = true;
                }
            }
        }
        // This check runs after F4 in the same frame, so if both keys go down together the effects
        // end up disabled.
        if (Input.GetKeyDown("f5")){
            GameObject gameObject2 = main.getObject("camerasContainer");
            for (int i2 = 0; i2 < gameObject2.transform.childCount; i2++)
            {
                var canvas2 = gameObject2.transform.GetChild(i2).gameObject;
                if (((UnityEngine.Object)canvas2.GetComponent(typeof(postVHSPro)))){
                    ((Behaviour)canvas2.GetComponent(typeof(postVHSPro))).enabled = false;
                }
                if (((UnityEngine.Object)canvas2.GetComponent(typeof(ColorCorrectionCurves)))){
                    ((Behaviour)canvas2.GetComponent(typeof(ColorCorrectionCurves))).enabled = false;
                }
            }
        }
    }
    public virtual void Main(){}
}
