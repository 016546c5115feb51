/*
 * After play is called, shows the sprite and slides it down from its starting local position at 3
 * units per second, jumping back every half second.
 */
using UnityEngine;

[System.Serializable]
public class arrowTutorial : MonoBehaviour
{
	private float delta;

	private bool isPlaying;

	private Vector3 initPosition;

	public arrowTutorial()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		delta += main.@object.getUnscaledDelta();
		// The arrow drops about 1.5 units before delta resets and it snaps back to the start.
		float num = initPosition.y - delta * 3f;
		Vector3 localPosition = base.transform.localPosition;
		float num2 = (localPosition.y = num);
		Vector3 vector2 = (base.transform.localPosition = localPosition);
		if (delta > 0.5f)
		{
			delta = 0f;
		}
	}

	public virtual void play()
	{
		if (!isPlaying)
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).enabled = true;
			isPlaying = true;
			initPosition = base.transform.localPosition;
		}
	}

	public virtual void Main()
	{
	}
}
