/*
 * Switches a pair of sibling sprites, luzVerde and luzRoja, so that only red shows while the scene
 * object "clock" reads exactly one of four listed times and only green shows for any other text.
 */
using System;
using UnityEngine;

[Serializable()]
public class AlarmController : MonoBehaviour
{
	private bool ownStart;
	private SpriteRenderer green;
	private SpriteRenderer red;
	private TextMesh clock;
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// The three lookups run once, on the first Update, and stay cached from then on.
		if (!ownStart)
		{
			clock = (TextMesh)GameObject.Find("clock").GetComponent(typeof(TextMesh));
			green = (SpriteRenderer)transform.parent.Find("luzVerde")
						.gameObject.GetComponent(typeof(SpriteRenderer));
			red = (SpriteRenderer)transform.parent.Find("luzRoja")
						.gameObject.GetComponent(typeof(SpriteRenderer));
			ownStart = true;
		}
		if (clock.text == "22:00" || clock.text == "22:05" || clock.text == "22:10" || clock.text == "22:15")
		{
			((Renderer)green).enabled = false;
			((Renderer)red).enabled = true;
		}
		else
		{
			((Renderer)green).enabled = true;
			((Renderer)red).enabled = false;
		}
	}
}
