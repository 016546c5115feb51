/*
 * Tracks the shared player health value, shows it as the fill of a UI image with five status
 * bands, and ends the game when it reaches zero. Each frame, Update does one of two things.
 * Usually it runs checkHealth, which drains health on a countdown that speeds up as hunger drops,
 * refreshes the fill and switches between red and normal animations. After a change of two points
 * or more it instead plays a short blink of the fill. Once health hits zero a game-over animation
 * starts, and Update ends the game about a second later. checkHealthLoad syncs the display after
 * loading without showing change feedback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.CompilerServices;
using AssetBundles;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

[Serializable]
public class HealthController : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance and other scripts share one value; modifyHealth caps it at 100 but
	/// nothing here floors it, and checkHealth treats 0 or below as game over.
	/// </summary>
	[NonSerialized]
	public static float health = 100f;

	private float healthMod;

	private string healthStatus = string.Empty;

	private bool ownInit;

	private SpriteRenderer healthImage;

	public Sprite[] faces = new Sprite[5];

	private string animationStatus = "none";

	private float animationTime;

	private float currentFill;

	private float sleepToAdd;

	private bool modFeedback;

	private float modFeedbackTime;

	/// <summary>
	/// Health as of the last checkHealth or checkHealthLoad; the difference against it drives the
	/// gain or loss feedback.
	/// </summary>
	private float originalSize = 100f;

	/// <summary>
	/// Fill amount before the latest update, shown alternately with sleepToAdd during the blink.
	/// </summary>
	private float originalSizeRed;

	private Image myImage;

	/// <summary>
	/// Hunger band whose multiplier is currently loaded (60, 40, 20 or 0); 101 means none, so the
	/// next check loads the multiplier for the current band again.
	/// </summary>
	private float lastFood = 101f;

	/// <summary>
	/// Countdown to the next one-point health loss, reduced each check by myTime.deltaTime times
	/// cuentaMultiplicador.
	/// </summary>
	private float cuentaAtras = 100f;

	private float cuentaMultiplicador = 1f;

	private bool endStarted;

	private float endStartedTime = 1f;

	public virtual void Start()
	{
		updateStatus("superb");
		myImage = (Image)(main.getObject("healthImageFill").GetComponent(typeof(Image)));
	}

	public virtual void addMod(float q)
	{
		// Accumulates into healthMod, restarts the heart countdown and starts the three-stage
		// timer advanced by updateAnimation.
		healthMod += q;
		((HearthController)(main.getObject("hearthImage").GetComponent(typeof(HearthController)))).restartCountdown();
		animationStatus = "one";
		animationTime = 0f;
	}

	private void updateStatus(string tmpStatus)
	{
		healthStatus = tmpStatus;
	}

	/// <summary>
	/// Maps the internal status key to its Spanish label; any other key, such as the empty string
	/// before Start, gives null.
	/// </summary>
	public virtual string getHealtString()
	{
		if (healthStatus == "superb")
		{
			return "Genial";
		}
		if (healthStatus == "good")
		{
			return "Bien";
		}
		if (healthStatus == "regular")
		{
			return "Normal";
		}
		if (healthStatus == "bad")
		{
			return "Mal";
		}
		if (healthStatus == "critical")
		{
			return "Crítico";
		}
		return null;
	}

	public virtual void modifyHealth(float q)
	{
		// Only the upper bound is clamped, so large losses can push health below zero, which
		// checkHealth treats as game over.
		health += q;
		if (health > 100f)
		{
			health = 100f;
		}
	}

	public virtual void checkHealthLoad()
	{
		// Setting originalSize to health first means the next checkHealth sees no difference and
		// shows no feedback for the loaded value.
		originalSize = health;
		string text = string.Empty;
		if (health >= 85f)
		{
			text = "superb";
		}
		if (health < 85f && health >= 65f)
		{
			text = "good";
		}
		if (health < 65f && health >= 45f)
		{
			text = "regular";
		}
		if (health < 45f && health >= 25f)
		{
			text = "bad";
		}
		if (health < 25f)
		{
			text = "critical";
		}
		updateStatus(text);
		// Maps 0–100 onto a fill of 0.025–0.975, e.g. health 50 gives 50*0.95/100+0.025 = 0.5.
		float num = health * 0.95f / 100f + 0.025f;
		myImage.fillAmount = num;
		if (text == "critical")
		{
			((Animator)(myImage.GetComponent(typeof(Animator)))).Play("aRojo");
		}
	}

	public virtual void checkHealth()
	{
		// While paused or before the ending, drain, display and game-over checks are all skipped.
		if (Time.timeScale == 0f)
		{
			return;
		}
		if (main.@object.preEnding)
		{
			return;
		}
		string text = string.Empty;
		if (health >= 85f)
		{
			text = "superb";
		}
		if (health < 85f && health >= 65f)
		{
			text = "good";
		}
		if (health < 65f && health >= 45f)
		{
			text = "regular";
		}
		if (health < 45f && health >= 25f)
		{
			text = "bad";
		}
		if (health < 25f)
		{
			text = "critical";
		}
		// Animations play only when the band changes, so aRojo or aNormal is not restarted every
		// frame.
		if (text != healthStatus)
		{
			if (healthStatus == "critical")
			{
				((Animator)(myImage.GetComponent(typeof(Animator)))).Play("aNormal");
			}
			else if (text == "critical")
			{
				((Animator)(myImage.GetComponent(typeof(Animator)))).Play("aRojo");
			}
			updateStatus(text);
		}
		cuentaAtras -= myTime.deltaTime * cuentaMultiplicador;
		// On expiry lose one point, reset lastFood so the current hunger band's multiplier is
		// loaded again, and restart the countdown at twice main.hourConstant.
		if (cuentaAtras < 0f)
		{
			health -= 1f;
			lastFood = 101f;
			cuentaAtras = main.hourConstant * 2;
			((HungerController)(main.getObject("hungerContainer").GetComponent(typeof(HungerController)) as HungerController)).tripas();
		}
		// Above 60 hunger the countdown is held at 100 on every check, so health does not drain
		// while well fed.
		if (HungerController.hunger > 60f)
		{
			cuentaAtras = 100f;
		}
		// lastFood limits each band's config lookup to once per entry; hunger of exactly 60, 40 or
		// 20 matches no branch, so the previous multiplier stays.
		if (HungerController.hunger < 60f && HungerController.hunger > 40f && lastFood != 60f)
		{
			cuentaMultiplicador = RuntimeServices.UnboxSingle((main.genericConfig["health"] as Hashtable)["step1"]);
			lastFood = 60f;
		}
		else if (HungerController.hunger < 40f && HungerController.hunger > 20f && lastFood != 40f)
		{
			cuentaMultiplicador = RuntimeServices.UnboxSingle((main.genericConfig["health"] as Hashtable)["step2"]);
			lastFood = 40f;
		}
		else if (HungerController.hunger < 20f && HungerController.hunger > 0f && lastFood != 20f)
		{
			cuentaMultiplicador = RuntimeServices.UnboxSingle((main.genericConfig["health"] as Hashtable)["step3"]);
			lastFood = 20f;
		}
		else if (HungerController.hunger == 0f && lastFood != 0f)
		{
			cuentaMultiplicador = RuntimeServices.UnboxSingle((main.genericConfig["health"] as Hashtable)["step4"]);
			lastFood = 0f;
		}
		// Keeps the old fill for the blink before the new one is written.
		originalSizeRed = myImage.fillAmount;
		float num = health * 0.95f / 100f + 0.025f;
		myImage.fillAmount = num;
		// Truncated absolute change since the last check, e.g. a drop from 50 to 48.5 gives 1:
		// SleepFeedback gets -1, but it stays below the blink threshold of 2.
		int num2 = (int)Mathf.Abs(health - originalSize);
		if (num2 >= 1)
		{
			((SleepFeedback)(main.getObject("hearthImage").GetComponent(typeof(SleepFeedback)))).modify((int)(health - originalSize));
		}
		if (num2 >= 2)
		{
			modFeedback = true;
			sleepToAdd = num;
			modFeedbackTime = 0f;
		}
		else
		{
			myImage.fillAmount = num;
		}
		originalSize = health;
		// Every guard must pass; an open newspaper only postpones game over to a later frame,
		// since health stays at or below zero.
		if (health <= 0f && !main.@object.endingDay && !main.endingGame && main.@object.playerAvailable() && !main.@object.mustEndDay() && Time.timeScale != 0f && !main.getObject("workFeedback").activeInHierarchy)
		{
			if (((newspapperColliderController)(main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController)) as newspapperColliderController)).isOpen)
			{
				return;
			}
			// Moves the overlay to y 0 before playing its end animation, then freezes speed, hides
			// the mouse object and locks the cursor.
			Vector3 position = main.getObject("hungryGameOver").transform.position;
			position.y = 0f;
			main.getObject("hungryGameOver").transform.position = position;
			((Animator)(main.getObject("hungryGameOver").GetComponent(typeof(Animator)))).Play("end");
			endStarted = true;
			main.@object.forceSpeed(0f);
			main.getObject("mouse").SetActive(false);
			Cursor.lockState = CursorLockMode.Locked;
		}
	}

	public virtual void updateAnimation()
	{
		// Stages are checked from last to first, so a stage entered this frame is not advanced
		// again until the next frame: "one" runs over 1, "two" over 3 and "three" over 1 unit of
		// myTime.deltaTime.
		if (!(animationStatus == "none"))
		{
			if (animationStatus == "three")
			{
				animationTime += myTime.deltaTime;
				if (animationTime > 1f)
				{
					animationTime = 0f;
					animationStatus = "none";
				}
			}
			if (animationStatus == "two")
			{
				animationTime += myTime.deltaTime;
				if (animationTime > 3f)
				{
					animationTime = 0f;
					animationStatus = "three";
				}
			}
			if (animationStatus == "one")
			{
				animationTime += myTime.deltaTime;
				if (animationTime > 1f)
				{
					animationTime = 0f;
					animationStatus = "two";
				}
			}
		}
	}

	public virtual void Update()
	{
		if (!ownInit)
		{
			ownInit = true;
		}
		if (endStarted)
		{
			endStartedTime -= Time.deltaTime;
			if (endStartedTime <= 0f)
			{
				main.@object.forceSpeed(1f);
				if (main.@object.fbi)
				{
					main.@object.endGame("healthPostFbi");
				}
				else
				{
					main.@object.endGame("healthPreFbi");
				}
				endStarted = false;
			}
		}
		else
		{
			updateAnimation();
			// checkHealth is skipped while the blink runs, so drain and game-over checks wait
			// until it ends.
			if (!modFeedback)
			{
				checkHealth();
				return;
			}
			// Alternates old and new fill every 0.1 unscaled seconds and ends on the new fill
			// after 0.9 s; a time exactly on a 0.1 boundary matches no branch and leaves the fill
			// unchanged for that frame.
			float num = 0.1f;
			if (modFeedbackTime < num * 1f)
			{
				myImage.fillAmount = originalSizeRed;
			}
			else if (modFeedbackTime > num * 1f && modFeedbackTime < num * 2f)
			{
				myImage.fillAmount = sleepToAdd;
			}
			else if (modFeedbackTime > num * 2f && modFeedbackTime < num * 3f)
			{
				myImage.fillAmount = originalSizeRed;
			}
			else if (modFeedbackTime > num * 3f && modFeedbackTime < num * 4f)
			{
				myImage.fillAmount = sleepToAdd;
			}
			else if (modFeedbackTime > num * 4f && modFeedbackTime < num * 5f)
			{
				myImage.fillAmount = originalSizeRed;
			}
			else if (modFeedbackTime > num * 5f && modFeedbackTime < num * 6f)
			{
				myImage.fillAmount = sleepToAdd;
			}
			else if (modFeedbackTime > num * 6f && modFeedbackTime < num * 7f)
			{
				myImage.fillAmount = originalSizeRed;
			}
			else if (modFeedbackTime > num * 7f && modFeedbackTime < num * 8f)
			{
				myImage.fillAmount = sleepToAdd;
			}
			else if (modFeedbackTime > num * 8f && modFeedbackTime < num * 9f)
			{
				myImage.fillAmount = originalSizeRed;
			}
			else if (modFeedbackTime > num * 9f)
			{
				myImage.fillAmount = sleepToAdd;
				modFeedback = false;
			}
			modFeedbackTime += myTime.unscaledDeltaTime;
		}
	}
}
