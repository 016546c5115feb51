/*
 * Holds a shared karma score, shows it as a number and a sprite, and publishes which of five
 * configured bands it falls in as story variables and achievements. While karma is disabled,
 * modifyKarma stores changes in originalKarma only. enableKarma copies that value into karma and
 * shows the sprite. Start must run first, since it reads the band thresholds from config and finds
 * the text child.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.CompilerServices;
using AssetBundles;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

[Serializable]
public class KarmaController : MonoBehaviour
{
	[NonSerialized]
	public static float karma = 50f;

	public Sprite[] states = new Sprite[5];

	private SpriteRenderer spriteRender;

	private TextMesh myText;

	private bool started;

	public bool karmaEnabled;

	/// <summary>
	/// Value kept while karma is disabled; after each enabled change it mirrors karma.
	/// </summary>
	private float originalKarma = 50f;

	private bool karmaModified;

	/// <summary>
	/// Thresholds from config karmaSteps; the band checks assume first &lt; second &lt; third &lt;
	/// fourth.
	/// </summary>
	private int step1;

	private int step2;

	private int step3;

	private int step4;

	public virtual void Start()
	{
		spriteRender = (SpriteRenderer)(GetComponent(typeof(SpriteRenderer)));
		myText = (TextMesh)(transform.GetChild(0).GetComponent(typeof(TextMesh)));
		myText.text = karma.ToString();
		((SpriteRenderer)(GetComponent(typeof(SpriteRenderer)))).enabled = false;
		Hashtable hashtable = main.genericConfig["karmaSteps"] as Hashtable;
		step1 = RuntimeServices.UnboxInt32(hashtable["first"]);
		step2 = RuntimeServices.UnboxInt32(hashtable["second"]);
		step3 = RuntimeServices.UnboxInt32(hashtable["third"]);
		step4 = RuntimeServices.UnboxInt32(hashtable["fourth"]);
	}

	public virtual void enableKarma()
	{
		started = true;
		karmaEnabled = true;
		((SpriteRenderer)(GetComponent(typeof(SpriteRenderer)))).enabled = true;
		karma = originalKarma;
		updateVars();
		karmaModified = true;
	}

	public virtual void updateVars()
	{
		myText.text = karma.ToString();
		// All five flags are cleared first, so only one band flag is true afterwards; karma equal
		// to step1 falls in the lowest band, which also grants L16, while the top band grants L15.
		main.@object.setVar("empty_karma1", null);
		main.@object.setVar("empty_karma2", null);
		main.@object.setVar("empty_karma3", null);
		main.@object.setVar("empty_karma4", null);
		main.@object.setVar("empty_karma5", null);
		if (karma <= step1)
		{
			main.@object.setAchievement("L16");
			main.@object.setVar("empty_karma1", true);
		}
		else if (karma >= step1 && karma < step2)
		{
			main.@object.setVar("empty_karma2", true);
		}
		else if (karma >= step2 && karma < step3)
		{
			main.@object.setVar("empty_karma3", true);
		}
		else if (karma >= step3 && karma < step4)
		{
			main.@object.setVar("empty_karma4", true);
		}
		else if (karma >= step4)
		{
			main.@object.setAchievement("L15");
			main.@object.setVar("empty_karma5", true);
		}
	}

	public virtual void disableKarma()
	{
		karmaEnabled = false;
		((SpriteRenderer)(GetComponent(typeof(SpriteRenderer)))).enabled = false;
		// Since karma is now disabled, this only adds zero to originalKarma.
		modifyKarma(0f);
	}

	public virtual void updateKarmaImage()
	{
		if (karma <= step1)
		{
			spriteRender.sprite = states[0];
		}
		else if (karma >= step1 && karma < step2)
		{
			spriteRender.sprite = states[1];
		}
		else if (karma >= step2 && karma < step3)
		{
			spriteRender.sprite = states[2];
		}
		else if (karma >= step3 && karma < step4)
		{
			spriteRender.sprite = states[3];
		}
		else if (karma >= step4)
		{
			spriteRender.sprite = states[4];
		}
		// This fixed-value chain runs after the configured one and covers every value, so its
		// choice is the sprite that stays; e.g. karma 50 falls in 47–53 and selects states[5].
		if (karma < 35f)
		{
			spriteRender.sprite = states[0];
		}
		else if (karma >= 35f && karma < 38f)
		{
			spriteRender.sprite = states[1];
		}
		else if (karma >= 38f && karma < 41f)
		{
			spriteRender.sprite = states[2];
		}
		else if (karma >= 41f && karma < 44f)
		{
			spriteRender.sprite = states[3];
		}
		else if (karma >= 44f && karma < 47f)
		{
			spriteRender.sprite = states[4];
		}
		else if (karma >= 47f && karma < 53f)
		{
			spriteRender.sprite = states[5];
		}
		else if (karma >= 53f && karma < 56f)
		{
			spriteRender.sprite = states[6];
		}
		else if (karma >= 56f && karma < 59f)
		{
			spriteRender.sprite = states[7];
		}
		else if (karma >= 59f && karma < 62f)
		{
			spriteRender.sprite = states[8];
		}
		else if (karma >= 62f && karma < 65f)
		{
			spriteRender.sprite = states[9];
		}
		else if (karma >= 65f)
		{
			spriteRender.sprite = states[10];
		}
	}

	public virtual void modifyKarma(float mod)
	{
		if (!karmaEnabled)
		{
			originalKarma += mod;
			return;
		}
		// The first enabled change starts from originalKarma, so changes made while disabled carry
		// over.
		if (!karmaModified)
		{
			karmaModified = true;
			karma = originalKarma;
		}
		karma += mod;
		originalKarma = karma;
		updateKarmaImage();
		updateVars();
	}

	public virtual void Update()
	{
	}
}
