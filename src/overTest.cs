/*
 * While the pointer is over this object, makes another scene object, looked up by name through
 * main.getObject, grow and shrink by turns for 0.4 seconds each. When the pointer leaves, that
 * object's first recorded scale is restored. Update does nothing until OnMouseOver sets imStart,
 * and the lookup happens on the first such frame.
 */
using Boo.Lang.Runtime;

using System;

[Serializable]
public class overTest : UnityEngine.MonoBehaviour
{
	private bool imStart;

	private UnityEngine.GameObject go;

	private float initSize;

	private string status;

	private float statusTime;

	public overTest()
	{
		this.status = "tobig";
	}

	public virtual void Update()
	{
		if (!this.imStart)
		{
			return;
		}
		// The lookup is lazy so that initSize records the scale before any change made here.
		if (!this.go)
		{
			this.go = main.getObject("diaryWordtelefonoDanielMorrowAction");
			this.initSize = this.go.transform.localScale.x;
		}
		if (this.status == "tobig")
		{
			// Grows at a fixed rate rather than by interpolation. At 0.03 units per second over
			// 0.4 seconds this adds about 0.012 per phase, which the shrinking phase takes back.
			float num = this.go.transform.localScale.x + myTime.deltaTime * 0.03f;
			UnityEngine.Vector3 localScale = this.go.transform.localScale;
			localScale.x = num;
			this.go.transform.localScale = localScale;
			float num2 = this.go.transform.localScale.x;
			UnityEngine.Vector3 localScale2 = this.go.transform.localScale;
			localScale2.y = num2;
			this.go.transform.localScale = localScale2;
			this.statusTime += myTime.deltaTime;
			if (!(this.statusTime <= 0.4f))
			{
				this.statusTime = 0f;
				this.status = "tosmall";
			}
		}
		else if (this.status == "tosmall")
		{
			float num3 = this.go.transform.localScale.x - myTime.deltaTime * 0.03f;
			UnityEngine.Vector3 localScale3 = this.go.transform.localScale;
			localScale3.x = num3;
			this.go.transform.localScale = localScale3;
			float num4 = this.go.transform.localScale.x;
			UnityEngine.Vector3 localScale4 = this.go.transform.localScale;
			localScale4.y = num4;
			this.go.transform.localScale = localScale4;
			this.statusTime += myTime.deltaTime;
			if (!(this.statusTime <= 0.4f))
			{
				this.statusTime = 0f;
				this.status = "tobig";
			}
		}
	}

	/// <summary>
	/// status and statusTime are left as they are, so the next hover resumes the phase where it
	/// stopped.
	/// </summary>
	public virtual void OnMouseExit()
	{
		this.imStart = false;
		float num = this.initSize;
		UnityEngine.Vector3 localScale = this.go.transform.localScale;
		localScale.x = num;
		this.go.transform.localScale = localScale;
		float num2 = this.initSize;
		UnityEngine.Vector3 localScale2 = this.go.transform.localScale;
		localScale2.y = num2;
		this.go.transform.localScale = localScale2;
	}

	public virtual void OnMouseOver()
	{
		this.imStart = true;
	}

	public virtual void Main()
	{
	}
}
