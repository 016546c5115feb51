/*
 * Drives the tiredness effect from a level name by sending work to the blurTired, eyelidsTired and
 * headTired components on this object and to the sound mixer's cutoff. setTired is the guarded
 * path: it snaps this object to the camera's x and then stops early in several screen states.
 * forceSetTired runs the same level dispatch without those checks. stop resets and disables all
 * three components.
 */
using UnityEngine;
using System;

public class TiredEffectManager : MonoBehaviour {
	float timeToWait = 10;
	public bool activated = false;
	public bool stopped = false;

	/// <summary>
	/// Once stopped is set, setTired ignores every later call; nothing in this class clears it.
	/// </summary>
	public void stop () {
		stopped = true;

		((blurTired)(GetComponent(typeof(blurTired)))).setBlur(0);
		((headTired)(GetComponent(typeof(headTired)))).stop();
		((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).stop();
		((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).enabled = false;
		((blurTired)(GetComponent(typeof(blurTired)))).enabled = false;
		((headTired)(GetComponent(typeof(headTired)))).enabled = false;

		((mixerController)main.getObject("sounds").GetComponent(typeof(mixerController))).disableCutoff();
	}

	/// <summary>
	/// Unlike setTired, this ignores stopped and every screen check, and its veryHigh branch leaves
	/// the mouse object, the cursor lock and the hour window alone.
	/// </summary>
	public void forceSetTired (string t) {
		float x = main.getObject("MainCamera").transform.position.x;
		Vector3 pos = transform.position;
		pos.x = x;
		transform.position = pos;

		((Animator)main.getObject("sleepForeground").GetComponent(typeof(Animator))).Play("aviso");


		activated = true;

		if (t == "low") ((blurTired)(GetComponent(typeof(blurTired)))).startFullEffect(3);
		if (t == "medium") ((blurTired)(GetComponent(typeof(blurTired)))).startFullEffect(5);
		if (t == "mediumParpados") ((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).startEffectClose(false);
		if (t == "high") {
			((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).startEffectClose(false);
			((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).amago = true;
		}
		if (t == "veryHigh") {

			((mixerController)main.getObject("sounds").GetComponent(typeof(mixerController))).enableCutoff();

			((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).amago = false;

			((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).startEffectClose(true);
		}
	}

	public void setTired (string t) {
		if (stopped == true) return;
		float x = main.getObject("MainCamera").transform.position.x;
		Vector3 pos = transform.position;
		pos.x = x;
		transform.position = pos;

		// The early returns run in order: paused clock, summary shown, black screen with alpha
		// above 0, menu at the origin, preEnding set.
		if (main.@object.pauseClockGO.isActive() == true) return;


		if (main.getObject("Summary").activeInHierarchy == true) return;

		if (main.@object.blackScreenInterfaceComponent.getAlphaState() > 0) return;

		if (main.getObject("menu").transform.position.x == 0 && main.getObject("menu").transform.position.y == 0) return;


		if (main.@object.preEnding == true) return;

		((Animator)main.getObject("sleepForeground").GetComponent(typeof(Animator))).Play("aviso");


		activated = true;

		// low and medium play one timed blur peak of size 3 or 5; an unmatched level only plays
		// the warning and sets activated.
		if (t == "low") ((blurTired)(GetComponent(typeof(blurTired)))).startFullEffect(3);
		if (t == "medium") ((blurTired)(GetComponent(typeof(blurTired)))).startFullEffect(5);
		if (t == "mediumParpados") ((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).startEffectClose(false);
		if (t == "high") {
			((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).startEffectClose(false);
			((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).amago = true;
		}
		if (t == "veryHigh") {
			// veryHigh is skipped from 8:21 through 9:19. The warning and activated are already
			// set by then, so at 8:45 only the warning plays.
			if (main.hour == 8 && main.minutes > 20) return;
			if (main.hour == 9 && main.minutes < 20) return;

			main.getObject("mouse").SetActive(false);
			Cursor.lockState = CursorLockMode.Locked;

			((mixerController)main.getObject("sounds").GetComponent(typeof(mixerController))).enableCutoff();

			((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).amago = false;

			((eyelidsTired)(GetComponent(typeof(eyelidsTired)))).startEffectClose(true);
		}
	}

	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {


		// With the debug flag on, n triggers veryHigh and m triggers high through the guarded
		// path.
		if (Convert.ToBoolean(main.genericConfig["debug"]) == true && Input.GetKeyDown("n") == true) setTired("veryHigh");
		if (Convert.ToBoolean(main.genericConfig["debug"]) == true && Input.GetKeyDown("m") == true) setTired("high");
	}
}
