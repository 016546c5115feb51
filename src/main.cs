/*
 * Runs the game's core loop and keeps its shared state in static fields of one MonoBehaviour.
 * Start loads configuration and picks a story path, and the first gameplay Update calls ownStart,
 * which either builds a new game with the initFromScratch coroutine or rebuilds a saved day with
 * initFromSave. On each later frame, Update calls checkSpeed to set Time.timeScale from whatever
 * UI is open, then clock advances time and updateClock derives day, hour and minutes, ends the day
 * at 9:00 through endDay and endDay2, and saves once per day through saveProfile. Story JSON
 * conditions, stored as Hashtables, are filtered by processConditions and checkCondition against
 * story variables in vars, keywords, links, recordings and the clock. Scene objects are reached by
 * name through the static objects cache in getObject, which lets many methods keep reaching
 * objects after they are deactivated.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Audio;

using UnityStandardAssets.ImageEffects;
using TMPro;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

[System.Serializable]
public class main : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Global variable table loaded from vars.json in Start. restart first replaces it with an
	/// empty table, so nothing from a previous game survives a scene reload.
	/// </summary>
	static public Hashtable genericVars = new Hashtable();
	/// <summary>
	/// Starting value only: restart resets it to 100, Start then overwrites it with genericConfig
	/// initMoney, and initFromSave restores the saved amount.
	/// </summary>
	static public float money = 100;
	static public float speed = 1;
	/// <summary>
	/// Clock state: clock only advances time while this is "playing". endDay sets "summary", and
	/// mainEndEvents sets "ending" when preEnding is on.
	/// </summary>
	static public string status = "playing";
	static public int hour = 9;
	static public float rawHour = 9;
	/// <summary>
	/// Time units: clock adds myTime.deltaTime to time. With 18 real minutes per game day, one game
	/// hour is 18/24*60 = 45 units, a minute is 0.75, a second 0.0125 and a day 1080. Static
	/// initializers run in textual order, so each constant below can use the ones above it. time
	/// starts at 9*45 = 405, which is 09:00 on day 0.
	/// </summary>
	static public float realMinutesPerGameDay = 18;
	static public float hourConstant = realMinutesPerGameDay / 24 * 60;
	static public float minConstant = hourConstant / 60;
	static public float secConstant = minConstant / 60;
	static public float dayConstant = hourConstant * 24;
	static public float time = 9 * hourConstant;
	/// <summary>
	/// False while the view faces the kitchen or the day summary is shown; moveBackground sets it
	/// from the direction and endDay clears it.
	/// </summary>
	static public bool computerVisible = true;
	
	/// <summary>
	/// Name-to-GameObject cache used by getObject and _getObject. GameObject.Find only returns
	/// active objects, so an object cached while active stays reachable after it is deactivated;
	/// Start and initFromScratch rely on this by looking up children before disabling them. Because
	/// the cache is static it outlives scene loads, which is why getObject evicts entries whose
	/// objects were destroyed.
	/// </summary>
	static public Hashtable objects = new Hashtable();

	/// <summary>
	/// Curve sampled in updateClock with the fraction of the day elapsed (0 at midnight, 0.5 at
	/// noon) to give the light alpha stored in lightMod and dayAlpha.
	/// </summary>
	public AnimationCurve test;
	
	/// <summary>
	/// Set true once initFromScratch or initFromSave has finished building the game.
	/// </summary>
	static public bool ready = false;
	/// <summary>
	/// True from the start of initFromSave until the next saveProfile call, which consumes the flag
	/// instead of writing a save. While it is set, disableCameras does nothing, updateClock may end
	/// the day without the cursor check, checkSpeed does not freeze time for tutorials, and endDay2
	/// leaves waitToSave false.
	/// </summary>
	static public bool isInitFromSaving = false;
	/// <summary>
	/// Set once by endGame. Afterwards Update returns before any game logic, clock stops, and
	/// playSound plays only its two exceptions.
	/// </summary>
	static public bool endingGame = false;

	static public float lightMod = 0.0f;
	static public bool gameStart = false;

	static public Hashtable genericConfig;

	static public Vector3 mousePosition;

	static public Hashtable pathChosen;

	/// <summary>
	/// Zero-based day index recomputed from time in updateClock. The player sees day 0 as day 1,
	/// which is why endDay and regenerateWorks compare day+1 against checkpoint numbers.
	/// </summary>
	static public int day = 0;
	static public int minutes = 0;
	static public int monkeyDay = 0;
	static public int correctMissions = 0;
	static public int sendVideos = 0;
	static public int badShopping = 0;
	static public int writtenWords = 0;

	/// <summary>
	/// Compared with 11 on the last day in endDay to choose between the bad ending and the better
	/// ones; saved and loaded with the profile.
	/// </summary>
	static public float points = 0;
	static public float pointsMission = 0;

	static public Hashtable searchData;

	/// <summary>
	/// Days on which the summary was last shown and the profile last saved. Comparing them with day
	/// makes each happen at most once per day: mustEndDay needs lastSummary &lt; day, and
	/// updateClock saves while lastSave &lt; day.
	/// </summary>
	static public int lastSummary = 0;
	static public int lastSave = 0;
	/// <summary>
	/// Number of bought story cameras. It sizes the grid in reorderCams and is checked against 9,
	/// 16 and 25 at the level checkpoints in endDay. addStory increments it, but initFromScratch
	/// and initFromSave then overwrite it with the configured or saved count.
	/// </summary>
	static public int totalCameras = 0;

	static public int monitorLeftClick = 0;

	public bool waitToSave = false;

	public bool menuOpen = false;

	//Option settings
	private bool lastWindowed = false;

	/// <summary>
	/// Makes updateClock release the waitingCams from their wait state only once when the day end
	/// becomes due; endDay2 resets it after the day has ended.
	/// </summary>
	private bool newCamsChecked = false;

	public Hashtable externalData;
	/// <summary>
	/// Set by endDay when an ending is chosen, so that endDay2 saves right after the screen turns
	/// black and then clears it.
	/// </summary>
	bool forceSave = false;

	public string gameVersion;

	static public Hashtable selectedConversation;
	static public Hashtable storiesControllers;
	int song = 0;

	/// <summary>
	/// Set by initFromSave when the saved day was in a sleeping, buying or working state with the
	/// cursor locked. The next saveProfile call clears it instead of reactivating the mouse and
	/// unlocking the cursor, so that state stays locked.
	/// </summary>
	private bool forcedLocked = false;

	/// <summary>
	/// Day number (day+1) whose generic events checkConfigQueue last processed, so the same queue
	/// is not run twice; it is stored in the save metadata.
	/// </summary>
	private int lastCheckQueue = 0;

	static public GameObject selectedCamera;
	/// <summary>
	/// Instance reference set in Start. Static methods and other classes reach instance members
	/// through it, so it is only valid after Start has run in the current scene.
	/// </summary>
	static public main @object;
	static public WindowManager winManager;

	/// <summary>
	/// Duration in seconds of the slide between the computer and the kitchen. moveBackground sets
	/// 0.7 for the very first move, tracked by moveFirstTime (which is saved), and 0.2 afterwards.
	/// </summary>
	public float moveTime = 0.2f;
	public bool moveFirstTime = true;

	public LangController lang;

	public Hashtable externalFiles = new Hashtable();

	public bool easyMode;
	public AddWordController addWord;

	public GameObject mouse;
	public Camera mainCamera;
	public Camera guiCamera;
	public GameObject game;

	public TextMesh clockText;

	/// <summary>
	/// Set by endDay and cleared by endDay2 once the screen is black. While it is set, Update runs
	/// only endDay2 and checkSpeed does not freeze time for tutorials.
	/// </summary>
	public bool endingDay = false;
	public bool debugMode;
	public EventsManager events;

	public bool firstCameraBought = false;

	public int totalClubWarnings = 0;

	public bool coquePolice = false;

	/// <summary>
	/// Which side the view faces: "left" is the computer with the camera monitors, and "right" is
	/// the kitchen, where moveBackground calls the kitchen moves and checkSpeed applies the kitchen
	/// speed.
	/// </summary>
	string camDirection = "left";

	public bool endPlant;
	public bool preEnding = false;

	public int userLevel = 1;
	public int userMaxCams = 9;

	/// <summary>
	/// Slide state read by Update. The game object's x is interpolated from isMovingFrom to
	/// isMovingTo over moveTime seconds of unscaled time, starting at isMovingInit, so the slide
	/// also completes while Time.timeScale is 0.
	/// </summary>
	public bool isMoving = false;
	public int isMovingFrom = 0;
	public int isMovingTo = 0;
	public string isMovingDirection;
	public float isMovingInit;

	private bool lastPlayerAvailable = true;

	public bool dayEnded = false;

	public bool tutorialMode = false;
	/// <summary>
	/// Selects the post- or pre-fbi variants of the evaluation and failure endings, and after
	/// loading it also triggers the music's setFBI.
	/// </summary>
	public bool fbi = true;

	private bool tutorialShow = false;

	private bool tutorialMustShow = false;

	public UnityScript.Lang.Array cams;

	private float dayAlpha = 0.0f;

	/// <summary>
	/// Accumulated myTime.deltaTime of every non-ending frame in Update; endDay writes it to the
	/// log and resets it.
	/// </summary>
	private float totalDayTime = 0.0f;

	/// <summary>
	/// Story variable store, created on first use by every accessor. Keys are usually prefixed with
	/// the story id and an underscore, as getVar(id, sc) does. A false bool or the strings
	/// "false"/"unset" remove a key, so an absent key and a false one read the same. saveProfile
	/// stores this table directly, and initFromSave replaces it.
	/// </summary>
	Hashtable vars;

	/// <summary>
	/// Guards the one-time ownStart call on the first gameplay Update.
	/// </summary>
	bool start = false;

	/// <summary>
	/// Profile number as a string, used to pick which chatMyImage object is shown; initFromScratch
	/// defaults it to "2".
	/// </summary>
	string selectedProfile;

	public bool ignoreSpeed = false;
	/// <summary>
	/// While true, Update calls startShake every frame; endShake clears it.
	/// </summary>
	bool mustShake = false;

	/// <summary>
	/// Ids of stories bought through addStoryTmp during the current day. When the day end is due,
	/// updateClock calls setInWait(false) on each, and endDay2 calls removeMonkeyBrench on each
	/// before emptying the list.
	/// </summary>
	UnityScript.Lang.Array waitingCams = new UnityScript.Lang.Array();

	Hashtable locStrings;

	safetyNetController safetyNetComponent;
	public SleepController sleepControllerComponent;
	public FridgeController fridgeControllerComponent;
	public WorksController worksControllerComponent;
	public blackScreenInterface blackScreenInterfaceComponent;
	public bedController bedControllerComponent;
	public DoorConversationController doorConversationControllerComponent;
	public PhoneController phoneControllerComponent;
	public ChatController chatControllerComponent;
	public NewspapperController newspapperControllerComponent;
	public UninstallController uninstallControllerComponent;
	public TutorialController tutorialComponent;
	public doorController doorControllerComponent;
    public GameObject fridgeOrderFoodFastfoodTutorial;
    public GameObject firstdayContainerGO;

    public GameObject uninstallContainerGO;

    public GameObject MonitorCamerasGO;
    public GameObject newspapperClickGO;
    public GameObject diaryObjectGO;

    public ClockInterface pauseClockGO;

    AudioSource fondo1Sound;

    AudioSource fondo2Sound;
    float audioStartTime = 0;
    string audioTo;

    public AudioController musicController;
    public AudioController background1AudioController;
    public AudioController background2AudioController;
    public AudioController soundsAudioController;

    int backgroundAudioPlaying = 0;

	/// <summary>
	/// Conversion helpers over the Boo runtime for values parsed from JSON, which arrive boxed.
	/// toBool is used throughout as a presence test, so a missing key (null) counts as false. toInt
	/// and toFloat unbox numbers, and isEqual compares two boxed values with the runtime's
	/// equality.
	/// </summary>
	static bool toBool(object value) {
		return Boo.Lang.Runtime.RuntimeServices.ToBool(value);
	}

	static int toInt(object value) {
		return Boo.Lang.Runtime.RuntimeServices.UnboxInt32(value);
	}

	static float toFloat(object value) {
		return Boo.Lang.Runtime.RuntimeServices.UnboxSingle(value);
	}

	static bool isEqual(object a, object b) {
		return Boo.Lang.Runtime.RuntimeServices.EqualityOperator(a, b);
	}

	public void Awake() {
	}
	
	/// <summary>
	/// Grants an achievement through the backend chosen by genericConfig "version": "2" and "3"
	/// each call a different platform class, and any other value grants nothing.
	/// </summary>
	public void setAchievement(string name) {
		if (isEqual(genericConfig["version"],"2")) SteamDNFTM.setAchievement(name);
		if (isEqual(genericConfig["version"],"3")) GogGalaxyManager.Instance.setAchievement(name);
	}
	
	/// <summary>
	/// Hides the system cursor on any focus change and sets lastFramePaused, so the next
	/// getUnscaledDelta call uses the scaled delta and reconfigures the image effects. On regaining
	/// focus, when the in-game mouse object exists but is inactive, the cursor is locked again
	/// unless the day summary is on screen.
	/// </summary>
	public void OnApplicationFocus( bool hasFocus ){
		Cursor.visible = false;
		lastFramePaused = true;
		if (hasFocus && getObject("mouse") && !getObject("mouse").activeInHierarchy) {
			if (getObject("Summary").activeInHierarchy) return;
			Cursor.lockState = CursorLockMode.Locked;
		}
	}
	
	public bool lastFramePaused = false;
	public int currentFrame = 0;

	public float currentFrameUnscaled = 0;
	/// <summary>
	/// Returns one delta per frame. The first call in a frame computes it and stores it in
	/// currentFrameUnscaled; later calls in the same frame reuse it. Normally it is
	/// myTime.unscaledDeltaTime. On the first frame after a focus change it is myTime.deltaTime
	/// instead, and every postVHSPro and ColorCorrectionCurves component in the scene is
	/// reconfigured.
	/// </summary>
	public float getUnscaledDelta() {
		float delta;
		if (Time.frameCount != currentFrame) {
			if (lastFramePaused) {
				lastFramePaused = false;
				currentFrameUnscaled = myTime.deltaTime;
				foreach (postVHSPro component in GameObject.FindObjectsOfType(typeof(postVHSPro))) {
					component.reconfigure();
				}
				foreach (ColorCorrectionCurves component in GameObject.FindObjectsOfType(typeof(ColorCorrectionCurves))) {
					component.reconfigure();
				}
			} else {
				currentFrameUnscaled = myTime.unscaledDeltaTime;
			}
			currentFrame = Time.frameCount;
			delta = currentFrameUnscaled;
		} else delta = currentFrameUnscaled;

		return delta;
	}

	/// <summary>
	/// Debug text built by testtest and logged by saveProfile when serialization fails.
	/// </summary>
	public string t = "";

	/// <summary>
	/// Forwards to the EndController on the endingGame object; unlike endGame, it has no once-only
	/// guard.
	/// </summary>
	public void preEndGame(string end) {
		EndController endController = (EndController)getObject("endingGame").GetComponent(typeof(EndController));
		endController.setPreEnd(end);
	}

	/// <summary>
	/// Starts an ending only once: the static endingGame flag blocks repeat calls, and once it is
	/// set Update stops running game logic.
	/// </summary>
	public void endGame(string end) {
		if (endingGame) return;
		endingGame = true;
		EndController endController = (EndController)getObject("endingGame").GetComponent(typeof(EndController));
		endController.end(end);
	}

	public string getString(string raw) {
		return lang.getString(raw);
	}

	/// <summary>
	/// Stores the chosen language in PlayerPrefs under "lang" and drops the cached locStrings
	/// table.
	/// </summary>
	public void changeLang(string lang) {
		locStrings = null;
		PlayerPrefs.SetString("lang",lang);
	}

	public object getString(string section, string id) {
		return lang.getString(section,id);
	}

	/// <summary>
	/// Depth-first search by name under parent. Each child is tested before its own descendants,
	/// and the first match in that order is returned, or null when nothing matches. Because it
	/// walks GetChild, it also reaches inactive children, which GameObject.Find does not.
	/// </summary>
	static public Transform searchInChildren(Transform parent, string name) {
		for (var i = 0; i < parent.childCount; i++) {
			var child = parent.GetChild(i);
			if (child.gameObject.name==name) return child; else if (child.childCount>0) {
				var found = searchInChildren(child,name);
				if (found) return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Renders camera into its target texture and reads a 1008x696 region from it, so that texture
	/// must be at least that size; the previously active render texture is restored afterwards. The
	/// image is scaled to 252x174, a quarter of each side and the same cell size reorderCams uses,
	/// and is returned as PNG bytes.
	/// </summary>
	public byte[] getSnapshot(Camera camera, string filename)  {
		var width = 1008;
		var height = 696;
		Texture2D snapshot = new Texture2D(width, height, TextureFormat.RGB24, false);

		camera.Render();

		RenderTexture old_rt = RenderTexture.active;
		RenderTexture.active = camera.targetTexture;
		snapshot.ReadPixels(new Rect(0,0,width,height), 0, 0);
		RenderTexture.active = old_rt;

		TextureScaler.scale(snapshot,252,174,FilterMode.Bilinear);

		// With the night mode button on, each channel is multiplied by its own factor rather than
		// combined with the others, so a white pixel (1,1,1) becomes (0.222,0.707,0.071); Apply
		// then commits the edited pixels.
		if (((nightCameraBtn)getObject("MonitorRightMenuNight").GetComponent(typeof(nightCameraBtn))).nightModeEnabled()) {
			for (var i=0;i<252;i++) {
				for (var j=0;j<174;j++) {
					Color pixel = snapshot.GetPixel(i,j);
					var color = new Color(0.222f * pixel.r, 0.707f * pixel.g, 0.071f * pixel.b);
					snapshot.SetPixel(i,j,color);
				}
			}
			snapshot.Apply();
		}
		return snapshot.EncodeToPNG();
	}

	/// <summary>
	/// Fallback for a failed test: the item's "else" list is processed with the same story and
	/// location. With no "else" key, the list is null and processConditions returns null, which the
	/// processConditions loop skips, so the item produces nothing.
	/// </summary>
	public UnityScript.Lang.Array checkElseCondition(Hashtable data, storyController sc, string dataLocation) {
		return processConditions((data["else"] as UnityScript.Lang.Array),sc,dataLocation);
	}

	static public AudioClip loadSound(string path) {
		var sgAudioClip = Resources.Load(path) as AudioClip;
		return sgAudioClip;
	}

	static public Texture2D loadImage(string path) {
		return Resources.Load(path) as Texture2D;
	}
	
	/// <summary>
	/// Evaluates one condition item. Each key present in res is a test, checked in the order below,
	/// and the first failing test returns the item's else branch instead. When all tests pass, the
	/// result is the item's "then" list processed recursively, or the item itself as a one-element
	/// list. total is the number of items already accepted from the same list, used by maxOptions
	/// and the branch-empty tests. A null sc falls back to the "empty" story.
	/// </summary>
	public UnityScript.Lang.Array checkCondition(Hashtable res, storyController sc, string dataLocation, int total)
	{
		if (!sc) sc = @object.getStory("empty");
		var processed = new UnityScript.Lang.Array();
		var keywords = sc.getKeywords();
		var storyId = sc.getStoryId();

		if (toBool(res["disabled"]))
		if (Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(res["disabled"]))
		{
			return processed;
		}
		//maxOptions
		if (toBool(res["maxOptions"])) {
			// Limits how many items a list can yield. For example, maxOptions 2 with two items
			// already accepted sends this one to its else branch.
			var maxOptions = toInt(res["maxOptions"]);
			if (total>=maxOptions) {
				return checkElseCondition(res,sc,dataLocation);
			}
		}
		//probability
		if (toBool(res["probability"])) {
			// Random.Range with ints excludes the upper bound, so raffle is 0..99 and the test
			// passes when raffle <= probability. For example, probability 30 passes on 31 of the
			// 100 values.
			var probability = toInt(res["probability"]);
			var raffle = Random.Range(0,100);
			if (raffle>probability) {
				return checkElseCondition(res,sc,dataLocation);
			}
		}
		//checkWork
		if (toBool(res["checkWork"]) || toBool(res["ifWork"])) {
			// Compares the summed work_ variables with the required amount; if both checkWork and
			// ifWork are present, ifWork's value is used. A work name like "a+b" sums work_a and
			// work_b, counting only set variables: work_a 2 and work_b 3 give 5, which meets a
			// requirement of 4.
			int reqWork = 0;
			if (toBool(res["checkWork"]))
				reqWork = toInt(res["checkWork"]);
			
			if (toBool(res["ifWork"]))
				reqWork = toInt(res["ifWork"]);
			var work = (string)res["work"];
			var space = 0;
			if (work.Contains("+")) {
				var ss = work.Split(new char[] { "+"[0]});
				for (var i=0;i<ss.Length;i++) {
					var w = ss[i];
					if (toBool(@object.getVar("work_"+w)))
						space += @object.getVarInt("work_"+w);
				}
			} else {
				if (toBool(@object.getVar("work_"+work)))
					space = @object.getVarInt("work_"+work);
			}
			
			if (space<reqWork) {
				return checkElseCondition(res,sc,dataLocation);
			}
		}
		//checkHealth/checkSleep/checkHunger
		if (toBool(res["checkHealth"]) || toBool(res["checkSleep"]) || toBool(res["checkHunger"])) {
			// Only one stat is tested: if several of checkHealth, checkSleep and checkHunger are
			// present, the later assignments win, so checkHunger takes precedence. The value is an
			// operator followed by an integer, e.g. ">=40"; with health 35 that fails and the else
			// branch is returned. The string needs at least two characters, because both leading
			// characters are read.
			string attr = string.Empty;
			var value = 0;
			string op = null;
			
			if (toBool(res["checkHealth"])) {
				attr = "salud";
				value = (int)HealthController.health;
				op = (string)res["checkHealth"];
			}
			
			if (toBool(res["checkSleep"])) {
				attr = "sueño";
				value = (int)SleepController.sleep;
				op = (string)res["checkSleep"];
			}
			
			if (toBool(res["checkHunger"])) {
				attr = "hambre";
				value = (int)HungerController.hunger;
				op = (string)res["checkHunger"];
			}
			
			var op1 = op[0].ToString();
			var op2 = op[1].ToString();
			
			int opValue;
			// Two-character operators are matched first, so ">=" is not taken as ">". A value
			// whose first character matches no operator runs no comparison and passes.
			if (op1+op2==">=") {
				op = op.Remove(0,2);
				opValue = int.Parse(op);
				if (value<opValue) {
					return checkElseCondition(res,sc,dataLocation);
				}
			} else if (op1+op2=="<=") {
				op = op.Remove(0,2);
				opValue = int.Parse(op);
				if (value>opValue) {
					return checkElseCondition(res,sc,dataLocation);
				}
			} else if (op1==">") {
				op = op.Remove(0,1);
				opValue = int.Parse(op);
				if (value<opValue) {
					return checkElseCondition(res,sc,dataLocation);
				}
			} else if (op1=="<") {
				op = op.Remove(0,1);
				opValue = int.Parse(op);
				if (value>opValue) {
					return checkElseCondition(res,sc,dataLocation);
				}
			} else if (op1=="=") {
				op = op.Remove(0,1);
				opValue = int.Parse(op);
				if (opValue!=value) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
		}
		
		// ifBranchEmpty passes only when no earlier item in the list was accepted (total 0);
		// ifBranchNotEmpty passes only when at least one was.
		if (toBool(res["ifBranchEmpty"]) && total>0) {
			return checkElseCondition(res,sc,dataLocation);
		}
		
		if (toBool(res["ifBranchNotEmpty"]) && total==0) {
			return checkElseCondition(res,sc,dataLocation);
		}
		
		//If hour between
		if (toBool(res["hourBetween"])) {
			// The range is "from-to" in hours, compared with now = hour + minutes/60, from
			// inclusive and to exclusive. When from > to the range crosses midnight: to gets 24
			// added, and now gets 24 added when hour is below the original to. For "22-6" at
			// 02:00, now becomes 26 and falls within 22..30, so the test passes; at 12:00, now
			// stays 12 and fails.
			var parts = (res["hourBetween"] as string).Split(new char[] { "-"[0]});
			float from = float.Parse((string)parts[0]);
			float to = float.Parse((string)parts[1]);
			var now = (hour + (minutes*1.0f)/60);
			if (from<=to) {
				if (now<from || now>=to)
				{
					return checkElseCondition(res,sc,dataLocation);
				}
			} else {
				if (hour<to) now += 24;
				to += 24;
				if (now<from || now>=to)
				{
					return checkElseCondition(res,sc,dataLocation);
				}
			}
		}
		//If hour not between
		if (toBool(res["hourNotBetween"])) {
			// Inverse of hourBetween, with the same parsing and midnight handling: the test fails
			// when now lies inside the range.
			var parts = (res["hourNotBetween"] as string).Split(new char[] { "-"[0]});
			float from;
			float to;
			var now = (hour + (minutes*1.0f)/60);
			from = float.Parse((string)parts[0]);
			to = float.Parse((string)parts[1]);
			if (from<=to) {
				if (now>=from && now<to)
				{
					return checkElseCondition(res,sc,dataLocation);
				}
			} else {
				if (hour<to) now += 24;
				to += 24;
				if (now>=from && now<to)
				{
					return checkElseCondition(res,sc,dataLocation);
				}
			}
		}
		//If ATTR
		if (toBool(res["if"])) {
			// Every comma-separated name, prefixed with this story's id and an underscore, must
			// hold a truthy variable. For example, "a,b" for story s needs both s_a and s_b. ifNot
			// below requires all of them to be unset.
			var check = true;
			var parts = (res["if"] as string).Split(new char[] { ","[0]});
			foreach(var item in parts){
				var value = storyId+"_"+item;
				if (!toBool(@object.getVar(value))) check = false;
			}
			if (!check) {
				return checkElseCondition(res,sc,dataLocation);
			}
		}
		// Keyword tests against the story's keywordsListHashtable: haveWord needs every listed
		// word, haveOneWord needs at least one, and haveNotWord needs none.
		if (toBool(res["haveWord"])) {
			var parts = (res["haveWord"] as string).Split(new char[] { ","[0]});
			foreach(var item in parts)
				if (!toBool(sc.keywordsListHashtable[item]))
				{
					return checkElseCondition(res,sc,dataLocation);
				}
		}
		var haveOne = false;
		if (toBool(res["haveOneWord"])) {
			var parts = (res["haveOneWord"] as string).Split(new char[] { ","[0]});
			foreach(var item in parts)
				if (toBool(sc.keywordsListHashtable[item]))
				{
					haveOne = true;
					break;
				}
			if (!haveOne)
			{
				return checkElseCondition(res,sc,dataLocation);
			}
		}
		if (toBool(res["haveNotWord"])) {
			var parts = (res["haveNotWord"] as string).Split(new char[] { ","[0]});
			foreach(var item in parts)
				if (toBool(sc.keywordsListHashtable[item]))
				{
					return checkElseCondition(res,sc,dataLocation);
				}
		}
		//@var ifDay
		if (toBool(res["ifDay"])) {
			// The first character is the operator and the rest is an integer. "/" fails before
			// that day (day >= how passes), "<" fails after it, and "=" needs the exact day; other
			// operators test nothing. day is zero-based here.
			var ifDay = (string)res["ifDay"];

			var op = ifDay.Substring(0,1);
			var how = int.Parse(ifDay.Substring(1,ifDay.Length-1));
			if (op=="/" && day < how) {
				return checkElseCondition(res,sc,dataLocation);
			}
			if (op=="<" && day > how) {
				return checkElseCondition(res,sc,dataLocation);
			}
			if (op=="=" && day != how) {
				return checkElseCondition(res,sc,dataLocation);
			}
		}
		//@var ifStoryDay
		if (toBool(res["ifStoryDay"])) {
			// Same operators as ifDay, but applied to the story's own day count, day - startDay +
			// 1, which is 1 on the day the story started; for example, startDay 3 on day 5 gives
			// 3.
			var ifDay = (string)res["ifStoryDay"];

			var op = ifDay.Substring(0,1);
			var how = int.Parse(ifDay.Substring(1,ifDay.Length-1));
			if (op=="/" && day-sc.startDay+1 < how) {
				return checkElseCondition(res,sc,dataLocation);
			}
			if (op=="<" && day-sc.startDay+1 > how) {
				return checkElseCondition(res,sc,dataLocation);
			}
			if (op=="=" && day-sc.startDay+1 != how) {
				return checkElseCondition(res,sc,dataLocation);
			}
		}
		//@var ifNot
		if (toBool(res["ifNot"])) {
			var check = true;
			var parts = (res["ifNot"] as string).Split(new char[] { ","[0]});
			foreach(var item in parts){
				var value = storyId+"_"+item;
				if (toBool(@object.getVar(value))) check = false;
			}
			if (!check) {
				return checkElseCondition(res,sc,dataLocation);
			}
		}
		// ifStoryActive passes only when diaryState is empty, and ifStoryNotActive only when it is
		// not. All remaining tests sit in the final else, so they run only when neither of these
		// fails.
		if (toBool(res["ifStoryActive"]) && sc.diaryState != string.Empty) {
			return checkElseCondition(res,sc,dataLocation);
		} else if (toBool(res["ifStoryNotActive"]) && sc.diaryState == string.Empty) {
			return checkElseCondition(res,sc,dataLocation);
		} else {
			//metadata
			//@var ifBoughtWeek
			if (toBool(res["ifBoughtWeek"])) {
				var ifWeek = toInt(res["ifBoughtWeek"]);
				if (ifWeek != sc.boughtWeek) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			//@var ifWeek
			if (toBool(res["ifWeek"])) {
				// Weeks come from the zero-based day by integer division: ((day+1)/5)+1 gives week
				// 1 for days 0 to 3, week 2 for days 4 to 8 and week 3 for days 9 to 13.
				var ifWeek = toInt(res["ifWeek"]);
				var currentWeek = ((day+1)/5)+1;
				if (ifWeek != currentWeek) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			//@var ifNotWeek
			if (toBool(res["ifNotWeek"])) {
				var ifWeek = toInt(res["ifNotWeek"]);
				var currentWeek = ((day+1)/5)+1;
				if (ifWeek == currentWeek) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			//@var ifVideo
			var haveVideo = false;
			// A recording matches when its "data" string equals the story id, a dot and the given
			// value; for example, story s with ifVideo "v1" looks for "s.v1" among the monitor's
			// recordings.
			if (toBool(res["ifVideo"])) {
				var videoId = sc.getStoryId()+"."+res["ifVideo"];
				var recordings = ((MonitorCamerasController)getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController))).getRecordings();
				foreach(Hashtable recordData in recordings) {
					var data = recordData["data"] as string;
					if (data == videoId) {
						haveVideo = true;
						break;
					}
				}
				if (!haveVideo) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			//@var ifNotVideo
			haveVideo = false;
			if (toBool(res["ifNotVideo"])) {
				var videoId = sc.getStoryId()+"."+res["ifNotVideo"];
				var recordings = ((MonitorCamerasController)getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController))).getRecordings();
				foreach(Hashtable recordData in recordings) {
					var data = recordData["data"] as string;
					if (data == videoId) {
						haveVideo = true;
						break;
					}
				}
				if (haveVideo) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			// haveVideo is a scratch flag shared by the tests below and is reset before each one.
			// ifEmptyMainLink fails when any of the story's links, from any location, sits at
			// linkPosition 0.
			haveVideo = false;
			//@var ifEmptyMainLink
			if (toBool(res["ifEmptyMainLink"])) {
				foreach(Hashtable link in keywords) if (isEqual(link["linkPosition"],0)) {
					haveVideo = true;
					break;
				}
			}
			if (haveVideo)
			{
				return checkElseCondition(res,sc,dataLocation);
			} else {
				haveVideo = false;
			}
			//@var ifMainLink
			if (toBool(res["ifMainLink"])) {
				foreach(Hashtable link in keywords) if (toBool(link["id1"])) {
					if (isEqual(link["id1"],dataLocation) && isEqual(link["id2"],res["ifMainLink"]) && isEqual(link["linkPosition"],0)) {
						haveVideo = true;
						break;
					}
				}
				if (!haveVideo) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			haveVideo = false;
			if (toBool(res["ifNotMainLink"])) {
				foreach(Hashtable link in keywords) if (toBool(link["id1"])) {
					if (isEqual(link["id1"],dataLocation) && isEqual(link["id2"],res["ifNotMainLink"]) && isEqual(link["linkPosition"],0)) {
						haveVideo = true;
						break;
					}
				}
				if (haveVideo) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			haveVideo = false;
			//ifEmptyLinks
			if (toBool(res["ifEmptyLinks"])) {
				foreach(Hashtable link in keywords) if (toBool(link["id1"])) {
					var linkPosition = toInt(link["linkPosition"]);
					if (isEqual(link["id1"],dataLocation) && linkPosition>0) haveVideo = true;
				}
				if (haveVideo)
				{
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			haveVideo = true;
			if (toBool(res["ifNotEmptyLinks"])) {
				foreach(Hashtable link in keywords) if (toBool(link["id1"])) {
					var linkPosition = toInt(link["linkPosition"]);
					if (isEqual(link["id1"],dataLocation) && linkPosition>0) haveVideo = false;
				}
				if (haveVideo)
				{
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			if (toBool(res["ifHaveWord"])) {
				var word = (string)res["ifHaveWord"];
				if (!toBool(sc.keywordsListHashtable[word])) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			if (toBool(res["ifNotHaveWord"])) {
				var word = (string)res["ifNotHaveWord"];
				if (toBool(sc.keywordsListHashtable[word]))
				{
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			haveVideo = false;
			// ifLink and ifNotLink look for a link from dataLocation to the named id2 at a
			// position above 0, the counterpart of the main-link tests at position 0.
			if (toBool(res["ifLink"])) {
				foreach(Hashtable link in keywords) if (toBool(link["id1"])) {
					var linkPosition = toInt(link["linkPosition"]);
					if (isEqual(link["id1"],dataLocation) && isEqual(link["id2"],res["ifLink"]) && linkPosition>0) {
						haveVideo = true;
						break;
					}
				}
				if (!haveVideo) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			haveVideo = false;
			if (toBool(res["ifNotLink"])) {
				foreach(Hashtable link in keywords) if (toBool(link["id1"])) {
					var linkPosition = toInt(link["linkPosition"]);
					if (isEqual(link["id1"],dataLocation) && isEqual(link["id2"],res["ifNotLink"]) && linkPosition>0) {
						haveVideo = true;
						break;
					}
				}
				if (haveVideo) {
					return checkElseCondition(res,sc,dataLocation);
				}
			}
			// A passing item either expands its nested "then" list, which is processed with a
			// fresh count and appended item by item, or is returned itself as the single accepted
			// action.
			if (toBool(res["then"])) {
				var then = processConditions(res["then"] as UnityScript.Lang.Array,sc,dataLocation);
				foreach(Hashtable then2 in then) {
					processed.Add(then2);
				}
			} else {
				processed.Add(res);
			}
			return processed;
		}
	}

	/// <summary>
	/// Overload without a location. The link tests then compare id1 with null and find no link from
	/// a location.
	/// </summary>
	public UnityScript.Lang.Array processConditions(UnityScript.Lang.Array list, storyController sc)
	{
		return processConditions(list, sc, null);
	}

	/// <summary>
	/// Filters a list of condition items for story sc and returns the accepted actions in order, or
	/// null for a null list. Null items and items whose check returns null are skipped. total
	/// counts accepted actions, including each one expanded from a then list. So in a list of three
	/// items where the third has maxOptions 2, that third item gets its else branch once the first
	/// two are accepted.
	/// </summary>
	public UnityScript.Lang.Array processConditions(UnityScript.Lang.Array list, storyController sc, string dataLocation)
	{
		if (list == null)
		{
			return null;
		}
		var result = new UnityScript.Lang.Array();
		var total = 0;
		
		foreach (Hashtable item in list)
		{
			if (item == null)
				continue;

			var conditions = item;
			var check = checkCondition(conditions,sc,dataLocation,total);
			if (check == null)
			{
				continue;
			}
			foreach (Hashtable check_ in check)
			{
				result.Add(check_);
				total += 1;
			}
		}
		return result;
	}

	/// <summary>
	/// Gate for a queued item: a startWhen variable of the item's storyController must be truthy,
	/// and a startWhenNot variable must not be. With no storyController, getVar returns null, so
	/// startWhen fails and startWhenNot passes.
	/// </summary>
	public bool checkWaitConditions(Hashtable current) {
		if (toBool(current["startWhen"])) {
			var varId = (string)current["startWhen"];
			if (!toBool(@object.getVar(varId,(storyController)current["storyController"]))) {
				return false;
			}
		}
		if (toBool(current["startWhenNot"])) {
			Debug.Log("Tiene startWhenNot "+current["startWhenNot"]);
			var varId = (string)current["startWhenNot"];
			if (toBool(@object.getVar(varId,(storyController)current["storyController"]))) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The player can act unless asleep, the cursor is locked, a work session runs, or the black
	/// screen is visible at the origin. The black screen is parked elsewhere, such as x 20000,
	/// while hidden.
	/// </summary>
	public bool playerAvailable() {
		if (getObject("sleepContainer") && sleepControllerComponent.mode=="sleeping") {
			return false;
		}
		if (Cursor.lockState == CursorLockMode.Locked) {
			return false;
		}
		if (blackScreenInterfaceComponent.getAlphaState()>0 && blackScreenInterfaceComponent.transform.position.x == 0 && blackScreenInterfaceComponent.transform.position.y == 0 ) {
			return false;
		}
		if (worksControllerComponent.isWorking) {
			return false;
		}

		return true;

	}

	/// <summary>
	/// Idle means no LED under MonitorRightMenuLedsContainer is blinking and the black screen is
	/// fully transparent. Every child of that container must carry a ledInterface.
	/// </summary>
	public bool isGameIdle() {
		GameObject leds = getObject("MonitorRightMenuLedsContainer");
        GameObject led = null;
		for (var i=0;i<leds.transform.childCount;i++) {
			led = leds.transform.GetChild(i).gameObject;
			if (((ledInterface)led.GetComponent(typeof(ledInterface))).isBlinking()) {
				return false;
			}
		}
		if (blackScreenInterfaceComponent.getAlphaState()>0) return false;
		return true;
	}

	/// <summary>
	/// Plays the AudioSource on the named object; once endingGame is set, only clickSound and
	/// monosFinalSonido still play.
	/// </summary>
	public void playSound(string s) {
		if (endingGame && s!="clickSound" && s!="monosFinalSonido") return;
		((AudioSource)getObject(s).GetComponent(typeof(AudioSource))).Play();
	}

	public void stopSound(string s) {
		((AudioSource)getObject(s).GetComponent(typeof(AudioSource))).Stop();
	}

	public void setVar(string id, int val) {
		if (vars == null) vars = new Hashtable();
		vars[id] = val;
	}
	/// <summary>
	/// Removes the key for "false" or "unset", so those string flags read as unset through getVar;
	/// any other text is stored.
	/// </summary>
	public void setVarString(string id, string val) {
		Debug.Log("setVarString PONGO VAR "+id+" a "+val);
		if (vars == null) vars = new Hashtable();
		if (val=="false" || val=="unset") vars.Remove(id);
		else vars[id] = val;
	}
	public void setVar(string id, string val) {
		if (vars == null) vars = new Hashtable();
		vars[id] = val;
	}
	/// <summary>
	/// A false value removes the key instead of storing false, which keeps the table, and the save
	/// that contains it, holding only set flags.
	/// </summary>
	public void setVar(string id, bool val) {
		if (vars == null) vars = new Hashtable();
		if (!val) vars.Remove(id);
		else vars[id] = val;
	}

	/// <summary>
	/// Hides the caption and its shadow by moving both to x 20000 and emptying their text,
	/// whichever camera is selected.
	/// </summary>
	public static void clearText() {
		var textPosition = getObject("textCamera").transform.position;
		textPosition.x = 20000;
		getObject("textCamera").transform.position = textPosition;
		var shadowPosition = getObject("textCameraShadow").transform.position;
		shadowPosition.x = 20000;
		getObject("textCameraShadow").transform.position = shadowPosition;
		((TextMeshPro)getObject("textCamera").GetComponent(typeof(TextMeshPro))).text = string.Empty;
		((TextMeshPro)getObject("textCameraShadow").GetComponent(typeof(TextMeshPro))).text = string.Empty;
	}

	/// <summary>
	/// Same as clearText() but only when go is the selected camera, so a story clearing its own
	/// text does not wipe another camera's caption; it also empties the TextController.
	/// </summary>
	public static void clearText(GameObject go) {
		if (!selectedCamera) return;
		if (go!=selectedCamera) return;

		((TextMeshPro)getObject("textCamera").GetComponent(typeof(TextMeshPro))).text = string.Empty;
		((TextMeshPro)getObject("textCameraShadow").GetComponent(typeof(TextMeshPro))).text = string.Empty;
		((TextController)getObject("textCamera").GetComponent(typeof(TextController))).empty();
		var textPosition = getObject("textCamera").transform.position;
		textPosition.x = 20000;
		getObject("textCamera").transform.position = textPosition;
		var shadowPosition = getObject("textCameraShadow").transform.position;
		shadowPosition.x = 20000;
		getObject("textCameraShadow").transform.position = shadowPosition;
	}

	/// <summary>
	/// Shows the caption for who with centered anchoring.
	/// </summary>
	public static bool addText(string text, GameObject go, string who) {
		return addText(text,go,who,"middle");
	}
	/// <summary>
	/// Shows a caption for the selected camera and returns whether it was shown. It returns false
	/// when no camera is selected, a chat is open, the camera view is maximizing, or go is not the
	/// selected camera. The text goes through the textCamera's TextController with the
	/// storyController of go's parent, and the same text is set on the shadow. The caption is then
	/// placed above the speaking object who and clamped into the monitor area.
	/// </summary>
	public static bool addText(string text, GameObject go, string who, string pivot) {
		if (!selectedCamera) return false;
		
		var chat = (ChatController)getObject("Chat").GetComponent(typeof(ChatController));
		if (chat.actives>0) return false;
		if (((selectedCameraInterface)getObject("camsSelectedCam").GetComponent(typeof(selectedCameraInterface))).isMaximizing()) {
			return false;
		}
		if (go!=selectedCamera) return false;
		if (pivot=="left") {
			((TextContainer)getObject("textCamera").GetComponent(typeof(TextContainer))).anchorPosition = TMPro.TextContainerAnchors.Left;
			((TextContainer)getObject("textCameraShadow").GetComponent(typeof(TextContainer))).anchorPosition = TMPro.TextContainerAnchors.Left;
			((TextMeshPro)getObject("textCamera").GetComponent(typeof(TextMeshPro))).alignment = TMPro.TextAlignmentOptions.Left;
			((TextMeshPro)getObject("textCameraShadow").GetComponent(typeof(TextMeshPro))).alignment = TMPro.TextAlignmentOptions.Left;
		} else {
			((TextContainer)getObject("textCamera").GetComponent(typeof(TextContainer))).anchorPosition = TMPro.TextContainerAnchors.Middle;
			((TextContainer)getObject("textCameraShadow").GetComponent(typeof(TextContainer))).anchorPosition = TMPro.TextContainerAnchors.Middle;
			((TextMeshPro)getObject("textCamera").GetComponent(typeof(TextMeshPro))).alignment = TMPro.TextAlignmentOptions.Center;
			((TextMeshPro)getObject("textCameraShadow").GetComponent(typeof(TextMeshPro))).alignment = TMPro.TextAlignmentOptions.Center;

		}
		var tc = (TextController)getObject("textCamera").GetComponent(typeof(TextController));
		tc.setText(text,(storyController)((Transform)go.transform.parent).GetComponent(typeof(storyController)));

		// Clickable words are registered with the safety net and the tutorial only while the
		// cameras app is in the foreground.
		var app = winManager.getForegroundApp() as AppController;
		if (app && app.type=="MonitorCameras") {
			(((object)getObject("safetyNet").GetComponent(typeof(safetyNetController))) as safetyNetController).addWords(tc.clickableWords,tc.clickableWordsArray);
			(((object)getObject("tutorialController").GetComponent(typeof(TutorialController))) as TutorialController).addWords(tc.clickableWords,tc.clickableWordsArray);
		}

		var newText = ((TextMeshPro)getObject("textCamera").GetComponent(typeof(TextMeshPro))).text;
		((TextController)getObject("textCameraShadow").GetComponent(typeof(TextController))).setText(text,(storyController)((Transform)go.transform.parent).GetComponent(typeof(storyController)));

		var textTopLeft = getObject("textCameraTopLeft").transform.localPosition;
		var textBottomRight = getObject("textCameraBottomRight").transform.localPosition;

		// The speaker is found by the scene path storiesContainer/<story
		// container>/<camera>/<who>, which GameObject.Find resolves as a hierarchy path.
		var camName = "storiesContainer/"+go.transform.parent.name+"/"+go.name+"/"+who;
		var whoObject = getObject(camName);

		// Local positions are multiplied by 100 to match the caption's coordinates. An active
		// textPosition child overrides x only.
		var textPosition = whoObject.transform.localPosition*100;

		if (whoObject.transform.Find("textPosition") && whoObject.transform.Find("textPosition").gameObject.activeInHierarchy) {
			var chld = whoObject.transform.Find("textPosition").gameObject;
			textPosition.x = chld.transform.localPosition.x*100;
		}

		// Without an active textPosition or fullPosition child, y is raised by the part of each
		// sprite child above its pivot: a sprite 60 pixels high with pivot y 10 adds 50. If no
		// child has a sprite, the object's own sprite is used the same way.
		var gotSub = false;
		if (whoObject.transform.childCount>0 && (!whoObject.transform.Find("textPosition") || !whoObject.transform.Find("textPosition").gameObject.activeInHierarchy) && (!whoObject.transform.Find("fullPosition") || !whoObject.transform.Find("fullPosition").gameObject.activeInHierarchy)) {
			for (var j=0;j<whoObject.transform.childCount;j++) {
				var child = whoObject.transform.GetChild(j).gameObject as GameObject;
				if (!child.GetComponent(typeof(SpriteRenderer))) continue;
				gotSub = true;
				textPosition.y += (((SpriteRenderer)child.GetComponent(typeof(SpriteRenderer))).sprite.rect.height - ((SpriteRenderer)child.GetComponent(typeof(SpriteRenderer))).sprite.pivot.y);
			}
		}
		if ((whoObject.transform.childCount==0 || !gotSub) && whoObject.GetComponent(typeof(SpriteRenderer))) {
			var sprite = ((SpriteRenderer)whoObject.GetComponent(typeof(SpriteRenderer))).sprite;
			if (sprite) textPosition.y += (sprite.rect.height - sprite.pivot.y);
		}

		// An active fullPosition child sets both coordinates. It is moved under whoObject's parent
		// while it is read, so its local position is in the same space as whoObject's, and then
		// put back.
		if (whoObject.transform.Find("fullPosition") && whoObject.transform.Find("fullPosition").gameObject.activeInHierarchy) {
			var chld = whoObject.transform.Find("fullPosition").gameObject;
			var p = whoObject.transform;
			chld.transform.parent = whoObject.transform.parent;
			textPosition.y = chld.transform.localPosition.y*100;
			textPosition.x = chld.transform.localPosition.x*100;
			chld.transform.parent = p;
		}

		// bounds.extents is half the text size, so adding height*2 lifts the caption by half its
		// height. For centered captions, x is pushed right when the left half would cross
		// textCameraTopLeft and pulled left near textCameraBottomRight, and y is capped at
		// maxTopText.
		var height = ((TMPro.TextMeshPro)getObject("textCamera").GetComponent(typeof(TMPro.TextMeshPro))).bounds.extents.y/2;
		
		textPosition.y += height*2;
		
		var width = ((TMPro.TextMeshPro)getObject("textCamera").GetComponent(typeof(TMPro.TextMeshPro))).bounds.extents.x/2;
		if (pivot!="left") {
			if (!(textPosition.x-width*2 >= textTopLeft.x)) textPosition.x = textTopLeft.x+width*2;
			if (!(textPosition.x+width <= textBottomRight.x)) textPosition.x = textBottomRight.x-width*2;
			if (!(textPosition.y <= getObject("maxTopText").transform.localPosition.y)) textPosition.y = getObject("maxTopText").transform.localPosition.y;
		}
		
		// Caption and shadow get the same final x and y, so the shadow stays aligned.
		var x = textPosition.x;
		var textCamTransform = getObject("textCamera").transform.localPosition;
		textCamTransform.x = x;
		getObject("textCamera").transform.localPosition = textCamTransform;
		var y = textPosition.y;
		textCamTransform = getObject("textCamera").transform.localPosition;
		textCamTransform.y = y;
		getObject("textCamera").transform.localPosition = textCamTransform;
		
		var x2 = textPosition.x;
		var textCamTransform2 = getObject("textCameraShadow").transform.localPosition;
		textCamTransform2.x = x2;
		getObject("textCameraShadow").transform.localPosition = textCamTransform2;
		var y2 = textPosition.y;
		textCamTransform2 = getObject("textCameraShadow").transform.localPosition;
		textCamTransform2.y = y2;
		getObject("textCameraShadow").transform.localPosition = textCamTransform2;
		
		return true;
	}

	/// <summary>
	/// Returns the live table, not a copy; saveProfile stores this reference in the save.
	/// </summary>
	public Hashtable getVars() {
		return vars;
	}

	/// <summary>
	/// Scopes id to a story: story s with id "x" reads s_x. Returns null when there is no story.
	/// </summary>
	public object getVar(string id, storyController sc) {
		if (!sc) return null;
		var storyId = sc.getStoryId();
		id = storyId+"_"+id;
		return getVar(id);
	}

	/// <summary>
	/// Missing or falsy values read as 0.
	/// </summary>
	public int getVarInt(string id) {
		if (vars == null) vars = new Hashtable();
		return toBool(vars[id])?toInt(vars[id]):0;
	}

	/// <summary>
	/// Missing or falsy values read as boxed false, never null, so callers can pass the result to
	/// toBool directly.
	/// </summary>
	public object getVar(string id) {
		if (vars == null) vars = new Hashtable();
		return toBool(vars[id])?vars[id]:false;
	}

	/// <summary>
	/// Like getVar, but casts a stored value to string; the cast throws if a truthy non-string
	/// value is stored under id.
	/// </summary>
	public object getVarString(string id) {
		if (vars == null) vars = new Hashtable();
		return toBool(vars[id])?(object)(string)vars[id]:false;
	}

	/// <summary>
	/// Drops id from the cache, so the next lookup calls GameObject.Find again; the return value is
	/// always null.
	/// </summary>
	public static GameObject removeReference(string id) {
		if (objects == null) objects = new Hashtable();
		objects[id] = null;
		objects.Remove(id);
		return null;
	}

	/// <summary>
	/// Registers an object under id without Find, which also makes inactive objects reachable by
	/// name.
	/// </summary>
	public static GameObject setObject(string id, GameObject objectToSet) {
		objects[id] = objectToSet;
		return null;
	}

	/// <summary>
	/// Cached lookup. A cached entry whose object was destroyed compares false under Unity's
	/// overloaded equality, so it is evicted and the name is searched again; a name that matches
	/// nothing returns null.
	/// </summary>
	public static GameObject getObject(string id) {
		var go = _getObject(id);
		if (!go) {
			removeReference(id);
			go = _getObject(id);
		}
		return go;
	}

	/// <summary>
	/// Only successful finds are cached, so a name missing from the scene is searched with
	/// GameObject.Find on every call. Once cached, the object is returned even if it has been
	/// deactivated since.
	/// </summary>
	public static GameObject _getObject(string id) {
		if (!objects.ContainsKey(id)) {
			var go = GameObject.Find(id);
			if (!go) return null;
			objects[id] = go;
			return go;
		} else {
			return objects[id] as GameObject;
		}
	}

	/// <summary>
	/// Lays out every story camera on a square grid near (-10000, -10000). The width is
	/// ceil(sqrt(totalCameras)): 9 cameras give 3 columns and 10 give 4. With 3 columns, startX is
	/// -10000 - 378 + 126 = -10252 and startY is -10000 + 261 - 87 = -9826, so the 252x174 cells
	/// are centered on that point and filled left to right, then downward.
	/// </summary>
	public void reorderCams() {
		var camWidth = 252.0f;
		var camHeight = 174.0f;

		var positionX = 0;
		var positionY = 0;

		var maxWidth = (int)Mathf.Ceil(Mathf.Sqrt(totalCameras));
		var storiesContainer = getObject("storiesContainer");

		var startX = (-10000-(camWidth*(maxWidth*1.0f/2)))+camWidth/2;
		var startY = (-10000+(camHeight*(maxWidth*1.0f/2)))-camHeight/2;

		storyController story;

		// Iteration starts at child 1, so the first child of storiesContainer is not placed.
		// Within a story, the first camera is always placed, and further ones only after
		// secondaryCamBought.
		for (var i = 1; i<storiesContainer.transform.childCount; i++) {
			var categoryContainer = storiesContainer.transform.GetChild(i).gameObject;
			story = (storyController)categoryContainer.GetComponent(typeof(storyController));
			for (var j = 0; j<categoryContainer.transform.childCount; j++) {
				if (j>0 && !story.secondaryCamBought) {
					continue;
				}
				var camGameObject= (categoryContainer.transform.GetChild(j).gameObject as GameObject);
				camGameObject.transform.position = new Vector3(startX+(positionX * camWidth),startY-(positionY * camHeight),0);
				positionX += 1;
				if (positionX >= maxWidth) {
					positionX = 0;
					positionY += 1;
				}
			}
		}

		// The orthographic half-height 174*maxWidth/2 frames the grid's full height, for example
		// 261 for 3 rows. The render texture is 8 cells wide and 8 cells high, at 2016x1392.
		var camerasCam = (Camera)getObject("camerasCam").GetComponent(typeof(Camera));
		camerasCam.orthographicSize = 174*maxWidth/2;
		camerasCam.targetTexture = new RenderTexture(8*(int)camWidth,8*(int)camHeight,24);

		@object.enableCameras();
		((MonitorCamerasController)getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController))).updateCameraMatrix();
	}

	/// <summary>
	/// Debug dump into t: one line per key with its runtime type and value. It recurses into nested
	/// Hashtables and into arrays whose first element is a Hashtable, and skips empty arrays.
	/// </summary>
	public void testtest(Hashtable d){
		foreach (string key in d.Keys) {
			t += key +"->"+UnityScript.Lang.UnityRuntimeServices.GetTypeOf(d[key])+" val:"+d[key]+"\n";

			if (d[key] is Hashtable){
				testtest(d[key] as Hashtable);
			} else if (d[key] is UnityScript.Lang.Array) {
				if ((d[key] as UnityScript.Lang.Array).length==0) continue;
				if ((d[key] as UnityScript.Lang.Array)[0] is Hashtable) {
					foreach(Hashtable item in d[key] as UnityScript.Lang.Array) {
						if (item is Hashtable) {
							testtest(item);
						}
					}
				} else t += key +"->"+UnityScript.Lang.UnityRuntimeServices.GetTypeOf(d[key])+" val:"+d[key]+"\n";
			} else t += key +"->"+UnityScript.Lang.UnityRuntimeServices.GetTypeOf(d[key])+" val:"+d[key]+"\n";
		}
	}

	/// <summary>
	/// Writes the current day as a new entry of the save file. The first call after initFromSave
	/// only records the day and clears isInitFromSaving, freeing the cursor unless forcedLocked is
	/// set. After that, lastSave allows at most one save per day. Each subsystem contributes its
	/// collectData result to one Hashtable, and each storyController.collectData call adds image
	/// data to images, which is stored beside the JSON.
	/// </summary>
	public void saveProfile() {
		var images = new Hashtable();
		if (isInitFromSaving) {
			isInitFromSaving = false;
			lastSave = day;
			if (forcedLocked) forcedLocked = false;
			else {
				getObject("mouse").SetActive(true);
				Cursor.lockState = CursorLockMode.None;
			}
			return;
		}
		if (lastSave == day) return;
		lastSave = day;

		var save = new Hashtable();
		save["saveVersion"] = gameVersion;
		save["vars"] = vars;
		save["futureEvents"] = events.collectData();
		save["debugData"] = ((DebugScript)getObject("DebugObject").GetComponent(typeof(DebugScript))).collectData();
		save["missions"] = ((MissionController)getObject("MissionController").GetComponent(typeof(MissionController))).collectData();
		save["musicData"] = ((MusicController)musicController.GetComponent(typeof(MusicController))).collectData();
		save["orderedStories"] = StoriesSort.getStories();
		save["points"] = points;
		save["pointsMission"] = pointsMission;
		var stories = new Hashtable();
		save["stories"] = stories;
		foreach (object key in storiesControllers.Keys) {
			stories[key] = (storiesControllers[key] as storyController).collectData(images);
		}
		save["videos"] = ((VideoplayerController)getObject("Videoplayer").GetComponent(typeof(VideoplayerController))).collectData();
		save["emails"] = ((EmailController)getObject("Email").GetComponent(typeof(EmailController))).collectData();
		save["bank"] = ((BankController)getObject("Bank").GetComponent(typeof(BankController))).collectData();
		save["prizes"] = ((prizeController)getObject("prizeHolder").GetComponent(typeof(prizeController))).collectData();
		save["ends"] = ((EndController)getObject("endingGame").GetComponent(typeof(EndController))).collectData();
		save["news"] = newspapperControllerComponent.collectData();
		save["fridge"] = fridgeControllerComponent.collectData();
		save["works"] = worksControllerComponent.collectData();
		save["browser"] = ((BrowserController)getObject("Browser").GetComponent(typeof(BrowserController))).collectData();
		save["neighbour"] = ((NeighbourController)getObject("NeighbourController").GetComponent(typeof(NeighbourController))).collectData();
		save["landlord"] = ((LandlordController)getObject("LandlordController").GetComponent(typeof(LandlordController))).collectData();
		save["mailman"] = ((MailmanController)getObject("MailmanController").GetComponent(typeof(MailmanController))).collectData();
		save["calendar"] = ((CalendarController)getObject("Calendar").GetComponent(typeof(CalendarController))).collectData();

		var desktopApps = new Hashtable();
		save["desktopApps"] = desktopApps;
		var buttons = GameObject.FindObjectsOfType(typeof(desktopButton)) as desktopButton[];
		foreach (desktopButton button in buttons) {
			var app = new Hashtable();
			desktopApps[button.gameObject.name] = app;
			var position = new Hashtable();
			position["x"] = button.transform.localPosition.x;
			position["y"] = button.transform.localPosition.y;
			app["position"] = position;
			app["installed"] = ((installAppInterface)button.gameObject.GetComponent(typeof(installAppInterface))).appInstalled;
		}
		save["apps"] = winManager.collectData();
		save["door"] = ((doorController)getObject("door").GetComponent(typeof(doorController))).collectData();
		save["chats"] = chatControllerComponent.collectData();
		save["tutorial"] = tutorialComponent.collectData();

		// Metadata is stored both inside save and as its own JSON passed to addDay.
		var metadata = new Hashtable();
		save["metadata"] = metadata;
		metadata["day"] = day;
		metadata["karma"] = KarmaController.karma;
		metadata["selectedDiary"] = "none";
		metadata["fbi"] = @object.fbi;
		metadata["endPlant"] = @object.endPlant;
		metadata["easyMode"] = easyMode;
		var diary = (diaryController)getObject("diaryObject").GetComponent(typeof(diaryController));
		if (diary.getActiveStory()) metadata["selectedDiary"] = (diary.getActiveStory() as storyController).getStoryId();
		metadata["karmaEnabled"] = ((KarmaController)getObject("karmaContainer").GetComponent(typeof(KarmaController))).karmaEnabled;
		metadata["level"] = levelController.level;
		metadata["hunger"] = HungerController.hunger;
		metadata["sleep"] = SleepController.sleep;
		metadata["health"] = HealthController.health;
		metadata["recCameraAvailable"] = !getObject("MonitorRightMenuRecPadlock").activeSelf;
		metadata["nightCameraAvailabe"] = !getObject("MonitorRightMenuNightPadlock").activeSelf;
		metadata["totalCameras"] = totalCameras;
		metadata["moveFirstTime"] = moveFirstTime;
		metadata["firstCameraBought"] = @object.firstCameraBought;
		metadata["profile"] = selectedProfile;
		metadata["lastCheckQueue"] = lastCheckQueue;
		metadata["correctMissions"] = correctMissions;
		metadata["sendVideos"] = sendVideos;
		metadata["badShopping"] = badShopping;
		metadata["writtenWords"] = writtenWords;
		save["diaryMetadata"] = diary.collectData();
		save["fastfood"] = ((orderButton)getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton").GetComponent(typeof(orderButton))).collectData();
		// An interrupted activity is recorded in the priority order sleeping, buying, working;
		// initFromSave uses state to resume it with the cursor locked.
		if (sleepControllerComponent.mode == "sleeping") {
			metadata["state"] = "sleeping";
			metadata["sleepData"] = bedControllerComponent.collectData();
		} else if (fridgeControllerComponent.isBuying) {
			metadata["state"] = "buying";
			metadata["buyData"] = fridgeControllerComponent.getBuyingData();
		} else if (worksControllerComponent.isWorking) {
			metadata["state"] = "working";
			metadata["workData"] = worksControllerComponent.getWorkingData();
		}
		metadata["money"] = money;
		if (@object.getStory("snMarquee")) save["snMarquee"] = ((marqueeController)@object.getStory("snMarquee").transform.GetChild(0).gameObject.GetComponent(typeof(marqueeController))).collectData();
		if (@object.getStory("lostInSpace")) save["lostInSpace"] = ((naveController)@object.getStory("lostInSpace").transform.GetChild(0).Find("camera1Bg").GetComponent(typeof(naveController))).collectData();

		// Before writing, the previous save is copied to game.save.bak, replacing any older
		// backup. An existing file is deserialized so the new day can be appended to its
		// SaveClass. The file is then reopened with FileMode.Create, which truncates it before the
		// whole object is written back.
		var path = Application.persistentDataPath+"/game.save";
		if (File.Exists(path)) {
			File.Delete(path+".bak");
			File.Copy(path,path+".bak");
		}
		var formatter = new BinaryFormatter { Binder = new SaveClass.Binder() };
		SaveClass saveFile;
		FileStream stream;
		if (File.Exists(path)) {
			stream = File.Open(path,FileMode.Open);
			saveFile = formatter.Deserialize(stream) as SaveClass;
			stream.Close();
			stream = File.Open(path,FileMode.Create);
		} else {
			saveFile = new SaveClass();
			stream = File.Create(path);
		}
		saveFile.addDay(JSONUtils.HashtableToJSON(save),day,JSONUtils.HashtableToJSON(metadata),images);
		// The saveEnd hooks run after the JSON has been built but before the binary write.
		events.saveEnd();
		((EmailController)getObject("Email").GetComponent(typeof(EmailController))).saveEnd();
		((doorController)getObject("door").GetComponent(typeof(doorController))).saveEnd();
		// A SerializationException shows the errorSaving object by moving it to x 0 and logs the
		// details. The stream is closed either way, and waitToSave is cleared.
		try {
			formatter.Serialize(stream,saveFile);
		} catch (SerializationException e) {
			var errorPosition = getObject("errorSaving").transform.position;
			errorPosition.x = 0;
			getObject("errorSaving").transform.position = errorPosition;
			Debug.Log("error "+e.Message);
			Debug.Log(t);
			foreach (DictionaryEntry entry in e.Data) {
				Debug.Log(entry.Key.ToString()+"->"+entry.Value);
			}
		}
		stream.Close();
		System.GC.Collect();
		@object.waitToSave = false;
	}

	/// <summary>
	/// Rebuilds the game from one stored day. A dayToLoad past the end is clamped to the last day;
	/// for example, 5 with three stored days loads day 2. All days after the loaded one are removed
	/// from the file, which is written back at once. Story controllers are recreated first, then
	/// every subsystem receives its saved section, and finally any interrupted sleep, purchase or
	/// work resumes with the cursor locked.
	/// </summary>
	void initFromSave(int dayToLoad) {
		var dl = this;
		isInitFromSaving = true;
		var formatter = new BinaryFormatter { Binder = new SaveClass.Binder() };
		var stream = File.Open(Application.persistentDataPath+"/game.save",FileMode.Open);
		var saveFile = formatter.Deserialize(stream) as SaveClass;
		stream.Close();
		if (dayToLoad >= saveFile.getTotalDays()) dayToLoad = saveFile.getTotalDays()-1;
		var saveData = JSONUtils.ParseJSON(saveFile.getDay(dayToLoad));
		var images = saveFile.getImages(dayToLoad);
		if (dayToLoad < saveFile.getTotalDays()) {
			saveFile.removeFrom(dayToLoad+1);
			stream = File.Open(Application.persistentDataPath+"/game.save",FileMode.Create);
			formatter.Serialize(stream,saveFile);
			stream.Close();
		}
		var metadata = saveData["metadata"] as Hashtable;
		// The clock restarts at 09:00 of the saved day: day 2 gives 405 + 2*1080 = 2565, and
		// updateClock recomputes hour and minutes from it.
		day = toInt(metadata["day"]);
		hour = 0;
		minutes = 0;
		time = 9*hourConstant + day*24*hourConstant;
		StoriesSort.setStories();
		vars = (Hashtable)saveData["vars"];
		// A stored order of exactly 9 stories is replaced by the cams list of the first configured
		// path.
		if ((saveData["orderedStories"] as UnityScript.Lang.Array).length == 9) {
			Debug.Log("Is demo");
			saveData["orderedStories"] = ((genericConfig["paths"] as UnityScript.Lang.Array)[0] as Hashtable)["cams"];
		}
		StoriesSort.setStories((UnityScript.Lang.Array)saveData["orderedStories"]);
		dl.addStory("empty");
		var stories = (Hashtable)saveData["stories"];
		// Stories are recreated in storyNumber order: for each i, the inner loop picks the entry
		// whose storyNumber equals i. "empty" is skipped because it was added just before. Every
		// non-empty story is made the diary's active story in turn, and saved image data is
		// attached as videoImage before setData.
		for (var i=0;i<stories.Keys.Count;i++) {
			foreach (string storyName in stories.Keys) {
				if (!isEqual(i,(stories[storyName] as Hashtable)["storyNumber"])) continue;
				if (storyName=="empty") continue;
				var storyData = (Hashtable)stories[storyName];
				var sc = (storyController)dl.addStory(storyName);
				if (sc.getStoryId()!="empty") ((diaryController)getObject("diaryObject").GetComponent(typeof(diaryController))).setActiveStory(sc);
				if (toBool(images[storyName])) storyData["videoImage"] = images[storyName];
				sc.setData(storyData);
			}
		}
		StoriesSort.orderedStoriesPointer = stories.Keys.Count-1;
		selectedProfile = (string)metadata["profile"];
		totalCameras = toInt(metadata["totalCameras"]);
		moveFirstTime = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(metadata["moveFirstTime"]);
		lastCheckQueue = toInt(metadata["lastCheckQueue"]);
		// reorderCams runs after totalCameras is restored, because it sizes the grid from that
		// count.
		reorderCams();
		lastSave = dayToLoad;
		getObject("chatMyImage1").SetActive(false);
		getObject("chatMyImage2").SetActive(false);
		getObject("chatMyImage3").SetActive(false);
		getObject("chatMyImage4").SetActive(false);
		getObject("chatMyImage"+selectedProfile).SetActive(true);
		events.emptyQueue();
		events.setData(saveData["futureEvents"] as UnityScript.Lang.Array);
		if (toBool(saveData["debugData"])) ((DebugScript)getObject("DebugObject").GetComponent(typeof(DebugScript))).setData((Hashtable)saveData["debugData"]);
		newspapperControllerComponent.setData((Hashtable)saveData["news"]);
		((EmailController)getObject("Email").GetComponent(typeof(EmailController))).setData((Hashtable)saveData["emails"]);
		((EndController)getObject("endingGame").GetComponent(typeof(EndController))).setData((Hashtable)saveData["ends"]);
		fridgeControllerComponent.setData((Hashtable)saveData["fridge"]);
		((NeighbourController)getObject("NeighbourController").GetComponent(typeof(NeighbourController))).setData((Hashtable)saveData["neighbour"]);
		((LandlordController)getObject("LandlordController").GetComponent(typeof(LandlordController))).setData((Hashtable)saveData["landlord"]);
		if (toBool(saveData["mailman"])) ((MailmanController)getObject("MailmanController").GetComponent(typeof(MailmanController))).setData((Hashtable)saveData["mailman"]);
		((CalendarController)getObject("Calendar").GetComponent(typeof(CalendarController))).setData((Hashtable)saveData["calendar"]);
		((BankController)getObject("Bank").GetComponent(typeof(BankController))).setData(saveData["bank"] as Hashtable);
		points = toFloat(saveData["points"]);
		pointsMission = toFloat(saveData["pointsMission"]);
		((MusicController)musicController.GetComponent(typeof(MusicController))).setData(saveData["musicData"] as Hashtable);
		((BrowserController)getObject("Browser").GetComponent(typeof(BrowserController))).setData((Hashtable)saveData["browser"]);
		tutorialComponent.setData((Hashtable)saveData["tutorial"]);
		((diaryController)getObject("diaryObject").GetComponent(typeof(diaryController))).setData(saveData["diaryMetadata"] as Hashtable);
		foreach (string work in (IEnumerable)saveData["works"]) {
			worksControllerComponent.addWorkById(work);
		}
		((doorController)getObject("door").GetComponent(typeof(doorController))).setData((Hashtable)saveData["door"]);
		// Chats may be stored either as a bare array of conversations, which is wrapped under
		// "conversations", or as a Hashtable.
		if (saveData["chats"] is UnityScript.Lang.Array) {
			var chats = new Hashtable();
			chats["conversations"] = saveData["chats"];
			chatControllerComponent.setData(chats);
		} else {
			chatControllerComponent.setData((Hashtable)saveData["chats"]);
		}
		if (toBool(metadata["recCameraAvailable"])) getObject("MonitorRightMenuRecPadlock").SetActive(false);
		if (toBool(metadata["nightCameraAvailabe"])) getObject("MonitorRightMenuNightPadlock").SetActive(false);
		var desktopApps = (Hashtable)saveData["desktopApps"];
		// desktopVideoplayer is skipped. Every other saved desktop button is reinstalled if it was
		// flagged as installed and moved to its saved position.
		foreach (string appName in desktopApps.Keys) {
			if (appName == "desktopVideoplayer") continue;
			var appObject = getObject(appName);
			var appData = (Hashtable)desktopApps[appName];
			if (toBool(appData["installed"])) ((installAppInterface)appObject.GetComponent(typeof(installAppInterface))).forceInstall();
			var appPosition = appObject.transform.localPosition;
			appPosition.x = toFloat((appData["position"] as Hashtable)["x"]);
			appPosition.y = toFloat((appData["position"] as Hashtable)["y"]);
			appObject.transform.localPosition = appPosition;
		}
		winManager.setData((UnityScript.Lang.Array)saveData["apps"]);
		money = toFloat(metadata["money"]);
		((levelController)getObject("MonitorRightMenuLevelImage").GetComponent(typeof(levelController))).setLevel(toInt(metadata["level"]));
		// Karma is restored only when it was enabled, and its image and variables are refreshed
		// after the value is set.
		if (toBool(metadata["karmaEnabled"])) {
			var karma = (KarmaController)getObject("karmaContainer").GetComponent(typeof(KarmaController));
			karma.enableKarma();
			KarmaController.karma = toFloat(metadata["karma"]);
			karma.updateKarmaImage();
			karma.updateVars();
		}
		HungerController.hunger = toFloat(metadata["hunger"]);
		SleepController.sleep = toFloat(metadata["sleep"]);
		HealthController.health = toFloat(metadata["health"]);
		if (toBool(metadata["fbi"])) @object.fbi = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(metadata["fbi"]);
		if (@object.fbi) ((MusicController)getObject("music").GetComponent(typeof(MusicController))).setFBI();
		((HealthController)getObject("healthContainer").GetComponent(typeof(HealthController))).checkHealthLoad();
		((SleepController)getObject("sleepContainer").GetComponent(typeof(SleepController))).updateImage();
		((HungerController)getObject("hungerContainer").GetComponent(typeof(HungerController))).updateImage();
		@object.firstCameraBought = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(metadata["firstCameraBought"]);
		if (toBool(metadata["endPlant"])) @object.endPlant = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(metadata["endPlant"]);
		getObject("summaryText");
		getObject("Summary").SetActive(false);
		ready = true;
		gameStart = true;
		if (@object.getStory("snMarquee")) ((marqueeController)@object.getStory("snMarquee").transform.GetChild(0).gameObject.GetComponent(typeof(marqueeController))).setData(saveData["snMarquee"] as Hashtable);
		if (@object.getStory("lostInSpace")) ((naveController)@object.getStory("lostInSpace").transform.GetChild(0).Find("camera1Bg").GetComponent(typeof(naveController))).setData(saveData["lostInSpace"] as Hashtable);
		// Resuming sleep, a purchase or work hides the mouse and locks the cursor; forcedLocked
		// keeps the next saveProfile call from unlocking it.
		if (isEqual(metadata["state"],"sleeping")) {
			getObject("mouse").SetActive(false);
			Cursor.lockState = CursorLockMode.Locked;
			bedControllerComponent.setSleepFromSave((Hashtable)metadata["sleepData"]);
			forcedLocked = true;
		} else if (isEqual(metadata["state"],"buying")) {
			getObject("mouse").SetActive(false);
			Cursor.lockState = CursorLockMode.Locked;
			fridgeControllerComponent.setBuyingFromSave((Hashtable)metadata["buyData"]);
			forcedLocked = true;
		} else if (isEqual(metadata["state"],"working")) {
			getObject("mouse").SetActive(false);
			Cursor.lockState = CursorLockMode.Locked;
			forcedLocked = true;
			worksControllerComponent.setWorkFromSave((Hashtable)metadata["workData"]);
		}
		correctMissions = toInt(metadata["correctMissions"]);
		sendVideos = toInt(metadata["sendVideos"]);
		badShopping = toInt(metadata["badShopping"]);
		writtenWords = toInt(metadata["writtenWords"]);
		if (toBool(metadata["easyMode"])) easyMode = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(metadata["easyMode"]);
		((orderButton)getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton").GetComponent(typeof(orderButton))).setData(saveData["fastfood"] as Hashtable);
		((prizeController)getObject("prizeHolder").GetComponent(typeof(prizeController))).setData((Hashtable)saveData["prizes"]);
		((MissionController)getObject("MissionController").GetComponent(typeof(MissionController))).setData(saveData["missions"] as Hashtable);
		@object.dayEnded = true;
		((VideoplayerController)getObject("Videoplayer").GetComponent(typeof(VideoplayerController))).setData((Hashtable)saveData["videos"]);
		((diaryController)getObject("diaryObject").GetComponent(typeof(diaryController))).reload();
		if (!isEqual(metadata["selectedDiary"],"none")) {
			var selectedDiary = (string)metadata["selectedDiary"];
			((diaryController)getObject("diaryObject").GetComponent(typeof(diaryController))).setActiveStory(getStory(selectedDiary));
		}
		// Easy mode adjusts the sleep and hunger controllers and is mirrored into the easyMode
		// flags of both achievement backends.
		if (easyMode) {
			sleepControllerComponent.setEasyMode();
			((HungerController)getObject("hungerContainer").GetComponent(typeof(HungerController))).setEasyMode();

			SteamDNFTM.easyMode = true;
			GogGalaxyManager.easyMode = true;
		} else {
			SteamDNFTM.easyMode = false;
			GogGalaxyManager.easyMode = false;
		}
		// Resets the stored day request to -1, so a later ownStart with a save present starts a
		// new game unless dayToLoad is set again.
		PlayerPrefs.SetInt("dayToLoad",-1);
	}

	public string getDirection() {
		return camDirection;
	}

	/// <summary>
	/// Activates every camera under camerasContainer; reorderCams and the move back to the computer
	/// call it.
	/// </summary>
	public void enableCameras() {
		var container = getObject("camerasContainer");
		for (var i=0;i<container.transform.childCount;i++) container.transform.GetChild(i).gameObject.SetActive(true);
	}

	/// <summary>
	/// Skipped while loading. With disableAll, every camera goes off; otherwise only cameras
	/// belonging to the selected or secondary story stay on. The story id comes from the camera's
	/// name: the part before the first underscore with "camera" removed, so "camerax_1" gives "x".
	/// </summary>
	public void disableCameras(bool disableAll) {
		if (isInitFromSaving) return;
		var container = getObject("camerasContainer");
		var selected = ((selectedCameraInterface)getObject("camsSelectedCam").GetComponent(typeof(selectedCameraInterface))).getStoryController();
		var secondary = ((secondarySelectedCameraInterface)getObject("camsSecondarySelectedCam").GetComponent(typeof(secondarySelectedCameraInterface))).getStoryController();
		var selectedId = string.Empty;
		var secondaryId = string.Empty;
		if (selected) selectedId = selected.getStoryId();
		if (secondary) secondaryId = secondary.getStoryId();
		string camId = null;
		for (var i=0;i<container.transform.childCount;i++) {
			if (disableAll) container.transform.GetChild(i).gameObject.SetActive(false);
			else {
				camId = container.transform.GetChild(i).gameObject.name.Split(new char[] { "_"[0]})[0].Replace("camera",string.Empty);
				if (camId==selectedId || camId==secondaryId) container.transform.GetChild(i).gameObject.SetActive(true);
				else container.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	public void moveBackground(string dir) {
		moveBackground((object)dir,false);
	}

	/// <summary>
	/// Starts the slide between computer and kitchen. It is ignored while a slide runs unless force
	/// is set, and when the view already faces dir. An open diary and the newspaper are hidden
	/// first. Going right disables all cameras and hides the computer with target x -302. Going
	/// left closes an open fridge door and re-enables the cameras with target x 300.
	/// </summary>
	public void moveBackground(object dir, bool force) {
		if (isMoving && !force) return;
		if (isEqual(camDirection,dir)) return;
		((mixerController)getObject("sounds").GetComponent(typeof(mixerController))).move((string)dir);
		if (isEqual(dir,"right")) {
			safetyNetComponent.moveToKitchen();
			tutorialComponent.moveToKitchen();
		}
		if (((diaryController)getObject("diaryObject").GetComponent(typeof(diaryController))).diaryOpen) ((diaryController)getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
		((newspapperColliderController)getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).hide();
		camDirection = (string)dir;
		isMovingDirection = (string)dir;
		if (isEqual(dir,"right")) {
			disableCameras(true);
			computerVisible = false;
			isMovingTo = -302;
		}
		if (isEqual(dir,"left")) {
			if (getObject("fridgeDoorOpen").activeInHierarchy) ((fridgeDoorClick)getObject("fridgeDoorOpen").GetComponent(typeof(fridgeDoorClick))).click();
			enableCameras();
			computerVisible = true;
			isMovingTo = 300;
		}
		isMoving = true;
		// The slide starts from the current x truncated to an int and is timed in unscaled
		// seconds.
		isMovingFrom = (int)game.transform.position.x;
		isMovingInit = Time.unscaledTime;
		moveTime = 0.2f;
		if (moveFirstTime) {
			moveTime = 0.7f;
			moveFirstTime = false;
		}
	}

	/// <summary>
	/// Sets the time scale and uses the same number for fixedDeltaTime, except that 1 restores the
	/// 0.02 default; for example, 4 gives a scale of 4 and a fixed step of 4.
	/// </summary>
	public void forceSpeed(float i) {
		Time.timeScale = i;
		Time.fixedDeltaTime = i;
		if (i == 1) Time.fixedDeltaTime = 0.02f;
	}

	/// <summary>
	/// Starts a four-second volume ramp in direction to, which modifyAudioUpdate advances.
	/// </summary>
	void modifyAudio(string to) {
		Debug.Log("modifyAudio "+to);
		audioStartTime = 0;
		audioTo = to;
	}

	/// <summary>
	/// The step grows with elapsed time: at 2 s the listener volume changes by 20*(2/4)/100 = 0.1
	/// in that call. audioTo is cleared once 4 s have passed.
	/// </summary>
	void modifyAudioUpdate() {
		audioStartTime += myTime.deltaTime;
		Debug.Log("this.audioStartTime "+audioStartTime+" this.audioTo "+audioTo);
		if (audioTo == "up") AudioListener.volume += 20*(audioStartTime/4)/100;
		else AudioListener.volume -= 20*(audioStartTime/4)/100;
		if (audioStartTime >= 4) audioTo = string.Empty;
	}

	/// <summary>
	/// Chooses Time.timeScale from the UI state each frame, and the first matching case wins. The
	/// pause clock icon shows while a tutorial, uninstall, day end, zero time scale, non-playing
	/// status, phone, chat or first-day screen is active. Tutorials, the enabled safety net,
	/// uninstalling and the fastfood tutorial freeze time unless the game is loading or ending the
	/// day. With ignoreSpeed set, as when the menu is open, nothing else changes.
	/// </summary>
	void checkSpeed() {
		if (tutorialComponent.status() || uninstallControllerComponent.isActive || endingDay || Time.timeScale==0 || status!="playing" || phoneControllerComponent.conversationActive || chatControllerComponent.actives!=0 || firstdayContainerGO.activeInHierarchy) {
			if (!pauseClockGO.isActive()) pauseClockGO.setEnabled();
		} else {
			if (pauseClockGO.isActive()) pauseClockGO.setDisabled();
		}
		if (tutorialComponent.status() || isEqual(safetyNetComponent.status(),"enabled") || uninstallControllerComponent.isActive || uninstallContainerGO.activeInHierarchy || fridgeOrderFoodFastfoodTutorial.activeInHierarchy) {
			if (!isInitFromSaving && !endingDay) {
				Time.timeScale = 0;
				return;
			}
		}
		if (ignoreSpeed) return;
		var id = winManager.getForegroundApp() as AppController;
		//Sets the game speed in the kitchen
		if (camDirection=="right") {
			if (!(getObject("sleepContainer")) || sleepControllerComponent.mode!="sleeping") {
				if (!fridgeControllerComponent.isBuying && !worksControllerComponent.isWorking) {
					if (getObject("Summary").activeInHierarchy) Time.timeScale = 0;
					else if (doorConversationControllerComponent.conversationActive) Time.timeScale = 0;
					else if (getObject("workFeedback").activeInHierarchy) Time.timeScale = 0;
					else if (doorControllerComponent.isNoteOpen()) Time.timeScale = 0;
					else Time.timeScale = Time.timeScale = toFloat(((Hashtable)genericConfig["speed"])["inKitchen"]);
					return;
				}
			}
		}
		// Sleep or a purchase behind a fully black screen: fast buys, and purchases whose
		// isBuyingTo time has passed, run at normal speed. Sleep uses the bed's speed, and other
		// purchases run at 64 with a fixed step of 4.
		if ((getObject("sleepContainer") && sleepControllerComponent.mode=="sleeping") || fridgeControllerComponent.isBuying) {
			if (blackScreenInterfaceComponent.getAlphaState()>=1) {
				if ((fridgeControllerComponent.isBuying && fridgeControllerComponent.isFastBuy()) || (fridgeControllerComponent.isBuyingTo < time && sleepControllerComponent.mode!="sleeping")) {
					Time.timeScale = 1;
				} else if (getObject("sleepContainer") && sleepControllerComponent.mode=="sleeping") {
					Time.timeScale = bedControllerComponent.gameSpeed;
				} else {
					Time.timeScale = 64;
					Time.fixedDeltaTime = 4;
				}
				return;
			}
		}
		// On the computer, the remaining cases are checked in priority order: summary, purchase,
		// phone, work behind black, door, note, chat, diary, newspaper (frozen while fresh news
		// was just generated), cameras app (with or without a selected camera), then the
		// configured default.
		if (getObject("Summary").activeInHierarchy) Time.timeScale = 0;
		//Sets the game speed in fridge
		else if (fridgeControllerComponent.isBuying && blackScreenInterfaceComponent.getAlphaState()>=1)  {
			print("Llego neveras");
			if (fridgeControllerComponent.isBuying && fridgeControllerComponent.isFastBuy()) {
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.02f;
			} else {
				Time.timeScale = 64;
				Time.fixedDeltaTime = 4;
			}
		}
		//Sets the game speed with phone open
		else if (phoneControllerComponent.conversationActive) Time.timeScale = toFloat(((Hashtable)genericConfig["speed"])["phoneOpen"]);
		else if (worksControllerComponent.isWorking && blackScreenInterfaceComponent.getAlphaState()>=1) {
			Time.timeScale = 64;
			Time.fixedDeltaTime = 4;
		}
		else if (doorConversationControllerComponent.conversationActive) Time.timeScale = 0;
		else if (doorControllerComponent.isNoteOpen()) Time.timeScale = 0;
		//Sets the game speed with chat open
		else if (chatControllerComponent.actives>0) Time.timeScale = toFloat(((Hashtable)genericConfig["speed"])["chatOpen"]);
		//Sets game speed with diary open
		else if (((diaryController)getObject("diaryObject").GetComponent(typeof(diaryController))).diaryOpen) Time.timeScale = toFloat(((Hashtable)genericConfig["speed"])["diaryOpen"]);
		//Sets game speed with newspaper open
		else if (((newspapperColliderController)getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).isOpen) {
			if (newspapperControllerComponent.recentlyGeneratedNews) Time.timeScale = 0;
			else Time.timeScale = toFloat(((Hashtable)genericConfig["speed"])["newspapperOpen"]);
		}
		//Sets game speed with the cameras app open
		else if (id && id.type=="MonitorCameras" && id.isVisible()) {
			if (selectedCamera) Time.timeScale = toFloat(((Hashtable)genericConfig["speed"])["cameraOpen"]);
			else Time.timeScale = toFloat(((Hashtable)genericConfig["speed"])["cameraAppOpen"]);
		}
		//Sets game speed normal
		else {
			Time.timeScale = Time.timeScale = toFloat(((Hashtable)genericConfig["speed"])["default"]);
			Time.fixedDeltaTime = 0.02f;
		}
	}
	
	/// <summary>
	/// Static fields keep their values across scene loads, so a new game scene resets them here
	/// before configuration is loaded.
	/// </summary>
	void restart() {
		ready = false;
		genericVars = new Hashtable();
		isInitFromSaving = false;
		endingGame = false;
		gameStart = false;
		money = 100;
		speed =  1;
		status = "playing";
		day = 0;
		hour = 9;
		minutes = 0;
		monkeyDay = 0;
		lastSummary = 0;
		totalCameras = 0;
		computerVisible = true;
		time = 9 * hourConstant;
		HealthController.health = 100;
		SleepController.sleep = 100;
		HungerController.hunger = 100;
		lastSave = 0;
	}
	
	/// <summary>
	/// Runs in every scene: applies vSync, reads the first space-separated token of
	/// Resources/version.txt as gameVersion, sets the instance reference and reloads strings, then
	/// returns for non-gameplay scenes. In gameplay scenes it also resets the statics, loads
	/// configuration and variables, picks the story path and prepares the screen. The rest of the
	/// setup waits for ownStart on the first Update.
	/// </summary>
	public void Start() {
		var dl = this;

		if (PlayerPrefs.GetInt("vSync",0)==0) QualitySettings.vSyncCount = 0;
		else QualitySettings.vSyncCount = 1;
		var data = File.ReadAllText(UnityEngine.Application.dataPath+"/Resources/version.txt");
		var dataVersion = data.Split(new char[] {' '});
		gameVersion = dataVersion[0];
		if (getObject("sounds")) ((mixerController)getObject("sounds").GetComponent(typeof(mixerController))).updateVolumes();
		@object = this;
		lang = (LangController)GameObject.Find("LangManager").GetComponent(typeof(LangController));
		lang.reloadStrings();
		if (Application.loadedLevelName=="StartScene") return;
		if (Application.loadedLevelName=="Video") return;
		if (Application.loadedLevelName=="DemoScene") return;
		if (Application.loadedLevelName=="DemoSceneEnd") return;
		if (Application.loadedLevelName=="Loading") return;
    	
		dl.restart();
		var recCameraAvailable = getObject("MonitorRightMenuRecPadlock");
		var nightCameraAvailable = getObject("MonitorRightMenuNightPadlock");
		events = new EventsManager();

		var data2 = getResourceFile("genericConfig.json");
		genericConfig = JSONUtils.ParseJSON(data2);
    	money = toFloat(genericConfig["initMoney"]);
    	
		data2 = getResourceFile("vars.json");
		genericVars = JSONUtils.ParseJSON(data2);
		var pos = 0;
		var paths = genericConfig["paths"] as UnityScript.Lang.Array;
		// Path choice: demo mode uses demoPath. A player without the tutorialPlayer pref gets path
		// 0 and a camConfig of "1," followed by 2 to 5 in random order, e.g. "1,4,2,5,3". Later
		// games take the first entry of camConfig as the path index and store the rest, so
		// "1,4,2,5,3" gives path 1 and leaves "4,2,5,3". When nothing remains, pathCompleted is
		// set, and after that a random path different from the last two is chosen.
		if (toBool(genericConfig["demoMode"])) pathChosen = genericConfig["demoPath"] as Hashtable;
		else {
			if (string.IsNullOrEmpty(PlayerPrefs.GetString("tutorialPlayer"))) {
				var randomCams = "1,";
				var json = new UnityScript.Lang.Array();
				json.Push(2);
				json.Push(3);
				json.Push(4);
				json.Push(5);
				while (json.length>0){
					var ran = Random.Range(0,json.length);
					randomCams += json[ran];
					json.RemoveAt(ran);
					if (json.length!=0) randomCams += ",";
				}
				PlayerPrefs.SetString("camConfig",randomCams);
				pos = 0;
			
			}
			else if (PlayerPrefs.GetInt("pathCompleted",0) == 1) {
				//choose a random path
				var lastPath = PlayerPrefs.GetInt("lastPath",-1);
				var lastPath2 = PlayerPrefs.GetInt("lastPath2",-1);
				// Retries until the index differs from both remembered paths, then shifts the
				// history. For example, lastPath 3 and lastPath2 1 exclude 1 and 3, and a new pick
				// of 0 leaves lastPath 0 and lastPath2 3.
				while (true) {
					pos = Random.Range(0,paths.length);
					if (pos!=lastPath && pos!=lastPath2 ){
						break;
					}
				}
				PlayerPrefs.SetInt("lastPath2",lastPath);
				PlayerPrefs.SetInt("lastPath",pos);
			} else{
				var camConfig = PlayerPrefs.GetString("camConfig","2,3,4,5");
				var ss = camConfig.Split(new char[] { ","[0]});
				pos = int.Parse(ss[0]);
				camConfig = camConfig.Replace(ss[0]+",","");
				camConfig = camConfig.Replace(ss[0],"");
				if (camConfig == string.Empty) {
					PlayerPrefs.SetInt("pathCompleted",1);
					PlayerPrefs.SetString("camConfig",null);
				}
				else {
					PlayerPrefs.SetString("camConfig",camConfig);
				}
			}
			pathChosen = paths[pos] as Hashtable;
		}
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		Cursor.visible = false;
		lastWindowed = Screen.fullScreen;
		winManager = (WindowManager)this.gameObject.GetComponent(typeof(WindowManager));

		// The monitor's sprite mask must cover the desktop notification and every desktop button;
		// updateMaskingComponents applies the list.
		var mask = (SpriteMask)getObject("MonitorMask").GetComponent(typeof(SpriteMask));
		mask.maskedObjects.Add(getObject("desktopNotification").transform);
		var desktop = getObject("Desktop");
		var iMax = desktop.transform.childCount;
		for (var i = 0; i<iMax; i++) {
			var child = desktop.transform.GetChild(i).gameObject as GameObject;
			if (child.GetComponent(typeof(desktopButton))) mask.maskedObjects.Add(child.transform);
		}
		mask.updateMaskingComponents();
		var closeAll = getObject("closeAll");
		closeAll.SetActive(false);
		storiesControllers = new Hashtable();

		cams = new UnityScript.Lang.Array();
		getObject("fridgeDoorOpen").SetActive(false);
		mouse = (GameObject)GameObject.Find("mouse");
		mainCamera = (Camera)GameObject.Find("MainCamera").GetComponent(typeof(Camera));
		clockText = (TextMesh)GameObject.Find("clock").GetComponent(typeof(TextMesh));
		game = GameObject.Find("Game");

		// BlackScreen stuff
		var posX = 0;
		var posY = 0;
		var blackScreenPosition = GameObject.Find("blackScreen").transform.position;
		blackScreenPosition.x = posX;
		blackScreenPosition.y = posY;
		GameObject.Find("blackScreen").transform.position = blackScreenPosition;
		var alpha = 1;
		var blackScreenRenderer = (SpriteRenderer)GameObject.Find("blackScreen").GetComponent(typeof(SpriteRenderer));
		var blackScreenColor = blackScreenRenderer.color;
		blackScreenColor.a = alpha;
		blackScreenRenderer.color = blackScreenColor;

		// Each scenery child is cached by name before it is deactivated, because GameObject.Find
		// cannot find it once it is inactive.
		var scenary = getObject("Scenaries");
		for (var i=0;i<scenary.transform.childCount;i++) {
			getObject(scenary.transform.GetChild(i).gameObject.name);
			scenary.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public float getDayAlpha() {
		return dayAlpha;
	}

	/// <summary>
	/// Light level for an hour of the day: 0 before 5:00, rising linearly to 1 at 9:00 (7:00 gives
	/// 0.5), 1 until 17:00, falling to 0 at 20:00 (18:30 gives 0.5), and 0 afterwards. Within each
	/// range the Lerp calls return hours itself, so the ramps are plain linear.
	/// </summary>
	public float updateLight(float hours) {
		if (hours<5) return 0;
		if (hours>=5 && hours<9) {
			var lum = Mathf.Lerp(5,9,(hours-5)/4);
			return 1-((9-lum)/4);
		} else if (hours>=9 && hours<17) {
			return 1;
		} else if (hours>=17 && hours<20) {
			var lum = Mathf.Lerp(17,20,(hours-17)/3);
			return (20-lum)/3;
		} else if (hours>=20) return 0;
		return 0;
	}
	
	/// <summary>
	/// The day ends at 9:00 of each new day, once per day and not during a slide. For example, day
	/// 1 begins at time 1080, and at 1485 the hour is 9 while lastSummary is still 0.
	/// </summary>
	public bool mustEndDay() {
		if (hour>=9 && lastSummary<day && !isMoving) {
			return true;
		}
		return false;
	}

	bool isUIDoingThings() {
		return (sleepControllerComponent.mode=="sleeping" || worksControllerComponent.isWorking || fridgeControllerComponent.isBuying);
	}

	/// <summary>
	/// Splits time into day, hour and minutes, then refreshes the clock text and light and handles
	/// the day end and saving. For time 1500: day 1 (1500/1080) with 420 left, rawHour 9.33, hour
	/// 9, 15 units left, which is 20 minutes. The display rounds minutes down to a multiple of 5,
	/// so 09:23 shows as 09:20.
	/// </summary>
	public void updateClock() {
		var dl = this;
		var timeLocal = time;
		var day_ = (int)Mathf.Floor(timeLocal/dayConstant);
		// A change of day resets song.
		if (day!=day_) song=0;
		day = day_;
		timeLocal = timeLocal -(day_*dayConstant);
		rawHour = timeLocal/hourConstant;
		hour = (int)Mathf.Floor(rawHour);
		var lectureHour = hour;
		timeLocal -= (lectureHour*hourConstant);
		timeLocal = timeLocal / minConstant;
		var lectureMinutes = (int)Mathf.Floor(timeLocal);
		minutes = lectureMinutes;
		
		var strhour = lectureHour.ToString();
		if (lectureHour<10) strhour = "0"+strhour;
		lectureMinutes = lectureMinutes/5*5;
		var strmins = lectureMinutes.ToString();
		if (lectureMinutes<10) strmins = "0"+strmins;
		
		var luminosidad = 0.3f;
		var daytime = lectureHour+lectureMinutes*5.0f/3*0.01f;
		var alpha = 0.0f;
		var local__y = 0.0f;
		var lectureHourEx = ((hour+minutes/60f)/24f);
		// The light curve is sampled with the fraction of the day; for example, 12:00 gives 0.5.
		alpha = test.Evaluate(lectureHourEx);
		lightMod = alpha;
		dayAlpha = alpha;
		daytime = lectureHour+lectureMinutes*1.0f/hourConstant;
		local__y = 1 - alpha;
		
		clockText.text = strhour+":"+strmins;
		
		// When the day end is first due, the cameras bought that day leave their wait state.
		if (!isInitFromSaving && mustEndDay() && !newCamsChecked) {
			foreach (string id in waitingCams) {
				@object.getStory(id).setInWait(false);
			}
			newCamsChecked = true;
		}
		// The summary starts only when no sleep, work or purchase is active and, outside loading,
		// the cursor is unlocked. Otherwise, from 9:00 on, a day not yet saved is saved here.
		// Ending a day also sets the tutorialPlayer pref that Start uses for path selection.
		if ((!isInitFromSaving && mustEndDay() && Cursor.lockState != CursorLockMode.Locked && !isUIDoingThings()) || (isInitFromSaving && mustEndDay() && !isUIDoingThings())) {
			dl.endDay(day);
			PlayerPrefs.SetString("tutorialPlayer","yes");
		} else if (( hour>=9 && lastSave<day)) {
			dl.saveProfile();
		}
		// Pending newspaper news triggers the morning events once time is running and the black
		// screen has left y 0.
		if (newspapperControllerComponent.mustShow && Time.timeScale != 0) {
			if (getObject("blackScreen").transform.position.y != 0) {
				mainEndEvents();
			}
		}
		
		// Future events are checked only after the game has started and while time is running.
		if (!gameStart) {return;}
		if (Time.timeScale==0) return;
		events.checkFutureEvents(hour);
	}

	/// <summary>
	/// Returns the view to the computer, forces the new day's events and shows the newspaper. With
	/// preEnding set, status becomes "ending", which stops clock.
	/// </summary>
	public void mainEndEvents() {
		moveBackground("left");
		events.forceNewDayEvents();
		((newspapperColliderController)getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).show();
		if (preEnding) status = "ending";
	}

	/// <summary>
	/// Runs every frame while endingDay is set. The summary text fades in with the black screen's
	/// alpha. Once the screen is fully black, the day change happens once, because endingDay is
	/// cleared inside. At that point the waiting cameras are finalized, and the neighbour check
	/// uses the first probability before day 7 and the second afterwards. Works and news are then
	/// regenerated, the mail and the generic event queue are checked, and any forced save is
	/// written.
	/// </summary>
	void endDay2() {
		var dl = this;
		var summaryText = (TextMeshPro)getObject("summaryText").GetComponent(typeof(TextMeshPro));
		var summaryColor = summaryText.color;
		summaryColor.a = blackScreenInterfaceComponent.getAlphaState();
		summaryText.color = summaryColor;
		if (blackScreenInterfaceComponent.getAlphaState()>=1) {
			@object.waitToSave = true;
			if (isInitFromSaving) @object.waitToSave = false;
			@object.dayEnded = true;
			foreach (string item in waitingCams) {
				@object.getStory(item).removeMonkeyBrench();
			}
			waitingCams = new UnityScript.Lang.Array();
			((MonitorCamerasController)getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController))).fixTexts();
			var newspapper = getObject("newspapperObject");
			((newspapperColliderController)getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).hide();
			newCamsChecked = false;
			//Neighbour
			var np = genericConfig["neighbourProbs"] as Hashtable;
			if (day<7) ((NeighbourController)getObject("NeighbourController").GetComponent(typeof(NeighbourController))).check(toInt(np["first"]),false);
			else if (day>=7) ((NeighbourController)getObject("NeighbourController").GetComponent(typeof(NeighbourController))).check(toInt(np["second"]),false);
			//Calendar
			((CalendarController)getObject("Calendar").GetComponent(typeof(CalendarController))).changeDay();
			// The last day (day+1 == 16) gets no new works.
			if (day+1 == 16) {
				worksControllerComponent.removeWorks();
			} else dl.regenerateWorks();
			((NewspapperController)getObject("Newspapper").GetComponent(typeof(NewspapperController))).generateNews(day);
			endingDay = false;
			((MailmanController)getObject("MailmanController").GetComponent(typeof(MailmanController))).check();
			((Animator)getObject("floppy").GetComponent(typeof(Animator))).Play("brillaFin");
			@object.playSound("floppyDisk");
			dl.checkConfigQueue();
			if (forceSave) {
				saveProfile();
				forceSave = false;
			}
		}
	}

	/// <summary>
	/// Starts the end-of-day summary for zero-based currentDay. Player-facing days 6, 11 and 16 are
	/// checkpoints needing 9, 16 and 25 cameras; meeting the first two raises the level, and
	/// missing any of them clears a. On day 16, unless empty_finalPlanta is set, having 25 cameras
	/// chooses an ending: fewer than 11 points gives finalMalo, otherwise empty_karma5 picks
	/// finalBueno over finalRegular.
	/// </summary>
	void endDay(int currentDay) {
		var a = true;
		var hasTutorial = false;
		var summaryText = (TextMeshPro)getObject("summaryText").GetComponent(typeof(TextMeshPro));
		var summaryColor = summaryText.color;
		summaryColor.a = 0;
		summaryText.color = summaryColor;
		endingDay = true;
		if (currentDay+1==6) {
			hasTutorial = true;
			if (totalCameras<9) a = false;
			else ((levelController)getObject("MonitorRightMenuLevelImage").GetComponent(typeof(levelController))).setLevel(2);
			if (toBool(genericConfig["demoMode"])) {
				a = false;
			}
		}
		if (currentDay+1==11) {
			hasTutorial = true;
			if (totalCameras<16) a = false;
			else ((levelController)getObject("MonitorRightMenuLevelImage").GetComponent(typeof(levelController))).setLevel(3);
		}
		if (currentDay+1==16 && !toBool(@object.getVar("empty_finalPlanta"))) {
			if (totalCameras<25) {
				a=false;
			} else {
				@object.setAchievement("L23");
				forceSave = true;
				if (points<11) {
					winManager.closeApps();

					preEndGame("finalMalo");
				} else {	
					winManager.closeApps();
					if (toBool(@object.getVar("empty_karma5"))) preEndGame("finalBueno");
					else preEndGame("finalRegular");
				}
			}
		}
		// The demo ends outright on day 6. Otherwise a missed checkpoint ends the game when
		// genericConfig endGame is set, with an evaluation ending that depends on fbi; preEnding
		// later stops the clock through mainEndEvents.
		if (currentDay+1==6 && toBool(genericConfig["demoMode"])) {
			@object.endGame("endDemo");
		} else if (!a && toBool(genericConfig["endGame"])) {
			winManager.closeApps();
			@object.preEnding = true;
			forceSave = true;
			if (@object.fbi) preEndGame("evaluationPostFbi"); else preEndGame("evaluationPreFbi");
		}
		getObject("Summary").SetActive(true);
		pauseClockGO.setDisabled();
		ownLog.write("ENDDAY DAY:"+currentDay+" TIME:"+totalDayTime);
		monkeyDay += 1;
		totalDayTime = 0;
		// The black screen is shown at the origin and fades to black; endDay2 finishes the day
		// once it is opaque.
		getObject("blackScreen").SetActive(true);
		blackScreenInterfaceComponent.toBlack("");
		var initPosX = 0;
		var blackScreenPosition = getObject("blackScreen").transform.position;
		blackScreenPosition.x = initPosX;
		getObject("blackScreen").transform.position = blackScreenPosition;
		var initPosY = 0;
		blackScreenPosition = getObject("blackScreen").transform.position;
		blackScreenPosition.y = initPosY;
		getObject("blackScreen").transform.position = blackScreenPosition;
		
		// Builds the summary from a localized template. Checkpoint days use nextLevel when passed
		// and briefing16 otherwise, and day 16 always uses briefing16. meetingDays counts down
		// within each five-day block: currentDay 7 gives 5 - (7 - 5) = 3.
		var text = (string)@object.getString("briefing","mainText");
		if (hasTutorial) {
			if (a) {
				text = (string)@object.getString("briefing","nextLevel");
			} else text = (string)@object.getString("mainText","briefing16");
		}
		if (currentDay+1==16) text = (string)@object.getString("mainText","briefing16");
		text = text.Replace("[dayNumber]",(currentDay+1).ToString());
		var weekDay = (int)Mathf.Floor(currentDay/5);
		text = text.Replace("[meetingDays]",(5 - (currentDay - weekDay*5)).ToString());
		
		//Show config level
		string strLevel = null;
		string strNum = null;
		string totalCams = null;
		// Level text and the camera target for the current level: 9 for level 1, 16 for level 2
		// and 25 for level 3.
		if (levelController.level == 2) {
			strLevel = (string)@object.getString("main","level2");
			strNum = "2";
			totalCams = "16";
		} else if (levelController.level == 3) {
			strNum = "3";
			strLevel = (string)@object.getString("main","level3");
			totalCams = "25";
		} else {
			strLevel = (string)@object.getString("main","level1");
			strNum = "1";
			totalCams = "9";
		}
		text = text.Replace("[levelString]",strLevel);
		text = text.Replace("[levelNumber]",strNum);
		text = text.Replace("[numCameras]",totalCameras.ToString());
		text = text.Replace("[neededCameras]",totalCams);
		text = text.Replace("[numMissions]","XX");
		text = text.Replace("[reunionDays]","XX");
		text = text.Replace("[healthString]",((HealthController)getObject("healthContainer").GetComponent(typeof(HealthController))).getHealtString());
		getObject("mouse").SetActive(false);
		var landlord = "";
		// Days until rent map 3 to twoDays, 2 to oneDay, and 1 or 0 to today; any other value
		// leaves the placeholder empty.
		var nextPayment = (int)((LandlordController)getObject("LandlordController").GetComponent(typeof(LandlordController))).getNextPayment();
		if (nextPayment==3) {
			landlord = (string)@object.getString("briefing","twoDays");
		}
		if (nextPayment==2) {
			landlord = (string)@object.getString("briefing","oneDay");
		}
		if (nextPayment==1) {
			landlord = (string)@object.getString("briefing","today");
		}
		if (nextPayment==0) {
			landlord = (string)@object.getString("briefing","today");
		}
		text = text.Replace("[daysLandlord]",landlord);
		computerVisible = false;
		((object)(diaryController)getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();
		summaryText.text = text;
		
		// Setting lastSummary to day keeps mustEndDay false until the next day. The summary is
		// placed at y 39 under the main camera, or moved off to x 20000 when the demo ends on day
		// 6. Status "summary" stops the clock.
		lastSummary = day;
		var initPosY0 = 39;
		var summaryPosition = getObject("Summary").transform.position;
		summaryPosition.y = initPosY0;
		getObject("Summary").transform.position = summaryPosition;
		var initPosX0 = getObject("MainCamera").transform.position.x;
		summaryPosition = getObject("Summary").transform.position;
		summaryPosition.x = initPosX0;
		getObject("Summary").transform.position = summaryPosition;
		if (currentDay+1==6 && toBool(genericConfig["demoMode"])) {
			var initPostX = 20000;
			summaryPosition = getObject("Summary").transform.position;
			summaryPosition.x = initPostX;
			getObject("Summary").transform.position = summaryPosition;
		}
		status = "summary";
	}

	public void updateBars() {
	}

	/// <summary>
	/// The third and later warnings trigger the failures ending, in its post- or pre-fbi variant.
	/// The first two schedule a scars event and an email through the empty story, with hour offsets
	/// "+0.35" and "+0.25"; the email id tells the first warning from the second.
	/// </summary>
	public void addClubWarning() {
		totalClubWarnings += 1;
		if (totalClubWarnings>2) {
			if (@object.fbi) ((EndController)getObject("endingGame").GetComponent(typeof(EndController))).setPreEnd("failuresPostFbi"); else ((EndController)getObject("endingGame").GetComponent(typeof(EndController))).setPreEnd("failuresPreFbi");
		} else {
			var eventList = new UnityScript.Lang.Array();
			var event_ = new Hashtable();
			event_["type"] = "addScars";
			event_["when"] = "future";
			event_["hour"] = "+0.35";
			eventList.push(event_);

			var event2 = new Hashtable();
			event2["type"] = "addEmail";
			event2["when"] = "future";
			event2["hour"] = "+0.25";
			eventList.push(event2);
			if (totalClubWarnings==1) event2["id"] = "firstJailLost"; else event2["id"] = "secondJailLost";

			events.processEvents(eventList,getStory("empty"));
		}
	}

	/// <summary>
	/// Advances time by myTime.deltaTime while playing, but holds it during a phone conversation, a
	/// chat, the first-day screen or uninstalling. updateClock still runs on every call that passes
	/// the status checks, so the display and the day checks stay current.
	/// </summary>
	public void clock() {
		if (status!="playing") return;
		if (@object.preEnding) return;
		if (endingGame) return;
		if (!phoneControllerComponent.conversationActive && chatControllerComponent.actives==0 && (!firstdayContainerGO || !firstdayContainerGO.activeInHierarchy) && !uninstallContainerGO.activeInHierarchy) time += myTime.deltaTime;
		updateClock();
		updateBars();
	}

	public void cameras() {
	}

	/// <summary>
	/// Returns null for unknown or falsy entries; controllers are keyed by their metadata id.
	/// </summary>
	public storyController getStory(string id) {
		if (!toBool(storiesControllers[id]))  return null;
		return storiesControllers[id] as storyController;
	}

	public Hashtable getStories() {
		return storiesControllers;
	}
	
	/// <summary>
	/// Plays a sound from Resources/sonidos, reusing one AudioSource per sound under
	/// soundContainer. The source is named after the path with "/" replaced by "_", so "alpha/Suck
	/// Pop Message1" becomes "alpha_Suck Pop Message1". The first call creates it with the
	/// soundTemplate's mixer group and vol, and later calls replay it at the volume set then.
	/// "Click" is forced to 0.3 on creation. Returns null while the game is ending.
	/// </summary>
	static public AudioSource playSoundFromResources(string name, float vol) {
		if (endingGame) {
			return null;
		} else {
			var sc = name.Replace("/","_");
			if (getObject("soundContainer/"+sc)) {
				((AudioSource)getObject("soundContainer/"+sc).GetComponent(typeof(AudioSource))).Play();
				return (AudioSource)getObject("soundContainer/"+sc).GetComponent(typeof(AudioSource));
			} else {
				if (name=="Click") vol = 0.3f;
				var sound = Resources.Load("sonidos/"+name, typeof(AudioClip)) as AudioClip;
				var soundContainer = getObject("soundContainer");
				var go = new GameObject(sc);
				go.transform.parent = soundContainer.transform;
				AudioSource audio = go.AddComponent(typeof(AudioSource)) as AudioSource;
				audio.outputAudioMixerGroup = ((AudioSource)getObject("soundTemplate").GetComponent(typeof(AudioSource))).outputAudioMixerGroup;
				audio.clip = sound;
				audio.volume = vol;
				audio.Play();
				
				return audio;
			}
		}
	}

	/// <summary>
	/// Applies per-sound volumes for a few names and 1 for the rest; the volume only matters when
	/// the sound's source is first created.
	/// </summary>
	static public void playSoundFromResources(string name) {
		if (endingGame) return;
    	float vol = 1;
    	if (name=="alpha/Suck Pop Message1") vol = 0.75f;
    	if (name=="alpha/Suck Pop Message2") vol = 0.65f;
    	if (name=="Click cerrar") vol = 0.75f;
    	if (name=="alpha/Sello cuaderno") vol = 0.8f;
    	playSoundFromResources(name,vol);
	}

	/// <summary>
	/// Loads a text resource. genericConfig.json and vars.json are read from disk: first from
	/// &lt;modsPath&gt;\&lt;name up to the first dot&gt;.json when a mods path is set and that file
	/// exists, otherwise from dataPath/Resources/&lt;name&gt;. When neither checked file exists, or
	/// for any other name, the text comes from Resources without its extension, with
	/// genericConfig.json mapped to genericConfigMaster.
	/// </summary>
	static public string getResourceFile(string name) {
		string res = null;
		var ex = true;
		if (name=="genericConfig.json" || name=="vars.json") {
			var genericPath = UnityEngine.Application.dataPath+"/Resources/"+name;
			if (!string.IsNullOrEmpty(PlayerPrefs.GetString("modsPath"))) {
				var pathMods = PlayerPrefs.GetString("modsPath");
				genericPath = pathMods+"\\"+name;
			}
			if (System.IO.File.Exists(genericPath) || System.IO.File.Exists(UnityEngine.Application.dataPath+"/Resources/"+name)) ex = false;
		}
		if (ex) {
			if (name=="genericConfig.json") name = "genericConfigMaster.json";
			var sa = name.Split(new char[] { "."[0]});
			name = name.Replace("."+sa[sa.Length-1],string.Empty);
			TextAsset textAsset = null;
			textAsset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
			res = textAsset.text;
		} else {
			if (!string.IsNullOrEmpty(PlayerPrefs.GetString("modsPath"))) {
				var sa = name.Split(new char[] { "."[0]});
				var pathMods = PlayerPrefs.GetString("modsPath");
				var genericPath = pathMods+"\\"+sa[0]+".json";
				Debug.Log("Compruebo directorio "+genericPath);
				if (System.IO.File.Exists(genericPath)) {
					var file = System.IO.File.ReadAllText(genericPath);
					res = file;
					return res;
				}
			}
			
			if (string.IsNullOrEmpty(res)) res = System.IO.File.ReadAllText(UnityEngine.Application.dataPath+"/Resources/"+name);
		}
		return res;
	}
	
	/// <summary>
	/// Adds bought stories without forcing them to start, queues them in waitingCams for release at
	/// the day end, flags them as recently bought, and rebuilds the grid once at the end. Each
	/// controller is looked up by the name passed in, while addStory registers it under its
	/// metadata id, so the two must match.
	/// </summary>
	public void addStoryTmp(UnityScript.Lang.Array stories) {
		firstCameraBought = true;
		for (var i = 0; i < stories.length; i++) {
			waitingCams.push(stories[i]);
			addStory(stories[i] as string,false);
			var controller = getStory(stories[i] as string);
			controller.recentlyCamBought = true;
		}
		reorderCams();
	}

	public void addStoryTmp(string storyName) {
		waitingCams.push(storyName);
		addStory(storyName,false);
		var controller = getStory(storyName);
		controller.recentlyCamBought = true;
		Debug.Log("Añado historia");
		reorderCams();
	}
	
	private object addStory(string storyName) {
		return addStory(storyName,true);
	}
	/// <summary>
	/// Creates a story from its JSON. The parsed data is kept in data.newStories, and a copy of the
	/// Story&lt;tmpContainer&gt; template is instantiated, named &lt;id&gt;Container, registered by
	/// metadata id and placed under storiesContainer. forceStart is passed to setStory, and the
	/// position comes from StoriesSort except for "empty", which uses 0. Non-empty stories get a
	/// diary snapshot, count toward totalCameras and join the missions.
	/// </summary>
	private object addStory(string storyName, bool forceStart) {
		var story = getResourceFile(storyName+".json");
		var posIndex = 0;
		if (storyName != "empty") posIndex = toInt(StoriesSort.getStoryPosition(storyName));
		else posIndex = 0;
		data.newStories[storyName] = JSONUtils.ParseJSON(story);
		var container = ((data.newStories[storyName] as Hashtable)["metadata"] as Hashtable)["tmpContainer"] as string;
		var id = ((data.newStories[storyName] as Hashtable)["metadata"] as Hashtable)["id"] as string;

		var storyObject = (GameObject)Object.Instantiate(getObject("Story"+container));
		storyObject.SetActive(true);
		var randPos = (int)Mathf.Round(Random.RandomRange(12,30));
		storyObject.name = id+"Container";
		var storyControllerChildTotal = storyObject.transform.childCount;
		storiesControllers[id] = (storyController)storyObject.GetComponent(typeof(storyController));
		var script = (storiesControllers[id] as storyController);
		script.setStory(data.newStories[storyName] as Hashtable,posIndex,forceStart);
		
		if (storyName != "empty") ((diaryController)getObject("diaryObject").GetComponent(typeof(diaryController))).addSnapshot(script);

		var storiesContainer = getObject("storiesContainer");
		storyObject.transform.parent = storiesContainer.transform;
		storyObject.transform.localPosition = new Vector3(0,0,0);

		// Every story item with a Renderer gets outline highlighting: an existing OnMouseOutline
		// is restarted, otherwise one is added with the template's outline.
		var storyItems = storyObject.GetComponentsInChildren(typeof(StoryItemInterface));
		var camItemShader = (OnMouseOutline)getObject("tplCameraItemShader").GetComponent(typeof(OnMouseOutline));
		for (var j=0;j<storyItems.Length;j++) {
			var storyItem = storyItems[j] as StoryItemInterface;
			if (!storyItem.GetComponent(typeof(Renderer))) continue;
			if (storyItem.GetComponent(typeof(OnMouseOutline))) ((OnMouseOutline)storyItem.GetComponent(typeof(OnMouseOutline))).Start();
			else {
				var newScript = (OnMouseOutline)storyItem.gameObject.AddComponent(typeof(OnMouseOutline));
				newScript.outline = camItemShader.outline;
			}
		}

		if (storyName != "empty") {
			totalCameras++;
			var missionController = (MissionController)getObject("MissionController").GetComponent(typeof(MissionController));
			missionController.addStory((storyController)storiesControllers[id]);
		}
		return storiesControllers[id];

	}

	/// <summary>
	/// Coroutine that builds a new game. It hides the black screen, resets the scores, picks the
	/// profile image (default "2") and consumes the stored profile. It then adds "empty" and the
	/// initial stories, yielding a frame after each when the first day is enabled, to spread the
	/// work. totalCameras is then set from initCameras, overriding addStory's count, before the
	/// grid is laid out.
	/// </summary>
	public IEnumerator initFromScratch() {
		var posX = 20000;
		var blackScreenPosition = GameObject.Find("blackScreen").transform.position;
		blackScreenPosition.x = posX;
		GameObject.Find("blackScreen").transform.position = blackScreenPosition;
		var alpha = 0;
		var blackScreenRenderer = (SpriteRenderer)GameObject.Find("blackScreen").GetComponent(typeof(SpriteRenderer));
		var blackScreenColor = blackScreenRenderer.color;
		blackScreenColor.a = alpha;
		blackScreenRenderer.color = blackScreenColor;
		
		var sortStories = StoriesSort.getStories(toInt(genericConfig["initCameras"]));
		
		selectedProfile = PlayerPrefs.GetString("profile");
		easyMode = PlayerPrefs.GetString("difficultMode","hard")=="easy" ? true : false;
		getObject("chatMyImage1").SetActive(false);
		getObject("chatMyImage2").SetActive(false);
		getObject("chatMyImage3").SetActive(false);
		getObject("chatMyImage4").SetActive(false);
		if (string.IsNullOrEmpty(selectedProfile)) selectedProfile="2";
		getObject("chatMyImage"+selectedProfile).SetActive(true);
		PlayerPrefs.SetString("profile",null);

		((levelController)getObject("MonitorRightMenuLevelImage").GetComponent(typeof(levelController))).setLevel(1);
		((VideoplayerController)getObject("Videoplayer").GetComponent(typeof(VideoplayerController))).restart();
		points = 0;
		pointsMission = 0;
		FridgeController.vecesComido = 0;
		FridgeController.ultimaVez = 0;
		correctMissions = 0;
		sendVideos = 0;
		badShopping = 0;
		writtenWords = 0;

		addStory("empty");
		for(var i=0;i<sortStories.length;i++) {
			addStory(sortStories[i] as string);
			if (toBool(genericConfig["firstDayEnabled"])) yield return null;
		}
		
		var text = (TextMeshPro)getObject("moneyText").GetComponent(typeof(TextMeshPro));
		text.text = "$"+money;
		totalCameras = toInt(genericConfig["initCameras"]);
		reorderCams();
		// summaryText is cached before its Summary parent is deactivated, so getObject still
		// reaches it later.
		getObject("summaryText");
		getObject("Summary").SetActive(false);
		
		var events = new UnityScript.Lang.Array();
		events.push(fbi);
		if (toBool(genericConfig["shopInstalled"])) ((installAppInterface)getObject("desktopShop").GetComponent(typeof(installAppInterface))).forceInstall();
		// One more frame passes before works, news, mail and the day's event queue are set up, and
		// ready is set only after that.
		yield return null;
		regenerateWorks();
		((NewspapperController)getObject("Newspapper").GetComponent(typeof(NewspapperController))).generateNews(0);
		((MailmanController)getObject("MailmanController").GetComponent(typeof(MailmanController))).init();
		checkConfigQueue();
		ready = true;

		if (easyMode) {
			sleepControllerComponent.setEasyMode();
			((HungerController)getObject("hungerContainer").GetComponent(typeof(HungerController))).setEasyMode();

			SteamDNFTM.easyMode = true;
			GogGalaxyManager.easyMode = true;
		} else {
			SteamDNFTM.easyMode = false;
			GogGalaxyManager.easyMode = false;
		}
	}

	/// <summary>
	/// Runs the generic events of the empty story for the coming day once; day 0 uses key "1".
	/// lastCheckQueue is set only when a queue exists, so a missing key is looked up again on the
	/// next call.
	/// </summary>
	void checkConfigQueue() {
		if (lastCheckQueue==day+1) return;
		var emptyController = getStory("empty");
		var storyData = emptyController.getStoryData();
		var queue = (storyData["genericEvents"] as Hashtable)[(day+1).ToString()];
		if (!toBool(queue)) return;
		events.processEvents((storyData["genericEvents"] as Hashtable)[(day+1).ToString()] as UnityScript.Lang.Array,emptyController);
		lastCheckQueue = day+1;
	}

	/// <summary>
	/// One-time setup on the first gameplay Update, after Start. It loads externalFiles.json,
	/// caches the controllers that checkSpeed and other methods read every frame, sets the
	/// background volume ranges for day and night, and picks the newspaper path. With a save
	/// present and saving active, dayToLoad -1 starts a new game and any other value loads that
	/// day. Without a save, a new game starts here only when the first-day screen is disabled. The
	/// first-day screen is activated unless a save was loaded.
	/// </summary>
	void ownStart() {
		var dl = this;
		ownLog.write("CREO ARCHIVO");

		externalData = JSONUtils.ParseJSON(getResourceFile("externalFiles.json"));
		StoriesSort.setStories();
		debugMode = (bool)genericConfig["debug"];
		safetyNetComponent = (safetyNetController)getObject("safetyNet").GetComponent(typeof(safetyNetController));
		doorControllerComponent = (doorController)getObject("door").GetComponent(typeof(doorController));
		fridgeOrderFoodFastfoodTutorial = getObject("fridgeOrderFoodFastfoodTutorial");
		sleepControllerComponent = (SleepController)getObject("sleepContainer").GetComponent(typeof(SleepController));
		fridgeControllerComponent = (FridgeController)getObject("fridge").GetComponent(typeof(FridgeController));
		worksControllerComponent = (WorksController)getObject("Works").GetComponent(typeof(WorksController));
		blackScreenInterfaceComponent = (blackScreenInterface)getObject("blackScreen").GetComponent(typeof(blackScreenInterface));
		bedControllerComponent = (bedController)getObject("bed").GetComponent(typeof(bedController));
		doorConversationControllerComponent = (DoorConversationController)getObject("doorConversation").GetComponent(typeof(DoorConversationController));
		phoneControllerComponent = (PhoneController)getObject("Phone").GetComponent(typeof(PhoneController));
		chatControllerComponent = (ChatController)getObject("Chat").GetComponent(typeof(ChatController));
		newspapperControllerComponent = (NewspapperController)getObject("Newspapper").GetComponent(typeof(NewspapperController));
		uninstallControllerComponent = (UninstallController)getObject("uninstallContainer").GetComponent(typeof(UninstallController));
		tutorialComponent = (TutorialController)getObject("tutorialController").GetComponent(typeof(TutorialController));
		this.addWord = (AddWordController)getObject("addWordTlpPool").GetComponent(typeof(AddWordController));

		//STATIC
		firstdayContainerGO = getObject("firstdayContainer");
        uninstallContainerGO = getObject("uninstallContainer");

        MonitorCamerasGO = getObject("MonitorCameras");
        newspapperClickGO = getObject("newspapperClick");
        diaryObjectGO = getObject("diaryObject");
        pauseClockGO = (ClockInterface)getObject("relojPausa").GetComponent(typeof(ClockInterface));
        pauseClockGO.setEnabled();
        background1AudioController = (object)(AudioController)getObject("fondo1Sound").GetComponent(typeof(AudioController)) as AudioController;
        background2AudioController = (object)(AudioController)getObject("fondo2Sound").GetComponent(typeof(AudioController)) as AudioController;
        soundsAudioController = (object)(AudioController)getObject("sounds").GetComponent(typeof(AudioController)) as AudioController;
        var maxDay = toFloat((genericConfig["backgroundVolumes"] as Hashtable)["maxDay"]);
		var minDay = toFloat((genericConfig["backgroundVolumes"] as Hashtable)["minDay"]);

        background1AudioController.setValues(minDay,maxDay);
        maxDay = toFloat((genericConfig["backgroundVolumes"] as Hashtable)["maxNight"]);
        minDay = toFloat((genericConfig["backgroundVolumes"] as Hashtable)["minNight"]);
        background2AudioController.setValues(minDay,maxDay);
        musicController = (object)(AudioController)getObject("music").GetComponent(typeof(AudioController)) as AudioController;
        
		var news = genericConfig["news"] as UnityScript.Lang.Array;
		if (toBool(genericConfig["demoMode"])) newspapperControllerComponent.setSelectedPath(genericConfig["demoNews"] as Hashtable);
		else newspapperControllerComponent.setSelectedPath((Hashtable)news[Random.Range(0,news.length)]);

		bool done = false;
		if (System.IO.File.Exists(Application.persistentDataPath+"/game.save") && toBool(genericConfig["saveActive"])) {
			if (PlayerPrefs.GetInt("dayToLoad")==-1) StartCoroutine(initFromScratch());
			else {
				done = true;
				dl.initFromSave(PlayerPrefs.GetInt("dayToLoad"));
			}
		} else if (!toBool(genericConfig["firstDayEnabled"])) StartCoroutine(initFromScratch());

		getObject("summaryText");
		getObject("Summary").SetActive(false);
		if (!done) ((firstdayController)getObject("firstdayContainer").GetComponent(typeof(firstdayController))).active();
		else firstdayContainerGO.SetActive(false);
		((mixerController)getObject("sounds").GetComponent(typeof(mixerController))).toUp();
	}
	

	public void OnGUI() {
	}

	/// <summary>
	/// Clears the works and adds those listed for the next day number in the chosen path, e.g. key
	/// "3" on day 2; the last day (day+1 == 16) keeps none.
	/// </summary>
	void regenerateWorks() {
		worksControllerComponent.removeWorks();
		if (day+1 == 16) return;
		
		if (toBool(((pathChosen as Hashtable)["works"] as Hashtable)[(day+1).ToString()])) {
			var current = ((pathChosen as Hashtable)["works"] as Hashtable)[(day+1).ToString()] as UnityScript.Lang.Array;
			foreach (string item in current) {
				worksControllerComponent.addWorkById(item);
			}
		}

		worksControllerComponent.autocomplete();
	}

	/// <summary>
	/// Called every frame while shaking. The camera is recentred and then, unless time is frozen or
	/// the black screen sits at y 0, offset by up to 0.2 in x and y.
	/// </summary>
	public void startShake() {
		mustShake = true;
		var cameraPosition = getObject("MainCamera").transform.position;
		cameraPosition.x = 0;
		cameraPosition.y = 0;
		getObject("MainCamera").transform.position = cameraPosition;
		if (Time.timeScale == 0) return;
		if (getObject("blackScreen").transform.localPosition.y == 0) return;
		var randomX = Random.Range(-0.2f,0.2f);
		cameraPosition = getObject("MainCamera").transform.position;
		cameraPosition.x = randomX;
		getObject("MainCamera").transform.position = cameraPosition;
		var randomY = Random.Range(-0.2f,0.2f);
		cameraPosition = getObject("MainCamera").transform.position;
		cameraPosition.y = randomY;
		getObject("MainCamera").transform.position = cameraPosition;
	}

	/// <summary>
	/// Stops the shake and resets the camera's y.
	/// </summary>
	public void endShake() {
		mustShake = false;
		var cameraPosition = getObject("MainCamera").transform.position;
		cameraPosition.y = 0;
		getObject("MainCamera").transform.position = cameraPosition;
	}
	
	/// <summary>
	/// Leaves tutorial mode and parks the blocking overlay at 30000, 30000.
	/// </summary>
	public void disableTutorial() {
		tutorialMode = false;
		tutorialMustShow = false;
		var blockPosition = getObject("blockTutorial").transform.position;
		blockPosition.x = 30000;
		blockPosition.y = 30000;
		getObject("blockTutorial").transform.position = blockPosition;
	}

	/// <summary>
	/// Points the tutorial arrow at go, but only while the cameras app is visible and was the last
	/// one opened, and neither the newspaper nor the diary is open. The arrow is reparented to go's
	/// parent so local coordinates match, then placed 5 units above go at z -1.
	/// </summary>
	public void setTutorial(GameObject go) {
		if (tutorialShow) return;
		if (getObject("arrowTutorial") && ((MonitorCamerasController)getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController))).isVisible() && toBool(winManager.getLastOpen()) && (winManager.getLastOpen() as AppController).type=="MonitorCameras" && !((newspapperColliderController)getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).isOpen && !((diaryController)getObject("diaryObject").GetComponent(typeof(diaryController))).diaryOpen) {
			tutorialMustShow = true;
			var arrow = getObject("arrowTutorial");
			arrow.transform.parent = go.transform.parent;
			var arrowPosition = arrow.transform.localPosition;
			arrowPosition.x = go.transform.localPosition.x;
			arrowPosition.y = go.transform.localPosition.y;
			arrowPosition.z = -1;
			arrowPosition.y = arrowPosition.y+5;
			arrow.transform.localPosition = arrowPosition;
			((arrowTutorial)arrow.GetComponent(typeof(arrowTutorial))).play();
		}
	}

	public void hidePopUps() {
		((orderButton)getObject("fridgeOrderFoodMarket/fridgeOrderFoodOrderButton").GetComponent(typeof(orderButton))).setDisabled();
		((orderButton)getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton").GetComponent(typeof(orderButton))).setDisabled();
		getObject("fridgeOrderFoodFastfood").SetActive(false);
		getObject("fridgeOrderFoodFastfoodTutorial").SetActive(false);
		getObject("fridgeOrderFoodMarket").SetActive(false);
		getObject("workInfo").SetActive(false);
		getObject("workFeedback").SetActive(false);
		getObject("bedOptions").SetActive(false);
		getObject("doorFeedback").SetActive(false);
		getObject("itemInfoPopup").SetActive(false);
		getObject("prizeHolderPopup").SetActive(false);
	}
	/// <summary>
	/// Opens the pause menu unless the cursor is locked or the pause clock shows. ignoreSpeed keeps
	/// checkSpeed from overriding the zero time scale. The menu tracks play at 60% of the current
	/// background volumes, so 0.5 becomes 0.3, while the game's backgrounds and music pause.
	/// </summary>
	public void showMenu() {
		if (Cursor.lockState == CursorLockMode.Locked) return;
		if (((ClockInterface)getObject("relojPausa").GetComponent(typeof(ClockInterface))).isActive()) return;
		menuOpen = true;
		ignoreSpeed = true;
		Time.timeScale = 0;

		var menuPosition = getObject("menu").transform.position;
		menuPosition.x = 0;
		menuPosition.y = 0;
		getObject("menu").transform.position = menuPosition;
		((MenuController)getObject("menu").GetComponent(typeof(MenuController))).showMainMenu();
		((AudioController)getObject("menufondo1Sound").GetComponent(typeof(AudioController))).maxVolume = ((AudioSource)getObject("fondo1Sound").GetComponent(typeof(AudioSource))).volume*0.6f;
		((AudioController)getObject("menufondo2Sound").GetComponent(typeof(AudioController))).maxVolume = ((AudioSource)getObject("fondo2Sound").GetComponent(typeof(AudioSource))).volume*0.6f;
		
		((AudioController)getObject("menufondo1Sound").GetComponent(typeof(AudioController))).delayTime = 0.5f;
		((AudioController)getObject("menufondo2Sound").GetComponent(typeof(AudioController))).delayTime = 0.5f;

		((AudioController)getObject("fondo1Sound").GetComponent(typeof(AudioController))).Pause();
		((AudioController)getObject("fondo2Sound").GetComponent(typeof(AudioController))).Pause();

		((AudioController)getObject("menufondo1Sound").GetComponent(typeof(AudioController))).addModify("up");
		((AudioController)getObject("menufondo2Sound").GetComponent(typeof(AudioController))).addModify("up");

		((AudioSource)getObject("menufondo1Sound").GetComponent(typeof(AudioSource))).Play();
		((AudioSource)getObject("menufondo2Sound").GetComponent(typeof(AudioSource))).Play();

		((AudioController)getObject("music").GetComponent(typeof(AudioController))).Pause();

	}

	/// <summary>
	/// Keeps the menu on screen and time frozen while clearing menuOpen.
	/// </summary>
	public void applyChanges() {
		menuOpen = false;
		ignoreSpeed = true;
		Time.timeScale = 0;
		var menuPosition = getObject("menu").transform.position;
		menuPosition.x = 0;
		menuPosition.y = 0;
		getObject("menu").transform.position = menuPosition;
	}

	/// <summary>
	/// Closes only when MenuController.hideMenu agrees. It then parks the menu at 5000, fades the
	/// menu tracks out and resumes the paused audio, and checkSpeed takes over the time scale
	/// again.
	/// </summary>
	public void hideMenu() {
		if (!((MenuController)getObject("menu").GetComponent(typeof(MenuController))).hideMenu()) return;
		ignoreSpeed = false;
		menuOpen = false;
		var menuPosition = getObject("menu").transform.position;
		menuPosition.x = 5000;
		menuPosition.y = 5000;
		getObject("menu").transform.position = menuPosition;

		((AudioController)getObject("menufondo1Sound").GetComponent(typeof(AudioController))).addModify("fullDownPause");
		((AudioController)getObject("menufondo2Sound").GetComponent(typeof(AudioController))).addModify("fullDownPause");

		((AudioController)getObject("music").GetComponent(typeof(AudioController))).UnPause();
		((AudioController)getObject("fondo1Sound").GetComponent(typeof(AudioController))).UnPause();
		((AudioController)getObject("fondo2Sound").GetComponent(typeof(AudioController))).UnPause();

	}

	/// <summary>
	/// Per-frame driver, inactive in non-gameplay scenes and after an ending starts. While a day
	/// ends, only endDay2 runs, so time and speed stay untouched. Otherwise it runs ownStart once,
	/// then checkSpeed before clock, follows the mouse and advances any slide.
	/// </summary>
	public void Update() {
		var dl = this;
		if (Application.loadedLevelName=="Video") return;
		if (Application.loadedLevelName=="StartScene") return;
		if (Application.loadedLevelName=="DemoScene") return;
		if (Application.loadedLevelName=="DemoSceneEnd") return;
		if (Application.loadedLevelName=="Loading") return;

		Cursor.visible = false;
		if (endingGame) return;
		if (endingDay) {
			dl.endDay2();
		} else {
			totalDayTime += myTime.deltaTime;
			if (!start) {
				start = true;
				dl.ownStart();
				((NeighbourController)getObject("NeighbourController").GetComponent(typeof(NeighbourController))).check(10,false);
			}

			dl.checkSpeed();

    		clock();
    		cameras();
			if (mustShake) startShake();

			// With genericConfig debug on, Q quits. With debugMode on, each press of keypad plus
			// or M adds 30 time units, which is 40 game minutes.
			if (toBool(genericConfig["debug"]) && Input.GetKeyDown("q")) {
				Application.Quit();
			}

			if (@object.debugMode) {
				if (Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.M)) time += 30;
			}

			// The in-game mouse follows the cursor in world coordinates; only x and y change.
			var mousepos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
			var mouseObjectPosition = mouse.transform.position;
			mouseObjectPosition.x = mousepos.x;
			mouse.transform.position = mouseObjectPosition;
			mouseObjectPosition = mouse.transform.position;
			mouseObjectPosition.y = mousepos.y;
			mouse.transform.position = mouseObjectPosition;
			
			mousePosition = mousepos;
			var textTopLeft = getObject("monitorTopLeft");
			var textBottomRight = getObject("monitorBottonRight");

			//Camera that moves between the computer and the kitchen
			var moving = 0.0f;
			// Slide animation: progress is the unscaled seconds since the start divided by
			// moveTime, so 0.1 s of 0.2 gives 0.5, which puts the game at -1 on a move from 300 to
			// -302. The status bar moves between x 0 and -164 and the phone ring between 210 and
			// -197 in step. Mathf.Lerp clamps progress, so the last frame lands on the target
			// before isMoving clears once progress passes 1.
			if (isMoving) {
				var fromX = 0.0f;
				var toX = 0.0f;
				var orX = 0.0f;
				var toX2 = 0.0f;
				if (isMovingDirection=="left") {
					fromX = -164;
					toX = 0;
					orX = 210;
					toX2 = -197;
				}
				if (isMovingDirection=="right") {
					fromX = 0;
					toX = -164;
					orX = -197;
					toX2 = 210;
				}
				var today = Time.unscaledTime;
				var diff = today - isMovingInit;
				var progress = diff/moveTime;
				moving = Mathf.Lerp(isMovingFrom,isMovingTo,progress);
				var gamePosition = game.transform.position;
				gamePosition.x = moving;
				game.transform.position = gamePosition;

				var orc = Mathf.Lerp(toX,fromX,progress);
				var statusPosition = getObject("statusContainer").transform.localPosition;
				statusPosition.x = orc;
				getObject("statusContainer").transform.localPosition = statusPosition;

				var orPos = Mathf.Lerp(toX2,orX,progress);
				var ringPosition = getObject("phoneRingAnimation").transform.position;
				ringPosition.x = orPos;
				getObject("phoneRingAnimation").transform.position = ringPosition;

				if (progress>1) {
					isMoving = false;
				}
			}
		}
	}
}
