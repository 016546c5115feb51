/*
 * Pulses a TextMeshPro label's alpha in a loop. Start dims it to 0.75, then Update runs a rise,
 * hold and fall cycle, with each stage chosen by the @goto string and timed by timeMod, and a
 * random pause between cycles.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable()]
public class marqueeController1 : MonoBehaviour
{
	private float time = 1f;
	private bool on = true;
	private TMPro.TextMeshPro tmp;
	/// <summary>
	/// The first pulse starts after 20 seconds.
	/// </summary>
	private float waitTime = 20;
	private float timeMod;
	private string @goto = "up";
	public virtual void Start()
	{
		tmp = (TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro));
		float a = 0.75f;
		Color color = ((TMPro.TMP_Text)tmp).color;
		color.a = a;
		((TMPro.TMP_Text)tmp).color = color;
	}

	public virtual void Update()
	{
		// The pause counts scaled time, so a time scale of zero freezes the pulse.
		waitTime -= Time.deltaTime;
		if (!(waitTime <= 0))
		{
			return;
		}
		// timeMod goes back to 0 at each stage change, so every stage is timed from its own start.
		timeMod += Time.deltaTime;
		float a;
		Color color;
		if (@goto == "up")
		{
			// Doubling timeMod makes each ramp last 0.5 s. Alpha rises from 0.75 to 1, holds for 1
			// s, falls back, then waits 1–3 s.
			a = Mathf.Lerp(0.75f, (float)1, timeMod * 2);
			color = ((TMPro.TMP_Text)tmp).color;
			color.a = a;
			((TMPro.TMP_Text)tmp).color = color;
			if (!(timeMod * 2 <= 1))
			{
				timeMod = 0;
				@goto = "wait";
			}
		}
		else if (@goto == "wait")
		{
			if (!(timeMod <= 1))
			{
				timeMod = 0;
				@goto = "down";
			}
		}
		else
		{
			float a2 = Mathf.Lerp((float)1, 0.75f, timeMod * 2);
			Color color2 = ((TMPro.TMP_Text)tmp).color;
			color2.a = a2;
			((TMPro.TMP_Text)tmp).color = color2;
			if (!(timeMod * 2 <= 1))
			{
				timeMod = 0;
				@goto = "up";
				waitTime = Random.Range(1f, 3f);
			}
		}
	}
}
