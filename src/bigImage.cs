/*
 * Pulses this object's x and y scale between its starting width and 10% more, taking 0.2 seconds
 * each way, from the first frame onward and without end. Start must run first to capture the two
 * sizes. Update then alternates the "tobig" and "tosmall" phases, timed with myTime.deltaTime, and
 * OnMouseOver only forces the growing phase.
 */
using System;

[Serializable]
public class bigImage : UnityEngine.MonoBehaviour
{
	private bool imStart;

	private UnityEngine.GameObject go;

	private float initSize;

	private float endSize;

	private string status;

	private float statusTime;

	private float totalTime;

	public bigImage()
	{
		this.status = "tobig";
		this.totalTime = 0.2f;
	}

	public virtual void Update()
	{
		UnityEngine.Debug.Log((object)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.status, " "), (object)this.statusTime));
		if (this.status == "tobig")
		{
			// Lerp clamps its fraction to 0..1. With initSize 1, endSize is 1.1, and a statusTime
			// of 0.1 gives 1.05.
			float num = UnityEngine.Mathf.Lerp(this.initSize, this.endSize, this.statusTime / this.totalTime);
			UnityEngine.Vector3 localScale = this.go.transform.localScale;
			localScale.x = num;
			this.go.transform.localScale = localScale;
			// y copies the new x, so the scale stays uniform whatever y was before.
			float num2 = this.go.transform.localScale.x;
			UnityEngine.Vector3 localScale2 = this.go.transform.localScale;
			localScale2.y = num2;
			this.go.transform.localScale = localScale2;
			this.statusTime += myTime.deltaTime;
			if (!(this.statusTime <= this.totalTime))
			{
				this.statusTime = 0f;
				this.status = "tosmall";
			}
		}
		else if (this.status == "tosmall")
		{
			float num3 = UnityEngine.Mathf.Lerp(this.endSize, this.initSize, this.statusTime / this.totalTime);
			UnityEngine.Vector3 localScale3 = this.go.transform.localScale;
			localScale3.x = num3;
			this.go.transform.localScale = localScale3;
			float num4 = this.go.transform.localScale.x;
			UnityEngine.Vector3 localScale4 = this.go.transform.localScale;
			localScale4.y = num4;
			this.go.transform.localScale = localScale4;
			this.statusTime += myTime.deltaTime;
			if (!(this.statusTime <= this.totalTime))
			{
				this.statusTime = 0f;
				this.status = "tobig";
			}
		}
	}

	public virtual void Start()
	{
		this.go = this.gameObject;
		this.initSize = this.go.transform.localScale.x;
		this.endSize = this.initSize * 1.1f;
		this.statusTime = 0f;
	}

	/// <summary>
	/// This is called every frame while the pointer is over the object. statusTime is kept, so the
	/// grow phase resumes at the current fraction rather than from the start.
	/// </summary>
	public virtual void OnMouseOver()
	{
		this.imStart = true;
		this.status = "tobig";
	}

	public virtual void Main()
	{
	}
}
