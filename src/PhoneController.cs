/*
 * Runs a scripted phone call as a per-frame state machine. startConversation stores the call data,
 * a Hashtable of conversation items keyed by id with item "1" as the entry point, and then either
 * rings first or goes straight to setConversation; Update calls the handler that matches the state
 * string. setConversation and setOtherText type the caller's line out one character at a time in
 * manageResponding, pausing and reloading the voice clip after punctuation. When every
 * '|'-separated part has been shown, the player picks a diary keyword or a generated option, or
 * the call ends. The player's reply is typed by setMyResponse and manageMyResponding, and
 * conversationAfterITalk then picks the next item from originalData; endConversation restores
 * audio, moves the phone away and returns to idle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using TMPro;

[System.Serializable]
public class PhoneController : conversationInterface
{
	private bool waitForVar;
	
	private string waitForVarName;
	
	private Hashtable waitForVarConv;
	
	/// <summary>
	/// Seconds since the fake call started. fakeCall shows the no-answer text once this passes 3
	/// and hangs up once it passes 5.
	/// </summary>
	private float fakeCallTime;
	
	/// <summary>
	/// Set by startConversation and pickupPhone; cleared by hangupPhone and endConversation.
	/// </summary>
	public bool isActive;
	
	private float lastSelect;
	
	private float selectTime;
	
	private float waitTime;
	
	/// <summary>
	/// Set by a "wait" character event. While the auxiliary sound is still playing,
	/// manageResponding reveals no more characters.
	/// </summary>
	private bool waitingEndSound;
	
	/// <summary>
	/// True when the stored "lang" preference is "ch" or "ko". Each character then waits a fixed
	/// 0.08 seconds instead of the configured standardCharacter time.
	/// </summary>
	private bool activeLangIsChinesse;
	
	private bool mustHide;
	
	private float hideStartTime;
	
	/// <summary>
	/// Folder name under sonidos/phoneVoices that loadAudio picks clips from. A changeVoice
	/// character event can change it in the middle of a line.
	/// </summary>
	private string voice;
	
	/// <summary>
	/// Voice chosen at call start. setOtherText restores it before each new line, so a changeVoice
	/// event lasts only until the end of the line that contains it.
	/// </summary>
	private string originalVoice;
	
	private bool waitFirtTimeEnter;
	
	/// <summary>
	/// Name of a story variable. While that variable is truthy, fakeCall holds the fake call in its
	/// calling phase.
	/// </summary>
	private string fakeWait;
	
	private storyController fakeWaitSc;
	
	/// <summary>
	/// Events from item "1" that endConversation processes when the call ends.
	/// </summary>
	private Array onCallEnd;
	
	/// <summary>
	/// onFinishTalk events of the current item. They run once the caller's last '|' part is fully
	/// shown, and the field is then cleared.
	/// </summary>
	private Array finishTalkEvents;
	
	private Array startTalkEvents;
	
	/// <summary>
	/// Seconds to wait after a line is fully shown before moving on. It is normally 2; skipText can
	/// raise it in proportion to the characters it skips.
	/// </summary>
	private float esperaTextoCompletado;
	
	private int totalChars;
	
	/// <summary>
	/// Unscaled seconds spent waiting after a line has finished. It is compared with
	/// esperaTextoCompletado, and skipText sets it to 50 to end the wait at once.
	/// </summary>
	private float chatInit;
	
	private bool shouldFinish;
	
	private bool pauseForced;
	
	private bool autoSelected;
	
	/// <summary>
	/// Remaining '|'-separated parts of the caller's current text. manageResponding shifts one off
	/// each time the previous part has been shown and the wait has passed.
	/// </summary>
	private Array pendingTexts;
	
	private phoneVoiceInterface voiceOther;
	
	/// <summary>
	/// Next step after the player's reply: gotoType is "goto", "gotoKeywords" or "gotoTexts", and
	/// goto is a key into originalData. Without a gotoType, manageMyResponding ends the call.
	/// </summary>
	private Hashtable conversationAfterITalk;
	
	/// <summary>
	/// Selects the Update handler. The values are idle, ringing, fakeCall, responding,
	/// meResponding, waitResponse, ending and none; none and idle run no handler.
	/// </summary>
	private string state;
	
	private storyController sc;
	
	/// <summary>
	/// All conversation items of the call, keyed by id; "1" is where the call starts and
	/// "endConversation" holds the hang-up reply.
	/// </summary>
	private Hashtable originalData;
	
	private Hashtable currentData;
	
	private string dataLocation;
	
	/// <summary>
	/// Item whose text or choices are now on screen. Redirects through gotoKeywords or gotoTexts
	/// replace it before choices are built.
	/// </summary>
	private Hashtable currentConversationItem;
	
	/// <summary>
	/// Countdown bar. Its x scale is set to 63 and waitingResponse reduces it by unscaled seconds,
	/// so the player gets about 63 seconds to answer.
	/// </summary>
	private GameObject phoneTime;
	
	/// <summary>
	/// Whole seconds of myTime.time at call start, truncated by the int cast.
	/// </summary>
	public int uniquePhoneId;
	
	public bool conversationActive;
	
	/// <summary>
	/// Delay before the next character appears. It is reset to standardCharacter after each
	/// character and raised after punctuation.
	/// </summary>
	private float charWaitingTime;
	
	/// <summary>
	/// Unscaled time gathered toward charWaitingTime. It is reset to 0 each time a character is
	/// revealed.
	/// </summary>
	private float charWaitingTimeConsuption;
	
	/// <summary>
	/// Diary y position from the last frame. waitingResponse only moves the phone when this value
	/// changes.
	/// </summary>
	private float lastDiaryPosition;
	
	public TextMeshPro textRefOther;
	
	public TextMeshPro textRefMe;
	
	public TextMeshPro textRefTemporal;
	
	/// <summary>
	/// Option chosen by getTextFromOption. keywordCallbak reads its goto, so getTextFromOption has
	/// to run first.
	/// </summary>
	public Hashtable clickedConversationItem;
	
	/// <summary>
	/// Phone y when the diary status is 1. downPhone, captured in startConversation, is the y when
	/// the status is 0.
	/// </summary>
	private float upPhone;
	
	private float downPhone;
	
	/// <summary>
	/// Component switched on whenever choices or diary keywords are offered.
	/// </summary>
	private BlockPhoneInterface blockResponse;
	
	/// <summary>
	/// Collider of the skip area. It is enabled while the caller talks and disabled while options
	/// or the player's own line are shown.
	/// </summary>
	private BoxCollider skip;
	
	/// <summary>
	/// Starts idle, so Update does nothing until a call begins.
	/// </summary>
	public PhoneController()
	{
		this.waitForVarName = string.Empty;
		this.selectTime = 10;
		this.waitTime = 10;
		this.state = "idle";
		this.upPhone = 167;
	}
	
	/// <summary>
	/// Finds the keyword table entry for kw, trying alternativeId first and then id. When the entry
	/// is an array of conditional variants, processConditions filters it and the first survivor is
	/// used. The result is also stored in clickedConversationItem. Example: for keywords {"k2": [a,
	/// b]} and kw.id "k2" with no alternativeId entry, where a fails its condition, b is returned
	/// and stored. A null kw gives an empty string, and a missing entry gives a placeholder string
	/// instead of a table.
	/// </summary>
	private object getTextFromOption(keywordInterface kw)
	{
		object result;
		// The bool cast uses Unity's object check, so a destroyed keyword component also counts as
		// missing.
		if (!(bool)kw)
		{
			result = string.Empty;
		}
		else
		{
			Hashtable keywords = this.currentConversationItem["keywords"] as Hashtable;
			object entry = !RuntimeServices.ToBool(keywords[kw.alternativeId]) ? keywords[kw.id] : keywords[kw.alternativeId];
			if (RuntimeServices.ToBool(entry))
			{
				Array options = new Array();
				if (entry is Array)
				{
					options = main.@object.processConditions(entry as Array, this.sc, this.dataLocation);
				}
				else
				{
					options.push(entry as Hashtable);
				}
				this.clickedConversationItem = options[0] as Hashtable;
				result = options[0] as Hashtable;
			}
			else
			{
				result = "No existe texto definido";
			}
		}
		return result;
	}
	
	/// <summary>
	/// Hover preview for a diary keyword. A missing or non-main keyword clears the preview and
	/// shows the generic "none" line again. A main keyword shows the reply text its option would
	/// produce.
	/// </summary>
	override public void keywordOverCallbak(keywordInterface kw)
	{
		string responseText = null;
		if (!(bool)kw || !kw.isMain)
		{
			this.textRefTemporal.text = string.Empty;
			this.textRefMe.text = string.Empty;
			main.getObject("phoneGenericResponse").SetActive(true);
		}
		else
		{
			if ((bool)this.textRefTemporal)
			{
				object optionText = (this.getTextFromOption(kw) as Hashtable)["text"];
				if (!(optionText is string)) optionText = RuntimeServices.Coerce(optionText, typeof(string));
				responseText = main.@object.getString((string)optionText);
			}
			responseText = responseText.Replace("{%word}", kw.text);
			responseText = responseText.Replace("{%" + kw.id + "}", kw.text);
			responseText = responseText.Replace("{%" + kw.alternativeId + "}", kw.text);
			this.textRefTemporal.text = main.@object.getString(responseText);
			main.getObject("phoneGenericResponse").SetActive(false);
		}
	}
	
	/// <summary>
	/// Used when the answer timer runs out with no option buttons on screen. It feeds the keyword
	/// component on the tplphoneGenericResponse template to keywordCallbak as if the player had
	/// picked it.
	/// </summary>
	override public void chooseDefault()
	{
		keywordInterface defaultKeyword = (keywordInterface)main.getObject("tplphoneGenericResponse").GetComponent(typeof(keywordInterface));
		this.keywordCallbak(defaultKeyword);
	}
	
	/// <summary>
	/// Starts typing the player's own line and hands nextStep to manageMyResponding for after the
	/// line. Visible characters start at 0 and the line waits 2 seconds once fully shown.
	/// </summary>
	override public void setMyResponse(string text, Hashtable nextStep)
	{
		this.esperaTextoCompletado = 2;
		main.getObject("phoneOptions").SetActive(false);
		this.conversationAfterITalk = nextStep;
		this.state = "meResponding";
		if (this.autoSelected)
		{
			this.textRefMe.maxVisibleCharacters = 0;
		}
		this.chatInit = 0;
		this.state = "meResponding";
		this.textRefMe.text = text;
		this.textRefMe.maxVisibleCharacters = 0;
		main.getObject("phoneGenericResponse").SetActive(false);
		this.skip.enabled = false;
		((BoxCollider)main.getObject("phoneSoundMe").GetComponent(typeof(BoxCollider))).enabled = true;
		float baseTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["base"]);
		float eachWord = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["eachWord"]);
		// Example: base 1 and eachWord 0.05 with a 40-character line give 1 + 40 × 0.05 = 3.
		this.waitTime = baseTime + (float)this.textRefMe.text.Length * eachWord;
	}
	
	/// <summary>
	/// Handles a diary keyword pick. Only main keywords are accepted. The option's events run
	/// first, then the reply is typed with a plain "goto" to the option's goto.
	/// </summary>
	override public void keywordCallbak(keywordInterface kw)
	{
		if (!(bool)kw || !kw.isMain)
		{
			return;
		}
		((TextMeshPro)main.getObject("phoneGenericResponse").GetComponent(typeof(TextMeshPro))).text = string.Empty;
		this.textRefTemporal.text = string.Empty;
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
		Vector3 phonePosition = main.getObject("Phone").transform.position;
		phonePosition.y = -8;
		main.getObject("Phone").transform.position = phonePosition;
		Hashtable keywords = this.currentConversationItem["keywords"] as Hashtable;
		// This call also fills clickedConversationItem, whose goto is read below, so it has to
		// come before nextStep is built.
		Hashtable chosenOption = this.getTextFromOption(kw) as Hashtable;
		Array optionEvents = this.getEvents(chosenOption);
		main.@object.events.processEvents(optionEvents, this.sc);
		object entry = !RuntimeServices.ToBool(keywords[kw.alternativeId]) ? keywords[kw.id] : keywords[kw.alternativeId];
		if (RuntimeServices.ToBool(entry))
		{
			Hashtable nextStep = new Hashtable();
			nextStep["gotoType"] = "goto";
			nextStep["goto"] = this.clickedConversationItem["goto"];
			object optionText = chosenOption["text"];
			if (!(optionText is string)) optionText = RuntimeServices.Coerce(optionText, typeof(string));
			string responseText = main.@object.getString((string)optionText);
			responseText = responseText.Replace("{%word}", kw.text);
			responseText = responseText.Replace("{%" + kw.id + "}", kw.text);
			responseText = responseText.Replace("{%" + kw.alternativeId + "}", kw.text);
			this.setMyResponse(responseText, nextStep);
		}
		else
		{
			UnityEngine.Debug.Log("NO ESTA CONFIGURADO");
		}
	}
	
	/// <summary>
	/// Returns the item's events array, or an empty Array when there are none. Callers can pass the
	/// result straight to processEvents.
	/// </summary>
	private Array getEvents(Hashtable convKey)
	{
		Array events = new Array();
		if (convKey != null && RuntimeServices.ToBool(convKey["events"]))
		{
			events = (Array)RuntimeServices.Coerce(convKey["events"], typeof(Array));
		}
		return events;
	}
	
	/// <summary>
	/// Builds one clickable option per conditional text of the item and stacks them under
	/// phoneOptions. A single surviving option is selected at once instead of waiting for a click.
	/// </summary>
	private void generateResponses(Hashtable conversation)
	{
		main.getObject("phoneGenericResponse").SetActive(false);
		this.skip.enabled = false;
		((Collider)this.textRefMe.gameObject.GetComponent(typeof(Collider))).enabled = false;
		GameObject optionsRoot = main.getObject("phoneOptions");
		optionsRoot.SetActive(true);
		if (optionsRoot.transform.childCount > 0)
		{
			// Counts down from the last child so each index stays valid while the children are
			// destroyed.
			for (int childIndex = optionsRoot.transform.childCount; childIndex > 0; childIndex--)
			{
				UnityEngine.Object.Destroy(optionsRoot.transform.GetChild(childIndex - 1).gameObject);
			}
		}
		// Reverses the authored texts before the condition filter. The last authored text is
		// therefore instantiated first, at the lowest offsetY.
		Array reversedTexts = new Array(((Array)conversation["texts"]).length);
		int target = ((Array)conversation["texts"]).length - 1;
		for (int source = 0; source < ((Array)conversation["texts"]).length; source++)
		{
			reversedTexts[target] = ((Array)conversation["texts"])[source] as Hashtable;
			target--;
		}
		Array options = main.@object.processConditions(reversedTexts, this.sc, (string)null);
		int optionCount = options.length;
		float offsetY = 0;
		// The options block moves according to how many lines the caller's text uses: 3 or more
		// put it at -97, 2 at -87, and 1 at -77, or at -84 when there are more than 3 options.
		// With 0 lines it stays where it was.
		int lineCount = ((TextMeshPro)main.getObject("phoneSoundOther").GetComponent(typeof(TextMeshPro))).textInfo.lineCount;
		if (lineCount >= 3)
		{
			Vector3 optionsPosition = main.getObject("phoneOptions").transform.localPosition;
			optionsPosition.y = -97;
			main.getObject("phoneOptions").transform.localPosition = optionsPosition;
		}
		if (lineCount == 2)
		{
			Vector3 optionsPosition = main.getObject("phoneOptions").transform.localPosition;
			optionsPosition.y = -87;
			main.getObject("phoneOptions").transform.localPosition = optionsPosition;
		}
		if (lineCount == 1)
		{
			Vector3 optionsPosition = main.getObject("phoneOptions").transform.localPosition;
			optionsPosition.y = -77;
			main.getObject("phoneOptions").transform.localPosition = optionsPosition;
		}
		if (lineCount == 1 && optionCount > 3)
		{
			Vector3 optionsPosition = main.getObject("phoneOptions").transform.localPosition;
			optionsPosition.y = -84;
			main.getObject("phoneOptions").transform.localPosition = optionsPosition;
		}
		// The first option starts lower when there are more options, and each one is 7.5 above the
		// last. Example: 3 options sit at -7.5, 0 and 7.5; 4 options at -10.7, -3.2, 4.3 and 11.8;
		// 2 options at 0 and 7.5.
		if (optionCount == 3)
		{
			offsetY = -7.5f;
		}
		if (optionCount == 4)
		{
			offsetY = -10.7f;
		}
		GameObject optionObject = null;
		foreach (object item in options)
		{
			Hashtable option = (Hashtable)item;
			optionObject = UnityEngine.Object.Instantiate<GameObject>(main.getObject("tplphoneOption"));
			bool affordable = true;
			// neededMoney is a string. When it contains "%", replaceText substitutes it before it
			// is parsed. Example: "50" with main.money 30 makes the option unaffordable, so it
			// gets a red suffix and setClickable(false).
			if (RuntimeServices.ToBool(option["neededMoney"]))
			{
				int neededMoney;
				if ((option["neededMoney"] as string).Contains("%"))
				{
					neededMoney = int.Parse(TextController.replaceText((string)option["neededMoney"], null, null));
				}
				else
				{
					neededMoney = int.Parse((string)option["neededMoney"]);
				}
				if (!(main.money >= neededMoney))
				{
					affordable = false;
				}
			}
			string optionText = string.Empty;
			// A text that is an array is not read here, so that option shows an empty label with
			// no leading dash.
			if (!(option["text"] is Array))
			{
				optionText = main.@object.getString(option["text"] as string);
			}
			string displayText = TextController.replaceText(main.@object.getString(optionText), null, null);
			if (displayText != string.Empty)
			{
				displayText = "-" + displayText;
			}
			if (!affordable)
			{
				displayText = displayText + "  <color=red>(" + main.@object.getString("misc2_optionNoFunds~") + ")</color>";
			}
			((TextMeshPro)optionObject.GetComponent(typeof(TextMeshPro))).text = displayText;
			phoneOptionClick optionClick = (phoneOptionClick)optionObject.GetComponent(typeof(phoneOptionClick));
			optionClick.sc = this.sc;
			optionClick.option = option;
			optionClick.updateCollider();
			// When several keys are set, the later checks overwrite the earlier ones, so gotoTexts
			// beats gotoKeywords and gotoKeywords beats goto. An option with none of them gets an
			// empty table.
			Hashtable nextStep = new Hashtable();
			if (RuntimeServices.ToBool(option["goto"]))
			{
				nextStep["gotoType"] = "goto";
				nextStep["goto"] = option["goto"] as string;
			}
			if (RuntimeServices.ToBool(option["gotoKeywords"]))
			{
				nextStep["gotoType"] = "gotoKeywords";
				nextStep["goto"] = option["gotoKeywords"] as string;
			}
			if (RuntimeServices.ToBool(option["gotoTexts"]))
			{
				nextStep["gotoType"] = "gotoTexts";
				nextStep["goto"] = option["gotoTexts"] as string;
			}
			optionClick.nextStep = nextStep;
			((TextMeshPro)main.getObject("phoneSoundMe").GetComponent(typeof(TextMeshPro))).text = string.Empty;
			optionClick.events = this.getEvents(option);
			optionClick.setClickable(affordable);
			optionObject.transform.SetParent(optionsRoot.transform);
			Vector3 optionPosition = optionObject.transform.localPosition;
			optionPosition.z = 0;
			optionObject.transform.localPosition = optionPosition;
			optionPosition = optionObject.transform.localPosition;
			optionPosition.x = 0;
			optionObject.transform.localPosition = optionPosition;
			optionPosition = optionObject.transform.localPosition;
			optionPosition.y = offsetY;
			optionObject.transform.localPosition = optionPosition;
			offsetY += 7.5f;
		}
		this.autoSelected = false;
		// optionObject is the last one instantiated, which is the only one when exactly one option
		// survives.
		if (options.length == 1)
		{
			this.chatInit = 0;
			optionObject.GetComponent<phoneOptionClick>().select();
		}
		else
		{
			this.blockResponse.on();
		}
	}
	
	/// <summary>
	/// Picks a random clip for the current voice and gives it to the voice player. Random.Range
	/// with ints excludes its maximum, so the default picks 1–8. Example: "standardMan" picks 1–11,
	/// and "machine" picks 1–6. The clip path is sonidos/phoneVoices/&lt;voice&gt;/&lt;number&gt;.
	/// </summary>
	private void loadAudio()
	{
		string clipNumber = null;
		clipNumber = UnityEngine.Random.Range(1, 9).ToString();
		if (this.voice == "contesDelay")
		{
			clipNumber = UnityEngine.Random.Range(1, 7).ToString();
		}
		if (this.voice == "femDelay")
		{
			clipNumber = UnityEngine.Random.Range(1, 9).ToString();
		}
		if (this.voice == "masc1Delay")
		{
			clipNumber = UnityEngine.Random.Range(1, 8).ToString();
		}
		if (this.voice == "oldManDelay")
		{
			clipNumber = UnityEngine.Random.Range(1, 9).ToString();
		}
		if (this.voice == "machine")
		{
			clipNumber = UnityEngine.Random.Range(1, 7).ToString();
		}
		if (this.voice == "jardinero")
		{
			clipNumber = UnityEngine.Random.Range(1, 7).ToString();
		}
		if (this.voice == "oldMan")
		{
			clipNumber = UnityEngine.Random.Range(1, 10).ToString();
		}
		if (this.voice == "standardMan")
		{
			clipNumber = UnityEngine.Random.Range(1, 12).ToString();
		}
		AudioClip clip = UnityEngine.Resources.Load("sonidos/phoneVoices/" + this.voice + "/" + clipNumber) as AudioClip;
		this.voiceOther.setClip(clip);
	}
	
	/// <summary>
	/// Shows the keyword table's "none" entry as the default reply line, prefixed with a red label.
	/// The label is the item's endText, or the misc/hangUpPhone string when there is none.
	/// </summary>
	private void setDefaultOption(Hashtable txt)
	{
		object hangUpText = main.@object.getString("misc", "hangUpPhone");
		if (!(hangUpText is string)) hangUpText = RuntimeServices.Coerce(hangUpText, typeof(string));
		string endText = (string)hangUpText;
		if (RuntimeServices.ToBool(txt["endText"]))
		{
			object endTextKey = txt["endText"];
			if (!(endTextKey is string)) endTextKey = RuntimeServices.Coerce(endTextKey, typeof(string));
			endText = main.@object.getString((string)endTextKey);
		}
		TextMeshPro genericResponse = (TextMeshPro)main.getObject("phoneGenericResponse").GetComponent(typeof(TextMeshPro));
		string prefix = "<color=red>(" + endText + ")</color> ";
		object textKey = txt["text"];
		if (!(textKey is string)) textKey = RuntimeServices.Coerce(textKey, typeof(string));
		genericResponse.text = prefix + main.@object.getString((string)textKey);
		Vector3 responsePosition = main.getObject("phoneGenericResponse").transform.localPosition;
		responsePosition.y = -87.3f;
		main.getObject("phoneGenericResponse").transform.localPosition = responsePosition;
		// When the caller's text uses more than 2 lines, the line moves down 2.5 per line.
		// Example: 4 lines give -87.3 - 10 = -97.3.
		if (((TextMeshPro)main.getObject("phoneSoundOther").GetComponent(typeof(TextMeshPro))).textInfo.lineCount > 2)
		{
			float shiftedY = -87.3f - 2.5f * (float)((TextMeshPro)main.getObject("phoneSoundOther").GetComponent(typeof(TextMeshPro))).textInfo.lineCount;
			responsePosition = main.getObject("phoneGenericResponse").transform.localPosition;
			responsePosition.y = shiftedY;
			main.getObject("phoneGenericResponse").transform.localPosition = responsePosition;
		}
		float responseY = main.getObject("phoneGenericResponse").transform.localPosition.y;
		// Keeps the hover preview at the same height as the default line it replaces.
		Vector3 temporalPosition = main.getObject("phoneTemporalResponse").transform.localPosition;
		temporalPosition.y = responseY;
		main.getObject("phoneTemporalResponse").transform.localPosition = temporalPosition;
		main.getObject("phoneGenericResponse").SetActive(true);
	}
	
	/// <summary>
	/// Typing loop for the caller's line; it runs each frame while the state is responding. It
	/// reveals one character of the TextController cleanText each time the character delay has
	/// passed, fires any event tied to that character, and sets the next delay from the punctuation
	/// just revealed. Once everything is shown and the wait has passed, it either shows the next
	/// '|' part or sets up the player's answer.
	/// </summary>
	private void manageResponding()
	{
		if (this.waitingEndSound)
		{
			if (((AudioSource)main.getObject("phoneAuxiliar").GetComponent(typeof(AudioSource))).isPlaying)
			{
				return;
			}
			this.waitingEndSound = false;
		}
		// cleanText, not the display text, gives the length, so markup in the line is never
		// counted as characters to reveal.
		if (this.textRefOther.maxVisibleCharacters < ((TextController)main.getObject("phoneSoundOther").GetComponent(typeof(TextController))).cleanText.Length)
		{
			if (!(this.charWaitingTime <= this.charWaitingTimeConsuption))
			{
				this.charWaitingTimeConsuption += main.@object.getUnscaledDelta();
			}
			else
			{
				this.textRefOther.maxVisibleCharacters = this.textRefOther.maxVisibleCharacters + 1;
				// Events are looked up by the new visible count. "wait" blocks until the auxiliary
				// sound ends, "changeVoice<name>" switches the voice folder, and any other name
				// plays sonidos/fxTelefono/<name> while the voice is paused.
				object charEvent = ((TextController)main.getObject("phoneSoundOther").GetComponent(typeof(TextController))).getEvent(this.textRefOther.maxVisibleCharacters);
				if (!(charEvent is string)) charEvent = RuntimeServices.Coerce(charEvent, typeof(string));
				string eventName = (string)charEvent;
				if (!string.IsNullOrEmpty(eventName))
				{
					if (eventName == "wait")
					{
						this.waitingEndSound = true;
						return;
					}
					if (eventName.Contains("changeVoice"))
					{
						eventName = eventName.Replace("changeVoice", string.Empty);
						this.voice = eventName;
						this.loadAudio();
					}
					else
					{
						this.voiceOther.Pause();
						((AudioSource)main.getObject("phoneAuxiliar").GetComponent(typeof(AudioSource))).clip = main.loadSound("sonidos/fxTelefono/" + eventName) as AudioClip;
						((AudioSource)main.getObject("phoneAuxiliar").GetComponent(typeof(AudioSource))).Play();
					}
				}
				// The voice resumes only when no effect is playing and the line is not just "...".
				if (!this.voiceOther.isPlaying() && !((AudioSource)main.getObject("phoneAuxiliar").GetComponent(typeof(AudioSource))).isPlaying && this.textRefOther.text != "...")
				{
					this.voiceOther.Play();
				}
				// The delay is reset to standardCharacter here. The checks below may raise it
				// according to previousChar, the character just revealed, and nextChar, the one
				// after it.
				this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["standardCharacter"]);
				if (this.activeLangIsChinesse)
				{
					this.charWaitingTime = 0.08f;
				}
				this.charWaitingTimeConsuption = 0;
				string cleanText = ((TextController)main.getObject("phoneSoundOther").GetComponent(typeof(TextController))).cleanText;
				string previousChar = string.Empty;
				if (this.textRefOther.maxVisibleCharacters > 0)
				{
					previousChar = cleanText.Substring(this.textRefOther.maxVisibleCharacters - 1, 1);
				}
				string nextChar = string.Empty;
				if (this.textRefOther.maxVisibleCharacters < cleanText.Length)
				{
					nextChar = cleanText.Substring(this.textRefOther.maxVisibleCharacters, 1);
				}
				if (this.textRefOther.maxVisibleCharacters < cleanText.Length && cleanText.Length > 1)
				{
					if (previousChar == "." || previousChar == ":" || previousChar == "!" || previousChar == "?")
					{
						if (cleanText.Substring(this.textRefOther.maxVisibleCharacters, 1) != ".")
						{
							string secondToLast = string.Empty;
							if (this.textRefOther.maxVisibleCharacters - 2 >= 0)
							{
								secondToLast = cleanText.Substring(this.textRefOther.maxVisibleCharacters - 2, 1);
							}
							string lastTwo = string.Empty;
							if (this.textRefOther.maxVisibleCharacters - 3 >= 0)
							{
								lastTwo = cleanText.Substring(this.textRefOther.maxVisibleCharacters - 3, 2);
							}
							string lastThree = string.Empty;
							if (this.textRefOther.maxVisibleCharacters - 4 >= 0)
							{
								lastThree = cleanText.Substring(this.textRefOther.maxVisibleCharacters - 4, 3);
							}
							// Skips the sentence pause after abbreviations and where a quote or a
							// digit follows. Example: in "Dr. Smith", once "Dr." is shown, lastTwo
							// is "Dr" and no stop pause is added. In "3.5", nextChar is "5", so
							// there is no pause either.
							if (lastTwo.ToLower() != "sr" && lastTwo.ToLower() != "dr" && lastTwo.ToLower() != "mr" && previousChar.ToLower() + nextChar.ToLower() != "!\"" && nextChar.ToLower() != "\"" && nextChar.ToLower() != "1" && nextChar.ToLower() != "2" && nextChar.ToLower() != "3" && nextChar.ToLower() != "4" && nextChar.ToLower() != "5" && nextChar.ToLower() != "6" && nextChar.ToLower() != "7" && nextChar.ToLower() != "8" && nextChar.ToLower() != "9" && nextChar.ToLower() != "0" && lastThree.ToLower() != "mrs" && lastThree.ToLower() != "dña" && lastThree.ToLower() != "sra" && lastThree.ToLower() != "i.y" && secondToLast != "D")
							{
								if (lastTwo == ". " || lastTwo == ".*" || previousChar == ":" && nextChar == " ")
								{
									this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["stopCharacter"]);
									// Each stop or comma pause also stops the voice and loads a
									// new random clip, so speech starts again on a fresh clip
									// after the pause.
									this.voiceOther.Stop();
									this.loadAudio();
								}
								else if (previousChar == ".")
								{
									if (cleanText.Substring(this.textRefOther.maxVisibleCharacters, 1) == " " || cleanText.Substring(this.textRefOther.maxVisibleCharacters, 1) == "*")
									{
										this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["standardCharacter"]);
										if (previousChar == "." && lastThree.ToLower() != "i.y")
										{
											this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["stopCharacter"]);
											this.voiceOther.Stop();
											this.loadAudio();
										}
									}
								}
							}
						}
					}
				}
				// The "!", "。" and "?" checks sit outside the abbreviation filter, so they can add
				// a stop pause even where that filter did not.
				if (previousChar == "!" && nextChar != "?" && nextChar != "\"" || previousChar == "。")
				{
					this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["stopCharacter"]);
					this.voiceOther.Stop();
					this.loadAudio();
				}
				if (previousChar == "?" && nextChar != "!")
				{
					this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["stopCharacter"]);
					this.voiceOther.Stop();
					this.loadAudio();
				}
				// A comma followed by a digit gets no pause, so "1,000" is read as one number. A
				// comma at the very end of the text is also skipped, because nextChar is then
				// empty.
				if (previousChar == "," && !string.IsNullOrEmpty(nextChar) && nextChar.ToLower() != "1" && nextChar.ToLower() != "2" && nextChar.ToLower() != "3" && nextChar.ToLower() != "4" && nextChar.ToLower() != "5" && nextChar.ToLower() != "6" && nextChar.ToLower() != "7" && nextChar.ToLower() != "8" && nextChar.ToLower() != "9" && nextChar.ToLower() != "0")
				{
					this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["commaCharacter"]);
					this.voiceOther.Stop();
					this.loadAudio();
				}
				// Semicolons and the listed full-width punctuation get the shorter comma pause.
				if (previousChar == ";" || previousChar == "、" || previousChar == "；" || previousChar == "？" || previousChar == "！" || previousChar == "，" || previousChar == "：")
				{
					this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["commaCharacter"]);
					this.voiceOther.Stop();
					this.loadAudio();
				}
			}
		}
		else
		{
			if (this.voiceOther.isPlaying())
			{
				this.voiceOther.Stop();
			}
			// onFinishTalk fires once the last part is fully shown, before the 2-second wait. The
			// field is then cleared, so the events are processed only once.
			if (this.pendingTexts.length == 0)
			{
				main.@object.events.processEvents(this.finishTalkEvents, this.sc);
				this.finishTalkEvents = null;
			}
			if (!(this.chatInit >= this.esperaTextoCompletado))
			{
				this.chatInit += myTime.unscaledDeltaTime;
			}
			else
			{
				this.waitFirtTimeEnter = false;
				if (this.pendingTexts.length > 0)
				{
					object pendingText = this.pendingTexts.Shift();
					if (!(pendingText is string)) pendingText = RuntimeServices.Coerce(pendingText, typeof(string));
					this.setOtherText((string)pendingText);
					this.waitFirtTimeEnter = false;
				}
				else
				{
					// Nothing is left to say, so it is the player's turn. The countdown is reset,
					// and the answer type depends on the item: keywords or gotoKeywords give diary
					// selection, texts give option buttons, and an item with neither ends the
					// call.
					this.state = "waitResponse";
					Vector3 timerScale = this.phoneTime.transform.localScale;
					timerScale.x = 63;
					this.phoneTime.transform.localScale = timerScale;
					this.lastDiaryPosition = main.getObject("diaryObject").transform.position.y;
					((TextMeshPro)main.getObject("phoneGenericResponse").GetComponent(typeof(TextMeshPro))).text = string.Empty;
					main.getObject("phoneGenericResponse").SetActive(true);
					if (RuntimeServices.ToBool(this.currentConversationItem["keywords"]) || RuntimeServices.ToBool(this.currentConversationItem["gotoKeywords"]))
					{
						this.blockResponse.on();
						if (RuntimeServices.ToBool(this.currentConversationItem["gotoKeywords"]))
						{
							// gotoKeywords redirects to another item whose keyword table is
							// offered instead.
							this.currentConversationItem = (Hashtable)this.originalData[this.currentConversationItem["gotoKeywords"]];
						}
						Hashtable keywords = (Hashtable)this.currentConversationItem["keywords"];
						Hashtable selection = new Hashtable();
						selection["enabled"] = keywords;
						this.blockResponse.on();
						((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).setSelectionMode(this.keywordCallbak, this.keywordOverCallbak, selection);
						((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hideTabs();
						if (RuntimeServices.ToBool(keywords["none"]))
						{
							Hashtable noneOption = null;
							if (keywords["none"] is Array)
							{
								noneOption = (Hashtable)(keywords["none"] as Array)[0];
							}
							else
							{
								noneOption = keywords["none"] as Hashtable;
							}
							this.setDefaultOption(noneOption);
						}
					}
					else if (RuntimeServices.ToBool(this.currentConversationItem["texts"]))
					{
						// Only the first text that passes its conditions decides the branch. A
						// gotoKeywords or gotoTexts with no text of its own is a redirect;
						// otherwise the current item's texts become the options.
						Hashtable chosenText = main.@object.processConditions(this.currentConversationItem["texts"] as Array, this.sc, this.dataLocation)[0] as Hashtable;
						if (RuntimeServices.ToBool(chosenText["gotoKeywords"]) && (!RuntimeServices.ToBool(chosenText["text"]) || RuntimeServices.EqualityOperator(chosenText["text"], string.Empty)))
						{
							this.currentConversationItem = (Hashtable)this.originalData[chosenText["gotoKeywords"]];
							if (this.currentConversationItem["keywords"] is Hashtable && RuntimeServices.ToBool((this.currentConversationItem["keywords"] as Hashtable)["none"]))
							{
								Hashtable noneOption = null;
								if ((this.currentConversationItem["keywords"] as Hashtable)["none"] is Array)
								{
									noneOption = (Hashtable)((this.currentConversationItem["keywords"] as Hashtable)["none"] as Array)[0];
								}
								else
								{
									noneOption = (this.currentConversationItem["keywords"] as Hashtable)["none"] as Hashtable;
								}
								this.setDefaultOption(noneOption);
							}
							Hashtable keywords = (Hashtable)this.currentConversationItem["keywords"];
							Hashtable selection = new Hashtable();
							selection["enabled"] = keywords;
							this.blockResponse.on();
							((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).setSelectionMode(this.keywordCallbak, this.keywordOverCallbak, selection);
							((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hideTabs();
						}
						else if (RuntimeServices.ToBool(chosenText["gotoTexts"]) && (!RuntimeServices.ToBool(chosenText["text"]) || RuntimeServices.EqualityOperator(chosenText["text"], string.Empty)))
						{
							this.currentConversationItem = (Hashtable)this.originalData[chosenText["gotoTexts"]];
							this.generateResponses(this.currentConversationItem);
						}
						else
						{
							this.generateResponses(this.currentConversationItem);
						}
					}
					else
					{
						this.state = "ending";
					}
				}
			}
		}
	}
	
	override public void selectCallbak()
	{
	}
	
	/// <summary>
	/// Runs while the player chooses. The phone follows the diary when the diary moves, and the
	/// countdown runs down by unscaled seconds unless the item sets disableTimer. On expiry, the
	/// first option button is selected, or chooseDefault runs when there are no buttons.
	/// </summary>
	private void waitingResponse()
	{
		if (main.getObject("diaryObject").transform.position.y != this.lastDiaryPosition)
		{
			// Once the diary is at -227 or lower, the phone is no longer moved.
			if (!(main.getObject("diaryObject").transform.position.y <= -227))
			{
				float diaryStatus = ((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).getYStatus();
				// Example: diary status 0.5 with downPhone 10 and upPhone 167 gives y 88.5.
				float phoneY = UnityEngine.Mathf.Lerp(this.downPhone, this.upPhone, diaryStatus);
				Vector3 phoneLocalPosition = main.getObject("Phone").transform.localPosition;
				phoneLocalPosition.y = phoneY;
				main.getObject("Phone").transform.localPosition = phoneLocalPosition;
				Vector3 phonePosition = main.getObject("Phone").transform.position;
				phonePosition.y = phoneY;
				main.getObject("Phone").transform.position = phonePosition;
			}
			this.lastDiaryPosition = main.getObject("diaryObject").transform.position.y;
		}
		if (RuntimeServices.ToBool(this.currentConversationItem["disableTimer"]))
		{
			return;
		}
		float remaining = this.phoneTime.transform.localScale.x - main.@object.getUnscaledDelta();
		Vector3 timerScale = this.phoneTime.transform.localScale;
		timerScale.x = remaining;
		this.phoneTime.transform.localScale = timerScale;
		if (this.phoneTime.transform.localScale.x >= 0)
		{
			return;
		}
		timerScale = this.phoneTime.transform.localScale;
		timerScale.x = 63;
		this.phoneTime.transform.localScale = timerScale;
		// GetChild(0) is the first option parented in generateResponses, which is the last text in
		// authored order.
		if (main.getObject("phoneOptions").activeInHierarchy && main.getObject("phoneOptions").transform.childCount > 0)
		{
			((phoneOptionClick)main.getObject("phoneOptions").transform.GetChild(0).GetComponent(typeof(phoneOptionClick))).select();
		}
		else
		{
			this.chooseDefault();
		}
	}
	
	/// <summary>
	/// Waits for the ring sound to finish and, if item "1" names a waitVar, for the story variable
	/// "&lt;storyId&gt;_&lt;waitVar&gt;" to become truthy. Then it starts the call at item "1".
	/// </summary>
	private void manageRinging()
	{
		if (((AudioSource)main.getObject("telefonoInicioSound").GetComponent(typeof(AudioSource))).isPlaying)
		{
			return;
		}
		if (RuntimeServices.ToBool((this.originalData["1"] as Hashtable)["waitVar"]))
		{
			string waitVarName = this.sc.getStoryId() + "_" + (this.originalData["1"] as Hashtable)["waitVar"];
			if (!RuntimeServices.ToBool(main.@object.getVar(waitVarName)))
			{
				return;
			}
		}
		main.getObject("phoneSoundCalling").SetActive(false);
		this.setConversation((Hashtable)this.originalData["1"]);
	}
	
	/// <summary>
	/// Plays a call that nobody answers. "noAnswer" appears after 3 seconds, and after 5 seconds
	/// the text is reset to "calling", the phone hangs up and moves to y -8000. The state becomes
	/// "none", which Update does not handle. When fakeWait is set, the call stays in its calling
	/// phase until that variable turns falsy; the clock then jumps to 3.1, so "noAnswer" shows at
	/// once and the hang-up follows about 1.9 seconds later.
	/// </summary>
	override public void fakeCall()
	{
		if (!string.IsNullOrEmpty(this.fakeWait))
		{
			if (RuntimeServices.ToBool(main.@object.getVar(this.fakeWait, this.fakeWaitSc)))
			{
				return;
			}
			this.fakeWait = null;
			this.fakeCallTime = 3.1f;
		}
		this.fakeCallTime += myTime.unscaledDeltaTime;
		if (!(this.fakeCallTime <= 3))
		{
			TextMeshPro callingText = (TextMeshPro)main.getObject("phoneSoundCalling").GetComponent(typeof(TextMeshPro));
			object noAnswer = main.@object.getString("phone", "noAnswer");
			if (!(noAnswer is string)) noAnswer = RuntimeServices.Coerce(noAnswer, typeof(string));
			callingText.text = (string)noAnswer;
		}
		if (!(this.fakeCallTime <= 5))
		{
			TextMeshPro callingText = (TextMeshPro)main.getObject("phoneSoundCalling").GetComponent(typeof(TextMeshPro));
			object calling = main.@object.getString("phone", "calling");
			if (!(calling is string)) calling = RuntimeServices.Coerce(calling, typeof(string));
			callingText.text = (string)calling;
			this.fakeCallTime = 0;
			this.hangupPhone();
			Vector3 phonePosition = main.getObject("Phone").transform.position;
			phonePosition.y = -8000;
			main.getObject("Phone").transform.position = phonePosition;
			this.state = "none";
		}
	}
	
	/// <summary>
	/// The checks are separate ifs, so a handler that changes the state lets the next matching
	/// handler run in the same frame. Example: manageResponding setting "ending" runs
	/// endConversation at once, and manageMyResponding setting "waitResponse" starts the countdown
	/// that frame. Reordering these checks changes that timing.
	/// </summary>
	override public void Update()
	{
		if (this.state == "fakeCall")
		{
			fakeCall();
		}
		if (this.state == "ringing")
		{
			manageRinging();
		}
		if (this.state == "responding")
		{
			manageResponding();
		}
		if (this.state == "meResponding")
		{
			manageMyResponding();
		}
		if (this.state == "waitResponse")
		{
			waitingResponse();
		}
		if (this.state == "ending")
		{
			endConversation();
		}
	}
	
	/// <summary>
	/// Typing loop for the player's line, with the same timing scheme as manageResponding but
	/// counting the raw text length. A line of one character or less goes straight to the wait.
	/// After the wait, conversationAfterITalk decides where to go: gotoKeywords gives diary
	/// selection, gotoTexts gives option buttons, any other gotoType loads the goto item, and no
	/// gotoType ends the call.
	/// </summary>
	private void manageMyResponding()
	{
		if (this.textRefMe.maxVisibleCharacters < this.textRefMe.text.Length && this.textRefMe.text.Length > 1)
		{
			if (!(this.charWaitingTime <= this.charWaitingTimeConsuption))
			{
				this.charWaitingTimeConsuption += main.@object.getUnscaledDelta();
			}
			else
			{
				this.textRefMe.maxVisibleCharacters = this.textRefMe.maxVisibleCharacters + 1;
				this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["standardCharacter"]);
				if (this.activeLangIsChinesse)
				{
					this.charWaitingTime = 0.08f;
				}
				this.charWaitingTimeConsuption = 0;
				string cleanText = this.textRefMe.text;
				string previousChar = null;
				if (this.textRefMe.maxVisibleCharacters > 0 && !string.IsNullOrEmpty(cleanText))
				{
					previousChar = cleanText.Substring(this.textRefMe.maxVisibleCharacters - 1, 1);
				}
				string nextChar = null;
				if (cleanText.Length > 1 && this.textRefMe.maxVisibleCharacters < cleanText.Length)
				{
					nextChar = cleanText.Substring(this.textRefMe.maxVisibleCharacters, 1);
				}
				if (previousChar == "." && nextChar != "." && cleanText.Length > 1)
				{
					string beforeDot = string.Empty;
					if (this.textRefMe.maxVisibleCharacters - 3 >= 0)
					{
						beforeDot = cleanText.Substring(this.textRefMe.maxVisibleCharacters - 3, 2);
					}
					// After "Sr.", "Mr." or "Dr." the delay stays at standardCharacter. A dot
					// preceded by ". " gets the stop delay.
					if (beforeDot.ToLower() != "sr" && beforeDot.ToLower() != "mr" && beforeDot.ToLower() != "dr")
					{
						if (beforeDot == ". ")
						{
							this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["stopCharacter"]);
						}
						else
						{
							this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["standardCharacter"]);
						}
					}
				}
				// Checked after the dot rule, so "!", ":" and "?" get the stop delay and "," and
				// ";" the comma delay, whatever the dot rule chose.
				if (cleanText.Length > 0)
				{
					if (previousChar == "\"")
					{
						this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["standardCharacter"]);
					}
					if (previousChar == "!")
					{
						this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["stopCharacter"]);
					}
					if (previousChar == ":")
					{
						this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["stopCharacter"]);
					}
					if (previousChar == "?")
					{
						this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["stopCharacter"]);
					}
					if (previousChar == ",")
					{
						this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["commaCharacter"]);
					}
					if (previousChar == ";")
					{
						this.charWaitingTime = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["commaCharacter"]);
					}
				}
			}
		}
		else
		{
			if (!(this.chatInit >= this.esperaTextoCompletado))
			{
				this.chatInit += myTime.unscaledDeltaTime;
			}
			else if (RuntimeServices.ToBool(this.conversationAfterITalk["gotoType"]))
			{
				if (RuntimeServices.EqualityOperator(this.conversationAfterITalk["gotoType"], "gotoKeywords"))
				{
					this.state = "waitResponse";
					this.textRefMe.text = string.Empty;
					this.currentConversationItem = (Hashtable)this.originalData[this.conversationAfterITalk["goto"]];
					Hashtable keywords = (Hashtable)this.currentConversationItem["keywords"];
					Hashtable selection = new Hashtable();
					selection["enabled"] = keywords;
					if (RuntimeServices.ToBool(keywords["none"]))
					{
						Hashtable noneOption = null;
						if (keywords["none"] is Array)
						{
							noneOption = (Hashtable)(keywords["none"] as Array)[0];
						}
						else
						{
							noneOption = keywords["none"] as Hashtable;
						}
						this.setDefaultOption(noneOption);
					}
					this.blockResponse.on();
					((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).setSelectionMode(this.keywordCallbak, this.keywordOverCallbak, selection);
					((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hideTabs();
				}
				else if (RuntimeServices.EqualityOperator(this.conversationAfterITalk["gotoType"], "gotoTexts"))
				{
					UnityEngine.Debug.Log("Pongo conversacion otra 4");
					this.state = "waitResponse";
					this.currentConversationItem = (Hashtable)this.originalData[this.conversationAfterITalk["goto"]];
					this.generateResponses(this.currentConversationItem);
				}
				else
				{
					this.setConversation((Hashtable)this.originalData[this.conversationAfterITalk["goto"]]);
				}
			}
			else
			{
				this.endConversation();
			}
		}
	}
	
	/// <summary>
	/// Caches the text, timer, skip, block and voice components. Every conversation method uses
	/// these references, so Start has to run before a call begins.
	/// </summary>
	override public void Start()
	{
		main.getObject("phoneObjectNormal").gameObject.SetActive(true);
		main.getObject("phoneObjectCallingPhone").gameObject.SetActive(false);
		this.textRefOther = (TextMeshPro)main.getObject("phoneSoundOther").GetComponent(typeof(TextMeshPro));
		this.textRefMe = (TextMeshPro)main.getObject("phoneSoundMe").GetComponent(typeof(TextMeshPro));
		this.textRefTemporal = (TextMeshPro)main.getObject("phoneTemporalResponse").GetComponent(typeof(TextMeshPro));
		this.phoneTime = main.getObject("phoneTime").gameObject;
		this.skip = (BoxCollider)main.getObject("phoneSoundSkip").GetComponent(typeof(BoxCollider));
		main.getObject("modoNocheTelefonoDescolgado").SetActive(false);
		main.getObject("modoNocheTelefonoLevantado").SetActive(false);
		this.textRefOther.text = string.Empty;
		this.textRefMe.text = string.Empty;
		this.blockResponse = (BlockPhoneInterface)main.getObject("phoneBlockTime").GetComponent(typeof(BlockPhoneInterface));
		this.voiceOther = (phoneVoiceInterface)main.getObject("phoneVoice").GetComponent(typeof(phoneVoiceInterface));
	}
	
	/// <summary>
	/// Shows a conversation item as the caller's next line. The phone block comes back to the
	/// origin, the player's text and options are cleared, and the item's text is split on '|' into
	/// parts. The first part is shown at once and the rest are queued. Example: "Hello|Are you
	/// there?" shows "Hello" and then, after it finishes and the wait passes, "Are you there?".
	/// </summary>
	override public void setConversation(Hashtable conversationItem)
	{
		// endConversation moves the block to 30000, so it is put back at 0 here.
		Vector3 blockPosition = main.getObject("phoneBlock").transform.position;
		blockPosition.x = 0;
		main.getObject("phoneBlock").transform.position = blockPosition;
		blockPosition = main.getObject("phoneBlock").transform.position;
		blockPosition.y = 0;
		main.getObject("phoneBlock").transform.position = blockPosition;
		this.skip.enabled = true;
		((Collider)this.textRefMe.gameObject.GetComponent(typeof(Collider))).enabled = true;
		this.textRefMe.text = string.Empty;
		this.conversationAfterITalk = null;
		((TextMeshPro)main.getObject("phoneResponse").GetComponent(typeof(TextMeshPro))).text = string.Empty;
		GameObject options = main.getObject("phoneOptions");
		options.SetActive(false);
		this.currentConversationItem = conversationItem;
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
		Vector3 phonePosition = main.getObject("Phone").transform.position;
		phonePosition.y = -8;
		main.getObject("Phone").transform.position = phonePosition;
		this.lastSelect = 0;
		string text = null;
		Hashtable textItem = null;
		bool useItemEvents = true;
		// When the text is an array of conditional variants, the first passing variant supplies
		// both the text and its events, and the item-level events fallback is skipped.
		if (conversationItem["text"] is Array)
		{
			Array texts = main.@object.processConditions(conversationItem["text"] as Array, this.sc, this.dataLocation);
			if (RuntimeServices.ToBool((texts[0] as Hashtable)["events"]))
			{
				main.@object.events.processEvents((Array)RuntimeServices.Coerce((texts[0] as Hashtable)["events"], typeof(Array)), this.sc);
			}
			object textKey = (texts[0] as Hashtable)["text"];
			if (!(textKey is string)) textKey = RuntimeServices.Coerce(textKey, typeof(string));
			text = main.@object.getString((string)textKey);
			textItem = texts[0] as Hashtable;
			useItemEvents = false;
		}
		else
		{
			text = main.@object.getString(conversationItem["text"] as string);
			textItem = conversationItem;
		}
		this.pendingTexts = (Array)(System.Array)text.Split('|');
		this.setOtherText((this.pendingTexts.Shift() as string).Trim());
		this.startTalkEvents = null;
		// onInitTalk runs now. onFinishTalk is only stored, for manageResponding to run after the
		// last part.
		if (RuntimeServices.ToBool(conversationItem["onInitTalk"]))
		{
			this.startTalkEvents = (Array)RuntimeServices.Coerce(conversationItem["onInitTalk"], typeof(Array));
			main.@object.events.processEvents(this.startTalkEvents, this.sc);
		}
		if (RuntimeServices.ToBool(conversationItem["onFinishTalk"]))
		{
			this.finishTalkEvents = (Array)RuntimeServices.Coerce(conversationItem["onFinishTalk"], typeof(Array));
		}
		// An item-level events array also turns off the getEvents fallback, so events are not
		// processed twice for the same item.
		if (RuntimeServices.ToBool(conversationItem["events"]))
		{
			main.@object.events.processEvents(conversationItem["events"] as Array, this.sc);
			useItemEvents = false;
		}
		if (useItemEvents)
		{
			main.@object.events.processEvents(this.getEvents(textItem), this.sc);
		}
	}
	
	/// <summary>
	/// Puts one part of the caller's text on screen for manageResponding. The text is localized,
	/// {%horaActual} becomes the clock's text, and the result goes to TextController, which builds
	/// the cleanText and character events used for typing. Visible characters start at 0 and the
	/// voice goes back to originalVoice.
	/// </summary>
	private void setOtherText(string txt)
	{
		this.esperaTextoCompletado = 2;
		this.textRefOther.text = main.@object.getString(txt);
		this.textRefOther.text = this.textRefOther.text.Replace("{%horaActual}", ((TextMesh)main.getObject("clock").GetComponent(typeof(TextMesh))).text);
		((TextController)this.textRefOther.gameObject.GetComponent(typeof(TextController))).setText(this.textRefOther.text, this.sc);
		this.textRefOther.maxVisibleCharacters = 0;
		this.chatInit = 0;
		this.voice = this.originalVoice;
		this.loadAudio();
		this.state = "responding";
		this.skip.enabled = true;
		((BoxCollider)main.getObject("phoneSoundMe").GetComponent(typeof(BoxCollider))).enabled = false;
		this.loadAudio();
		this.esperaTextoCompletado = 2;
	}
	
	/// <summary>
	/// Calls the three-argument version with type "me", so the phone rings before the call starts.
	/// </summary>
	override public void startConversation(Hashtable data, storyController scRef)
	{
		this.startConversation(data, scRef, "me");
	}
	
	/// <summary>
	/// Starts a call from the data table. Background, music and sound volumes are lowered by 0.5
	/// until endConversation raises them again. Item "1" may supply onCallStart events, which run
	/// now, onCallEnd events, which are stored, and a voice, which defaults to "masculina1". Type
	/// "me" rings first; any other type starts the conversation at once.
	/// </summary>
	override public void startConversation(Hashtable data, storyController scRef, string type)
	{
		main.@object.background1AudioController.addModifyDown(0.5f);
		main.@object.background2AudioController.addModifyDown(0.5f);
		main.@object.musicController.addModifyDown(0.5f);
		main.@object.soundsAudioController.addModifyDown(0.5f);
		this.activeLangIsChinesse = false;
		if (PlayerPrefs.GetString("lang", "en") == "ch" || PlayerPrefs.GetString("lang", "en") == "ko")
		{
			this.activeLangIsChinesse = true;
		}
		main.getObject("desktopBlock").SetActive(true);
		main.getObject("phoneSoundCalling").SetActive(false);
		this.isActive = true;
		this.onCallEnd = null;
		this.conversationActive = true;
		this.originalData = data;
		this.sc = scRef;
		this.uniquePhoneId = (int)myTime.time;
		if (RuntimeServices.ToBool(data["dataLocation"]))
		{
			this.dataLocation = data["dataLocation"] as string;
		}
		if (RuntimeServices.ToBool((data["1"] as Hashtable)["onCallStart"]))
		{
			UnityEngine.Debug.Log("TENGO INIT");
		}
		if (RuntimeServices.ToBool((data["1"] as Hashtable)["onCallStart"]))
		{
			main.@object.events.processEvents((data["1"] as Hashtable)["onCallStart"] as Array, this.sc);
		}
		if (RuntimeServices.ToBool((data["1"] as Hashtable)["onCallEnd"]))
		{
			this.onCallEnd = (data["1"] as Hashtable)["onCallEnd"] as Array;
		}
		main.getObject("phoneObjectNormal").gameObject.SetActive(false);
		main.getObject("modoNocheTelefonoColgado").SetActive(false);
		main.getObject("modoNocheTelefonoDescolgado").SetActive(true);
		main.getObject("modoNocheTelefonoLevantado").SetActive(true);
		main.getObject("phoneObjectCallingPhone").gameObject.SetActive(true);
		this.voice = "masculina1";
		if (RuntimeServices.ToBool((data["1"] as Hashtable)["voice"]))
		{
			object callerVoice = (data["1"] as Hashtable)["voice"];
			if (!(callerVoice is string)) callerVoice = RuntimeServices.Coerce(callerVoice, typeof(string));
			this.voice = (string)callerVoice;
		}
		this.originalVoice = this.voice;
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
		Vector3 phonePosition = main.getObject("Phone").transform.position;
		phonePosition.y = -8;
		main.getObject("Phone").transform.position = phonePosition;
		this.textRefOther.text = string.Empty;
		this.textRefMe.text = string.Empty;
		// Captured here as the phone's lower limit for the diary-following lerp in
		// waitingResponse.
		this.downPhone = this.transform.localPosition.y;
		if (type == "me")
		{
			main.@object.playSound("telefonoInicioSound");
			main.getObject("phoneSoundCalling").SetActive(true);
			this.state = "ringing";
		}
		else
		{
			this.setConversation((Hashtable)this.originalData["1"]);
		}
	}
	
	/// <summary>
	/// Only swaps the phone models and clears isActive; the state is left unchanged.
	/// </summary>
	override public void hangupPhone()
	{
		this.isActive = false;
		main.getObject("phoneObjectNormal").gameObject.SetActive(true);
		main.getObject("phoneObjectCallingPhone").gameObject.SetActive(false);
		main.getObject("modoNocheTelefonoColgado").SetActive(true);
		main.getObject("modoNocheTelefonoDescolgado").SetActive(false);
		main.getObject("modoNocheTelefonoLevantado").SetActive(false);
	}
	
	override public void pickupPhone()
	{
		this.pickupPhone((string)null, (storyController)null);
	}
	
	/// <summary>
	/// Starts a fake call that ends in no answer. An optional story variable, with its
	/// storyController, keeps the call ringing while that variable stays truthy.
	/// </summary>
	override public void pickupPhone(string wait, storyController scw)
	{
		this.fakeWait = null;
		this.fakeWaitSc = null;
		if (!string.IsNullOrEmpty(wait))
		{
			this.fakeWait = wait;
			this.fakeWaitSc = scw;
		}
		this.isActive = true;
		this.state = "fakeCall";
		main.@object.playSound("telefonoInicioSound");
		main.getObject("phoneGenericResponse").SetActive(false);
		main.getObject("phoneObjectNormal").gameObject.SetActive(false);
		main.getObject("phoneObjectCallingPhone").gameObject.SetActive(true);
		main.getObject("modoNocheTelefonoColgado").SetActive(false);
		main.getObject("modoNocheTelefonoDescolgado").SetActive(true);
		main.getObject("modoNocheTelefonoLevantado").SetActive(true);
		((TextMeshPro)main.getObject("phoneSoundMe").GetComponent(typeof(TextMeshPro))).text = string.Empty;
		((TextMeshPro)main.getObject("phoneSoundOther").GetComponent(typeof(TextMeshPro))).text = string.Empty;
		main.getObject("phoneSoundCalling").gameObject.SetActive(true);
		Vector3 phonePosition = main.getObject("Phone").transform.position;
		phonePosition.y = -8;
		main.getObject("Phone").transform.position = phonePosition;
	}
	
	/// <summary>
	/// Plays the player's hang-up reply from the first entry of the "endConversation" item's texts.
	/// That entry's goto becomes the next step once the reply finishes.
	/// </summary>
	override public void endConversationOption()
	{
		main.getObject("desktopBlock").SetActive(false);
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
		Vector3 phonePosition = main.getObject("Phone").transform.position;
		phonePosition.y = -8;
		main.getObject("Phone").transform.position = phonePosition;
		Hashtable endItem = ((this.originalData["endConversation"] as Hashtable)["texts"] as Array)[0] as Hashtable;
		string endText = main.@object.getString(endItem["text"].ToString());
		string gotoKey = endItem["goto"].ToString();
		UnityEngine.Debug.Log("Fin conversacion voy a " + gotoKey);
		Hashtable nextStep = new Hashtable();
		nextStep["gotoType"] = "goto";
		nextStep["goto"] = endItem["goto"];
		this.setMyResponse(endText, nextStep);
	}
	
	/// <summary>
	/// Routes a skip to the line now being typed: the player's line in meResponding, and the
	/// caller's line in waitResponse or responding.
	/// </summary>
	override public void skipText()
	{
		if (this.state == "meResponding")
		{
			skipText("me");
		}
		if (this.state == "waitResponse")
		{
			skipText("other");
		}
		if (this.state == "responding")
		{
			skipText("other");
		}
	}
	
	/// <summary>
	/// When the line is already fully shown, chatInit is set to 50 so the wait is passed. Otherwise
	/// every character is shown and the wait becomes wait + remaining × eachCharacter. Example:
	/// wait 1 and eachCharacter 0.05 with 40 characters left give 3 seconds.
	/// </summary>
	override public void skipText(string type)
	{
		float waitBase = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["wait"]);
		float eachCharacter = RuntimeServices.UnboxSingle((main.genericConfig["textSpeed"] as Hashtable)["eachCharacter"]);
		int remainingChars = this.textRefOther.text.Length - this.textRefOther.maxVisibleCharacters;
		if (type == "me")
		{
			if (this.textRefMe.maxVisibleCharacters == this.textRefMe.text.Length)
			{
				this.chatInit = 50;
			}
			else
			{
				remainingChars = this.textRefMe.text.Length - this.textRefMe.maxVisibleCharacters;
				this.esperaTextoCompletado = waitBase + (float)remainingChars * eachCharacter;
				this.textRefMe.maxVisibleCharacters = 99999;
			}
		}
		if (type == "other")
		{
			this.esperaTextoCompletado = 2;
			if (this.textRefOther.maxVisibleCharacters == this.textRefOther.text.Length)
			{
				this.chatInit = 50;
			}
			else
			{
				remainingChars = this.textRefOther.text.Length - this.textRefOther.maxVisibleCharacters;
				this.esperaTextoCompletado = waitBase + (float)remainingChars * eachCharacter;
				this.textRefOther.maxVisibleCharacters = 99999;
			}
		}
	}
	
	/// <summary>
	/// Ends the call. Audio volumes go back up, the block and phone move far off screen, the option
	/// buttons are destroyed, onCallEnd runs and the state returns to idle. When pauseForced is
	/// set, the story is paused and the flag is cleared.
	/// </summary>
	override public void endConversation()
	{
		main.@object.background1AudioController.addModify("up");
		main.@object.background2AudioController.addModify("up");
		main.@object.musicController.addModify("up");
		main.@object.soundsAudioController.addModify("up");
		Vector3 blockPosition = main.getObject("phoneBlock").transform.position;
		blockPosition.x = 30000;
		main.getObject("phoneBlock").transform.position = blockPosition;
		blockPosition = main.getObject("phoneBlock").transform.position;
		blockPosition.y = 30000;
		main.getObject("phoneBlock").transform.position = blockPosition;
		GameObject optionsRoot = main.getObject("phoneOptions");
		if (optionsRoot.transform.childCount > 0)
		{
			// Counts down from the last child so each index stays valid while the children are
			// destroyed.
			for (int childIndex = optionsRoot.transform.childCount; childIndex > 0; childIndex--)
			{
				UnityEngine.Object.Destroy(optionsRoot.transform.GetChild(childIndex - 1).gameObject);
			}
		}
		main.getObject("desktopBlock").SetActive(false);
		this.conversationActive = false;
		main.@object.playSound("telefonoColgarSound");
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
		Vector3 phonePosition = main.getObject("Phone").transform.position;
		phonePosition.y = 20000;
		main.getObject("Phone").transform.position = phonePosition;
		this.state = "idle";
		if (this.onCallEnd != null)
		{
			main.@object.events.processEvents(this.onCallEnd, this.sc);
		}
		this.shouldFinish = false;
		this.isActive = false;
		this.mustHide = true;
		this.hideStartTime = myTime.time;
		if (this.pauseForced)
		{
			this.sc.pause();
		}
		this.pauseForced = false;
		main.getObject("phoneObjectNormal").gameObject.SetActive(true);
		main.getObject("phoneObjectCallingPhone").gameObject.SetActive(false);
		main.getObject("modoNocheTelefonoColgado").SetActive(true);
		main.getObject("modoNocheTelefonoDescolgado").SetActive(false);
		main.getObject("modoNocheTelefonoLevantado").SetActive(false);
	}
}
