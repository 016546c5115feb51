using UnityEngine;

public class myTime : MonoBehaviour {
	public static float deltaTime;
	public static float unscaledDeltaTime;
	public static float time;

	// Use this for initialization
	public void Start () {

	}
	
	// Update is called once per frame
	public void Update () {
		deltaTime = Time.deltaTime;

		// Frame time is capped at 0.7 seconds so one long frame cannot jump the game clock
		// further.
		if(deltaTime > 0.7f) deltaTime = 0.7f;

		unscaledDeltaTime = Time.unscaledDeltaTime;

		time += deltaTime;	
	}
}
