/*
 * Runs the bed's sleep cycle: opening the hours popup, starting a timed sleep from chosen hours or
 * from saved data, and ending it when the in-game clock reaches the target or when forced.
 * Starting sleep raises Time.timeScale to 64, hides and locks the cursor, fades music out and
 * ambient sounds down, plays the time sound and darkens the black screen moved to x 0, y 0. Ending
 * reverses these steps and restores scale 1 and a 0.02 physics step. collectData writes the keys
 * that setSleepFromSave reads back. Update polls isSleeping and isSleepingTo each frame.
 */
using UnityEngine;
using System.Collections;

public class bedController : MonoBehaviour {

	public bool isSleeping = false;

	/// <summary>
	/// Target in main.time units at which Update ends the sleep.
	/// </summary>
	private int isSleepingTo;

	public bool knockOut = false;

	/// <summary>
	/// Set to hours times 12 when sleep starts, so 4 hours gives 48; it is saved and restored.
	/// </summary>
	public int gameSpeed = 1;

	public int selectedHours = 4;

	/// <summary>
	/// Makes the popup's first-open setup run only once.
	/// </summary>
	private bool firstTimeOpen = true;

	/// <summary>
	/// Packs the sleep state for saving, including the SleepController's current recovery rate, so
	/// a restored sleep recovers at the same rate instead of recomputing it.
	/// </summary>
	public Hashtable collectData() {

		Hashtable antenna = new Hashtable();

		antenna["isSleepingTo"] = isSleepingTo;
		antenna["knockOut"] = knockOut;
		antenna["recoverPerSecond"] = ((SleepController) main.getObject("sleepContainer").GetComponent(typeof(SleepController))).getRecoverPerSecond();
		antenna["gameSpeed"] = gameSpeed;

		return antenna;

	}

