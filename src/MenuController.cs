/*
 * Drives the game's front-end menu: it switches between the main, new game, load, options,
 * credits, shortcuts and exit panels, and stores language, volume, vSync and tutorial choices in
 * PlayerPrefs. Start reads the config and stored language, and ownStart then runs once from the
 * first Update to hide the continue and load entries when no save file exists. Options changes go
 * to the screen, the audio mixer and every text component. Starting or loading a game sets
 * cantClose, which makes hideMenu refuse to close, so the loading screen with a tip stays up while
 * another component loads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.IO;
using TMPro;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

[Serializable]
public class MenuController : MonoBehaviour {

	/// <summary>
	/// Index into Screen.resolutions for the resolution the options panel shows; applyChanges uses
	/// it.
	/// </summary>
	private int resolutionPointer = 0;
	/// <summary>
	/// Sound-effect and music volume steps, kept in 0..9; each step picks a child named sectionN on
	/// the slider and is saved as fxVol or musicVol.
	/// </summary>
	private int fxPointer = 9;
	private int musicPointer = 9;

	/// <summary>
	/// Small state machine: applyChanges sets 1, the next Update moves it to 2, and the Update
	/// after that calls the camera's change and resets it to 0, so the camera reacts two frames
	/// after the new resolution was requested.
	/// </summary>
	private int changingResolution = 0;

	/// <summary>
	/// Language codes in cycling order; langPointer indexes this list.
	/// </summary>
	private UnityScript.Lang.Array langList = new UnityScript.Lang.Array();
	private int langPointer = 0;

	/// <summary>
	/// Save file contents read by initLoaddData; loadDataIndex is the day shown on the load panel,
	/// from 0 to getTotalDays()-1.
	/// </summary>
	private SaveClass loadData;
	private int loadDataIndex;

	/// <summary>
	/// Lets Update call ownStart exactly once.
	/// </summary>
	private bool started = false;

	public Color32 unavailableOption;

	public UnityEngine.Video.VideoPlayer video;

    AudioSource clickSound;
	AudioSource clickSlide;

	/// <summary>
	/// Parsed genericConfig.json; only its demoMode flag is read here.
	/// </summary>
	private Hashtable myCfg;

	// Start is called before the first frame update
	public void Start(){
		main.getObject("LangManager").GetComponent<LangController>().updateFonts();

		string configJSON = main.getResourceFile("genericConfig.json");

		myCfg = JSONUtils.ParseJSON(configJSON);

		// Outside demo mode the survey entry is hidden.
		if(!Convert.ToBoolean(myCfg["demoMode"]))
		{
			main.getObject("menuMainOptionSurvey").SetActive(false);
		}

		langList.Push("en");
		langList.Push("es");
		langList.Push("ru");
		langList.Push("ch");
		langList.Push("ge");
		langList.Push("ko");

		// Maps the stored language to its list position; a code missing from the list leaves the
		// pointer at 0.
		if(PlayerPrefs.GetString("lang", "en") == "en")
			langPointer = 0;
		if(PlayerPrefs.GetString("lang", "en") == "es")
			langPointer = 1;

		if(PlayerPrefs.GetString("lang", "en") == "ru")
			langPointer = 2;
		if(PlayerPrefs.GetString("lang", "en") == "ch")
			langPointer = 3;
		if(PlayerPrefs.GetString("lang", "en") == "ge")
			langPointer = 4;
		if(PlayerPrefs.GetString("lang", "en") == "ko")
			langPointer = 5;

		clickSound = main.getObject("menuClickSound").GetComponent(typeof(AudioSource)) as AudioSource;
		clickSlide = main.getObject("menuClickSlide").GetComponent(typeof(AudioSource)) as AudioSource;

		// The menu video and the main menu are only brought up automatically in StartScene, and
		// the main menu only if menuOption1 exists there.
		if(SceneManager.GetActiveScene().name == "StartScene"){
			video.Play();
		}

		if(SceneManager.GetActiveScene().name == "StartScene" && main.getObject("menuOption1")){
			main.lightMod = 0;
			showMainMenu();
		}

	}

	public void click(){
		clickSound.Play();
	}

	public void slide(){
		clickSlide.Play();
	}

	/// <summary>
	/// Runs from the first Update, after every object's Start; with no save file it hides the first
	/// two main-menu options and their decorations.
	/// </summary>
	public void ownStart(){
		started = true;
		if(!File.Exists(Application.persistentDataPath + "/game.save")){
			main.getObject("menuMainOption1").SetActive(false);
			main.getObject("menuMainOption1Circle").SetActive(false);
			main.getObject("menuMainOption1Line").SetActive(false);

			main.getObject("menuMainOption2").SetActive(false);
			main.getObject("menuMainOption2Circle").SetActive(false);
		}
	}

	float showMenuTime=0;

	// Update is called once per frame
	public void Update(){
		if(!started){
			ownStart();
		}

		// The check for 2 must come before the check for 1, or a request would advance and fire in
		// the same frame instead of waiting a frame.
		if(changingResolution==2){
			changingResolution = 0;
			main.getObject("MainCamera").GetComponent<ownCamera>().change();
		}

		if(changingResolution==1){
			changingResolution = 2;
		}

		// In MainScene it fades the monitor audio from 0 to 0.1 over about one unscaled second
		// after showMainMenu resets showMenuTime; for example 0.5 s in gives 0.05.
		if(!(showMenuTime>=1) && Application.loadedLevelName == "MainScene"){
			showMenuTime+=Time.unscaledDeltaTime;
			main.getObject("videoMonitor").GetComponent<AudioSource>().volume = Mathf.Lerp(0, 0.1f, showMenuTime);
		}

	}

	/// <summary>
	/// Saves the vSync checkbox to PlayerPrefs and QualitySettings, asks for the resolution chosen
	/// by resolutionPointer with the fullscreen checkbox, hides Apply and starts the delayed camera
	/// update.
	/// </summary>
	public void  applyChanges(){
		if(main.getObject("menuOption3_1").GetComponent<menuCheckBox>().isChecked()){
			PlayerPrefs.SetInt("vSync", 1);
			QualitySettings.vSyncCount = 1;
		}else{
			PlayerPrefs.SetInt("vSync", 0);
			QualitySettings.vSyncCount = 0;
		}
		Screen.SetResolution(Screen.resolutions[resolutionPointer].width, Screen.resolutions[resolutionPointer].height, main.getObject("menuOption2_1").GetComponent<menuCheckBox>().isChecked(), 0);
		main.getObject("menuOptionApply").SetActive(false);
		changingResolution = 1;
	}

	/// <summary>
	/// Changes LangController's language and fonts, then refreshes every locationText,
	/// TextController and keywordInterface that FindObjectsOfTypeAll returns, which includes
	/// inactive objects, so hidden panels also show the new language.
	/// </summary>
	private void updateStrings(){
		Debug.Log("updateStrings " + PlayerPrefs.GetString("lang", "en"));
		main.getObject("LangManager").GetComponent<LangController>().changeLang(PlayerPrefs.GetString("lang", "en"));
		main.getObject("LangManager").GetComponent<LangController>().updateFonts();
		locationText[] locationtextControllers = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(locationText)) as locationText[];
		foreach(locationText item in locationtextControllers) item.reloadText();

		TextController[] textControllers = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(TextController)) as TextController[];
		foreach(TextController item in textControllers) item.restart();

		keywordInterface[] keywords = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(keywordInterface)) as keywordInterface[];
		foreach(keywordInterface item in keywords) item.updateText();

		// Browser and Calendar exist only in some scenes, so each is refreshed only if it is
		// found.
		if(main.getObject("Browser")) main.getObject("Browser").GetComponent<BrowserController>().wordAdded(null);
		if(main.getObject("Calendar")) main.getObject("Calendar").GetComponent<CalendarController>().changeDay();

	}

	/// <summary>
	/// Moves forward through langList and wraps: at index 5 of the six codes it goes to 0. It then
	/// saves the code and refreshes all texts.
	/// </summary>
	public void  nextLang(){
		langPointer++;

		if(langPointer > langList.Count-1)
			langPointer = 0;

		PlayerPrefs.SetString("lang", (string)langList[langPointer]);

		updateStrings();
	}

	/// <summary>
	/// Moves back and wraps: from 0 it goes to the last index, 5.
	/// </summary>
	public void  prevLang(){
		langPointer--;

		if(langPointer < 0 )
			langPointer = langList.Count-1;

		PlayerPrefs.SetString("lang", (string)langList[langPointer]);

		updateStrings();
	}

	/// <summary>
	/// Shows only the options panel, hides Apply until something changes, and sets the checkboxes
	/// from the current vSync, fullscreen and tutorialEnabled values (tutorialEnabled defaults to
	/// on).
	/// </summary>
	public void  showOptions(){
		main.getObject("menuCredits").SetActive(false);
		main.getObject("menuShortcuts").SetActive(false);
		main.getObject("menuMain").SetActive(false);
		main.getObject("menuNew").SetActive(false);
		main.getObject("menuLoad").SetActive(false);
		main.getObject("menuOptions").SetActive(true);
		main.getObject("menuExit").SetActive(false);
		main.getObject("menuOptionApply").SetActive(false);

		if(QualitySettings.vSyncCount != 0)
			main.getObject("menuOption3_1/check").SetActive(true);
		else
			main.getObject("menuOption3_1/check").SetActive(false);

		if(Screen.fullScreen == true)
			main.getObject("menuOption2_1/check").SetActive(true);
		else
			main.getObject("menuOption2_1/check").SetActive(false);

		main.getObject("menuOption7").SetActive(true);
		main.getObject("menuOption7_1").SetActive(true);

		if(PlayerPrefs.GetInt("tutorialEnabled", 1) != 0){
			main.getObject("menuOption7_1/check").SetActive(true);
		}else{
			main.getObject("menuOption7_1/check").SetActive(false);
		}

		findResolution();

		// Reloads saved volumes, default 9, and moves the slider arrows to match; the update calls
		// also write the values back and refresh the mixer.
		musicPointer = PlayerPrefs.GetInt("musicVol", 9);
		fxPointer = PlayerPrefs.GetInt("fxVol", 9);

		updateFxState();
		updateMusicState();

		// version.txt must hold at least three space-separated words: the first follows "v. " and
		// the next two go on a second line, so "1.2 build 7" shows as "v. 1.2" over "build 7".
		string totalVersion = File.ReadAllText(Application.dataPath + "/Resources/version.txt");

		string[] version = totalVersion.Split(" "[0]);
		main.getObject("menuOptionVersion").GetComponent<TextMeshPro>().text = "v. "+version[0]+"\n"+version[1]+" "+version[2];
	}

	/// <summary>
	/// Finds the entry in Screen.resolutions that matches the current screen size; with no match
	/// the loop ends with the pointer at the last entry.
	/// </summary>
	private void  findResolution(){
		for(int i = 0; i < UnityEngine.Screen.resolutions.Length; i++){
			resolutionPointer = i;
			if(UnityEngine.Screen.resolutions[i].width == Screen.width && UnityEngine.Screen.resolutions[i].height == Screen.height){
				break;
			}
		}
		updateResolutionText();
	}

	/// <summary>
	/// Returns false without doing anything while a new game or load is in progress; otherwise it
	/// stops the video and, outside MainScene, stops and mutes this object's audio after passing
	/// "up" to AudioController.
	/// </summary>
	public bool hideMenu(){
		if(cantClose)
			return false;

		video.Stop();

		if(Application.loadedLevelName != "MainScene"){
			GetComponent<AudioController>().addModify("up");
			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().volume = 0;
		}

		return true;
	}

	/// <summary>
	/// Resets the monitor audio fade, frees and shows the cursor, and shows only the main panel.
	/// </summary>
	public void showMainMenu(){
		main.getObject("videoMonitor").GetComponent<AudioSource>().volume = 0;
		showMenuTime=0;
		main.getObject("mouse").SetActive(true);
		Cursor.lockState = CursorLockMode.None;
		video.Play();

		main.getObject("MainCameraLoading").SetActive(false);
		main.getObject("menuCredits").SetActive(false);
		main.getObject("menuMain").SetActive(true);
		main.getObject("menuNew").SetActive(false);
		main.getObject("menuLoad").SetActive(false);
		main.getObject("menuOptions").SetActive(false);
		main.getObject("menuExit").SetActive(false);
		main.getObject("menuShortcuts").SetActive(false);

		// In StartScene with no save it hides both the continue and load entries and returns
		// early.
		if(!File.Exists(Application.persistentDataPath + "/game.save")){
			if(SceneManager.GetActiveScene().name == "StartScene"){
				main.getObject("menuMainOption1").SetActive(false);
				main.getObject("menuMainOption1Circle").SetActive(false);
				main.getObject("menuMainOption1Line").SetActive(false);
				main.getObject("menuMainOption2").SetActive(false);
				main.getObject("menuMainOption2Circle").SetActive(false);
				return;
			}
		}

		// In other cases the first entry is shown; with no save its line and the second entry are
		// hidden, and with a save all are shown.
		main.getObject("menuMainOption1").SetActive(true);
		main.getObject("menuMainOption1Circle").SetActive(true);
		main.getObject("menuMainOption1Line").SetActive(true);
		if(!File.Exists(Application.persistentDataPath + "/game.save")){
			main.getObject("menuMainOption2").SetActive(false);
			main.getObject("menuMainOption2Circle").SetActive(false);
			main.getObject("menuMainOption1Line").SetActive(false);
		}else{
			main.getObject("menuMainOption2").SetActive(true);
			main.getObject("menuMainOption2Circle").SetActive(true);
			main.getObject("menuMainOption1Line").SetActive(true);
		}
	}

	public void  showShortcuts(){
		main.getObject("MainCameraLoading").SetActive(false);
		main.getObject("menuCredits").SetActive(false);
		main.getObject("menuMain").SetActive(false);
		main.getObject("menuNew").SetActive(false);
		main.getObject("menuLoad").SetActive(false);
		main.getObject("menuOptions").SetActive(false);
		main.getObject("menuExit").SetActive(false);
		main.getObject("menuShortcuts").SetActive(true);
	}

	/// <summary>
	/// Each visit resets the difficulty to "hard" and clears the easy-mode tick; the disclaimer
	/// appears when a save exists, since startNewGame deletes it. Demo mode hides the easy-mode
	/// option.
	/// </summary>
	public void  showNew(){
		main.getObject("menuCredits").SetActive(false);
		main.getObject("menuMain").SetActive(false);
		main.getObject("menuNew").SetActive(true);
		main.getObject("menuLoad").SetActive(false);
		main.getObject("menuOptions").SetActive(false);
		main.getObject("menuExit").SetActive(false);
		main.getObject("menuShortcuts").SetActive(false);
		PlayerPrefs.SetString("difficultMode", "hard");
		main.getObject("menuNewOptionEasyMode_check").transform.GetChild(0).gameObject.SetActive(false);

		if(File.Exists(Application.persistentDataPath + "/game.save"))
			main.getObject("menuNewOption_disclaimer").SetActive(true);
		else
			main.getObject("menuNewOption_disclaimer").SetActive(false);

		if(Convert.ToBoolean(myCfg["demoMode"]))
		{
			main.getObject("menuNewOptionEasyMode").SetActive(false);
			main.getObject("menuNewOptionEasyMode_check").SetActive(false);
		}
	}

	/// <summary>
	/// Credits section index, kept in 0..3 by prevCredits and nextCredits, which wrap at both ends.
	/// </summary>
	int creditsCount;

	public void prevCredits(){
		creditsCount--;
		if(creditsCount < 0)
			creditsCount = 3;

		main.getObject("menuCreditsTextHeader").GetComponent<TextMeshPro>().SetText(studyName[creditsCount]);
		main.getObject("menuCreditsText").GetComponent<TextMeshPro>().SetText(parsedStrings[creditsCount]);
		main.getObject("menuCreditsText").GetComponent<TextMeshPro>().ForceMeshUpdate();
	}

	public void nextCredits(){
		creditsCount++;
		if(creditsCount > 3)
			creditsCount = 0;

		main.getObject("menuCreditsTextHeader").GetComponent<TextMeshPro>().SetText(studyName[creditsCount]);
		main.getObject("menuCreditsText").GetComponent<TextMeshPro>().SetText(parsedStrings[creditsCount]);
	}

	string[] parsedStrings;
	string[] studyName;

	/// <summary>
	/// Reads "&lt;lang&gt;Credits.txt" and splits it on newlines into four sections: each line
	/// containing '*' starts a new section and becomes its header with the asterisks removed, and
	/// every other line is added to the current section's body.
	/// </summary>
	public void  showCredits(){
		main.getObject("menuCredits").SetActive(true);
		main.getObject("menuMain").SetActive(false);
		main.getObject("menuNew").SetActive(false);
		main.getObject("menuLoad").SetActive(false);
		main.getObject("menuOptions").SetActive(false);
		main.getObject("menuExit").SetActive(false);
		main.getObject("menuShortcuts").SetActive(false);

		string totalCredits = main.getResourceFile(PlayerPrefs.GetString("lang", "en") + "Credits.txt");

		parsedStrings = new string[4];
		parsedStrings[0] = String.Empty;
		parsedStrings[1] = String.Empty;
		parsedStrings[2] = String.Empty;
		parsedStrings[3] = String.Empty;

		creditsCount = 0;

		studyName = new string[4];
		studyName[0] = String.Empty;
		studyName[1] = String.Empty;
		studyName[2] = String.Empty;
		studyName[3] = String.Empty;

		string[] separator = {"\n"};
		string[] lines = totalCredits.Split(separator, StringSplitOptions.None);

		// Starts at -1 so the first header line fills index 0; the file must begin with a header
		// line and have at most four, or the array index goes out of range.
		int index = -1;

		foreach(string line in lines){
			if(line.Contains("*")){
				string header = line.Replace("*", String.Empty);
				index++;
				studyName[index] = header;
			}else{
				parsedStrings[index] = parsedStrings[index] + line + "\n";
			}
		}

		// Returns the text to its first page and resets both arrows' page counters.
		main.getObject("menuCreditsText").GetComponent<TextMeshPro>().pageToDisplay = 1;
		main.getObject("menuCreditsTextHeader").GetComponent<TextMeshPro>().SetText(studyName[0]);
		main.getObject("menuCreditsText").GetComponent<TextMeshPro>().SetText(parsedStrings[0]);

		main.getObject("menuCredits_next").GetComponent<menuCreditsArrow>().currentPage = 0;
		main.getObject("menuCredits_prev").GetComponent<menuCreditsArrow>().currentPage = 0;
	}

	/// <summary>
	/// Reads game.save with BinaryFormatter and SaveClass.Binder, and points loadDataIndex at the
	/// last saved day, so a save with 5 days gives index 4.
	/// </summary>
	private void  initLoaddData(){
		string path = Application.persistentDataPath + "/game.save";

		System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		bf.Binder = new SaveClass.Binder();
		FileStream file = File.Open(path, FileMode.Open);
		SaveClass data = bf.Deserialize(file) as SaveClass;
		file.Close();

		loadData = data;
		loadDataIndex = loadData.getTotalDays()-1;
	}

	public void  showExit(){
		main.getObject("menuCredits").SetActive(false);
		main.getObject("menuMain").SetActive(false);
		main.getObject("menuNew").SetActive(false);
		main.getObject("menuLoad").SetActive(false);
		main.getObject("menuOptions").SetActive(false);
		main.getObject("menuExit").SetActive(true);
		main.getObject("menuShortcuts").SetActive(false);
	}

	/// <summary>
	/// Shows only the load panel, reloads the save from disk and shows its latest day.
	/// </summary>
	public void  showLoad(){
		main.getObject("menuCredits").SetActive(false);
		main.getObject("menuMain").SetActive(false);
		main.getObject("menuNew").SetActive(false);
		main.getObject("menuLoad").SetActive(true);
		main.getObject("menuOptions").SetActive(false);
		main.getObject("menuExit").SetActive(false);
		main.getObject("menuShortcuts").SetActive(false);

		initLoaddData();

		setLoadData(loadDataIndex);
	}

	/// <summary>
	/// Shows Apply before the bounds check, so pressing at index 0 still shows it while the pointer
	/// stays put.
	/// </summary>
	public void  prevResolution(){
		main.getObject("menuOptionApply").SetActive(true);
		Debug.Log("Screen.resolutions.length "+UnityEngine.Screen.resolutions.Length+ " resolutionPointer:"+resolutionPointer);
		if(resolutionPointer-1 < 0)
			return;

		resolutionPointer--;
		updateResolutionText();
	}

	/// <summary>
	/// Stops at the last entry of Screen.resolutions.
	/// </summary>
	public void  nextResolution(){
		main.getObject("menuOptionApply").SetActive(true);
		Debug.Log("Screen.resolutions.length "+UnityEngine.Screen.resolutions.Length+ " resolutionPointer:"+resolutionPointer);
		if(resolutionPointer >= UnityEngine.Screen.resolutions.Length-1)
			return;

		resolutionPointer++;
		updateResolutionText();
	}

	/// <summary>
	/// Set when a game starts or loads; hideMenu then refuses to close the menu.
	/// </summary>
	bool cantClose;

	/// <summary>
	/// Deletes any save, stores the profile number as a string, and shows the loading camera with a
	/// tip.
	/// </summary>
	public void  startNewGame(int game){
		cantClose = true;

		if(File.Exists(Application.persistentDataPath + "/game.save"))
			File.Delete(Application.persistentDataPath + "/game.save");

		PlayerPrefs.SetString("profile", game.ToString());
		main.getObject("MainCameraLoading").SetActive(true);
		showTip();

		main.getObject("blackScreenTextMenu").GetComponent<locationText>().setText("misc_generando~");
	}

	public void setMusic(int  pos){
		musicPointer = pos;
		updateMusicState();
	}

	public void setFx(int  pos){
		fxPointer = pos;
		updateFxState();
	}

	/// <summary>
	/// Moves the volume by one step only while it stays in 0..9.
	/// </summary>
	public void prevFx(){
		if(fxPointer-1 <0)
			return;

		fxPointer--;

		if(fxPointer<0){
			fxPointer=0;
		}

		updateFxState();
	}

	public void nextFx(){
		Debug.Log("A");
		if(fxPointer+1>9)
			return;

		Debug.Log("B");
		fxPointer++;

		if(fxPointer>9){
			fxPointer=9;
		}
		updateFxState();
	}

	public void prevMusic(){
		if(musicPointer-1 <0)
			return;

		musicPointer--;

		if(musicPointer<0){
			musicPointer=0;
		}

		updateMusicState();
	}

	public void nextMusic(){
		if(musicPointer+1>9)
			return;
		musicPointer++;

		if(musicPointer>9){
			musicPointer=9;
		}
		updateMusicState();
	}

	/// <summary>
	/// Places the arrow at the x and y of the sectionN child for the current step, keeps its z,
	/// saves the step and asks the mixer to reapply volumes.
	/// </summary>
	private void  updateFxState(){
		GameObject arrowObj = main.getObject("menuOption5_1/arrow");
		GameObject sectionObj = main.getObject("menuOption5_1/section"+fxPointer);
		Vector3 arrowPosition = arrowObj.transform.localPosition;
		arrowPosition.x = sectionObj.transform.localPosition.x;
		arrowPosition.y = sectionObj.transform.localPosition.y;
		arrowObj.transform.localPosition = arrowPosition;

		PlayerPrefs.SetInt("fxVol", fxPointer);

		main.getObject("sounds").GetComponent<mixerController>().updateVolumes();
	}

	private void  updateMusicState(){
		GameObject arrowObj = main.getObject("menuOption4_1/arrow");
		GameObject sectionObj = main.getObject("menuOption4_1/section"+musicPointer);
		Vector3 arrowPosition = arrowObj.transform.localPosition;
		arrowPosition.x = sectionObj.transform.localPosition.x;
		arrowPosition.y = sectionObj.transform.localPosition.y;
		arrowObj.transform.localPosition = arrowPosition;

		PlayerPrefs.SetInt("musicVol", musicPointer);

		main.getObject("sounds").GetComponent<mixerController>().updateVolumes();
	}

	private void  updateResolutionText(){
		main.getObject("menuOption1_1").GetComponent<TextMeshPro>().text = Screen.resolutions[resolutionPointer].width+"x"+Screen.resolutions[resolutionPointer].height;
	}

	/// <summary>
	/// Shows a single save day: all four profile markers are hidden first, and then only the one
	/// named by the metadata's profile is shown.
	/// </summary>
	private void  setLoadData(int  index){
		main.getObject("menuLoad_profile1").SetActive(false);
		main.getObject("menuLoad_profile2").SetActive(false);
		main.getObject("menuLoad_profile3").SetActive(false);
		main.getObject("menuLoad_profile4").SetActive(false);

		main.getObject("menuLoad_next").SetActive(true);
		main.getObject("menuLoad_prev").SetActive(true);

		// The next arrow is hidden on the latest day, and the disclaimer appears on earlier days;
		// the prev arrow is hidden on day 0, which keeps nextDay and prevDay in range.
		if(loadDataIndex == loadData.getTotalDays()-1){
			main.getObject("menuLoad_next").SetActive(false);
			main.getObject("menuLoad_disclaimer").SetActive(false);
		}else{
			main.getObject("menuLoad_disclaimer").SetActive(true);
		}

		if(loadDataIndex==0){
			main.getObject("menuLoad_prev").SetActive(false);
		}

		Hashtable result = JSONUtils.ParseJSON(loadData.getMetadata(index));

		if(result == null){
			Debug.Log("Metadata error");
		}else{
			main.getObject("menuLoad_profile"+result["profile"]).SetActive(true);
			// Days are stored from zero but shown from one, so day 0 shows as 1.
			int day = Convert.ToInt32(result["day"]);
			day++;
			main.getObject("menuLoad_day").GetComponent<TextMeshPro>().text = main.@object.getString("misc3", "cargarDia")+": "+day;
			main.getObject("menuLoad_levelQ").GetComponent<TextMeshPro>().text = result["level"].ToString();
			main.getObject("menuLoad_camerasQ").GetComponent<TextMeshPro>().text = result["totalCameras"].ToString();
			main.getObject("menuLoad_moneyQ").GetComponent<TextMeshPro>().text = result["money"].ToString()+"$";

			if(Convert.ToBoolean(result["easyMode"])){
				main.getObject("menuLoad_easyMode").SetActive(true);
			}else{
				main.getObject("menuLoad_easyMode").SetActive(false);
			}
		}
	}

	public void nextDay(){
		loadDataIndex++;
		setLoadData(loadDataIndex);
	}

	public void prevDay(){
		loadDataIndex--;
		setLoadData(loadDataIndex);
	}

	/// <summary>
	/// Loads the newest day without opening the load panel, using a fresh read of the save.
	/// </summary>
	public void loadLastGame(){
		cantClose = true;
		initLoaddData();

		PlayerPrefs.SetInt("dayToLoad", loadData.getTotalDays()-1);
		main.getObject("MainCameraLoading").SetActive(true);
		showTip();
		main.getObject("blackScreenTextMenu").GetComponent<locationText>().setText("misc_cargando~");
	}

	public void loadGame(){
		cantClose = true;
		PlayerPrefs.SetInt("dayToLoad", loadDataIndex);
		main.getObject("MainCameraLoading").SetActive(true);
		main.getObject("blackScreenTextMenu").GetComponent<locationText>().setText("misc_cargando~");
		showTip();
	}

	/// <summary>
	/// Rotates through the tips in empty.json: the index stored in PlayerPrefs goes back to 0 once
	/// it reaches the tip count, is shown, and the next index is stored. With 3 tips, a stored 3
	/// shows tip 0 and stores 1.
	/// </summary>
	private void showTip(){
		string emptyJSON = main.getResourceFile("empty.json");
		Hashtable empty = JSONUtils.ParseJSON(emptyJSON);

		UnityScript.Lang.Array sarray = empty["tips"] as UnityScript.Lang.Array;
		int myTip = PlayerPrefs.GetInt("tip", 0);

		if(myTip>=sarray.length)
			myTip = 0;

		main.getObject("blackScreenTipMenu").GetComponent<TextMeshPro>().text = main.@object.getString((string)(sarray[myTip] as Hashtable)["text"]);

		main.getObject("tipBackground").GetComponent<MoveTip>().startMove();

		myTip++;
		PlayerPrefs.SetInt("tip", myTip);

	}

	/// <summary>
	/// Loads a scene asynchronously, yielding each frame, and allows activation once progress
	/// reaches 0.9, the point at which Unity has loaded the scene and is waiting for that
	/// permission.
	/// </summary>
	public IEnumerator LoadRoutine(string next) {
		AsyncOperation op = SceneManager.LoadSceneAsync(next);
		op.allowSceneActivation = false;
		while (!op.isDone) {
			if (op.progress >= 0.9f){
				op.allowSceneActivation = true;
			}
			yield return null;
		}
	}
}
