/*
 * Wraps this object's AudioSource with fading pause and stop. Play starts at full volume right
 * away, while Pause and Stop only set a status and a 0.1 countdown that Update turns into a short
 * fade before pausing or stopping the source.
 */
using System;
using UnityEngine;

[Serializable]
public class phoneVoiceInterface : MonoBehaviour
{
	private string clip;
	private string status = string.Empty;
	private float statusTime;
	private AudioSource audioSource;

	public virtual void Start()
	{
		audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
	}

	public virtual void Update()
	{
		if (status == "pause" || status == "stop")
		{
			if (audioSource.volume > 0)
			{
				// statusTime counts down from 0.1, so the volume falls from 1 to 0.
				audioSource.volume = Mathf.Lerp(0, 1, statusTime * 10);
				// The countdown drops by four times the unscaled delta, so 0.1 runs out after
				// 0.025 units of unscaled time.
				statusTime = statusTime - (myTime.unscaledDeltaTime * 4);
				if (!(statusTime > 0))
				{
					audioSource.volume = 0;
					if (status == "pause")
					{
						audioSource.Pause();
					}
					if (status == "stop")
					{
						audioSource.Stop();
					}
					status = string.Empty;
				}
			}
		}
	}

	public virtual void Play()
	{
		status = "play";
		audioSource.volume = 1;
		audioSource.Play();
	}

	public virtual void Stop()
	{
		// Repeated calls while already stopping or pausing do not restart the fade.
		if (status == "stop")
		{
			return;
		}
		status = "stop";
		statusTime = 0.1f;
	}

	public virtual void Pause()
	{
		if (status == "pause")
		{
			return;
		}
		status = "pause";
		statusTime = 0.1f;
	}

	public virtual void setClip(AudioClip s)
	{
		audioSource.clip = s;
	}

	public virtual bool isPlaying()
	{
		return audioSource.isPlaying;
	}
}
