/*
 * Drives four in-game hints (the kitchen, clicking a caption word, the door and the diary search),
 * each tracked by a done flag and a flag that stays true while its hint is on screen. Update polls
 * checkKitchen, checkDoor and checkSearch once the game has started. Other objects report the
 * player's actions through moveToKitchen, clickedWord, addWords, openDoor, diaryOpen or changeTab,
 * and diarySearch, which set the done flags and take the hint away. A hint is shown by moving
 * named scene objects, found through main.getObject, to on-screen positions, and hidden by moving
 * them far off to x 5000, 10000 or 30000. The search hint waits for diaryOpen to set
 * wordSearchMustShowPre, and the door hint reads kitchen visit counts that moveToKitchen keeps.
 */
using UnityEngine;
using System.Collections;
using System;
using TMPro;
[System.Serializable]
public class safetyNetController : MonoBehaviour {
	/// <summary>
	/// Each hint pairs a done flag (wordWritten, inKitchen, doorOpen, wordSearched) with a MustShow
	/// flag that is true only while that hint is on screen.
	/// </summary>
	private bool wordWritten;
	private bool wordWrittenMustShow;
	/// <summary>
	/// Sum of the i values passed to addWords; the word hint waits for it to reach 3.
	/// </summary>
	private int wordWrittenCount;
	private bool inKitchen;
	private bool inKitchenMustShow;
	/// <summary>
	/// Set once the landlordFirstTime var reads truthy; the kitchen timer only runs after that.
	/// </summary>
	private bool inKitchenVarFound;
	/// <summary>
	/// Seconds added from myTime.deltaTime while nothing covers the scene; the kitchen hint shows
	/// once this passes 80.
	/// </summary>
	private float inKitchenVarFoundTime;
	private bool doorOpen;
	private bool doorOpenMustShow;
	private int timesInKitchen;
	/// <summary>
	/// Kitchen visits made while landlordFirstTime is truthy; checkDoor needs more than 2 of them.
	/// </summary>
	private int timesInKitchenSinceLandlord;
	/// <summary>
	/// z of the door and of Works from before checkDoor pulls them forward; openDoor writes these
	/// back.
	/// </summary>
	private float doorOriginalZ;
	private float worksOriginalZ;
	/// <summary>
	/// Set on the first call where all of checkDoor's conditions hold; the hint itself shows on a
	/// later such call.
	/// </summary>
	private bool frameTrabajo;
	private bool ownStart;
	private storyController sc;
	private bool wordSearched;
	private bool wordSearchMustShow;
	/// <summary>
	/// Set by diaryOpen; checkSearch does nothing until it is true.
	/// </summary>
	private bool wordSearchMustShowPre;
	/// <summary>
	/// Diary views that passed every test in diaryOpen.
	/// </summary>
	private int correctDiaryViews;
	/// <summary>
	/// Switching tab counts as a diary view, so it goes through the same tests as opening the
	/// diary.
	/// </summary>
	public virtual new void changeTab() {
	diaryOpen();
}
	/// <summary>
	/// The keys map to the four on-screen flags, so a debug view sees which hints are showing right
	/// now, not which are done.
	/// </summary>
	public virtual new Hashtable getDebugData() {
	var debugData = new Hashtable();
	debugData["kitchen"] = inKitchenMustShow;
	debugData["addWord"] = wordWrittenMustShow;
	debugData["door"] = doorOpenMustShow;
	debugData["search"] = wordSearchMustShow;
	return debugData;
}
	/// <summary>
	/// Only the x of tutorialTest's world position changes, to 0; its y and z stay as they were.
	/// </summary>
	public virtual new void showTutorial() {
	var nx = 0;
	var current = main.getObject("tutorialTest").transform.position;
	current.x = nx;
	main.getObject("tutorialTest").transform.position = current;
}
	/// <summary>
	/// Shows the diary search hint once, after diaryOpen has armed it, while the diary is fully
	/// open and no tired effect is on. It frames the first keyword of the active story and unlocks
	/// the cursor. wordSearchMustShow is set before the layout work, so later Update calls return
	/// at the second test and do not build it again.
	/// </summary>
	public virtual new void checkSearch() {
	if (main.getObject("parpados").GetComponent<TiredEffectManager>().activated) {
		return;
	}
	if (wordSearchMustShow) {
		return;
	}
	if (!wordSearchMustShowPre) {
		return;
	}
	if (!main.getObject("diaryObject").GetComponent<diaryController>().isCompletelyOpen()) {
		return;
	}
	Debug.Log("checkSearch");
	var activeStory = main.getObject("diaryObject").GetComponent<diaryController>().getActiveStory();
	var keyArray = activeStory.getKeywords();
	Debug.Log("SEACH " + (((Hashtable)keyArray[0]))["id"]);
	wordSearchMustShow = true;
	// The word object is found by path: a story id of 3 and a keyword id of 7 give
	// diary3/diaryWord7.
	var diaryTabGO = main.getObject(("diary" + activeStory.getStoryId()) + "/diaryWord" + (((Hashtable)keyArray[0]))["id"]);
	var scaleFactor = 1;
	// The frame comes from TextMeshPro's per-character layout: x from the first and last
	// characters, y from the extreme edges over every character.
	var textInfo = ((TextMeshProUGUI)diaryTabGO.GetComponent<TextMeshProUGUI>()).textInfo;
	var block = textInfo.characterInfo[0];
	var topLeft = transform.TransformPoint(new Vector3(block.topLeft.x, block.topLeft.y, 0));
	var lastBlockIndex = textInfo.characterCount - 1;
	block = textInfo.characterInfo[lastBlockIndex];
	var bottomRight = transform.TransformPoint(new Vector3(block.bottomRight.x, block.bottomRight.y, 0));
	var height = System.Math.Abs(topLeft.x - bottomRight.x);
	// 15 units of padding go on each side: here on x, and on y after the loop.
	var minX = topLeft.x - 15;
	var maxX = bottomRight.x + 15;
	var minY = default(float);
	var maxY = default(float);
	// After the loop minY holds the largest top y and maxY the smallest bottom y. Both start at 0,
	// so minY never ends below 0 and maxY never above it.
	for (var i = 0; i < textInfo.characterInfo.Length; i++) {
		block = textInfo.characterInfo[i];
		topLeft = transform.TransformPoint(new Vector3(block.topLeft.x, block.topLeft.y, 0));
		if (System.Convert.ToBoolean(topLeft.y > minY)) {
			minY = topLeft.y;
		}
		block = textInfo.characterInfo[i];
		bottomRight = transform.TransformPoint(new Vector3(block.bottomRight.x, block.bottomRight.y, 0));
		if (System.Convert.ToBoolean(bottomRight.y < maxY)) {
			maxY = bottomRight.y;
		}
	}
	minY += 15;
	maxY -= 15;
	// width is the padded vertical span. With a top of 20 and a bottom of -10 it is 35 - (-25) =
	// 60, and the side blocks are centred at 35 - 30 = 5.
	var width = minY - maxY;
	// The blocks are put under the word first, so the local positions set below are in the word's
	// space. When they go back under tutorialSearch, Unity's parent setter keeps their world
	// positions.
	main.getObject("blockTutorialSearchLeft").transform.parent = diaryTabGO.transform;
	main.getObject("blockTutorialSearchRight").transform.parent = diaryTabGO.transform;
	main.getObject("blockTutorialSearchTop").transform.parent = diaryTabGO.transform;
	main.getObject("blockTutorialSearchBottom").transform.parent = diaryTabGO.transform;
	LineRenderer lr;
	var num = minX;
	var current = main.getObject("blockTutorialSearchLeft").transform.localPosition;
	current.x = num;
	main.getObject("blockTutorialSearchLeft").transform.localPosition = current;
	var num2 = minY - width / 2;
	var vector2 = main.getObject("blockTutorialSearchLeft").transform.localPosition;
	vector2.y = num2;
	main.getObject("blockTutorialSearchLeft").transform.localPosition = vector2;
	var num3 = maxX;
	var vector3 = main.getObject("blockTutorialSearchRight").transform.localPosition;
	vector3.x = num3;
	main.getObject("blockTutorialSearchRight").transform.localPosition = vector3;
	var num4 = main.getObject("blockTutorialSearchLeft").transform.localPosition.y;
	var vector4 = main.getObject("blockTutorialSearchRight").transform.localPosition;
	vector4.y = num4;
	main.getObject("blockTutorialSearchRight").transform.localPosition = vector4;
	var num5 = minY;
	var vector5 = main.getObject("blockTutorialSearchTop").transform.localPosition;
	vector5.y = num5;
	main.getObject("blockTutorialSearchTop").transform.localPosition = vector5;
	var num6 = 0;
	// Top and bottom blocks are centred on world x 0 rather than on the word.
	var vector6 = main.getObject("blockTutorialSearchTop").transform.position;
	vector6.x = num6;
	main.getObject("blockTutorialSearchTop").transform.position = vector6;
	var num7 = maxY;
	var vector7 = main.getObject("blockTutorialSearchBottom").transform.localPosition;
	vector7.y = num7;
	main.getObject("blockTutorialSearchBottom").transform.localPosition = vector7;
	var num8 = 0;
	var vector8 = main.getObject("blockTutorialSearchBottom").transform.position;
	vector8.x = num8;
	main.getObject("blockTutorialSearchBottom").transform.position = vector8;
	var num9 = width;
	var vector9 = main.getObject("blockTutorialSearchLeft").transform.localScale;
	vector9.y = num9;
	main.getObject("blockTutorialSearchLeft").transform.localScale = vector9;
	var num10 = width;
	var vector10 = main.getObject("blockTutorialSearchRight").transform.localScale;
	vector10.y = num10;
	main.getObject("blockTutorialSearchRight").transform.localScale = vector10;
	main.getObject("blockTutorialSearchLeft").transform.parent = main.getObject("tutorialSearch").transform;
	main.getObject("blockTutorialSearchRight").transform.parent = main.getObject("tutorialSearch").transform;
	main.getObject("blockTutorialSearchTop").transform.parent = main.getObject("tutorialSearch").transform;
	main.getObject("blockTutorialSearchBottom").transform.parent = main.getObject("tutorialSearch").transform;
	// The click area starts at the left block's x plus half the width of the word's collider, sits
	// on the word's y, and is as wide as the collider plus 1 and as tall as the gap between the
	// top and bottom blocks. The click area's script is then given the word object.
	var num11 = main.getObject("blockTutorialSearchLeft").transform.position.x + diaryTabGO.GetComponent<BoxCollider>().bounds.extents.x;
	var vector11 = main.getObject("blockTutorialSearchClick").transform.position;
	vector11.x = num11;
	main.getObject("blockTutorialSearchClick").transform.position = vector11;
	var num12 = diaryTabGO.transform.position.y;
	var vector12 = main.getObject("blockTutorialSearchClick").transform.position;
	vector12.y = num12;
	main.getObject("blockTutorialSearchClick").transform.position = vector12;
	var num13 = (diaryTabGO.GetComponent<BoxCollider>().bounds.extents.x*2) + scaleFactor;
	var vector13 = main.getObject("blockTutorialSearchClick").transform.localScale;
	vector13.x = num13;
	main.getObject("blockTutorialSearchClick").transform.localScale = vector13;
	var num14 = main.getObject("blockTutorialSearchTop").transform.position.y - main.getObject("blockTutorialSearchBottom").transform.position.y;
	var vector14 = main.getObject("blockTutorialSearchClick").transform.localScale;
	vector14.y = num14;
	main.getObject("blockTutorialSearchClick").transform.localScale = vector14;
	((searchClickInterface)main.getObject("blockTutorialSearchClick").GetComponent<searchClickInterface>()).wordGO = diaryTabGO;
	// The mouse picture sits 10 units to the right of and above the right block.
	var num15 = main.getObject("blockTutorialSearchRight").transform.position.x + 10;
	var vector15 = main.getObject("tutorialSearchMouse").transform.position;
	vector15.x = num15;
	main.getObject("tutorialSearchMouse").transform.position = vector15;
	var num16 = main.getObject("blockTutorialSearchRight").transform.position.y + 10;
	var vector16 = main.getObject("tutorialSearchMouse").transform.position;
	vector16.y = num16;
	main.getObject("tutorialSearchMouse").transform.position = vector16;
	// The outline is a closed rectangle through the blocks' world corners: five points, the last
	// repeating the first, all at z -1000.
	lr = (LineRenderer)main.getObject("blockTutorialSearchLine").GetComponent<LineRenderer>();
	lr.enabled = true;
	lr.SetPosition(0, new Vector3(main.getObject("blockTutorialSearchLeft").transform.position.x, main.getObject("blockTutorialSearchTop").transform.position.y, -1000));
	lr.SetPosition(1, new Vector3(main.getObject("blockTutorialSearchRight").transform.position.x, main.getObject("blockTutorialSearchTop").transform.position.y, -1000));
	lr.SetPosition(2, new Vector3(main.getObject("blockTutorialSearchRight").transform.position.x, main.getObject("blockTutorialSearchBottom").transform.position.y, -1000));
	lr.SetPosition(3, new Vector3(main.getObject("blockTutorialSearchLeft").transform.position.x, main.getObject("blockTutorialSearchBottom").transform.position.y, -1000));
	lr.SetPosition(4, new Vector3(main.getObject("blockTutorialSearchLeft").transform.position.x, main.getObject("blockTutorialSearchTop").transform.position.y, -1000));
	main.getObject("mouse").SetActive(true);
	Debug.Log("Cursor.lockState=CursorLockMode.None");
	Cursor.lockState = CursorLockMode.None;
}
	/// <summary>
	/// Called when the search has been done. It marks the search done, so Update stops calling
	/// checkSearch and diaryOpen stops counting, and moves every piece of the search hint to x
	/// 30000. The outline's whole object is deactivated, not just its renderer.
	/// </summary>
	public virtual new void diarySearch() {
	wordSearched = true;
	wordSearchMustShow = false;
	var num = 30000;
	var current = main.getObject("blockTutorialSearchLeft").transform.position;
	current.x = num;
	main.getObject("blockTutorialSearchLeft").transform.position = current;
	var num2 = 30000;
	var vector2 = main.getObject("blockTutorialSearchRight").transform.position;
	vector2.x = num2;
	main.getObject("blockTutorialSearchRight").transform.position = vector2;
	var num3 = 30000;
	var vector3 = main.getObject("blockTutorialSearchBottom").transform.position;
	vector3.x = num3;
	main.getObject("blockTutorialSearchBottom").transform.position = vector3;
	var num4 = 30000;
	var vector4 = main.getObject("blockTutorialSearchTop").transform.position;
	vector4.x = num4;
	main.getObject("blockTutorialSearchTop").transform.position = vector4;
	var num5 = 30000;
	var vector5 = main.getObject("blockTutorialSearchClick").transform.position;
	vector5.x = num5;
	main.getObject("blockTutorialSearchClick").transform.position = vector5;
	var num6 = 30000;
	var vector6 = main.getObject("tutorialSearchMouse").transform.position;
	vector6.x = num6;
	main.getObject("tutorialSearchMouse").transform.position = vector6;
	main.getObject("blockTutorialSearchLine").SetActive(false);
}
	/// <summary>
	/// Counts diary views that pass every test: no tired effect, game not paused, search neither
	/// done nor showing, an active story with at least five keywords, and at least one keyword
	/// whose info has a truthy "browser" entry. From the third such view on, once main.time is past
	/// 1080, it arms the search hint for checkSearch.
	/// </summary>
	public virtual new void diaryOpen() {
	if (main.getObject("parpados").GetComponent<TiredEffectManager>().activated) {
		return;
	}
	if (wordSearched || wordSearchMustShow) {
		return;
	}
	if (Time.timeScale == 0) {
		return;
	}
	var tabs = main.getObject("DiaryTabs");
	var llaveEncontrada = false;
	var diaryActiveController = main.getObject("diaryObject").GetComponent<diaryController>();
	var activeStory = diaryActiveController.getActiveStory();
	if ((bool)!activeStory) {
		return;
	}
	var keyArray = activeStory.getKeywords();
	if ((bool)(keyArray.length < 5)) {
		return;
	}
	var tabIsOpen = false;
	// The loop stops at the first keyword with browser set; keywords whose info is null are
	// skipped.
	foreach (Hashtable item in keyArray) {
		var obj = activeStory.getKeywordInfo((string)item["id"]);
		var keyWord = (Hashtable)obj;
		if (keyWord != null) {
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(keyWord["browser"])) {
				tabIsOpen = true;
				break;
			}
		}
	}
	if (!tabIsOpen) {
		return;
	}
	correctDiaryViews++;
	// correctDiaryViews > 2 first holds on the third view. Views made before main.time passes 1080
	// still count, so a later view arms the hint at once.
	if (System.Convert.ToBoolean(correctDiaryViews > 2)) {
		if (main.time > 1080) {
			wordSearchMustShowPre = true;
		}
	}
}
	/// <summary>
	/// True only while the word hint is on screen, from addWords showing it until clickedWord hides
	/// it.
	/// </summary>
	public virtual new bool clickInWordEnabled() {
	return wordWrittenMustShow;
}
	/// <summary>
	/// The result is either a string or the boolean false, so callers must handle both.
	/// </summary>
	[Boo.Lang.DuckTyped]
	public virtual new object status() {
	// Returns false while main.isInitFromSaving is set. Otherwise it returns "enabled" if any hint
	// is on screen and "idle" if none is.
	return (!(main.isInitFromSaving) ? ((!(main.isInitFromSaving) ? (!(wordWrittenMustShow || inKitchenMustShow || doorOpenMustShow || wordSearchMustShow) ? ((object)"idle") : ((object)"enabled")) : ((object)false))) : ((object)false));
}
	/// <summary>
	/// Shows the door hint once the landlordFirstTime var read with sc is truthy and the kitchen
	/// has been visited more than twice since, or once main.time passes 1700. It also needs the
	/// view facing "right", the mouse object active, the cursor not locked, the game running and no
	/// tired effect.
	/// </summary>
	private void checkDoor() {
	if (main.getObject("parpados").GetComponent<TiredEffectManager>().activated) {
		return;
	}
	if (doorOpenMustShow) {
		return;
	}
	if (Time.timeScale == 0) {
		return;
	}
	if (!main.getObject("mouse").activeInHierarchy) {
		return;
	}
	if (Cursor.lockState == CursorLockMode.Locked) {
		return;
	}
	if (((Boo.Lang.Runtime.RuntimeServices.ToBool(main.@object.getVar("landlordFirstTime",sc)) && (timesInKitchenSinceLandlord > 2)) || (main.time > 1700))) {
	if (((main.@object.getDirection() == "right") && (main.getObject("mouse").activeInHierarchy)) && (!(Time.timeScale <= 0))) {
		// The conditions must hold on two calls before the hint shows. The first only sets
		// frameTrabajo, and nothing here clears it, so any later call that passes every test shows
		// the hint.
		if (!frameTrabajo) {
			frameTrabajo = true;
		} else {
			main.getObject("mouse").SetActive(true);
			Cursor.lockState = CursorLockMode.None;
			Debug.Log("Cursor.lockState=CursorLockMode.None");
			doorOpenMustShow = true;
			// The z values of the door and Works are saved before being pulled forward to -800 and
			// -810. Only this branch sets doorOpenMustShow, and openDoor restores them only under
			// that flag, so it never writes back values that were not saved.
			var door = main.getObject("door");
			doorOriginalZ = door.transform.position.z;
			var num = -800;
			var current = door.transform.position;
			current.z = num;
			door.transform.position = current;
			var works = main.getObject("Works");
			worksOriginalZ = works.transform.position.z;
			var num2 = -810;
			var vector2 = works.transform.position;
			vector2.z = num2;
			works.transform.position = vector2;
			var num3 = 0;
			var vector3 = main.getObject("blockTutorialDoor").transform.position;
			vector3.x = num3;
			main.getObject("blockTutorialDoor").transform.position = vector3;
			var num4 = 0;
			var vector4 = main.getObject("blockTutorialDoor").transform.position;
			vector4.y = num4;
			main.getObject("blockTutorialDoor").transform.position = vector4;
			var num5 = -268;
			var vector5 = main.getObject("tutorialDoorMouse").transform.localPosition;
			vector5.x = num5;
			main.getObject("tutorialDoorMouse").transform.localPosition = vector5;
			var num6 = 60;
			var vector6 = main.getObject("tutorialDoorMouse").transform.localPosition;
			vector6.y = num6;
			main.getObject("tutorialDoorMouse").transform.localPosition = vector6;
			((changeNotifyInterface)door.GetComponent<changeNotifyInterface>()).setLight();
			var worksList = main.getObject("worksList");
			// Each work item has red, green and blue set to 0.4, keeping its alpha, and its
			// collider disabled. Its first child, if it has one, is dimmed the same way.
			for (var i = 0; i < worksList.transform.childCount; i++) {
				var work = worksList.transform.GetChild(i).gameObject;
				work.GetComponent<BoxCollider>().enabled = false;
				var num7 = 0.4f;
				var color = work.GetComponent<SpriteRenderer>().color;
				color.r = num7;
				work.GetComponent<SpriteRenderer>().color = color;
				var num8 = 0.4f;
				var color2 = work.GetComponent<SpriteRenderer>().color;
				color2.g = num8;
				work.GetComponent<SpriteRenderer>().color = color2;
				var num9 = 0.4f;
				var color3 = work.GetComponent<SpriteRenderer>().color;
				color3.b = num9;
				work.GetComponent<SpriteRenderer>().color = color3;
				if (work.transform.childCount > 0) {
					var stamp = work.transform.GetChild(0).gameObject;
					var num10 = 0.4f;
					var color4 = stamp.GetComponent<SpriteRenderer>().color;
					color4.r = num10;
					stamp.GetComponent<SpriteRenderer>().color = color4;
					var num11 = 0.4f;
					var color5 = stamp.GetComponent<SpriteRenderer>().color;
					color5.g = num11;
					stamp.GetComponent<SpriteRenderer>().color = color5;
					var num12 = 0.4f;
					var color6 = stamp.GetComponent<SpriteRenderer>().color;
					color6.b = num12;
					stamp.GetComponent<SpriteRenderer>().color = color6;
				}
			}
		}
	}
	}
}
	/// <summary>
	/// Marks the door opened, so Update stops calling checkDoor. If the hint is showing, it
	/// restores the saved z values, moves the block and the mouse picture to (10000, 10000), and
	/// sets every work item's colour back to 1 with its collider enabled.
	/// </summary>
	public virtual new void openDoor() {
	doorOpen = true;
	if (doorOpenMustShow) {
		doorOpenMustShow = false;
		var door = main.getObject("door");
		var num = doorOriginalZ;
		var current = door.transform.position;
		current.z = num;
		door.transform.position = current;
		var num2 = worksOriginalZ;
		var vector2 = main.getObject("Works").transform.position;
		vector2.z = num2;
		main.getObject("Works").transform.position = vector2;
		var num3 = 10000;
		var vector3 = main.getObject("blockTutorialDoor").transform.position;
		vector3.x = num3;
		main.getObject("blockTutorialDoor").transform.position = vector3;
		var num4 = 10000;
		var vector4 = main.getObject("blockTutorialDoor").transform.position;
		vector4.y = num4;
		main.getObject("blockTutorialDoor").transform.position = vector4;
		var num5 = 10000;
		var vector5 = main.getObject("tutorialDoorMouse").transform.position;
		vector5.x = num5;
		main.getObject("tutorialDoorMouse").transform.position = vector5;
		var num6 = 10000;
		var vector6 = main.getObject("tutorialDoorMouse").transform.position;
		vector6.y = num6;
		main.getObject("tutorialDoorMouse").transform.position = vector6;
		var worksList = main.getObject("worksList");
		for (var i = 0; i < worksList.transform.childCount; i++) {
			var work = worksList.transform.GetChild(i).gameObject;
			work.GetComponent<BoxCollider>().enabled = true;
			var num7 = 1;
			var color = work.GetComponent<SpriteRenderer>().color;
			color.r = num7;
			work.GetComponent<SpriteRenderer>().color = color;
			var num8 = 1;
			var color2 = work.GetComponent<SpriteRenderer>().color;
			color2.g = num8;
			work.GetComponent<SpriteRenderer>().color = color2;
			var num9 = 1;
			var color3 = work.GetComponent<SpriteRenderer>().color;
			color3.b = num9;
			work.GetComponent<SpriteRenderer>().color = color3;
			if (work.transform.childCount > 0) {
				var stamp = work.transform.GetChild(0).gameObject;
				var num10 = 1;
				var color4 = stamp.GetComponent<SpriteRenderer>().color;
				color4.r = num10;
				stamp.GetComponent<SpriteRenderer>().color = color4;
				var num11 = 1;
				var color5 = stamp.GetComponent<SpriteRenderer>().color;
				color5.g = num11;
				stamp.GetComponent<SpriteRenderer>().color = color5;
				var num12 = 1;
				var color6 = stamp.GetComponent<SpriteRenderer>().color;
				color6.b = num12;
				stamp.GetComponent<SpriteRenderer>().color = color6;
			}
		}
	}
}
	/// <summary>
	/// The counts run before the early return, so visits after the first still feed checkDoor's
	/// more-than-two test. Only the first visit sets inKitchen, which ends checkKitchen, and hides
	/// the kitchen hint.
	/// </summary>
	public virtual new void moveToKitchen() {
	timesInKitchen++;
	if (Boo.Lang.Runtime.RuntimeServices.ToBool(main.@object.getVar("landlordFirstTime",sc))) {
		timesInKitchenSinceLandlord++;
	}
	if (inKitchen) {
		return;
	}
	inKitchen = true;
	inKitchenMustShow = false;
	var num = 10000;
	var current = main.getObject("blockTutorialKitchen").transform.position;
	current.x = num;
	main.getObject("blockTutorialKitchen").transform.position = current;
	var num2 = 10000;
	var vector2 = main.getObject("blockTutorialKitchen").transform.position;
	vector2.y = num2;
	main.getObject("blockTutorialKitchen").transform.position = vector2;
	var tutorialKitchen = main.getObject("tutorialKitchen");
	var num3 = 10000;
	var vector3 = tutorialKitchen.transform.position;
	vector3.x = num3;
	tutorialKitchen.transform.position = vector3;
	var num4 = 10000;
	var vector4 = tutorialKitchen.transform.position;
	vector4.y = num4;
	tutorialKitchen.transform.position = vector4;
}
	/// <summary>
	/// Marks the word task done, which makes addWords return at once from then on. If the hint is
	/// showing, it hides the arrow, puts the blocks and outline back under tutorialWord, moves the
	/// blocks to x 5000 and deactivates the outline.
	/// </summary>
	public virtual new void clickedWord() {
	wordWritten = true;
	if (!wordWrittenMustShow) {
		return;
	}
	main.getObject("arrowTutorial").SetActive(false);
	wordWrittenMustShow = false;
	main.getObject("blockTutorialWordLeft").transform.parent = main.getObject("tutorialWord").transform;
	main.getObject("blockTutorialWordRight").transform.parent = main.getObject("tutorialWord").transform;
	main.getObject("blockTutorialWordTop").transform.parent = main.getObject("tutorialWord").transform;
	main.getObject("blockTutorialWordBottom").transform.parent = main.getObject("tutorialWord").transform;
	main.getObject("blockTutorialWordLine").transform.parent = main.getObject("tutorialWord").transform;
	var num = 5000;
	var current = main.getObject("blockTutorialWordLeft").transform.position;
	current.x = num;
	main.getObject("blockTutorialWordLeft").transform.position = current;
	var num2 = 5000;
	var vector2 = main.getObject("blockTutorialWordRight").transform.position;
	vector2.x = num2;
	main.getObject("blockTutorialWordRight").transform.position = vector2;
	var num3 = 5000;
	var vector3 = main.getObject("blockTutorialWordTop").transform.position;
	vector3.x = num3;
	main.getObject("blockTutorialWordTop").transform.position = vector3;
	var num4 = 5000;
	var vector4 = main.getObject("blockTutorialWordBottom").transform.position;
	vector4.x = num4;
	main.getObject("blockTutorialWordBottom").transform.position = vector4;
	main.getObject("blockTutorialWordLine").SetActive(false);
}
	/// <summary>
	/// Counts the clickable words shown on the cameras, as the tutorial does. Once three have gone
	/// by unclicked, the first word of the caption is highlighted: the arrow points at it and four
	/// blocks and an outline frame it, until clickedWord takes them away.
	/// </summary>
	public virtual new void addWords(int i, UnityScript.Lang.Array words) {
	if (wordWrittenMustShow) {
		return;
	}
	if (wordWritten) {
		return;
	}
	if (main.@object.getDirection() == "right") {
		return;
	}
	// i is added before the threshold test: calls with 1, 1 and 1 reach 3 on the third. An empty
	// words list returns without showing, but the count stays at 3 or more, so the next call with
	// words shows the hint.
	wordWrittenCount += i;
	if (wordWrittenCount < 3) {
		return;
	}
	if (words.length == 0) {
		return;
	}
	wordWrittenMustShow = true;
	var wordGO = (GameObject)words[0];
	main.@object.setTutorial(wordGO);
	var bounds = wordGO.GetComponent<BoxCollider>().bounds;
	// A collider from x 100 to 200 and y 50 to 70 gives minX 85, maxX 215, minY 35 and maxY 85,
	// with side blocks 50 tall centred on y 60.
	var minX = bounds.min.x - 15;
	var maxX = bounds.max.x + 15;
	var maxY = bounds.max.y + 15;
	var minY = bounds.min.y - 15;
	// The blocks and the frame follow the caption while they show; clickedWord puts them back
	// under tutorialWord.
	main.getObject("blockTutorialWordLeft").transform.parent = wordGO.transform.parent;
	main.getObject("blockTutorialWordRight").transform.parent = wordGO.transform.parent;
	main.getObject("blockTutorialWordTop").transform.parent = wordGO.transform.parent;
	main.getObject("blockTutorialWordBottom").transform.parent = wordGO.transform.parent;
	main.getObject("blockTutorialWordLine").transform.parent = wordGO.transform.parent;
	main.getObject("blockTutorialWordLeft").transform.position = new Vector3(minX, bounds.center.y, main.getObject("blockTutorialWordLeft").transform.position.z);
	main.getObject("blockTutorialWordRight").transform.position = new Vector3(maxX, bounds.center.y, main.getObject("blockTutorialWordRight").transform.position.z);
	// Top and bottom blocks go to world x 0, and all four blocks keep their own z.
	main.getObject("blockTutorialWordTop").transform.position = new Vector3(0, maxY, main.getObject("blockTutorialWordTop").transform.position.z);
	main.getObject("blockTutorialWordBottom").transform.position = new Vector3(0, minY, main.getObject("blockTutorialWordBottom").transform.position.z);
	var leftScale = main.getObject("blockTutorialWordLeft").transform.localScale;
	leftScale.y = maxY - minY;
	main.getObject("blockTutorialWordLeft").transform.localScale = leftScale;
	var rightScale = main.getObject("blockTutorialWordRight").transform.localScale;
	rightScale.y = maxY - minY;
	main.getObject("blockTutorialWordRight").transform.localScale = rightScale;
	main.getObject("blockTutorialWordLine").SetActive(true);
	// This is the same closed five-point outline as the search hint, drawn from the padded bounds
	// at z -1000.
	var lr = (LineRenderer)main.getObject("blockTutorialWordLine").GetComponent<LineRenderer>();
	lr.enabled = true;
	lr.SetPosition(0, new Vector3(minX, maxY, -1000));
	lr.SetPosition(1, new Vector3(maxX, maxY, -1000));
	lr.SetPosition(2, new Vector3(maxX, minY, -1000));
	lr.SetPosition(3, new Vector3(minX, minY, -1000));
	lr.SetPosition(4, new Vector3(minX, maxY, -1000));
}
	public virtual new void Start() {
}
	/// <summary>
	/// Works in two phases. While inKitchenVarFound is false, it only watches for landlordFirstTime
	/// to become truthy. After that, each call made while the game runs, with no tired effect, no
	/// active chat, and no phone, diary or newspaper open, adds myTime.deltaTime. Once the total
	/// passes 80, the kitchen hint shows.
	/// </summary>
	public virtual new void checkKitchen() {
	if ((inKitchenVarFound && !inKitchenMustShow) && (!(Time.timeScale <= 0))) {
		if (!main.getObject("parpados").GetComponent<TiredEffectManager>().activated) {
			if (main.getObject("Chat").GetComponent<ChatController>().actives == 0) {
				if (!main.getObject("Phone").GetComponent<PhoneController>().isActive) {
					if (!main.getObject("diaryObject").GetComponent<diaryController>().diaryOpen) {
						if (!main.getObject("newspapperClick").GetComponent<newspapperColliderController>().isOpen) {
							inKitchenVarFoundTime += myTime.deltaTime;
							// The timer is never reset, so time spent with something open only
							// pauses it. After the hint shows, the outer test fails and the else
							// branch only sets inKitchenVarFound again.
							if (!(inKitchenVarFoundTime <= 80)) {
								// The hint picture and block go to fixed world points (167, 90)
								// and (0, 0); moveToKitchen sends both back to 10000.
								var kitchen = main.getObject("tutorialKitchen");
								var num = 167;
								var current = kitchen.transform.position;
								current.x = num;
								kitchen.transform.position = current;
								var num2 = 90;
								var vector2 = kitchen.transform.position;
								vector2.y = num2;
								kitchen.transform.position = vector2;
								inKitchenMustShow = true;
								var num3 = 0;
								var vector3 = main.getObject("blockTutorialKitchen").transform.position;
								vector3.x = num3;
								main.getObject("blockTutorialKitchen").transform.position = vector3;
								var num4 = 0;
								var vector4 = main.getObject("blockTutorialKitchen").transform.position;
								vector4.y = num4;
								main.getObject("blockTutorialKitchen").transform.position = vector4;
								main.getObject("mouse").SetActive(true);
								Debug.Log("Cursor.lockState=CursorLockMode.None");
								Cursor.lockState = CursorLockMode.None;
							}
						}
					}
				}
			}
		}
	} else if (Boo.Lang.Runtime.RuntimeServices.ToBool(main.@object.getVar("landlordFirstTime",sc))) {
		inKitchenVarFound = true;
	}
}
	/// <summary>
	/// Looks up the "empty" story (whose vars the kitchen and door hints read) until the game has
	/// it. Once the game has started (the Cameras app installed), it checks each hint not dealt
	/// with yet, except while the view is moving.
	/// </summary>
	public virtual new void Update() {
	if (!ownStart) {
		sc = main.@object.getStory("empty");
		ownStart = sc != null;
	}
	if (!main.gameStart || main.@object.isMoving) {
		return;
	}
	// A done flag stops its check. While a hint is on screen, its check returns early or changes
	// nothing, so it is not shown twice.
	if (!inKitchen) {
		checkKitchen();
	}
	if (!doorOpen) {
		checkDoor();
	}
	if (!wordSearched) {
		checkSearch();
	}
}
public virtual new void Main() {}
}
