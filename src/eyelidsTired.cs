/*
 * Animates the upper and lower eyelid overlays, the camera height and the blur to play tired
 * blinks and, optionally, a full close into fast-forwarded time. startEffectClose arms a
 * string-driven state machine that Update steps each frame. It goes from init through one or two
 * small blinks (preCierre/preAbre), then either to abriendoAmago, which only restores time, or to
 * cerrando, which shuts the lids, dips the camera and speeds time up. The lower lid mirrors the
 * upper lid's y, headTired is told partway through, and startEffectOpen plays the reverse.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class eyelidsTired : MonoBehaviour {
	float waitTime = 0;
	public string eyelidsStatus = ""; 
	public float eyelidsSpeed = 1.5f;
	float eyelidsOriginalSpeed = 1;

	bool eyelidsActivated = false;

	bool withHead = false;
	float headThreshold;
	public bool amago = true;
	bool headNotified = false;

	/// <summary>
	/// Target camera y for the dip, drawn for each close between -20 and -50.
	/// </summary>
	float headMovement;

	GameObject camGO;

	int beforeClose;
	int beforeCloseCount;

	GameObject pSuperior;
	GameObject pInferior;

	/// <summary>
	/// Puts both lids back at 138 and its mirror without touching the state, the camera or the
	/// blur.
	/// </summary>
	public void stop () {
		int xx = 138;
		Vector3 npos = pSuperior.transform.position;
		npos.y = xx;
		pSuperior.transform.position = npos;

		float v3 = -pSuperior.transform.position.y;

		Vector3 nposb = pInferior.transform.position;
		nposb.y = v3;
		pInferior.transform.position = nposb;
	}

	// Use this for initialization
	public void Start () {
		waitTime = UnityEngine.Random.Range(0, 5);
		eyelidsOriginalSpeed = eyelidsSpeed;

		camGO = main.getObject("MainCamera");

		pSuperior = main.getObject("parpadoSuperior");
		pInferior = main.getObject("parpadoInferior");

	}
	
	public void updateEyelids () {
		if (eyelidsStatus == "abriendo") {

			// Opening first restores normal time, undoing the fast-forward set when cerrando
			// finished.
			main.@object.ignoreSpeed = false;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;

			float mapaBits = waitTime / eyelidsSpeed;
			
			((blurTired)(GetComponent(typeof(blurTired)))).setBlur(Mathf.SmoothStep(5, 0, mapaBits));

			waitTime += main.@object.getUnscaledDelta();

			float valor = Mathf.SmoothStep(-20, 138, mapaBits);
			Vector3 npos = pSuperior.transform.position;
			npos.y = valor;
			pSuperior.transform.position = npos;

			// The lower lid takes the negated upper y, so both lids move symmetrically.
			float tpos = -pSuperior.transform.position.y;

			Vector3 nposb = pInferior.transform.position;
			nposb.y = tpos;
			pInferior.transform.position = nposb;

			float mov = Mathf.SmoothStep(headMovement, 0, mapaBits);
			Vector3 npos2 = camGO.transform.position;
			npos2.y = mov;
			camGO.transform.position = npos2;


			// This object's y is kept equal to the camera's so it moves with the dip.
			float v3 = camGO.transform.position.y;
			Vector3 npos3 = transform.position;
			npos3.y = v3;
			transform.position = npos3;



			if (withHead == true && headNotified == false && mapaBits > headThreshold) {
				headNotified = true;
				((headTired)(GetComponent(typeof(headTired)))).startEffectOpen();
			}

			// On a complete open the audio cutoff is lifted and the machine goes idle.
			if (mapaBits >= 1) {
				((mixerController)main.getObject("sounds").GetComponent(typeof(mixerController))).disableCutoff();
				
				eyelidsStatus = "";
				waitTime = UnityEngine.Random.Range(0, 5);
				eyelidsActivated = false;
			}
		}
		if (eyelidsStatus == "abriendoAmago") {
			
			main.@object.ignoreSpeed = false;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;

			waitTime += main.@object.getUnscaledDelta();

			waitTime = UnityEngine.Random.Range(0, 5);
			eyelidsActivated = false;
			eyelidsStatus = "";
		}

		// With the head roll, the close ends once the black screen's background alpha reaches 1.
		// The lids snap back to 138/-138, the camera height and blur return to zero, and the
		// machine stops.
		if (eyelidsStatus == "esperando" && withHead == true) {
			if (((blackScreenInterface)main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface))).getBgAlphaState() >= 1) {
				Debug.Log("LLEGO A ENTRAR AQUI");
				eyelidsStatus = "";
				
				float v3 = camGO.transform.position.y;
				Vector3 npos3 = transform.position;
				npos3.y = v3;
				transform.position = npos3;


				int xx = 138;
				Vector3 npos = pSuperior.transform.position;
				npos.y = xx;
				pSuperior.transform.position = npos;

				int talto = -138;
				Vector3 nposb = pInferior.transform.position;
				nposb.y = talto;
				pInferior.transform.position = nposb;


				eyelidsActivated = false;

				int z = 0;
				Vector3 npos2 = camGO.transform.position;
				npos2.y = z;
				camGO.transform.position = npos2;

				((blurTired)(GetComponent(typeof(blurTired)))).setBlur(0);
			}	
		}


		if (eyelidsStatus == "cerrando") {
			// mapaBits is progress from 0 to 1 over eyelidsSpeed seconds; the upper lid goes from
			// 138 to -20 while blur rises to 5.
			float mapaBits = waitTime / eyelidsSpeed;

			waitTime += main.@object.getUnscaledDelta();


			float valor = Mathf.SmoothStep(138, -20, mapaBits);
			Vector3 npos = pSuperior.transform.position;
			npos.y = valor;
			pSuperior.transform.position = npos;

			float tpos = -pSuperior.transform.position.y;

			Vector3 nposb = pInferior.transform.position;
			nposb.y = tpos;
			pInferior.transform.position = nposb;

			float mov = Mathf.SmoothStep(0, headMovement, mapaBits);
			Vector3 npos2 = camGO.transform.position;
			npos2.y = mov;
			camGO.transform.position = npos2;

			float v3 = camGO.transform.position.y;
			Vector3 npos3 = transform.position;
			npos3.y = v3;
			transform.position = npos3;

			((blurTired)(GetComponent(typeof(blurTired)))).setBlur(Mathf.SmoothStep(0, 5, mapaBits));
			// headThreshold is redrawn only when withHead is true and amago is false; crossing it
			// starts headTired's roll once per close.
			if (withHead == true && headNotified == false && mapaBits > headThreshold) {
				headNotified = true;
				((headTired)(GetComponent(typeof(headTired)))).startEffectClose();
			}

			// When fully closed, time scale jumps to a random whole number from 8 to 15 and
			// fixedDeltaTime to 4, ignoreSpeed is set, and the machine waits in esperando.
			if (mapaBits >= 1) {
				main.@object.ignoreSpeed = true;
				Time.timeScale = UnityEngine.Random.Range(8, 16); Time.fixedDeltaTime = 4; 

				eyelidsStatus = "esperando";
				headNotified = false;
				waitTime = 0;
			}
		}

		if (eyelidsStatus == "preAbre") {
			// Small blinks use a fixed one-second period, whatever eyelidsSpeed is, moving between
			// 138 and 70 with blur up to 2.
			float mapaBits = waitTime / 1;
			
			waitTime += main.@object.getUnscaledDelta();

			float valor = Mathf.SmoothStep(70, 138, mapaBits);
			Vector3 npos = pSuperior.transform.position;
			npos.y = valor;
			pSuperior.transform.position = npos;


			float tpos = -pSuperior.transform.position.y;

			Vector3 nposb = pInferior.transform.position;
			nposb.y = tpos;
			pInferior.transform.position = nposb;


			((blurTired)(GetComponent(typeof(blurTired)))).setBlur(Mathf.SmoothStep(2, 0, mapaBits));
			
			// beforeClose is 0 or 1, so the final step follows one or two small blinks. With
			// beforeClose 0, the first reopen already sees count 1 > 0. preCierre is checked later
			// in this method, so a new blink starts in the same frame.
			if (mapaBits >= 1) {
				eyelidsStatus = "preCierre";
				if (beforeCloseCount > beforeClose) {
					if (amago == true) eyelidsStatus = "abriendoAmago"; else eyelidsStatus = "cerrando";
				}
				waitTime = 0;
			}
		}



		if (eyelidsStatus == "preCierre") {
			float mapaBits = waitTime / 1;
			waitTime += main.@object.getUnscaledDelta();

			float valor = Mathf.SmoothStep(138, 70, mapaBits);
			Vector3 npos = pSuperior.transform.position;
			npos.y = valor;
			pSuperior.transform.position = npos;

			
			float tpos = -pSuperior.transform.position.y;

			Vector3 nposb = pInferior.transform.position;
			nposb.y = tpos;
			pInferior.transform.position = nposb;

			((blurTired)(GetComponent(typeof(blurTired)))).setBlur(Mathf.SmoothStep(0, 2, mapaBits));
			     
			if (mapaBits >= 1) {
				
				eyelidsStatus = "preAbre";
				waitTime = 0;
				beforeCloseCount ++;
			}
		}

		// Waits just over one second of unscaled time after activation before the first blink.
		if (eyelidsStatus == "init") {
			waitTime += main.@object.getUnscaledDelta();

			if (waitTime > 1) {
				waitTime += main.@object.getUnscaledDelta();

				eyelidsStatus = "preCierre";
				waitTime = 0;
			}
		}

		// This check comes last, so init starts on the frame after activation.
		if (eyelidsStatus == "" && eyelidsActivated == true) {
			eyelidsStatus = "init";			
		}
	}

	public int startEffectClose (bool _withHead) {
		// Integer Random.Range excludes the max, so beforeClose is 0 or 1.
		beforeClose = UnityEngine.Random.Range(0, 2);
		beforeCloseCount = 0;

		withHead = _withHead;
		eyelidsActivated = true;

		// Each start draws a speed within ten percent of the value captured in Start; 1.5 gives
		// 1.35 to 1.65 seconds.
		float p = eyelidsOriginalSpeed/10;
		eyelidsSpeed = UnityEngine.Random.Range(eyelidsOriginalSpeed - p, eyelidsOriginalSpeed + p);

		eyelidsStatus = "";

		headMovement = UnityEngine.Random.Range(-20, -50);

		if (withHead == true && amago == false) {
			headThreshold = UnityEngine.Random.Range(0, 0.3f);

			headNotified = false;
		}

		return beforeClose;
	}

	/// <summary>
	/// Switches straight to abriendo with a freshly drawn speed.
	/// </summary>
	public void startEffectOpen () {
		eyelidsStatus = "abriendo";
		eyelidsActivated = true;
		
		float p = eyelidsOriginalSpeed/10;
		eyelidsSpeed = UnityEngine.Random.Range(eyelidsOriginalSpeed - p, eyelidsOriginalSpeed + p);
	}

	// Update is called once per frame
	public void Update () {
		if (eyelidsActivated == true) updateEyelids();
	}

}