	/// <summary>
	/// Resumes a sleep from a table built by collectData, with the same start effects as sleep().
	/// The target and recovery rate come from the save rather than being computed, so
	/// setRecoverPerSecond replaces the sleepTime call.
	/// </summary>
	public void setSleepFromSave(Hashtable data) {

		gameSpeed = System.Convert.ToInt32(data["gameSpeed"]);

		isSleeping = true;
		
		isSleepingTo = System.Convert.ToInt32(data["isSleepingTo"]);
		knockOut = System.Convert.ToBoolean(data["knockOut"]);

		// At scale 64, a 4-second fixed step gives 16 physics steps per real second instead of
		// 3200 at the default 0.02.
		Time.timeScale = 64;
		Time.fixedDeltaTime = 4;
		
		main.getObject("bedOptions").SetActive(false);
		main.getObject("mouse").SetActive(false);

		// The cursor stays locked and the mouse object hidden until sleep ends.
		Cursor.lockState = CursorLockMode.Locked;

		((SleepController) main.getObject("sleepContainer").GetComponent(typeof(SleepController))).setRecoverPerSecond(System.Convert.ToSingle(data["recoverPerSecond"]));

		((SleepController) main.getObject("sleepContainer").GetComponent(typeof(SleepController))).startSleep("nap");

		((MusicController) main.getObject("music").GetComponent(typeof(MusicController))).fadeOut();

		((AudioController) main.getObject("fondo1Sound").GetComponent(typeof(AudioController))).addModify("fullDown");
		((AudioController) main.getObject("sounds").GetComponent(typeof(AudioController))).addModify("fullDown");
		((AudioController) main.getObject("neveraSound").GetComponent(typeof(AudioController))).addModify("fullDown");
		((AudioController) main.getObject("fondo2Sound").GetComponent(typeof(AudioController))).addModify("fullDown");

		((AudioSource) main.getObject("timeSound").GetComponent(typeof(AudioSource))).Play();
		((AudioController) main.getObject("timeSound").GetComponent(typeof(AudioController))).addModify("up");

		// The saved knockOut flag picks the "sick" fade instead of "sleep".
		if(System.Convert.ToBoolean(data["knockOut"])) {
			((blackScreenInterface)main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface))).toBlack("sick");

		} else {
			((blackScreenInterface)main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface))).toBlack("sleep");

		}

		// Position is a struct, so each axis is set on a copy and written back; z is kept.
		var x = 0;
		var xContainer = main.getObject("blackScreen").transform.position;

		xContainer.x = x;
		
		main.getObject("blackScreen").transform.position = xContainer;
		
		
		var y = 0;
		var yContainer = main.getObject("blackScreen").transform.position;

		yContainer.y = y;
		
		main.getObject("blackScreen").transform.position = yContainer;
		
	}

	/// <summary>
	/// Ends sleep at once, whatever isSleepingTo holds. It always shows the mouse and passes true
	/// to endSleep, with no mustEndDay check, unlike Update's path.
	/// </summary>
	public void forceEndSleep() {
		
		isSleeping = false;

		((SleepController) main.getObject("sleepContainer").GetComponent(typeof(SleepController))).endSleep(true);
		
		((mixerController) main.getObject("sounds").GetComponent(typeof(mixerController))).disableCutoff();

		((MusicController) main.getObject("music").GetComponent(typeof(MusicController))).fadeIn();

		((AudioController) main.getObject("fondo1Sound").GetComponent(typeof(AudioController))).addModify("up");
		((AudioController) main.getObject("sounds").GetComponent(typeof(AudioController))).addModify("up");
		((AudioController) main.getObject("fondo2Sound").GetComponent(typeof(AudioController))).addModify("up");
		((AudioController) main.getObject("neveraSound").GetComponent(typeof(AudioController))).addModify("up");

		((AudioController) main.getObject("timeSound").GetComponent(typeof(AudioController))).addModify("fullDown");
		
		
		// Undoes the locking and time scaling done when sleep started.
		Cursor.lockState = CursorLockMode.None;

		main.getObject("mouse").SetActive(true);
		
		Time.fixedDeltaTime = 0.02f;
		Time.timeScale = 1;

	}
		
	// Update is called once per frame
	public new void Update () {
		// While sleeping, sleep ends on the first frame where main.time has reached isSleepingTo.
		if(isSleeping) {
			if(isSleepingTo <= main.time) {
				isSleeping = false;

				// Cleared before mustEndDay is asked, whatever it was set to elsewhere.
				main.@object.ignoreSpeed = false;

				// If the day must end, the mouse stays hidden and endSleep receives false;
				// otherwise the mouse returns and endSleep receives true.
				if(!main.@object.mustEndDay()) {
					main.getObject("mouse").SetActive(true);
					((SleepController) main.getObject("sleepContainer").GetComponent(typeof(SleepController))).endSleep(true);

				} else {
					((SleepController) main.getObject("sleepContainer").GetComponent(typeof(SleepController))).endSleep(false);

				}

				((mixerController) main.getObject("sounds").GetComponent(typeof(mixerController))).disableCutoff();

				((MusicController) main.getObject("music").GetComponent(typeof(MusicController))).fadeIn();

				((AudioController) main.getObject("fondo1Sound").GetComponent(typeof(AudioController))).addModify("up");
				((AudioController) main.getObject("sounds").GetComponent(typeof(AudioController))).addModify("up");
				((AudioController) main.getObject("fondo2Sound").GetComponent(typeof(AudioController))).addModify("up");
				((AudioController) main.getObject("neveraSound").GetComponent(typeof(AudioController))).addModify("up");

				((AudioController) main.getObject("timeSound").GetComponent(typeof(AudioController))).addModify("fullDown");

				Cursor.lockState = CursorLockMode.None;
				
				// Restores the default physics step before normal speed so the two stay in step.
				Time.fixedDeltaTime = 0.02f;
				Time.timeScale = 1;

			}

		}

	}

	/// <summary>
	/// Shows the hours popup and blocks other popups through popUpBlockUI. The first call also
	/// sends click(false) to the "more" button and sets the quantity text prefix to "5 ".
	/// </summary>
	public void open() {
		if(firstTimeOpen) {
			((bedControllerInterface) main.getObject("bedOptionMore").GetComponent(typeof(bedControllerInterface))).click(false);
			firstTimeOpen = false;

			((locationText) main.getObject("bedOptionQuantity").GetComponent(typeof(locationText))).extraTextBefore = "5 ";
			((locationText) main.getObject("bedOptionQuantity").GetComponent(typeof(locationText))).reloadText();

		}

		main.playSoundFromResources("alpha/Suck Pop Message1");

		main.getObject("bedOptions").SetActive(true);
		((locationText) main.getObject("bedPopupText").GetComponent(typeof(locationText))).reloadText();

		((popUpBlockUI) main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI))).block();

	}

	// Use this for initialization
	public new void Start () {
		
		var moreRef = main.getObject("bedOptionMore");
		var lessRef = main.getObject("bedOptionLess");
		var quantityRef = main.getObject("bedOptionQuantity");
		
		// The popup starts hidden and is shown only by open().
		main.getObject("bedOptions").SetActive(false);
		
	}
		
	/// <summary>
	/// Entry point for a normal, non-knockout sleep of a whole number of hours.
	/// </summary>
	public void sleep(int time) {
		sleep((float)time, false);

	}
	
	/// <summary>
	/// time is in hours; 0 just closes the popup. Example: 4 hours at main.time T sets isSleepingTo
	/// to T + 4 × main.hourConstant and gameSpeed to 48.
	/// </summary>
	public void sleep(float time, bool knockout) {

		if(time == 0) {
			main.getObject("bedOptions").SetActive(false);

		} else {
			// The int cast truncates, so 0.5 hours gives 6.
			gameSpeed = (int)(time * 12);

			isSleeping = true;
			// The hour count passed to sleepTime is also truncated, so 1.5 hours sends 1, while
			// the target keeps the full 1.5.
			isSleepingTo = (int) (main.time + (main.hourConstant * time));

			Time.timeScale = 64;
			Time.fixedDeltaTime = 4;
		
			main.getObject("bedOptions").SetActive(false);
			main.getObject("mouse").SetActive(false);

			Cursor.lockState = CursorLockMode.Locked;

			((SleepController) main.getObject("sleepContainer").GetComponent(typeof(SleepController))).sleepTime((int)time);

			// Stored before startSleep so collectData sees the flag for the whole sleep.
			knockOut = knockout;

			((SleepController) main.getObject("sleepContainer").GetComponent(typeof(SleepController))).startSleep("nap");

			((MusicController) main.getObject("music").GetComponent(typeof(MusicController))).fadeOut();

			((AudioController) main.getObject("fondo1Sound").GetComponent(typeof(AudioController))).addModify("fullDown");
			((AudioController) main.getObject("sounds").GetComponent(typeof(AudioController))).addModify("fullDown");
			((AudioController) main.getObject("neveraSound").GetComponent(typeof(AudioController))).addModify("fullDown");
			((AudioController) main.getObject("fondo2Sound").GetComponent(typeof(AudioController))).addModify("fullDown");

			((AudioSource) main.getObject("timeSound").GetComponent(typeof(AudioSource))).Play();
			((AudioController) main.getObject("timeSound").GetComponent(typeof(AudioController))).addModify("up");
			
			// A knockout uses the "sick" fade; a chosen sleep uses "sleep".
			if(knockout) {
				((blackScreenInterface)main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface))).toBlack("sick");

			} else {
				((blackScreenInterface)main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface))).toBlack("sleep");

			}

			var x = 0;
			var xContainer = main.getObject("blackScreen").transform.position;

			xContainer.x = x;
			
			main.getObject("blackScreen").transform.position = xContainer;
			
			
			var y = 0;
			var yContainer = main.getObject("blackScreen").transform.position;

			yContainer.y = y;
			
			main.getObject("blackScreen").transform.position = yContainer;
		}

	}

	/// <summary>
	/// Releasing the left button over the bed's collider opens the popup.
	/// </summary>
	public void OnMouseOver() {
		if(Input.GetMouseButtonUp(0)) {
			open();

		}

	}

}
