/*
 * Rolls the main camera about its view axis as the head nods off, then puts the player to bed.
 * startEffectClose picks a roll and arms Update. Update moves from the empty status to cerrando
 * and rolls over two unscaled seconds. In esperando it calls the bed's sleep(4, true) when sleep
 * is set, then resets the rotation.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class headTired : MonoBehaviour {

	bool isPlaying = false;

	float waitTime = 0;
	string rotationStatus = ""; 
	// cerrando - 2000ms

	public float rotationSpeed = 1;
	bool rotationActivated = false;

	GameObject camGO;

	float camDirection;

	public bool sleep = true;

	public void stop () {
		Quaternion orn = Quaternion.identity;
		orn.eulerAngles = new Vector3(0, 0, 0);
		camGO.transform.rotation = orn;
	}

	// Use this for initialization
	public void Start () {
		camGO = main.getObject("MainCamera");
	}
	
	public void updateRotation () {
		if (rotationStatus == "abriendo") {
			waitTime += main.@object.getUnscaledDelta();
		}

		if (rotationStatus == "esperando") {
			Debug.Log("Pongo dormir");
			if (sleep == true) {
				((bedController)(main.getObject("bed").GetComponent(typeof(bedController)))).sleep(4, true);
			}

			rotationStatus = "";
			Quaternion orn = Quaternion.identity;
			orn.eulerAngles = new Vector3(0, 0, 0);
			camGO.transform.rotation = orn;
			rotationActivated = false;
		}

		if (rotationStatus == "cerrando") {
			waitTime += main.@object.getUnscaledDelta();
			// yz is progress over two seconds; at one second SmoothStep gives half of
			// camDirection.
			float yz = waitTime / 2;

			Quaternion orn = Quaternion.identity;
			orn.eulerAngles = new Vector3(0, 0, Mathf.SmoothStep(0, camDirection, yz));
			camGO.transform.rotation = orn;

			if (waitTime > 2) {
				waitTime = 0;
				rotationStatus = "esperando";
			}
		}

		if (rotationStatus == "") {
			waitTime = 0;
			rotationStatus = "cerrando";
		}
	}

	public void startEffectClose () {
		Debug.Log("startEffectClose");
		// Integer Range gives a whole roll of -2 to 1 degrees.
		camDirection = UnityEngine.Random.Range(-2, 2);
		rotationActivated = true;
		rotationStatus = "";
	}

	public void startEffectOpen () {
		Debug.Log("startEffectOpen");
		rotationStatus = "abriendo";
		rotationActivated = true;
	}

	// Update is called once per frame
	public void Update () {
		if (rotationActivated == true) updateRotation();
	}

}
