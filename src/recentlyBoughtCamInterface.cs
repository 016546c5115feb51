/*
 * Plays an intro for a newly bought camera. Start blows the scale up to 5 by 5. Update then waits
 * until statusTime reaches 6, grows the width from 1 to its original value, then grows the height
 * the same way, and stops.
 */
using System;
using UnityEngine;

[Serializable]
public class recentlyBoughtCamInterface : MonoBehaviour
{
	private bool started;
	private int blinks = 3;
	private int blinksExecuted;
	private string status = "wait";
	private float statusTime;
	private Vector3 originalScale;

	public virtual void Start()
	{
		started = true;
		originalScale = transform.localScale;
		transform.localScale = new Vector3(5, 5, 1);
	}

	public virtual void Update()
	{
		if (!started)
		{
			return;
		}
		// statusTime runs ten times faster than myTime, so the wait lasts 0.6 units and each axis
		// grows over 0.1.
		statusTime = statusTime + (myTime.deltaTime * 10);
		float x = statusTime;
		if (status == "vertical")
		{
			float y = Mathf.Lerp(1, originalScale.y, x);
			Vector3 scale = transform.localScale;
			scale.y = y;
			transform.localScale = scale;
			// The vertical step ends the intro by clearing started, so Update does nothing
			// afterwards.
			if (!(x < 1))
			{
				statusTime = 0;
				started = false;
			}
		}
		if (status == "horizontal")
		{
			float width = Mathf.Lerp(1, originalScale.x, x);
			Vector3 scale = transform.localScale;
			scale.x = width;
			transform.localScale = scale;
			if (!(x < 1))
			{
				statusTime = 0;
				status = "vertical";
			}
		}
		if (status == "wait" && !(x < 6))
		{
			statusTime = 0;
			status = "horizontal";
		}
	}
}
