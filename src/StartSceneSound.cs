using UnityEngine;

[System.Serializable]
public class StartSceneSound : MonoBehaviour
{
	private AudioSource aSource;
	private AudioSource aSource2;
	private AudioSource aSource3;
	private AudioSource aSource4;

	private float tween = 0;
	public AudioClip christmasMusic;
	public virtual void Start ()
	{
		aSource = (AudioSource)GetComponent(typeof(AudioSource));
		aSource2 = (AudioSource)transform.GetChild(0).GetComponent(typeof(AudioSource));
		aSource3 = (AudioSource)transform.GetChild(1).GetComponent(typeof(AudioSource));
		aSource4 = (AudioSource)(GameObject.Find("videoMonitor").gameObject.GetComponent(typeof(AudioSource)));

		// When the system clock's month is 12 and the day is above 22, the second source's clip is
		// swapped for christmasMusic before it plays.
		if(System.DateTime.Now.Month == 12) 
			if(System.DateTime.Now.Day>22)
				aSource2.clip = christmasMusic;

		aSource.Play();
	}

	private bool toDownBool;

	public virtual void toDown()
	{
		toDownBool = true;
		tween = 0;
	}

	private bool finish = false;

	public virtual void Update()
	{
		if(toDownBool)
		{
			aSource.volume = Mathf.Lerp(1, 0, tween);
			aSource2.volume = Mathf.Lerp(1, 0, tween);
			aSource3.volume = Mathf.Lerp(0.3f, 0, tween);
			aSource4.volume = Mathf.Lerp(0.1f, 0, tween);
			tween+=Time.unscaledDeltaTime;
		}
		else
		{
			if (finish) return;
			// Frames whose delta is above 0.2 seconds are skipped entirely, so one long hitch
			// can't jump the fade forward.
			if (Time.unscaledDeltaTime > 0.2f) return;
			if(tween <= 1)
			{
				aSource.volume = Mathf.Lerp(0, 1, tween);
				aSource3.volume = Mathf.Lerp(0, 0.3f, tween);
				aSource4.volume = Mathf.Lerp(0, 0.1f, tween);
			}
			else if(tween > 4)
			{
				aSource2.Play();
				finish = true;
			}

			tween+=Time.unscaledDeltaTime;
		}
	}

	public virtual void Main (){}
}
