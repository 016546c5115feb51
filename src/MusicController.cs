/*
 * Plays daytime background music, alternating between two pools of clips and picking each next
 * clip at random while avoiding recent repeats. It also plays a cough once per game day and a
 * one-off knock sound on day 7. Each frame, Update decides whether to cough, let checkMusic
 * advance the playlist, or fade the music out at night. checkMusic counts down a silent gap in
 * waitTime before starting the next clip. setFBI and setFbiKnock swap both pools to the classical
 * lists, and collectData and setData persist the consumed sets and counters.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MusicController : MonoBehaviour
{
	public AudioClip[] musicsA;
	public AudioClip[] musicsB;
	/// <summary>
	/// Keys are clip indices as strings and values are true; an index present here is skipped when
	/// picking from musicsA.
	/// </summary>
	private Hashtable musicsAConsumed;
	private Hashtable musicsBConsumed;
	public AudioClip[] musicsClassicalA;
	public AudioClip[] musicsClassicalB;
	public AudioClip firstFBISong;
	public AudioClip coughClip;
	public AudioClip genericEnd;
	public AudioClip dcbEnd;
	public AudioClip ticketEnd;
	public AudioClip cageEnd;
	public AudioClip fbiSound;
	private bool fbiKnock;
	private bool mustPlayFirstFBI;
	private int lastCough;
	private bool firstTime;
	private bool recentlyCough;
	/// <summary>
	/// Seconds of silence before the next clip starts, counted down by myTime.deltaTime in
	/// checkMusic.
	/// </summary>
	private float waitTime;
	private int lastPlayedA;
	private int lastPlayedB;
	/// <summary>
	/// Starts as B so the first pick comes from musicsA.
	/// </summary>
	private string lastPlayed;
	private int countA;
	private int countB;
	private AudioSource aSource;

	public MusicController()
	{
		this.musicsAConsumed = new Hashtable();
		this.musicsBConsumed = new Hashtable();
		this.firstTime = true;
		this.waitTime = 20f;
		this.lastPlayed = "B";
	}

	public virtual void Start()
	{
		this.aSource = (AudioSource)this.GetComponent(typeof(AudioSource));
	}

	public virtual Hashtable collectData()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["musicsAConsumed"] = this.musicsAConsumed;
		hashtable["musicsBConsumed"] = this.musicsBConsumed;
		hashtable["lastCough"] = this.lastCough;
		hashtable["countA"] = this.countA;
		hashtable["countB"] = this.countB;
		hashtable["lastPlayedA"] = this.lastPlayedA;
		hashtable["lastPlayedB"] = this.lastPlayedB;
		return hashtable;
	}

	public virtual void setData(Hashtable load)
	{
		MusicController musicController = this;
		object obj = load["musicsAConsumed"];
		while (!(obj is Hashtable))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
		}
		musicController.musicsAConsumed = (Hashtable)obj;
		MusicController musicController2 = this;
		object obj2 = load["musicsBConsumed"];
		while (!(obj2 is Hashtable))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(Hashtable));
		}
		musicController2.musicsBConsumed = (Hashtable)obj2;
		this.lastCough = RuntimeServices.UnboxInt32(load["lastCough"]);
		this.countA = RuntimeServices.UnboxInt32(load["countA"]);
		this.countB = RuntimeServices.UnboxInt32(load["countB"]);
		this.lastPlayedA = RuntimeServices.UnboxInt32(load["lastPlayedA"]);
		this.lastPlayedB = RuntimeServices.UnboxInt32(load["lastPlayedB"]);
	}

	public virtual void startEndMusic(string end)
	{
		((AudioSource)main.getObject("endMusic").GetComponent(typeof(AudioSource))).loop = true;
		// finalMalo, finalRegular and finalBueno each have their own clip; any other name gets
		// genericEnd, and every case loops.
		if (end == "finalMalo")
		{
			((AudioSource)main.getObject("endMusic").GetComponent(typeof(AudioSource))).clip = this.ticketEnd;
		}
		else if (end == "finalRegular")
		{
			((AudioSource)main.getObject("endMusic").GetComponent(typeof(AudioSource))).clip = this.cageEnd;
		}
		else if (end == "finalBueno")
		{
			((AudioSource)main.getObject("endMusic").GetComponent(typeof(AudioSource))).clip = this.dcbEnd;
		}
		else
		{
			((AudioSource)main.getObject("endMusic").GetComponent(typeof(AudioSource))).clip = this.genericEnd;
		}
		((AudioSource)main.getObject("endMusic").GetComponent(typeof(AudioSource))).Play();
		((AudioController)main.getObject("endMusic").GetComponent(typeof(AudioController))).max();
	}

	public virtual void stopSounds()
	{
		((AudioController)main.getObject("music").GetComponent(typeof(AudioController))).addModify("fullDown");
		((AudioController)main.getObject("fondo1Sound").GetComponent(typeof(AudioController))).addModify("fullDown");
		((AudioController)main.getObject("fondo2Sound").GetComponent(typeof(AudioController))).addModify("fullDown");
	}

	public virtual void cough()
	{
		this.lastCough = main.day;
		((AudioSource)this.GetComponent(typeof(AudioSource))).clip = this.coughClip;
		((AudioSource)this.GetComponent(typeof(AudioSource))).time = 0f;
		((AudioSource)this.GetComponent(typeof(AudioSource))).Play();
		// A one-second gap: checkMusic waits while the cough is playing, then starts a music clip
		// about a second after it ends.
		this.waitTime = 1;
		this.recentlyCough = false;
	}

	public virtual void fadeOut()
	{
		((AudioController)this.GetComponent(typeof(AudioController))).addModify("fullDown");
	}

	/// <summary>
	/// Switches both pools to the classical lists and clears the consumed sets, whose indices
	/// refer to the old pools.
	/// </summary>
	public virtual void setFBI()
	{
		// Setting fbiKnock keeps checkMusic out of the day-7 knock branch.
		this.fbiKnock = true;
		this.musicsA = this.musicsClassicalA;
		this.musicsB = this.musicsClassicalB;
		this.musicsAConsumed = new Hashtable();
		this.musicsBConsumed = new Hashtable();
	}

	public virtual void setFbiKnock()
	{
		this.fbiKnock = true;
		((AudioController)this.GetComponent(typeof(AudioController))).addModify("fullDownStop");
		// Waits 20 seconds of silence before the first classical clip, after the fullDownStop
		// modifier is applied to this object's AudioController.
		this.waitTime = 20;
		this.musicsA = this.musicsClassicalA;
		this.musicsB = this.musicsClassicalB;
		this.musicsAConsumed = new Hashtable();
		this.musicsBConsumed = new Hashtable();
	}

	public virtual void fadeIn()
	{
		((AudioSource)this.GetComponent(typeof(AudioSource))).Stop();
		// Only between 8:00 and 21:59 does it pick a clip at once and start it 10 to 39 seconds
		// in; the volume is raised in every case.
		if (main.hour >= 8 && main.hour < 22)
		{
			this.waitTime = 0;
			this.checkMusic();
			((AudioSource)this.GetComponent(typeof(AudioSource))).time = UnityEngine.Random.Range(10, 40);
		}
		((AudioController)this.GetComponent(typeof(AudioController))).addModify("up");
	}

	public virtual void checkMusic()
	{
		// When main.day is 7, from hour 8 on and before fbiKnock is set, the knock sound plays
		// whenever the source is idle. mustPlayFirstFBI then makes the following clip
		// firstFBISong.
		if (main.day + 1 == 8 && !this.fbiKnock && main.hour >= 8)
		{
			if (((AudioSource)this.GetComponent(typeof(AudioSource))).isPlaying)
			{
				return;
			}
			((AudioSource)this.GetComponent(typeof(AudioSource))).clip = this.fbiSound;
			((AudioSource)this.GetComponent(typeof(AudioSource))).time = 0f;
			this.mustPlayFirstFBI = true;
			((AudioSource)this.GetComponent(typeof(AudioSource))).Play();
		}
		else
		{
			if (((AudioSource)this.GetComponent(typeof(AudioSource))).isPlaying)
			{
				return;
			}
			// The gap only counts down while the source is silent, since a playing clip returns
			// above.
			if ((double)this.waitTime > 0.0)
			{
				this.waitTime -= myTime.deltaTime;
			}
			else
			{
				bool flag = true;
				int num = 0;
				if (this.mustPlayFirstFBI)
				{
					this.mustPlayFirstFBI = false;
					// firstFBISong counts as an A clip, so the next pick comes from musicsB.
					this.lastPlayed = "A";
					((AudioSource)this.GetComponent(typeof(AudioSource))).clip = this.firstFBISong;
				}
				else if (this.lastPlayed == "A")
				{
					this.lastPlayed = "B";
					while (flag)
					{
						// Rerolls until an unconsumed index comes up.
						num = UnityEngine.Random.Range(0, this.musicsB.Length);
						if (RuntimeServices.ToBool(this.musicsBConsumed[num.ToString()]))
						{
							continue;
						}
						this.musicsBConsumed[num.ToString()] = true;
						// The set is cleared once it holds all but one index. With 4 clips, the
						// third distinct pick clears it, so the next pick may be any of the four.
						if (this.musicsBConsumed.Count == this.musicsB.Length - 1)
						{
							this.musicsBConsumed.Clear();
						}
						((AudioSource)this.GetComponent(typeof(AudioSource))).clip= this.musicsB[num];
						break;
					}
				}
				else
				{
					this.lastPlayed = "A";
					while (flag)
					{
						num = UnityEngine.Random.Range(0, this.musicsA.Length);
						if (RuntimeServices.ToBool(this.musicsAConsumed[num.ToString()]))
						{
							continue;
						}
						this.musicsAConsumed[num.ToString()] = true;
						if (this.musicsAConsumed.Count == this.musicsA.Length - 1)
						{
							this.musicsAConsumed.Clear();
						}
						((AudioSource)this.GetComponent(typeof(AudioSource))).clip = this.musicsA[num];
						break;
					}
				}
				((AudioSource)this.GetComponent(typeof(AudioSource))).time = 0f;
				((AudioSource)this.GetComponent(typeof(AudioSource))).Play();
				// Ten seconds of silence follow every clip before the next pick.
				this.waitTime = 10;
			}
		}
	}

	public virtual void Update()
	{
		// Nothing happens during the first five minutes after 9:00 on day 0.
		if (main.day == 0 && main.hour == 9 && main.minutes < 5)
		{
			return;
		}
		// From 8:00 to 22:59, the first frame of a new day plays the cough; after that, music only
		// advances when minutes are above 30. Outside those hours, a playing source that is not
		// already fading down gets the fullDownStopMusic modifier on the music object.
		if (main.hour >= 8 && main.hour < 23)
		{
			if (this.lastCough < main.day)
			{
				this.cough();
			}
			else if (main.hour >= 8 && (double)main.minutes > 30.0)
			{
				this.checkMusic();
			}
		}
		else if (((AudioSource)this.GetComponent(typeof(AudioSource))).isPlaying && !((AudioController)this.GetComponent(typeof(AudioController))).modTo.Contains("Down"))
		{
			((AudioController)main.getObject("music").GetComponent(typeof(AudioController))).addModify("fullDownStopMusic");
		}
	}
}
