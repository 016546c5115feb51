/*
 * Tracks one shared sleep value from 0 to 100 that drains while awake and refills while mode is
 * "sleeping", and shows it as the fill of the sleepForeground image. The first Update reads the
 * drain rate, hourly multipliers and band limits from main.genericConfig. Each frame then runs the
 * blink feedback, then the drain or refill, then tiredness effects for the current band.
 * startSleep and endSleep switch the mode, reduceSleep queues a change that blinks on the bar
 * before it is committed, and sleepTime swaps in a configured hourly recovery rate.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public partial class SleepController : MonoBehaviour {
	private Image sleepShader;
	private float lostPerSecond;
	private float recoverPerSecond= 3f;
	private float accumulatedTime;
	private float accumulatedTimeSleep;
	public string mode="none";
	private float lastFullSleep;
	private string penalty="none";
	private float penaltyStart;
	private float penaltyNext;
	private bool penaltyActive;
	private float penaltyWaitTime= 10f;
	private int penaltyProbabilities= 80;
	private string penaltyStatus="none";
	private float penaltyStatusTime;
	private float lastPenaltyEvent;
	private string animationStatus="none";
	private float animationTime;
	private bool ownInit;
	/// <summary>
	/// Change queued by reduceSleep; updateLight adds it to sleep once the blink ends and resets it
	/// to 0.
	/// </summary>
	private float sleepToAdd;
	private bool modFeedback;
	private  float modFeedbackTime;
	private Hashtable sleepMultiplier;
	[NonSerialized]
	public static float sleep= 100f;
	private float sleepConsuption;
	private int section1_from;
	private int section1_to;
	private int section2_from;
	private int section2_to;
	private int section3_from;
	private int section3_to;
	private int section4_from;
	private int section4_to;
	private int section5_from;
	private int section5_to;
	private bool waitToBlack;
	private float sleepRecoveryFeedback;

	public virtual void setRecoverPerSecond (float q) => recoverPerSecond = q;
	public virtual float getRecoverPerSecond () => recoverPerSecond;
	/// <summary>
	/// Caches the bar image; updateImage and updateLight read it, so they need Start to have run
	/// first.
	/// </summary>
	public virtual void Start () => sleepShader = (UnityEngine.UI.Image)main.getObject ("sleepForeground").GetComponent (typeof(UnityEngine.UI.Image));
	public virtual void startSleep (string sleepType) {
		// Only a "full" sleep stamps lastFullSleep; any other type just enters sleeping mode.
		if (sleepType == "full")
			lastFullSleep = main.time;

		mode = "sleeping";
		animationStatus = "one";
		animationTime = 0;
	}
	public virtual void reduceSleep (float q) {
		animationStatus = "one";
		animationTime = 0;
		// Calls add up, so a second call during a blink widens the pending change instead of
		// replacing it.
		sleepToAdd += q;
		// While modFeedback is set, Update skips updateSleep, so drain and refill pause for the
		// blink.
		modFeedback = true;
		modFeedbackTime = 0;

		((SleepFeedback)main.getObject("iconoZ").GetComponent (typeof(SleepFeedback))).modify((int)q);
	}

	public virtual void endSleep (bool hideBlack) {
		lastPenaltyEvent = myTime.time;
		// Back in "none", Update runs penalties and drain again from the next frame.
		mode = "none";

		if (hideBlack == true) {
			waitToBlack = true;
			((MusicController) (object) main.getObject ("music").GetComponent (typeof(MusicController))).fadeIn ();
			((AudioController)main.getObject ("fondo1Sound").GetComponent (typeof(AudioController))).addModify ("up");
			((AudioController)main.getObject ("fondo2Sound").GetComponent (typeof(AudioController))).addModify ("up");
			((blackScreenInterface)main.getObject ("blackScreen").GetComponent (typeof(blackScreenInterface))).toWhite ();
		}

		((doorController)main.getObject ("door").GetComponent (typeof(doorController))).dismissDoorWork ();

		// Shows one frame's recovery; the int cast truncates toward zero, so a fraction below 1
		// displays as 0.
		sleepRecoveryFeedback += recoverPerSecond * myTime.deltaTime;
		((SleepFeedback)main.getObject("iconoZ").GetComponent (typeof(SleepFeedback))).modify((int)sleepRecoveryFeedback);
		sleepRecoveryFeedback = 0;
	}
	
	public virtual void sleepTime (int perGameHour) {
		// Loads sleepMultiplier from config first, so this works even before the first frame.
		if (!ownInit)	Update ();
		string q = perGameHour.ToString ();
		// Multipliers are keyed by the hour as a string, e.g. 3 looks up "3".
		float v = RuntimeServices.UnboxSingle (sleepMultiplier [q]);
		// Replaces the four-times-drain default set by setSleepConsuption.
		recoverPerSecond = v / main.hourConstant;
	}
	
	public virtual void setEasyMode () {
		Debug.Log ("setEasyMode");
		// Scales only drain. setSleepConsuption on the first Update overwrites lostPerSecond, so a
		// call made before then is lost.
		lostPerSecond= lostPerSecond* 0.65f;
	}
	
	private void setSleepConsuption (int perGameHour) {
		sleepConsuption = perGameHour;
		// Converts a per-game-hour amount into a per-real-second rate.
		lostPerSecond = perGameHour / main.hourConstant;

		// Easy mode is applied before recovery is derived, so recovery shrinks by the same 0.65.
		if(main.@object.easyMode)	lostPerSecond= lostPerSecond* 0.65f;
		// Recovery is always four times drain here, e.g. drain 0.5 per second gives 2.
		recoverPerSecond= lostPerSecond* 4;
	}

	/// <summary>
	/// Maps 0..100 onto 0..1, e.g. 45 gives 0.45.
	/// </summary>
	public virtual void updateImage () => sleepShader.fillAmount = sleep / 100f;

	/// <summary>
	/// Drains sleep while awake and recovers it while sleeping, in chunks of just over one second,
	/// clamps it to 0..100 and picks the penalty of the section it falls in, as
	/// HungerController.updateHunger does for hunger: section 1 is normal, 2 tired, 3 very tired,
	/// 4 and 5 exhausted.
	/// </summary>
	private void updateSleep () {
		// A missing or destroyed pauseClockGO converts to false, which stops the update.
		if (!(bool)main.@object.pauseClockGO) return;
		if (main.@object.pauseClockGO.isActive()) return;
		if (main.@object.preEnding) return;
		if (Time.timeScale == 0) return;
		if (mode == "sleeping") {
			accumulatedTimeSleep += myTime.deltaTime;
			// Applies the whole chunk at once, e.g. 1.02 s at 2 per second adds 2.04.
			if (!(accumulatedTimeSleep <= 1f)) {
				sleep += recoverPerSecond * accumulatedTimeSleep;
				updateImage ();
				accumulatedTimeSleep = 0;
			}
		} else {
			accumulatedTime += myTime.deltaTime;
			if (!(accumulatedTime <= 1f)) {
				sleep -= lostPerSecond * accumulatedTime;
				updateImage ();
				accumulatedTime = 0;
			}
		}

		// Clamped only here; values outside 0..100 from the debug keys or committed changes last
		// until the next pass.
		if (sleep < 0) sleep = 0;
		if (sleep > 100) sleep = 100;
		// Section 1 uses "to" as its lower edge; sections 2 to 4 take "from" as an exclusive upper
		// and "to" as an inclusive lower edge. Later checks override earlier ones, e.g. with
		// section 2 spanning 50 to 70, a sleep of 60 gives "tired".
		if (!(sleep < section1_to)) setPenalty ("normal");
		if (sleep < section2_from && !(sleep < section2_to)) setPenalty ("tired");
		if (sleep < section3_from && !(sleep < section3_to)) setPenalty ("veryTired");
		if (sleep < section4_from && !(sleep < section4_to)) setPenalty ("exhausted");
		if (sleep < section5_from) setPenalty ("exhausted");
	}

	private void setPenalty (string t) {
		// Re-entering the same band does nothing, so the warning animation plays once per change.
		if (t == penalty)	return;
		
		((Animator) (object) main.getObject ("sleepForeground").GetComponent (typeof(Animator))).Play ("aviso");
		// penaltyNext is left as is, so a new band's first effect fires as soon as the old
		// schedule is due.
		penaltyStart= main.time;
		penalty= t;
	}

	private void manageVeryTired () {
		if (!(main.time >= penaltyNext))	return;

		// Integer Range(1,100) yields 1..99, so 32 of 99 outcomes pick the eyelid variant.
		if (UnityEngine.Random.Range (1,100) < 33) {
			((TiredEffectManager) (object) main.getObject ("parpados").GetComponent (typeof(TiredEffectManager))).setTired ("mediumParpados");
		}else
			((TiredEffectManager) (object) main.getObject ("parpados").GetComponent (typeof(TiredEffectManager))).setTired ("medium");
	
		// Next effect comes 1 to 1.9 game hours later.
		penaltyNext = (main.time + ((UnityEngine.Random.Range (1f, 1.9f) * main.hourConstant)));
	}

	private void manageTired () {
		if (!(main.time >= penaltyNext))	return;
		
		((TiredEffectManager) (object) main.getObject ("parpados").GetComponent (typeof(TiredEffectManager))).setTired ("low");
		
		// Tired effects are the sparsest, 3 to 3.9 game hours apart.
		penaltyNext = (main.time + ((UnityEngine.Random.Range (3f, 3.9f) * main.hourConstant)));
	}
	
	private void manageNormal () {
		
	}
	
	private void manageExhausted () {
		if (! (main.time >= penaltyNext)) return;
		
		// 19 of 99 outcomes choose "veryHigh".
		if (UnityEngine.Random.Range (1,100) < 20) {
			((TiredEffectManager) (object) main.getObject ("parpados").GetComponent (typeof(TiredEffectManager))).setTired ("veryHigh");
		}
		else
			((TiredEffectManager) (object) main.getObject ("parpados").GetComponent (typeof(TiredEffectManager))).setTired ("high");
			
		
		// Exhausted effects repeat fastest, every 0.5 to 1 game hour.
		penaltyNext = (main.time + ((UnityEngine.Random.Range (0.5f, 1f) * main.hourConstant)));
	}
	
	private void applyPenalty () {
		// Normal has no effect, so being rested sets nothing.
		if (penalty == "normal" ) manageNormal ();
		if (penalty == "tired" ) manageTired ();
		if (penalty == "veryTired" ) manageVeryTired ();
		if (penalty == "exhausted" ) manageExhausted ();
	}
	
	private void checkPenalty () {
		// No effects fire while the player is unavailable; penaltyNext keeps its old value.
		if (!main.@object.playerAvailable ()) return;
		
		applyPenalty ();
	}

	public virtual void updateLight () {
		float duration_indicator= 0.1f;
		
		if (!modFeedback)	return;

		// Nine 0.1 s slots alternate between the current value and the value with the pending
		// change, blinking the bar four times.
		if (! (modFeedbackTime >= duration_indicator * 1))	sleepShader.fillAmount = sleep / 100f;
		else if (!(modFeedbackTime <= duration_indicator * 1) && !(modFeedbackTime >= duration_indicator * 2))	sleepShader.fillAmount = (sleep + sleepToAdd) / 100f;
		else if (!(modFeedbackTime <= duration_indicator * 2) && !(modFeedbackTime >= duration_indicator * 3))	sleepShader.fillAmount = sleep / 100f;
		else if (!(modFeedbackTime <= duration_indicator * 3) && !(modFeedbackTime >= duration_indicator * 4))	sleepShader.fillAmount = (sleep + sleepToAdd) / 100f;
		else if (!(modFeedbackTime <= duration_indicator * 4) && !(modFeedbackTime >= duration_indicator * 5))	sleepShader.fillAmount = sleep / 100f;
		else if (!(modFeedbackTime <= duration_indicator * 5) && !(modFeedbackTime >= duration_indicator * 6))	sleepShader.fillAmount = (sleep + sleepToAdd) / 100f;
		else if (!(modFeedbackTime <= duration_indicator * 6) && !(modFeedbackTime >= duration_indicator * 7))	sleepShader.fillAmount = sleep / 100f;
		else if (!(modFeedbackTime<= duration_indicator * 7) && !(modFeedbackTime>= duration_indicator * 8))	sleepShader.fillAmount = (sleep + sleepToAdd) / 100f;
		else if (!(modFeedbackTime<= duration_indicator * 8) && !(modFeedbackTime>= (duration_indicator * 9)))	sleepShader.fillAmount = sleep / 100f;
		else if (!(modFeedbackTime <= duration_indicator * 9)) {
			// After 0.9 s the change is committed and the blink ends, letting updateSleep resume.
			sleep += sleepToAdd;
			sleepShader.fillAmount = sleep / 100f;
			sleepToAdd = 0;

			modFeedback = false;
		}
		
		modFeedbackTime += myTime.deltaTime;
	}
	
	public virtual void updateAnimation () {
		updateLight ();
	}
	
	public virtual void Update () {
		if (!ownInit) {
			// Config is read once, on the first frame or the first sleepTime call.
			sleepMultiplier = (Hashtable) ((Hashtable) (main.genericConfig ["sleep"]))["multipliers"];			
			ownInit = true;
			var sections = (Hashtable) ((Hashtable) (main.genericConfig ["sleep"]))["sections"];
			section1_from = RuntimeServices.UnboxInt32 (((Hashtable) sections ["1"])["from"]);
			section1_to = RuntimeServices.UnboxInt32 (((Hashtable) sections ["1"])["to"]);
			section2_from = RuntimeServices.UnboxInt32 (((Hashtable) sections ["2"])["from"]);
			section2_to = RuntimeServices.UnboxInt32 (((Hashtable) sections ["2"])["to"]);
			section3_from = RuntimeServices.UnboxInt32 (((Hashtable) sections ["3"])["from"]);
			section3_to = RuntimeServices.UnboxInt32 (((Hashtable) sections ["3"])["to"]);
			section4_from = RuntimeServices.UnboxInt32 (((Hashtable) sections ["4"])["from"]);
			section4_to = RuntimeServices.UnboxInt32 (((Hashtable) sections ["4"])["to"]);
			section5_from = RuntimeServices.UnboxInt32 (((Hashtable) sections ["5"])["from"]);
			section5_to = RuntimeServices.UnboxInt32 (((Hashtable) sections ["5"])["to"]);
			setSleepConsuption (RuntimeServices.UnboxInt32 (main.genericConfig ["standardSleepConsuption"]));
		}
		
		updateAnimation ();

		// Drain or refill waits while a change is blinking.
		if (!modFeedback)	updateSleep ();
		
		// Sleeping skips penalties and the debug keys below.
		if (mode != "none")	return;
		
		checkPenalty ();

		
		// Debug keys move sleep by 10 in either direction.
		if ((main.@object.debugMode && (Input.GetKeyDown ("a") == true) )) {
			sleep-= 10;
		} 
		
		if ((main.@object.debugMode && (Input.GetKeyDown ("1") == true) )) {
			sleep+= 10;
		} 
	}
}
