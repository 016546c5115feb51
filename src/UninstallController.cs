/*
 * Runs the uninstall sequence as a string-keyed state machine that Update advances. It fades in
 * the black cover, bar and mono, plays "uninstall" and then "uninstall2", holds, fades out, and
 * then can end the game. show and hide place and toggle the panel, startUninstall(bool) arms the
 * machine at "show", and the parameterless overload does both in the order the animation object
 * needs. uninstallCompleted is set when the fade-out finishes.
 */
using Boo.Lang.Runtime;
using System;
using TMPro;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class UninstallController : MonoBehaviour
{
	private float initTime;
	/// <summary>
	/// Current stage: show, start, waitColors2, waitFirstAnimation, waitSecondAnimation, waitStep2,
	/// waitToDisspear, or empty when idle; initTime counts seconds in the timed stages.
	/// </summary>
	private string init;
	public bool isActive;
	private Vector3 camOriginalposition;
	private bool inited;
	/// <summary>
	/// When true, finishing the sequence calls endGame unless main.object.fbi is set.
	/// </summary>
	private bool mustEnd = true;
	public bool uninstallCompleted;
	private TextMeshPro textcache;

	public UninstallController()
	{
		this.init = "";
		this.mustEnd = true;
	}
	/// <summary>
	/// Locks the cursor, hides the mouse sprite and activates the panel by its own name. It
	/// refreshes the installing text, then deactivates that text and the animation object until the
	/// state machine turns them back on.
	/// </summary>
	public virtual void show()
	{
		Cursor.lockState = CursorLockMode.Locked;
		main.getObject("mouse").SetActive(false);
		main.getObject(this.name).SetActive(true);
		((locationText)main.getObject("uninstallinstalling").GetComponent(typeof(locationText))).reloadText();
		main.getObject("uninstallinstalling").SetActive(false);
		main.getObject("uninstallContainer/animationInstall").SetActive(false);
		int num = 0;
		Vector3 position = this.transform.position;
		float num2 = num;
		position.x = num2;
		this.transform.position = position;
		int num3 = 0;
		Vector3 position2 = this.transform.position;
		float num4 = num3;
		position2.y = num4;
		this.transform.position = position2;
	}
	/// <summary>
	/// Deactivates the panel and parks it at 10000, 10000; init and isActive are left unchanged.
	/// </summary>
	public virtual void hide()
	{
		main.getObject(this.name).SetActive(false);
		int num = 10000;
		Vector3 position = this.transform.position;
		float num2 = num;
		position.x = num2;
		this.transform.position = position;
		int num3 = 10000;
		Vector3 position2 = this.transform.position;
		float num4 = num3;
		position2.y = num4;
		this.transform.position = position2;
	}
	public virtual void Start()
	{
		main.getObject(this.name);
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Arms the machine at "show" with the cover, bar and mono fully transparent, so the first
	/// stage fades them in from zero; ending decides whether completion ends the game.
	/// </summary>
	public virtual void startUninstall(bool ending)
	{
		this.mustEnd = ending;
		this.isActive = true;
		this.init = "show";
		int num = 0;
		Color color = ((SpriteRenderer)main.getObject("uninstallBlack").GetComponent(typeof(SpriteRenderer))).color;
		float a = num;
		color.a = a;
		((SpriteRenderer)main.getObject("uninstallBlack").GetComponent(typeof(SpriteRenderer))).color = color;
		main.getObject("uninstallContainer/animationInstall").SetActive(true);
		int num2 = 0;
		Color color2 = ((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/barra").GetComponent(typeof(SpriteRenderer))).color;
		float a2 = num2;
		color2.a = a2;
		((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/barra").GetComponent(typeof(SpriteRenderer))).color = color2;
		int num3 = 0;
		Color color3 = ((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/mono").GetComponent(typeof(SpriteRenderer))).color;
		float a3 = num3;
		color3.a = a3;
		((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/mono").GetComponent(typeof(SpriteRenderer))).color = color3;
		this.initTime = 0;
	}
	/// <summary>
	/// show deactivates animationInstall and startUninstall(bool) reactivates it, so swapping these
	/// calls would leave it hidden during the fade-in.
	/// </summary>
	public virtual void startUninstall()
	{
		this.show();
		this.startUninstall(true);
	}
	/// <summary>
	/// Stages are tested from last to first in an else-if chain, so only one stage runs per frame
	/// and a stage set in this call starts on the next frame.
	/// </summary>
	public virtual void Update()
	{
		float num;
		if (this.init == "waitToDisspear")
		{
			this.initTime += main.@object.getUnscaledDelta();
			// Bar and mono alpha fall as 1 - initTime: 0 after 1 s and negative after that. The
			// stage still waits until initTime passes 2 before completing.
			float num2 = 1 - this.initTime;
			Color color = ((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/barra").GetComponent(typeof(SpriteRenderer))).color;
			float a = num2;
			color.a = a;
			((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/barra").GetComponent(typeof(SpriteRenderer))).color = color;
			float num3 = 1 - this.initTime;
			Color color2 = ((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/mono").GetComponent(typeof(SpriteRenderer))).color;
			float a2 = num3;
			color2.a = a2;
			((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/mono").GetComponent(typeof(SpriteRenderer))).color = color2;
			if (!(this.initTime <= 2))
			{
				this.uninstallCompleted = true;
				this.init = "";
				this.initTime = 0;
				if (this.mustEnd && !main.@object.fbi)
				{
					// empty_chatmigo1 false selects evaluationPreChatAmiga; otherwise
					// empty_chatmigo3 false selects evaluationPreDesaparicionAmiga; both true
					// select evaluationPostDesaparicionAmiga.
					if (!RuntimeServices.ToBool(main.@object.getVar("empty_chatmigo1")))
					{
						main.@object.endGame("evaluationPreChatAmiga");
					}
					else if (!RuntimeServices.ToBool(main.@object.getVar("empty_chatmigo3")))
					{
						main.@object.endGame("evaluationPreDesaparicionAmiga");
					}
					else
					{
						main.@object.endGame("evaluationPostDesaparicionAmiga");
					}
				}
			}
		}
		else if (this.init == "waitStep2")
		{
			this.initTime += Time.unscaledDeltaTime;
			if (!(this.initTime <= 2))
			{
				this.initTime = 0;
				this.init = "waitToDisspear";
			}
		}
		else if (this.init == "waitSecondAnimation")
		{
			// normalizedTime above 1 means the current animator state has played past one full
			// length. At that point 1 - num is below 0, which hides the text.
			num = ((Animator)main.getObject("uninstallContainer/animationInstall").GetComponent(typeof(Animator))).GetCurrentAnimatorStateInfo(0).normalizedTime;
			if (!(num <= 1f))
			{
				float num4 = 1 - num;
				Color color3 = this.textcache.color;
				float a3 = num4;
				color3.a = a3;
				this.textcache.color = color3;
				this.initTime = 0;
				this.init = "waitStep2";
			}
		}
		else if (this.init == "waitFirstAnimation")
		{
			num = ((Animator)main.getObject("uninstallContainer/animationInstall").GetComponent(typeof(Animator))).GetCurrentAnimatorStateInfo(0).normalizedTime;
			// When the first clip completes, firstdayinstalling is hidden again, the second clip
			// starts and the text is cached for the next stage.
			if (!(num <= 1f))
			{
				this.initTime = 0;
				main.getObject("firstdayinstalling").SetActive(false);
				((Animator)main.getObject("uninstallContainer/animationInstall").GetComponent(typeof(Animator))).Play("uninstall2");
				this.init = "waitSecondAnimation";
				this.textcache = (TextMeshPro)main.getObject("uninstallinstalling").GetComponent(typeof(TextMeshPro));
			}
		}
		else if (this.init == "waitColors2")
		{
			// Runs for one frame only: it shows firstdayinstalling and starts the first clip.
			this.initTime = 0;
			main.getObject("firstdayinstalling").SetActive(true);
			((Animator)main.getObject("uninstallContainer/animationInstall").GetComponent(typeof(Animator))).Play("uninstall");
			this.init = "waitFirstAnimation";
		}
		else if (this.init == "start")
		{
			main.getObject("uninstallContainer/animationInstall").SetActive(true);
			main.getObject("uninstallinstalling").SetActive(true);
			this.init = "waitColors2";
		}
		else if (this.init == "show")
		{
			// Alpha equals the elapsed seconds, so all three fade from 0 to 1 in about 1 s (0.5 s
			// gives alpha 0.5); the stage moves on once initTime reaches 1.
			this.initTime += Time.unscaledDeltaTime;
			float num5 = this.initTime;
			Color color4 = ((SpriteRenderer)main.getObject("uninstallBlack").GetComponent(typeof(SpriteRenderer))).color;
			float a4 = num5;
			color4.a = a4;
			((SpriteRenderer)main.getObject("uninstallBlack").GetComponent(typeof(SpriteRenderer))).color = color4;
			float num6 = this.initTime;
			Color color5 = ((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/barra").GetComponent(typeof(SpriteRenderer))).color;
			float a5 = num6;
			color5.a = a5;
			((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/barra").GetComponent(typeof(SpriteRenderer))).color = color5;
			float num7 = this.initTime;
			Color color6 = ((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/mono").GetComponent(typeof(SpriteRenderer))).color;
			float a6 = num7;
			color6.a = a6;
			((SpriteRenderer)main.getObject("uninstallContainer/animationInstall/mono").GetComponent(typeof(SpriteRenderer))).color = color6;
			if (!(this.initTime < 1))
			{
				this.init = "start";
			}
		}
	}
}
