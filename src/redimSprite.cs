/*
 * Animates this sprite's uniform scale with a small state machine. An empty status is idle,
 * "toBig" grows from originalSize to bigSize, and "toSmall" shrinks back, each over waitTime.
 * Hovering grows the sprite to 1.25 times in 0.2 seconds and holds it there until exit. beat loops
 * to 1.15 times and back over 0.3 seconds each way until noBeat, and blink runs one such cycle.
 * Start must run first to capture the sizes.
 */
using Boo.Lang.Runtime;

using System;

[Serializable]
public class redimSprite : UnityEngine.MonoBehaviour
{
	public bool isBeating;

	private string status;

	private float originalSize;

	private float bigSize;

	private float standardBigSize;

	private float beatSize;

	private float incrementTime;

	private float waitTime;

	private float standardWaitTime;

	private float beatWaitTime;

	private bool enter;

	private bool isBlinking;

	public redimSprite()
	{
		this.status = string.Empty;
		this.waitTime = 0.4f;
		this.standardWaitTime = 0.2f;
		this.beatWaitTime = 0.3f;
	}

	public virtual void Start()
	{
		this.originalSize = this.transform.localScale.x;
		this.beatSize = this.originalSize * 1.15f;
		this.standardBigSize = this.originalSize * 1.25f;
		this.bigSize = this.standardBigSize;
	}

	public virtual void setOriginalSize()
	{
		float num = this.originalSize;
		UnityEngine.Vector3 localScale = this.transform.localScale;
		localScale.x = num;
		this.transform.localScale = localScale;
		float num2 = this.originalSize;
		UnityEngine.Vector3 localScale2 = this.transform.localScale;
		localScale2.y = num2;
		this.transform.localScale = localScale2;
	}

	public virtual void noBeat()
	{
		if (!this.isBeating)
		{
			return;
		}
		this.isBeating = false;
		this.status = "toSmall";
	}

	public virtual void beat()
	{
		// Ignored while hovered or already beating. Otherwise an idle sprite starts growing, while
		// one that is mid-phase keeps its direction but restarts the timer with the beat sizes.
		if (this.enter)
		{
			return;
		}
		if (this.isBeating)
		{
			return;
		}
		if (this.status == string.Empty)
		{
			this.status = "toBig";
		}
		this.isBeating = true;
		this.waitTime = this.beatWaitTime;
		this.bigSize = this.beatSize;
		this.incrementTime = 0f;
	}

	public virtual void blink()
	{
		this.isBlinking = true;
		this.beat();
	}

	public virtual void Update()
	{
		if (this.status == "toBig")
		{
			// For example, with originalSize 1, bigSize 1.15 and waitTime 0.3, the scale at 0.15
			// seconds is 1.075.
			float num = UnityEngine.Mathf.Lerp(this.originalSize, this.bigSize, this.incrementTime / this.waitTime);
			UnityEngine.Vector3 localScale = this.transform.localScale;
			localScale.x = num;
			this.transform.localScale = localScale;
			float num2 = this.transform.localScale.x;
			UnityEngine.Vector3 localScale2 = this.transform.localScale;
			localScale2.y = num2;
			this.transform.localScale = localScale2;
			this.incrementTime += myTime.deltaTime;
			if (!(this.incrementTime <= this.waitTime))
			{
				this.status = string.Empty;
				if (this.isBeating)
				{
					this.status = "toSmall";
				}
				this.incrementTime = 0f;
			}
		}
		// This is not an else branch, so a grow phase that just ended while beating starts
		// shrinking on the same frame. It shrinks from bigSize, since the timer is 0.
		if (this.status == "toSmall")
		{
			float num3 = UnityEngine.Mathf.Lerp(this.bigSize, this.originalSize, this.incrementTime / this.waitTime);
			UnityEngine.Vector3 localScale3 = this.transform.localScale;
			localScale3.x = num3;
			this.transform.localScale = localScale3;
			float num4 = this.transform.localScale.x;
			UnityEngine.Vector3 localScale4 = this.transform.localScale;
			localScale4.y = num4;
			this.transform.localScale = localScale4;
			this.incrementTime += myTime.deltaTime;
			if (!(this.incrementTime <= this.waitTime))
			{
				this.status = string.Empty;
				if (this.isBeating && !this.isBlinking)
				{
					this.status = "toBig";
				}
				// A blink ends beating after this one cycle.
				this.isBeating = this.isBeating && !this.isBlinking;
				this.isBlinking = false;
				this.incrementTime = 0f;
			}
		}
	}

	public virtual void OnMouseExit()
	{
		if (!this.enter)
		{
			return;
		}
		this.enter = false;
		this.status = "toSmall";
		this.incrementTime = 0f;
	}

	/// <summary>
	/// Keeps isBeating false while hovered, so the grow phase ends by holding the enlarged size.
	/// </summary>
	public virtual void OnMouseOver()
	{
		this.isBeating = false;
	}

	public virtual void OnMouseEnter()
	{
		this.enter = true;
		this.incrementTime = 0f;
		this.status = "toBig";
		this.isBeating = false;
		this.waitTime = this.standardWaitTime;
		this.bigSize = this.standardBigSize;
	}

	public virtual void Main()
	{
	}
}
