/*
 * Pulses the font size of this object's TextMeshProUGUI between its starting size and 10% more,
 * taking 0.2 seconds each way and looping from the first frame on. Start must run before Update to
 * capture both sizes. OnMouseOver only forces the growing phase and does not reset its timer.
 */
using System;

[Serializable]
public class bigText : UnityEngine.MonoBehaviour
{
	private bool imStart;

	private TMPro.TextMeshProUGUI go;

	private float initSize;

	private float endSize;

	private string status;

	private float statusTime;

	private float totalTime;

	public bigText()
	{
		this.status = "tobig";
		this.totalTime = 0.2f;
	}

	public virtual void Update()
	{
		UnityEngine.Debug.Log((object)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.status, " "), (object)this.statusTime));
		if (this.status == "tobig")
		{
			// For example, a font size of 20 gives an endSize of 22; at statusTime 0.05 the
			// fraction is 0.25 and the size is 20.5.
			this.go.fontSize = UnityEngine.Mathf.Lerp(this.initSize, this.endSize, this.statusTime / this.totalTime);
			this.statusTime += myTime.deltaTime;
			if (!(this.statusTime <= this.totalTime))
			{
				this.statusTime = 0f;
				this.status = "tosmall";
			}
		}
		else if (this.status == "tosmall")
		{
			this.go.fontSize = UnityEngine.Mathf.Lerp(this.endSize, this.initSize, this.statusTime / this.totalTime);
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
		this.go = (TMPro.TextMeshProUGUI)this.GetComponent(typeof(TMPro.TextMeshProUGUI));
		this.initSize = this.go.fontSize;
		this.endSize = this.initSize * 1.1f;
		this.statusTime = 0f;
	}

	public virtual void OnMouseOver()
	{
		this.imStart = true;
		this.status = "tobig";
	}

	public virtual void Main()
	{
	}
}
