/*
 * Runs a door conversation as a per-frame state machine driven from Update through the string
 * field state. startConversation starts a one-second ring. setConversation then shows the other
 * side's lines page by page through manageResponding. When the lines end, the player answers
 * either by picking a diary keyword (keywordCallbak) or an option object built by
 * generateResponses, and a timer bar picks the first option if the player waits too long.
 * setMyResponse and manageMyResponding type the player's line and then follow its goto to the next
 * item, which loops back into setConversation, or finish through endConversation. Every item is
 * looked up by id in originalData, and sc must stay set until endConversation clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using Boo.Lang;
using Boo.Lang.Runtime;

using System;


[System.Serializable]
public class DoorConversationController : conversationInterface{

	bool waitForVar;

	string waitForVarName = "";

	Hashtable waitForVarConv;

	float fakeCallTime;

	bool isActive;

	float lastSelect;
	float selectTime = 10;
	float waitTime = 10;

	UnityScript.Lang.Array pendingTexts;

	bool mustHide;

	float hideStartTime;


	bool activeLangIsChinesse;

	UnityScript.Lang.Array onCallEnd;

	UnityScript.Lang.Array finishTalkEvents;

	int totalChars;

	float chatInit;

	bool shouldFinish;
	bool pauseForced;

	bool autoSelected;

	float charWaitingTime;

	float charWaitingTimeConsuption;

	Hashtable conversationAfterITalk;
	/// <summary>
	/// Holds one of "idle", "ringing", "responding", "meResponding", "waitResponse" or "ending";
	/// Update picks the per-frame handler from it.
	/// </summary>
	string state = "idle";
	/// <summary>
	/// Story controller passed to startConversation and handed to every events and conditions call;
	/// endConversation sets it to null.
	/// </summary>
	storyController sc;
	/// <summary>
	/// Whole conversation table keyed by item id. Item "1" is the first item, and it also holds the
	/// call-wide onCallStart, onCallEnd and forceEvents settings; "endConversation", "debt" and
	/// "dataLocation" are read from the top level.
	/// </summary>
	Hashtable originalData;
	Hashtable currentData;
	string dataLocation;

	/// <summary>
	/// Item being shown now; its "keywords" or "texts" decide how the player may answer once the
	/// other side finishes.
	/// </summary>
	Hashtable currentConversationItem;
	GameObject phoneTime;

	public TextMeshPro textRefOther;
	public TextMeshPro textRefMe;

	/// <summary>
	/// Set as a side effect of getTextFromOption, so it must be called before keywordCallbak reads
	/// this item's goto.
	/// </summary>
	public Hashtable clickedConversationItem;
	public int uniquePhoneId;

	public bool conversationActive;

	float lastDiaryPosition;
	float ringTime;

	/// <summary>
	/// Return type is object because three kinds of result come back: an empty string for a null
	/// keyword, the first matching entry as a Hashtable, or a message string when the keyword has
	/// no entry. Callers cast with "as Hashtable", which turns both string results into null.
	/// </summary>
	[DuckTyped]
	object getTextFromOption(keywordInterface kw){
		Debug.Log ("Llego a Elijo opciones");

		if (kw == null)
			return "";

		Debug.Log ("Elijo opciones");
		Debug.Log (currentConversationItem["keywords"]);
		Hashtable phoneKeys = (Hashtable)currentConversationItem["keywords"];

		string needed = null;
		if (RuntimeServices.ToBool (phoneKeys[kw.id])) {

			var conv = new UnityScript.Lang.Array ();
			if (phoneKeys [kw.id] is UnityScript.Lang.Array) {
				Debug.Log ("ES UN ARAY");
				// A list of entries is filtered by its conditions and only the first survivor
				// (index 0) is used.
				conv = main.@object.processConditions ((UnityScript.Lang.Array)phoneKeys [kw.id], sc, dataLocation);
			} else {
				Debug.Log ("NO ES UN ARAY");
				conv.push (phoneKeys [kw.id] as Hashtable);
				
			}
			clickedConversationItem = conv [0] as Hashtable;

			return conv [0] as Hashtable;
		} else
			return "No existe texto definido";
	}

	override public void keywordOverCallbak(keywordInterface kw){

		// Only main keywords configured on the current item show a preview; anything else clears
		// the player's text line, so getTextFromOption below always finds an entry.
		if (kw == null || !kw.isMain || !RuntimeServices.ToBool (((Hashtable)currentConversationItem ["keywords"]) [kw.id])) {
			textRefMe.text = "";
			return;
		}


		string text = (string)(getTextFromOption (kw) as Hashtable) ["text"];
		textRefMe.text = main.@object.getString (text);


	}

	/// <summary>
	/// Starts the player's turn: hides the option list, stores where to go afterwards and restarts
	/// the typewriter at zero visible characters. nextStep needs a "gotoType" of "goto",
	/// "gotoKeywords" or "gotoTexts", plus a "goto" id; manageMyResponding reads it once the line
	/// is shown.
	/// </summary>
	override public void setMyResponse(string text, Hashtable nextStep){
		GameObject optionHolder = main.getObject ("doorOptions");

		optionHolder.SetActive (false);
		conversationAfterITalk = nextStep;
		state = "meResponding";
		// Only the text being typed keeps its collider enabled; setOtherText swaps the same pair
		// the other way.
		textRefMe.GetComponent<BoxCollider>().enabled = true;
		textRefOther.GetComponent<BoxCollider>().enabled = false;
		textRefMe.maxVisibleCharacters = 0;
		chatInit = 0;
		state = "meResponding";
		// "{%money}" is replaced with the current money value, so "You owe {%money}" with money 40
		// shows "You owe 40".
		text = text.Replace ("{%money}", main.money.ToString ());
		textRefMe.text = text;

		var baseTextSpeed = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["base"]);
		var characterTextSpeed = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["eachCharacter"]);
		// Example: with base 1 and eachCharacter 0.05, a 20-character line gives 1 + 20 * 0.05 = 2
		// seconds.
		waitTime = baseTextSpeed + textRefMe.text.Length * characterTextSpeed;
	}
	override public void keywordCallbak(keywordInterface kw){
		if (kw == null || !kw.isMain)
			return;
		
		((TextMeshPro)main.getObject ("doorGenericResponse").GetComponent (typeof(TextMeshPro))).text = "";
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
		Debug.Log ("ME HACEN CLICK  " + kw.id);

		string needed = null;
		Hashtable phoneKeys = (Hashtable)currentConversationItem ["keywords"];

		// Must run before clickedConversationItem is read below, because this call sets it.
		Hashtable opt = getTextFromOption (kw) as Hashtable;
		Debug.Log (opt);
		// Events run before the configured check. When the keyword has no entry, opt is null and
		// getEvents returns an empty list, so nothing runs.
		var baseEvents = getEvents(opt);

		main.@object.events.processEvents(baseEvents,sc);
		if (RuntimeServices.ToBool (phoneKeys[kw.id])) {
			Hashtable chhtable = new Hashtable ();
			chhtable ["gotoType"] = "goto";
			chhtable ["goto"] = clickedConversationItem ["goto"];

			Debug.Log ("DEBERIA IR A " + clickedConversationItem["goto"]);
			setMyResponse (main.@object.getString ((string)opt ["text"]), chhtable);
		} else {
			Debug.Log ("NO ESTA CONFIGURADO");
		}


	}

	/// <summary>
	/// Builds the event list for one entry: its own "events" list, then one setVar event per name
	/// in the editor shortcuts. Example: editor.events.setVar "a,b" adds setVar a = "true" and
	/// setVar b = "true", and deleteVar "c" adds setVar c = "unset". A null entry yields an empty
	/// list.
	/// </summary>
	UnityScript.Lang.Array getEvents(Hashtable convKey){
		UnityScript.Lang.Array baseEvents = new UnityScript.Lang.Array ();
		if (convKey == null)
			return baseEvents;
		if (RuntimeServices.ToBool (convKey ["events"]))
			baseEvents = (UnityScript.Lang.Array)convKey ["events"];

		
		if (RuntimeServices.ToBool (convKey ["editor"]) && RuntimeServices.ToBool (((Hashtable)convKey ["editor"])["events"])) {
			Hashtable evSettings = ((Hashtable)((Hashtable)convKey["editor"])["events"]);
			if (RuntimeServices.ToBool (evSettings ["setVar"])) {
				// The names are split on commas only, so spaces around a name stay part of it.
				UnityScript.Lang.Array splittedSetVar = (UnityScript.Lang.Array)evSettings ["setVar"].ToString ().Split (',');
				foreach (string varstr in splittedSetVar) {
					Hashtable nCh = new Hashtable ();
					nCh["type"] = "setVar";
					nCh["name"] = varstr;
					nCh["value"] = "true";
					baseEvents.push (nCh);
				}
			}
			if (RuntimeServices.ToBool (evSettings ["deleteVar"])) {
				UnityScript.Lang.Array splittedSetVar = (UnityScript.Lang.Array)evSettings ["deleteVar"].ToString ().Split (',');
				foreach (string varstr in splittedSetVar) {
					Hashtable nCh = new Hashtable ();
					nCh["type"] = "setVar";
					nCh["name"] = varstr;
					nCh["value"] = "unset";
					baseEvents.push (nCh);
				}
			}
		}
		return baseEvents;
	}

	/// <summary>
	/// Rebuilds the option list for an item whose answers are "texts". It clears the old option
	/// objects, makes one from the template for each entry that passes its conditions, and gives
	/// each one its text, funds check, events and next step.
	/// </summary>
	void generateResponses(Hashtable conversation){
		((Collider)textRefOther.gameObject.GetComponent(typeof(Collider))).enabled = false;
		((Collider)textRefMe.gameObject.GetComponent(typeof(Collider))).enabled = false;

		GameObject optionHolder = main.getObject ("doorOptions");

		optionHolder.SetActive (true);





		GameObject elements = main.getObject ("doorOptions");
		if (elements.transform.childCount > 0) {
		
			int d = elements.transform.childCount;
			// Children are destroyed from the last index down to index 0.
			for (; d > 0; d--) {
				GameObject.Destroy (elements.transform.GetChild (d - 1).gameObject);
			}

		}


		UnityScript.Lang.Array texts = new UnityScript.Lang.Array ((conversation ["texts"] as UnityScript.Lang.Array).length);
		int iterator = (conversation ["texts"] as UnityScript.Lang.Array).length - 1;
		for (int i = 0; i < (conversation ["texts"] as UnityScript.Lang.Array).length; i++) {

			texts [iterator] = (conversation ["texts"] as UnityScript.Lang.Array) [i] as Hashtable;
			iterator--;
		}

		// Only entries whose conditions pass become options, in their listed order; the first one
		// lands at the top slot used by chooseDefault.
		UnityScript.Lang.Array separatedTexts = main.@object.processConditions ((UnityScript.Lang.Array)conversation ["texts"], sc, null);

		//IN phone conversations, takes the first option as default!
		int spotPlace = 0;
		GameObject newObWithText = null;
		foreach (Hashtable text in separatedTexts) {
			newObWithText = (GameObject)Instantiate (main.getObject ("tplphoneOption"));
			bool neededOk = true;
			if (RuntimeServices.ToBool (text ["neededMoney"])) {
				int neededMoney = 0;

				// A neededMoney value holding "%" goes through TextController.replaceText before
				// parsing, so a variable can set the price; the result must parse as an integer or
				// int.Parse throws.
				if ((text ["neededMoney"] as string).Contains ("%")) {
					neededMoney = int.Parse (TextController.replaceText ((string)text ["neededMoney"], null, null));
				} else
					neededMoney = int.Parse ((string)text ["neededMoney"]);
				// When the player can't pay, the option stays visible but setClickable(false) is
				// passed below and a red note is appended.
				if (main.money < neededMoney)
					neededOk = false;
			}


			string replacedText = "";
			if (!(text ["text"] is UnityScript.Lang.Array))
				replacedText = text ["text"] as string;
			
			string processedText = TextController.replaceText (main.@object.getString (replacedText), sc, null);
			((TextMeshPro)newObWithText.GetComponent (typeof(TextMeshPro))).text = "-"+processedText;
			if (processedText == "")
				((TextMeshPro)newObWithText.GetComponent (typeof(TextMeshPro))).text = "";
			
			if (!neededOk)
				((TextMeshPro)newObWithText.GetComponent (typeof(TextMeshPro))).text = ((TextMeshPro)newObWithText.GetComponent (typeof(TextMeshPro))).text + "  <color=red>(" + main.@object.getString ("misc2_optionNoFunds~") + ")</color>";

			((phoneOptionClick)((GameObject)newObWithText).GetComponent (typeof(phoneOptionClick))).sc = sc;
			((phoneOptionClick)((GameObject)newObWithText).GetComponent (typeof(phoneOptionClick))).option = (Hashtable)text;
			((phoneOptionClick)((GameObject)newObWithText).GetComponent (typeof(phoneOptionClick))).setClickable (neededOk);
			((phoneOptionClick)((GameObject)newObWithText).GetComponent (typeof(phoneOptionClick))).updateCollider ();
			// The goto forms are checked in order, and a later match overwrites an earlier one:
			// gotoTexts wins over gotoKeywords, which wins over goto. With none set, nextStep is
			// empty and the player's line then ends the conversation.
			string txt = null;
			Hashtable chhtable = new Hashtable ();
			if (RuntimeServices.ToBool (text ["goto"])) {

				string gotoVariable = null;
				if (text ["goto"] is UnityScript.Lang.Array) {

					// A goto given as a list is filtered by its conditions, and the first passing
					// entry's "goto" id is used.
					var replaceableGoto = (UnityScript.Lang.Array)main.@object.processConditions ((UnityScript.Lang.Array)text ["goto"], sc, null);
					gotoVariable = (string)((Hashtable)replaceableGoto [0]) ["goto"];
				} else
					gotoVariable = (string)text ["goto"];

				chhtable ["gotoType"] = "goto";
				chhtable ["goto"] = gotoVariable;
			}
			if (RuntimeServices.ToBool (text ["gotoKeywords"])) {
				chhtable ["gotoType"] = "gotoKeywords";
				chhtable ["goto"] = text ["gotoKeywords"] as string;
			}
			if (RuntimeServices.ToBool (text ["gotoTexts"])) {
				chhtable ["gotoType"] = "gotoTexts";
				chhtable ["goto"] = text ["gotoTexts"] as string;
			}
			((phoneOptionClick)((GameObject)newObWithText).GetComponent (typeof(phoneOptionClick))).nextStep = chhtable;
			((phoneOptionClick)((GameObject)newObWithText).GetComponent (typeof(phoneOptionClick))).events = getEvents(text);
			newObWithText.transform.SetParent (optionHolder.transform);
			newObWithText.transform.localPosition = new Vector3 (newObWithText.transform.localPosition.x, newObWithText.transform.localPosition.y, (int)0);
			newObWithText.transform.localPosition = new Vector3 ((int)0, newObWithText.transform.localPosition.y, newObWithText.transform.localPosition.z);
			// Each option sits 11 units above the one before, so the first three land at y 0, 11
			// and 22 inside the holder.
			newObWithText.transform.localPosition = new Vector3 (newObWithText.transform.localPosition.x, (int)(11 * spotPlace), newObWithText.transform.localPosition.z);

			spotPlace++;
		}

		autoSelected = false;

		
		// With exactly one option, it is selected at once and the player gets no choice.
		if (separatedTexts.length == 1) {
			chatInit = 0;
			((phoneOptionClick)newObWithText.GetComponent (typeof(phoneOptionClick))).select ();
		} else {
			// The holder is lowered to y -102 for two options and -112 for three or more, so
			// taller lists stay in view.
			if (separatedTexts.length >=3)
				main.getObject ("doorOptions").transform.localPosition = new Vector3 (main.getObject("doorOptions").transform.localPosition.x, (int)-112, main.getObject("doorOptions").transform.localPosition.z);
			if (separatedTexts.length == 2)
				main.getObject ("doorOptions").transform.localPosition = new Vector3 (main.getObject("doorOptions").transform.localPosition.x, (int)-102, main.getObject("doorOptions").transform.localPosition.z);
			if (separatedTexts.length == 1)
				main.getObject ("doorOptions").transform.localPosition = new Vector3 (main.getObject("doorOptions").transform.localPosition.x, (int)-92, main.getObject("doorOptions").transform.localPosition.z);

		}

	}
	/// <summary>
	/// Per-frame typewriter for the other side's text. It reveals one more character each time the
	/// per-character wait runs out, then holds the full page for the configured "waitDoor" time
	/// before moving to the next page or to the player's turn.
	/// </summary>
	void manageResponding(){
		// The length limit comes from the TextController's cleanText rather than from
		// textRefOther.text.
		if (textRefOther.maxVisibleCharacters < ((TextController)main.getObject ("doorSoundOther").GetComponent (typeof(TextController))).cleanText.Length) {
			if (charWaitingTime > charWaitingTimeConsuption) {
				charWaitingTimeConsuption = charWaitingTimeConsuption + main.@object.getUnscaledDelta ();
			} else
			{
				textRefOther.maxVisibleCharacters = textRefOther.maxVisibleCharacters + 1;
				// The base step is 0.02 s per character, or 0.08 s for "ch" and "ko". The
				// punctuation checks below overwrite it with a longer pause after the character
				// just shown.
				charWaitingTime = 2.0f / 100.0f;
				if (activeLangIsChinesse)
					charWaitingTime = 8.0f / 100.0f;
				charWaitingTimeConsuption = 0;
				string allText = ((TextController)main.getObject ("doorSoundOther").GetComponent (typeof(TextController))).cleanText;
				string lastCharacter = null;
				if (textRefOther.maxVisibleCharacters > 0)
					lastCharacter = allText.Substring (textRefOther.maxVisibleCharacters - 1, 1);


				// A period pauses 0.7 s only when another character follows and it isn't another
				// period. In "Wait... ok" the first two dots get no pause and the third gets the
				// pause, while a period that ends the text gets none.
				if (lastCharacter == "." && textRefOther.maxVisibleCharacters < allText.Length && allText.Substring (textRefOther.maxVisibleCharacters, 1) != ".")
					charWaitingTime = 70.0f / 100.0f;
				if (lastCharacter == "。")
					charWaitingTime = 70.0f / 100.0f;
				if (lastCharacter == "、" || lastCharacter == "；" || lastCharacter == "？" || lastCharacter == "！" || lastCharacter == "，" || lastCharacter == "：")
					charWaitingTime = 50.0f / 100.0f;
				if (lastCharacter == "!")
					charWaitingTime = 50.0f / 100.0f;
				if (lastCharacter == "?")
					charWaitingTime = 50.0f / 100.0f;
				if (lastCharacter == ":")
					charWaitingTime = 50.0f / 100.0f;
				if (lastCharacter == ",")
					charWaitingTime = 20.0f / 100.0f;
				if (lastCharacter == ";")
					charWaitingTime = 20.0f / 100.0f;

			}

		} else {
			// The local waitTime hides the field: the hold after a full page is config "waitDoor",
			// or a fixed 3 seconds for "ch" and "ko".
			var waitTime = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["waitDoor"]);
			if (activeLangIsChinesse)
				waitTime = 3;
			//Sumo el siguiente texto
			if (chatInit >= waitTime) {


				//Si tenemos más textos que poner, los pongo
				if (pendingTexts.length > 0) {
					// Pages come from splitting on '|' in setConversation and are shown in order,
					// each restarting the reveal.
					setOtherText ((string)pendingTexts.Shift());
				} 
				else {

					if(RuntimeServices.ToBool (currentConversationItem["eventsOnFinishText"]))
						main.@object.events.processEvents (currentConversationItem["eventsOnFinishText"] as UnityScript.Lang.Array, sc, true);
					//Mi turno!
					state = "waitResponse";

					// The timer bar is reset to an x scale of 65; waitingResponse shrinks it by
					// one per unscaled second, so the player has about 65 seconds.
					phoneTime.transform.localScale = new Vector3 (65, 
						phoneTime.transform.localScale.y, phoneTime.transform.localScale.z);
					if (finishTalkEvents != null)
						main.@object.events.processEvents (finishTalkEvents, sc);
					lastDiaryPosition = main.getObject ("diaryObject").transform.position.y;

					// Keyword answers hand control to the diary, which calls keywordCallbak on
					// click and keywordOverCallbak on hover, with the current item's keywords
					// passed in as "enabled".
					if (RuntimeServices.ToBool (currentConversationItem ["keywords"])) {
						
						var convKeywords = (Hashtable)currentConversationItem ["keywords"];
						Hashtable ch = new Hashtable ();
						ch ["enabled"] = convKeywords;
						((diaryController)main.getObject ("diaryObject").GetComponent (typeof(diaryController))).setSelectionMode (this.keywordCallbak, this.keywordOverCallbak, ch);

						if (RuntimeServices.ToBool (convKeywords ["none"])) {
							Hashtable convKey = null;
							if (convKeywords ["none"] is UnityScript.Lang.Array)
								convKey = (Hashtable)((UnityScript.Lang.Array)convKeywords ["none"]) [0];
							else
								convKey = convKeywords ["none"] as Hashtable;


						}




					} else {
						if (RuntimeServices.ToBool (currentConversationItem ["texts"])) {
							// Only the first text entry is checked for a redirect: gotoKeywords
							// switches item and keyword mode, gotoTexts switches item and builds
							// its options, and otherwise the current item's own options are built.
							Hashtable convKey = ((UnityScript.Lang.Array)currentConversationItem ["texts"]) [0] as Hashtable;

							if (RuntimeServices.ToBool (convKey ["gotoKeywords"])) {
								Debug.Log ("Vuelvo a los keywords de " + convKey ["gotoKeywords"]);
								currentConversationItem = (Hashtable)originalData [convKey ["gotoKeywords"]];
								((diaryController)main.getObject ("diaryObject").GetComponent (typeof(diaryController))).setSelectionMode (this.keywordCallbak, this.keywordOverCallbak);
							} else if (RuntimeServices.ToBool (convKey ["gotoTexts"])) {
								Debug.Log ("Vuelvo a los textos de " + convKey ["gotoTexts"]);
								currentConversationItem = (Hashtable)originalData [convKey ["gotoTexts"]];
								generateResponses (currentConversationItem);
							} else {
								generateResponses (currentConversationItem);
							}
						} else {
							// With neither keywords nor texts, the next Update runs
							// endConversation.
							state = "ending";
						}
					}
				}
			} else
				//Turn passes...
				chatInit += main.@object.getUnscaledDelta();
		}
	}

	override public void selectCallbak()
	{

	}

	/// <summary>
	/// Selects the option at child index 0, which is the first condition-passing entry built by
	/// generateResponses. It does nothing when no option objects exist.
	/// </summary>
	override public void chooseDefault(){
		if (main.getObject ("doorOptions").transform.childCount == 0)
			return;
		((phoneOptionClick)main.getObject ("doorOptions").transform.GetChild (0).GetComponent (typeof(phoneOptionClick))).select();
	}


	void waitingResponse(){
		

		if (main.getObject ("diaryObject").transform.position.y != lastDiaryPosition) {
			lastDiaryPosition = main.getObject ("diaryObject").transform.position.y;
		}

		// The bar's x scale is the time left, counted in unscaled seconds, so it keeps running
		// while game time is paused.
		phoneTime.transform.localScale = new Vector3 (phoneTime.transform.localScale.x - main.@object.getUnscaledDelta(),
			phoneTime.transform.localScale.y, phoneTime.transform.localScale.z);

		// When the timer runs out, the first child of doorOptions is selected; keyword-only turns
		// create no option objects, so nothing is chosen for them.
		if (phoneTime.transform.localScale.x < 0)
			chooseDefault ();
	}



	/// <summary>
	/// After one second of unscaled time, the conversation panel is moved to y 0 and item "1"
	/// starts. setConversation sets state to "responding", so this runs once per call.
	/// </summary>
	void manageRinging(){
		ringTime += main.@object.getUnscaledDelta ();
		if (ringTime >= 1) {

			main.getObject ("doorConversation").transform.position = new Vector3 (
				main.getObject ("doorConversation").transform.position.x,
				(int)0,
				main.getObject ("doorConversation").transform.position.z);
			setConversation ((Hashtable)originalData["1"]);
		}

	}

	/// <summary>
	/// The checks are separate ifs run in sequence, so a handler that changes state lets the next
	/// matching handler run in the same frame. For example, manageResponding setting "ending" makes
	/// endConversation run at once.
	/// </summary>
	override public void Update(){
		if (state == "ringing")
		{
			manageRinging ();
		}
		if (state == "responding")
		{
			manageResponding ();
		}
		

		if (state == "meResponding") {
			manageMyResponding ();
		} if (state == "waitResponse") {
			waitingResponse ();
		}
		if (state == "ending") {
			endConversation ();
		} 
	}
	void manageMyResponding(){
		// A text of just "-" counts as fully shown and goes straight to the hold time.
		if (textRefMe.maxVisibleCharacters < textRefMe.text.Length && textRefMe.text  != "-") {
			if (charWaitingTime > charWaitingTimeConsuption) {
				charWaitingTimeConsuption = charWaitingTimeConsuption + main.@object.getUnscaledDelta ();
			} else
			{
				textRefMe.maxVisibleCharacters = textRefMe.maxVisibleCharacters + 1;
				// The player's own text types at 0.01 s per character, twice as fast as the other
				// side's.
				charWaitingTime = 1.0f / 100.0f;
				//Hacemos una pausa si hay un . que que acaba la frase

				if (activeLangIsChinesse)
					charWaitingTime = 8.0f / 100.0f;
				charWaitingTimeConsuption = 0;
				// Punctuation is looked up in the player's own text, the one being revealed.
				string allText = ((TextMeshPro)main.getObject ("doorSoundMe").GetComponent (typeof(TextMeshPro))).text;
				string lastCharacter = null;
				if (textRefMe.maxVisibleCharacters > 0 && allText.Length > 0)
					lastCharacter = allText.Substring (textRefMe.maxVisibleCharacters - 1, 1);
				if (allText.Length > 0) {
					string nextCharacter = textRefMe.maxVisibleCharacters < allText.Length ? allText.Substring (textRefMe.maxVisibleCharacters, 1) : "";
					// Besides an ellipsis, a period followed by a digit is treated as a decimal
					// point and gets no pause, so "3.50" types through. After the last character
					// the next one is empty.
					if (lastCharacter == "." && nextCharacter != "." && nextCharacter != "0" && nextCharacter != "1" && nextCharacter != "2" && nextCharacter != "3" && nextCharacter != "4" && nextCharacter != "5" && nextCharacter != "6" && nextCharacter != "7" && nextCharacter != "8" && nextCharacter != "9")
						charWaitingTime = 70.0f / 100.0f;
					if (lastCharacter == "!")
						charWaitingTime = 50.0f / 100.0f;
					if (lastCharacter == ":")
						charWaitingTime = 50.0f / 100.0f;
					if (lastCharacter == "?")
						charWaitingTime = 50.0f / 100.0f;
					if (lastCharacter == ",")
						charWaitingTime = 20.0f / 100.0f;
					if (lastCharacter == ";")
						charWaitingTime = 20.0f / 100.0f;
				}

			}



		}
		else
		{
			//Sumo el siguiente texto
			float waitTime = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["waitDoor"]);
			if (activeLangIsChinesse)
				waitTime = 3;
			// Once the hold time passes, the player's line leads on through
			// conversationAfterITalk: keywords, options or a new item. With no gotoType set, the
			// conversation ends here.
			if (chatInit >= waitTime) {


				if (RuntimeServices.ToBool (conversationAfterITalk ["gotoType"])) {
					if (conversationAfterITalk ["gotoType"] as string == "gotoKeywords") {
						state = "waitResponse";
						Debug.Log ("Pongo conversacion otra 3");
						currentConversationItem = (Hashtable)originalData [conversationAfterITalk ["goto"]];
						((diaryController)main.getObject ("diaryObject").GetComponent (typeof(diaryController))).setSelectionMode (this.keywordCallbak, this.keywordOverCallbak);
					
					} else if (conversationAfterITalk ["gotoType"] as string == "gotoTexts") {
						Debug.Log ("Pongo conversacion otra 4");
						state = "waitResponse";
						currentConversationItem = (Hashtable)originalData [conversationAfterITalk ["goto"]];
						generateResponses (currentConversationItem);

					} else {



						string gotoVariable = null;
						if (conversationAfterITalk ["goto"] is UnityScript.Lang.Array) {

							var replaceableGoto = (UnityScript.Lang.Array)main.@object.processConditions ((UnityScript.Lang.Array)conversationAfterITalk ["goto"], sc, null);
							gotoVariable = (string)((Hashtable)replaceableGoto [0]) ["goto"];
						} else
							gotoVariable = (string)conversationAfterITalk ["goto"];


						// A goto names another item in originalData, which restarts the other
						// side's turn with that item.
						setConversation ((Hashtable)originalData [gotoVariable]);

					}
				} else {
					endConversation ();

				}
			} else
				//Pasa turno...

				chatInit += main.@object.getUnscaledDelta();


		}
	}

	/// <summary>
	/// Caches the two text lines and the timer bar from named scene objects and clears both texts;
	/// the handlers above need these references before they run.
	/// </summary>
	override public void Start(){
		textRefOther = (TextMeshPro)main.getObject ("doorSoundOther").GetComponent(typeof(TextMeshPro));
		textRefMe = (TextMeshPro)main.getObject ("doorSoundMe").GetComponent(typeof(TextMeshPro));
		phoneTime = main.getObject ("doorTime").gameObject;
		textRefOther.text = "";

		textRefMe.text = "";
	}
	/// <summary>
	/// The raw txt goes to the TextController, whose cleanText sets the reveal length in
	/// manageResponding, while the TextMeshPro gets the localized string directly.
	/// </summary>
	void setOtherText(string txt){
		textRefOther.text = main.@object.getString (txt);
		((TextController)textRefOther.gameObject.GetComponent (typeof(TextController))).setText (txt, sc);
		textRefOther.maxVisibleCharacters = 0;
		chatInit = 0;
		state = "responding";

		textRefMe.GetComponent<BoxCollider>().enabled = false;
		textRefOther.GetComponent<BoxCollider>().enabled = true;
	}
	/// <summary>
	/// Shows one conversation item. It resets colliders, response text and options, and hides the
	/// diary. It then resolves the item's text, splits it into '|' pages, runs the item's events
	/// and enters "responding".
	/// </summary>
	override public void setConversation(Hashtable conversationItem){



		((Collider)textRefOther.gameObject.GetComponent(typeof(Collider))).enabled = true;
		((Collider)textRefMe.gameObject.GetComponent(typeof(Collider))).enabled = true;
		conversationAfterITalk = null;
		((TextMeshPro)main.getObject ("doorResponse").GetComponent (typeof(TextMeshPro))).text = "";

		GameObject optionHolder = main.getObject ("doorOptions");

		optionHolder.SetActive (false);


		currentConversationItem = conversationItem;
		((diaryController)main.getObject ("diaryObject").GetComponent (typeof(diaryController))).hide();

		lastSelect = 0;

		string realText = null;
		Hashtable keyVars = null;
		if (conversationItem ["text"] is UnityScript.Lang.Array) {
			// A text given as a list is filtered by its conditions. The first passing entry
			// supplies both the text and, through keyVars, the events run at the end.
			var replace = (UnityScript.Lang.Array)main.@object.processConditions((UnityScript.Lang.Array)conversationItem ["text"], sc, dataLocation);
			realText = main.@object.getString ((string)((Hashtable)replace [0]) ["text"]);
			// "{%debt}" is filled from originalData["debt"] when that value is set.
			if (RuntimeServices.ToBool (originalData ["debt"]))
				realText = realText.Replace ("{%debt}", originalData ["debt"].ToString ());
			keyVars = replace [0] as Hashtable;
		} else {
			realText = main.@object.getString (conversationItem ["text"] as string);
			if (RuntimeServices.ToBool (originalData ["debt"]))
				realText = realText.Replace ("{%debt}", originalData ["debt"].ToString ());
			keyVars = conversationItem;
		}

		if (realText != "") {
			// Example: "Hello|Who is it?" gives two pages; "Hello" shows now and "Who is it?"
			// waits in pendingTexts.
			pendingTexts = (UnityScript.Lang.Array)realText.Split ('|');
			setOtherText ((string)pendingTexts.Shift());
			textRefMe.text = "";
		}

		if (RuntimeServices.ToBool (conversationItem ["onInitTalk"])) {
			// When item "1" sets forceEvents, every events call for this conversation passes true
			// as the third argument.
			if (RuntimeServices.ToBool (((Hashtable)originalData ["1"]) ["forceEvents"]))
				main.@object.events.processEvents (conversationItem ["onInitTalk"] as UnityScript.Lang.Array, sc, true);
			else
				main.@object.events.processEvents (conversationItem ["onInitTalk"] as UnityScript.Lang.Array, sc);
		}
		// Cleared for each item, so onFinishTalk events from an earlier item are never carried
		// over.
		finishTalkEvents = null;
		if (RuntimeServices.ToBool (conversationItem ["onFinishTalk"])) {

			finishTalkEvents = (UnityScript.Lang.Array)conversationItem ["onFinishTalk"];
		}

		chatInit = 0;
		state = "responding";
		var baseTextSpeed = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["base"]);
		var characterTextSpeed = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["eachCharacter"]);
		waitTime = baseTextSpeed + textRefOther.text.Length * characterTextSpeed;

	
		if (RuntimeServices.ToBool (((Hashtable)originalData ["1"]) ["forceEvents"]))
			main.@object.events.processEvents (getEvents(keyVars), sc, true);
		else
			main.@object.events.processEvents (getEvents(keyVars), sc);


	}

	/// <summary>
	/// Starts a call: brings uiBlock to x 0 and y 0, records data and the story controller, and
	/// runs item "1"'s onCallStart events right away. onCallEnd is kept for endConversation, and
	/// the ring delay begins.
	/// </summary>
	override public void startConversation(Hashtable data, storyController scRef){
		main.getObject ("uiBlock").transform.position = new Vector3 (
			(int)0,
			main.getObject ("uiBlock").transform.position.y,
			main.getObject ("uiBlock").transform.position.z);

		main.getObject ("uiBlock").transform.position = new Vector3 (
			main.getObject ("uiBlock").transform.position.x,
			(int)0,
			main.getObject ("uiBlock").transform.position.z);

		onCallEnd = null;
		conversationActive = true;
		 originalData = data;
		sc = scRef;
		uniquePhoneId = (int)myTime.time;
		activeLangIsChinesse = false;
		// Languages "ch" and "ko" switch both typewriters to 0.08 s per character and the page
		// hold to 3 seconds.
		if (PlayerPrefs.GetString ("lang", "en") == "ch" || PlayerPrefs.GetString("lang", "en") == "ko" )
			activeLangIsChinesse = true;
		// dataLocation is only assigned when the data provides one; otherwise the value from an
		// earlier call stays.
		if (RuntimeServices.ToBool (data ["dataLocation"])) {
			dataLocation = data ["dataLocation"] as string;

		}



		if (RuntimeServices.ToBool (((Hashtable)data ["1"]) ["onCallStart"])) {
			main.@object.events.processEvents (((Hashtable)data ["1"]) ["onCallStart"] as UnityScript.Lang.Array, sc);

		}
		if (RuntimeServices.ToBool (((Hashtable)data ["1"]) ["onCallEnd"])) {
			onCallEnd = ((Hashtable)data ["1"]) ["onCallEnd"] as UnityScript.Lang.Array;
		}




		((diaryController)main.getObject ("diaryObject").GetComponent (typeof(diaryController))).hide();
		ringTime = 0;

		state = "ringing";
	}

	/// <summary>
	/// Plays the first entry of originalData["endConversation"].texts as the player's line, with
	/// "{%debt}" filled in, and then follows its goto like a normal answer.
	/// </summary>
	override public void endConversationOption(){
		((diaryController)main.getObject ("diaryObject").GetComponent (typeof(diaryController))).hide();
		Hashtable option = ((UnityScript.Lang.Array)((Hashtable)originalData["endConversation"]) ["texts"]) [0] as Hashtable;
		string text = main.@object.getString (option["text"].ToString ());
		if (RuntimeServices.ToBool (originalData ["debt"]))
			text = text.Replace ("{%debt}", originalData ["debt"].ToString ());
		string gotoStr = option["goto"].ToString ();
		Debug.Log ("Fin conversacion voy a " + gotoStr);

		Hashtable chhtable = new Hashtable ();
		chhtable ["gotoType"] = "goto";
		chhtable ["goto"] =  option["goto"];
		setMyResponse (text, chhtable);

	}

	/// <summary>
	/// Skips the current typewriter. If the text is already fully shown, chatInit jumps to 50,
	/// ending any hold of up to 50 seconds on the next frame. Otherwise all characters appear at
	/// once and chatInit goes negative, so the hold lasts longer.
	/// </summary>
	override public void skipText(){
		var estimatedWait = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["eachCharacter"]);
		var skipSpeed = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["eachCharacter"]);
		if (state == "responding") {
			if (textRefOther.maxVisibleCharacters == textRefOther.text.Length)
				chatInit = 50;
			else {
				int charsTogo = textRefOther.text.Length - textRefOther.maxVisibleCharacters;
				// Both factors read "eachCharacter". Example: eachCharacter 0.05 with 10
				// characters left gives chatInit = -(0.05 + 10 * 0.05) = -0.55, adding 0.55 s to
				// the hold.
				chatInit = -(estimatedWait + (charsTogo * skipSpeed));
				textRefOther.maxVisibleCharacters = textRefOther.text.Length;
			}
		}
		if (state == "meResponding")
		{
			if (textRefMe.maxVisibleCharacters == textRefMe.text.Length)
				chatInit = 50;
			else {
				int charsTogo = textRefMe.text.Length - textRefMe.maxVisibleCharacters;
				chatInit = -(estimatedWait + (charsTogo * skipSpeed));
				textRefMe.maxVisibleCharacters = textRefMe.text.Length;
			}
		}
	}
	/// <summary>
	/// Same skip as skipText(), but "other" or "me" picks the line directly instead of reading
	/// state.
	/// </summary>
	override public void skipText(string type){
		var estimatedWait = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["eachCharacter"]);
		var skipSpeed = RuntimeServices.UnboxSingle (((Hashtable)main.genericConfig ["textSpeed"]) ["eachCharacter"]);
		if (type == "other") {
			if (textRefOther.maxVisibleCharacters == textRefOther.text.Length)
				chatInit = 50;
			else {
				int charsTogo = textRefOther.text.Length - textRefOther.maxVisibleCharacters;
				chatInit = -(estimatedWait + (charsTogo * skipSpeed));
				textRefOther.maxVisibleCharacters = textRefOther.text.Length;
			}
		}
		if (type == "me")
		{
			if (textRefMe.maxVisibleCharacters == textRefMe.text.Length)
				chatInit = 50;
			else {
				int charsTogo = textRefMe.text.Length - textRefMe.maxVisibleCharacters;
				chatInit = -(estimatedWait + (charsTogo * skipSpeed));
				textRefMe.maxVisibleCharacters = textRefMe.text.Length;
			}
		}
	}
	/// <summary>
	/// Closes the conversation. It moves uiBlock out of view at 2000000, sets state to idle and
	/// runs the stored onCallEnd events. It restores a forced pause, closes the door and parks the
	/// panel at y -20000.
	/// </summary>
	override public void endConversation(){
		conversationActive = false;

		main.getObject ("uiBlock").transform.position = new Vector3 (
			2000000,
			main.getObject ("uiBlock").transform.position.y,
			main.getObject ("uiBlock").transform.position.z);

		main.getObject ("uiBlock").transform.position = new Vector3 (
			main.getObject ("uiBlock").transform.position.x,
			2000000,
			main.getObject ("uiBlock").transform.position.z);
		
		((diaryController)main.getObject ("diaryObject").GetComponent (typeof(diaryController))).hide();
		state = "idle";

		// onCallEnd must run before sc is set to null below, since the events call receives sc.
		if (onCallEnd != null) {
			if (RuntimeServices.ToBool (((Hashtable)originalData ["1"]) ["forceEvents"]))
				main.@object.events.processEvents (onCallEnd, sc, true);
			else
				main.@object.events.processEvents (onCallEnd, sc, false);
		}
		shouldFinish = false;

		isActive = false;


		mustHide = true;
		hideStartTime = myTime.time;
		if (pauseForced)
			sc.pause ();
		pauseForced = false;

		// In the "autumnPlace" story, the door is closed only when the named story variable is not
		// set.
		if (sc.getStoryId () == "autumnPlace") {
			if (!RuntimeServices.ToBool (main.@object.getVar ("autumnPlace_dominatrix")))
				((doorController)main.getObject ("door").GetComponent (typeof(doorController))).closeDoor ();
		} else
			((doorController)main.getObject ("door").GetComponent (typeof(doorController))).closeDoor ();

		sc = null;

		main.getObject ("doorConversation").transform.position = new Vector3 (
			main.getObject ("doorConversation").transform.position.x,
			(int)-20000,
			main.getObject ("doorConversation").transform.position.z);
	}
}
