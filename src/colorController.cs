/*
 * Animates a ColorCorrectionCurves effect on this object. startColors enables it, zeroes the key
 * at index 1 on the red, green and blue curves, and starts Update. Update ramps red from 0 to 1,
 * then flickers it randomly between 0.8 and 1 each frame, while green and blue stay at 0.
 * stopColors puts all three keys back to 1 and restores the effect's earlier enabled state.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class colorController : MonoBehaviour {

	private bool started = false;

	private ColorCorrectionCurves ccc;

	private float ownTime = 0;
	private string direction = "up";
	
	private bool originalStatus;
	
	// Use this for initialization
	public new void Start () {

	}
	
	// Update is called once per frame
	public new void Update () {
		if(started) {
			// The factor 4 makes ownTime pass 1 after about 0.25 s of myTime.
			ownTime += myTime.deltaTime*4;

			if(direction == "up") {
				ccc.redChannel.MoveKey(1, new Keyframe(1, ownTime));
				
			} else {
				ccc.redChannel.MoveKey(1, new Keyframe(1, Random.Range(0.8F, 1.0F)));

			}
			
			// After the first wrap the direction stays "down", so later wraps only reset ownTime.
			if(ownTime > 1) {
				ownTime = 0;

				if(direction == "up") {
					direction = "down";

				}

			}

			ccc.UpdateParameters();

		}

	}

	public void startColors() {
		originalStatus = ((ColorCorrectionCurves) GetComponent(typeof(ColorCorrectionCurves))).enabled;
		
		((ColorCorrectionCurves) GetComponent(typeof(ColorCorrectionCurves))).enabled = true;
		
		started = true;
		direction = "up";

		ccc = (ColorCorrectionCurves) GetComponent(typeof(ColorCorrectionCurves));

		ccc.redChannel.MoveKey(1, new Keyframe(1, 0));
		ccc.greenChannel.MoveKey(1, new Keyframe(1, 0));
		ccc.blueChannel.MoveKey(1, new Keyframe(1, 0));
		
		// Runs one step at once so the new curves apply without waiting a frame.
		Update();

	}

	public void stopColors() {
		started = false;

		((ColorCorrectionCurves)GetComponent(typeof(ColorCorrectionCurves))).redChannel.MoveKey(1, new Keyframe(1, 1));
		((ColorCorrectionCurves)GetComponent(typeof(ColorCorrectionCurves))).greenChannel.MoveKey(1, new Keyframe(1, 1));
		((ColorCorrectionCurves)GetComponent(typeof(ColorCorrectionCurves))).blueChannel.MoveKey(1, new Keyframe(1, 1));

		// Uses the ccc cached by startColors, so stopColors needs startColors to have run first.
		ccc.UpdateParameters();

		((ColorCorrectionCurves) GetComponent(typeof(ColorCorrectionCurves))).enabled = originalStatus;

	}

}
