/*
 * Plays a timed blur peak on the main camera's BlurOptimized effect. startFullEffect sets the peak
 * size, and Update chains entrarBlur (ramp up), esperarBlur (hold) and salirBlur (ramp down) as
 * each phase finishes. setBlur lets eyelidsTired set the size directly. A black-screen alpha of 1
 * or more forces the blur off.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class blurTired : MonoBehaviour {
	float waitTime = 0;
	string blurStatus = ""; 

	string lastBlurStatus = "";
	public float maxIntensity = 5;
	public float entrarBlur = 2;
	public float esperarBlur = 2;

	string effectType;

	UnityStandardAssets.ImageEffects.BlurOptimized blur;
	bool blurActivated = false;

	bool withEyelids = false;
	float eyelidsThreshold;
	bool eyelidsNotified = false;

	float pauseTime;

	float intensity;

	bool blurModified = false;

	// Use this for initialization
	public void Start () {

		waitTime = UnityEngine.Random.Range(0, 5);

		blur = (UnityStandardAssets.ImageEffects.BlurOptimized)main.getObject("MainCamera").GetComponent(typeof(UnityStandardAssets.ImageEffects.BlurOptimized));
	}

	public void setBlur (float q) {
		blur.blurSize = q;
		blurModified = true;
		
		if (q > 0) { blur.enabled = true; } else { blur.enabled = false; }

		// This check runs after the enable, so a full black screen overrides any requested size.
		if (main.@object.blackScreenInterfaceComponent.getAlphaState() >= 1) {
			blur.enabled = false;
			blur.blurSize = 0;
		}
	}

	public void updateBlur () {
		float entrarBlurAmount;


		if (blurStatus == "salirBlur") {
			
			// waitTime grows at twice unscaled time, so with entrarBlur 2 each ramp takes one real
			// second and the hold takes esperarBlur/2 seconds; Lerp clamps any overshoot past 1.
			entrarBlurAmount = waitTime / entrarBlur;
			blur.blurSize = Mathf.Lerp(maxIntensity, 0, entrarBlurAmount);

			if (entrarBlurAmount >= 1) {
				blur.enabled = false;
				lastBlurStatus = "salirBlur";
				blurStatus = "";
				waitTime = 0;
			} else {
				waitTime += main.@object.getUnscaledDelta()*2;
			}

		}


		if (blurStatus == "esperarBlur") {
			if (waitTime >= esperarBlur) {
				blurStatus = "";
				lastBlurStatus = "esperarBlur";
				waitTime = 0;
			} else {
				waitTime += main.@object.getUnscaledDelta()*2;
			}
		}

		
		if (blurStatus == "entrarBlur") {
			entrarBlurAmount = waitTime / entrarBlur;
			blur.blurSize = Mathf.Lerp(0, maxIntensity, entrarBlurAmount);

			if (entrarBlurAmount >= 1) {
				blurStatus = "";
				lastBlurStatus = "entrarBlur";
				waitTime = 0;
			} else {
				waitTime += main.@object.getUnscaledDelta()*2;
			}
		}

		// Runs every frame of a peak, so the blur stays off while the black screen is fully
		// opaque.
		if (main.@object.blackScreenInterfaceComponent.getAlphaState() >= 1) {
			blur.enabled = false;
			blur.blurSize = 0;
		}
	}

	public void startEffect (float _intensity) {
	}

	public void startFullEffect (float _intensity) {
		effectType = "full";

		maxIntensity = _intensity;

		blur.enabled = true;

		blurStatus = "entrarBlur";
		waitTime = 0;
	}

	// Update is called once per frame
	public void Update () {
		

		if (effectType == "full") {
			updateBlur();
			// A finished phase clears blurStatus, and the next phase is chosen here from
			// lastBlurStatus; its first step runs on the next frame.
			if (blurStatus == "") {
				if (lastBlurStatus == "entrarBlur") {
					blurStatus = "esperarBlur";
				}
				if (lastBlurStatus == "esperarBlur") {
					blurStatus = "salirBlur";
				}
				// After the ramp down the component idles with an empty status until
				// startFullEffect is called again.
				if (lastBlurStatus == "salirBlur") {
					effectType = "full";
					blurStatus = "";
				}
			}
		}
	}

}
