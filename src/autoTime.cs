/*
 * Mirrors the text of the scene object named "clock" onto this object whenever that text changes.
 * It either turns two child hands or copies the text into this object's TextMeshPro label. Start
 * picks one of the two paths from analogClock and resolves only the references that path needs, so
 * analogClock has to be set before Start runs.
 */
using Boo.Lang.Runtime;

using System;

[Serializable]
public class autoTime : UnityEngine.MonoBehaviour
{
	private TMPro.TextMeshPro tm;

	private StoryItemInterface item;

	private UnityEngine.TextMesh clock;

	private UnityEngine.Transform min;

	private UnityEngine.Transform hour;

	private float hoursToDegrees;

	private float minutesToDegrees;

	private float secondsToDegrees;

	private string lastTime;

	private string actualTime;

	public bool analogClock;

	public autoTime()
	{
		this.lastTime = string.Empty;
		this.actualTime = string.Empty;
	}

	public virtual void Start()
	{
		this.clock = (UnityEngine.TextMesh)UnityEngine.GameObject.Find("clock").GetComponent(typeof(UnityEngine.TextMesh));
		this.item = (StoryItemInterface)this.GetComponent(typeof(StoryItemInterface));
		if (this.analogClock)
		{
			this.min = this.transform.Find("minutero").transform;
			this.hour = this.transform.Find("hora").transform;
			this.hoursToDegrees = 30f;
			this.minutesToDegrees = 6f;
			this.secondsToDegrees = 6f;
		}
		else
		{
			this.tm = (TMPro.TextMeshPro)this.GetComponent(typeof(TMPro.TextMeshPro));
		}
	}

	public virtual void Update()
	{
		this.actualTime = this.clock.text;
		if (!(this.actualTime == this.lastTime))
		{
			this.lastTime = this.clock.text;
			// Splits on the colon character. In analog mode, a reading without a colon or with
			// non-numeric parts makes the parsing below throw.
			string[] array = this.lastTime.Split(":"[0]);
			if (this.analogClock)
			{
				System.DateTime dateTime = new System.DateTime((long)main.time);
				// Negative angles turn the hands clockwise. For example, "10:30" gives -300
				// degrees for the hour hand and -180 for the minute hand, so the hour hand jumps
				// only between whole hours.
				this.hour.localRotation = UnityEngine.Quaternion.Euler(0f, 0f, int.Parse(array[0]) * -this.hoursToDegrees);
				this.min.localRotation = UnityEngine.Quaternion.Euler(0f, 0f, int.Parse(array[1]) * -this.minutesToDegrees);
			}
			else
			{
				if (this.tm)
				{
					this.tm.text = this.clock.text;
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
