/*
 * Animates the font size of this object's TextMeshProUGUI with the same three states. Hovering
 * enlarges the text to 1.17 times in 0.1 seconds and holds it until exit. beat loops to 1.1 times
 * and back over 0.3 seconds each way until noBeat. Nothing animates while the diary object's
 * diaryOpen is false. With forceBeating set, beating is started in Start and restarted on enabling
 * and when a hover ends.
 */
using System;

[Serializable]
public class redimText : UnityEngine.MonoBehaviour
{
	public bool isBeating;

	public bool forceBeating;

	private redimTextStatus status;

	private float originalSize;

	private float bigSize;

	private float standardBigSize;

	private float beatSize;

	private float incrementTime;

	private float waitTime;

	private float standardWaitTime;

	private float beatWaitTime;

	private bool enter;

	private TMPro.TextMeshProUGUI txt;

	private UnityEngine.Animator animationGO;

	private diaryController diaryRef;

	public redimText()
	{
		this.status = redimTextStatus.none;
		this.waitTime = 0.4f;
		this.standardWaitTime = 0.1f;
		this.beatWaitTime = 0.3f;
	}

	public virtual void OnEnable()
	{
		// On the first enable this runs before Start, whose bigSize and status then take over. On
		// later enables, beat returns at once if isBeating is still set, leaving just the
		// restarted shrink.
		if (this.forceBeating)
		{
			this.enter = false;
			this.status = redimTextStatus.toSmall;
			this.incrementTime = 0f;
			this.beat();
		}
	}

	public virtual void Start()
	{
		this.txt = (TMPro.TextMeshProUGUI)this.GetComponent(typeof(TMPro.TextMeshProUGUI));
		this.originalSize = this.txt.fontSize;
		this.beatSize = this.txt.fontSize * 1.1f;
		this.standardBigSize = this.txt.fontSize * 1.17f;
		this.bigSize = this.standardBigSize;
		if ((UnityEngine.Animator)this.GetComponent(typeof(UnityEngine.Animator)))
		{
			this.animationGO = (UnityEngine.Animator)this.GetComponent(typeof(UnityEngine.Animator));
		}
		this.diaryRef = (diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController));
		// Unlike beat, this keeps bigSize at the hover size. Forced beating therefore uses 1.17
		// times until a hover ends and beat sets the beat size.
		if (this.forceBeating)
		{
			this.isBeating = true;
			this.status = redimTextStatus.toBig;
		}
	}

	public virtual void noBeat()
	{
		if (!this.isBeating)
		{
			return;
		}
		this.isBeating = false;
		this.status = redimTextStatus.toSmall;
	}

	public virtual void beat()
	{
		if (this.enter)
		{
			return;
		}
		if (this.isBeating)
		{
			return;
		}
		if (this.status == redimTextStatus.none)
		{
			this.status = redimTextStatus.toBig;
		}
		this.isBeating = true;
		this.waitTime = this.beatWaitTime;
		this.bigSize = this.beatSize;
		this.incrementTime = 0f;
	}

	public virtual void Update()
	{
		// The timer does not advance while the diary is closed, so an animation freezes and
		// resumes where it stopped.
		if (!this.diaryRef.diaryOpen)
		{
			return;
		}
		if (this.status == redimTextStatus.toBig)
		{
			this.txt.fontSize = UnityEngine.Mathf.Lerp(this.originalSize, this.bigSize, this.incrementTime / this.waitTime);
			this.incrementTime += myTime.deltaTime;
			if (!(this.incrementTime <= this.waitTime))
			{
				this.status = redimTextStatus.none;
				if (this.isBeating)
				{
					this.status = redimTextStatus.toSmall;
				}
				this.incrementTime = 0f;
			}
		}
		if (this.status == redimTextStatus.toSmall)
		{
			this.txt.fontSize = UnityEngine.Mathf.Lerp(this.bigSize, this.originalSize, this.incrementTime / this.waitTime);
			this.incrementTime += myTime.deltaTime;
			if (!(this.incrementTime <= this.waitTime))
			{
				this.status = redimTextStatus.none;
				if (this.isBeating)
				{
					this.status = redimTextStatus.toBig;
				}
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
		this.status = redimTextStatus.toSmall;
		this.incrementTime = 0f;
		// Beating resumes at once. beat keeps the toSmall phase just set and only swaps in the
		// beat timing and size.
		if (this.forceBeating)
		{
			this.beat();
		}
	}

	public virtual void OnMouseOver()
	{
		this.isBeating = false;
	}

	public virtual void OnMouseEnter()
	{
		this.enter = true;
		this.incrementTime = 0f;
		this.status = redimTextStatus.toBig;
		this.isBeating = false;
		this.waitTime = this.standardWaitTime;
		this.bigSize = this.standardBigSize;
	}

	public virtual void Main()
	{
	}
}
