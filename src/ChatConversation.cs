/*
 * Runs one chat conversation of a story as a per-frame state machine. startChat or startFromSave
 * load the chat's units from the story data, and Update then moves the string field status through
 * three phases: the other side typing (otherWritting), a short pause (waitToProcess), and the
 * player's choice. That choice is either a list of clickable options built by responseList or a
 * diary keyword selection opened by setChat or gotoKeywords. The chosen unit is kept in nextStep
 * and its text in definitiveResponse, and processStep posts it and routes to the next unit through
 * the goto, gotoTexts or gotoKeywords keys. addText lays out every bubble, and talkHistory records
 * each line so startFromSave can rebuild the view.
 */
using UnityEngine;
using System.Collections;



[System.Serializable]
public class ChatConversation : MonoBehaviour
{
	/// <summary>
	/// Current state read by Update: "otherWritting", "waitToProcess", "waitingMyResponse",
	/// "sendingVideo" or "waitingUnitIRespond". Any other value, including empty or null, runs the
	/// selection countdown.
	/// </summary>
	string status;
	 GameObject responsesRef;
	 string chatId;
	 GameObject chatRef;
	 public storyController sc;
	 string dataLocation;
	 UnityScript.Lang.Array finishEvents;
	 /// <summary>
	 /// Each entry is a Hashtable with "who" ("me" or "theOther") and "text", the raw untranslated
	 /// string; startFromSave replaces the whole array with saved data.
	 /// </summary>
	 UnityScript.Lang.Array talkHistory=new UnityScript.Lang.Array(); 
	 Hashtable selectedText;
	 /// <summary>
	 /// Unscaled seconds since the current choice was offered; Update auto-picks an option once it
	 /// passes selectTime, and setChat, gotoKeywords and processStep reset it.
	 /// </summary>
	 float lastSelect=0; 
	 float selectTime=30;
	 bool isActive=false;
	 float hideStartTime;
	 Hashtable returnBranch;
	 /// <summary>
	 /// Seconds of extra pause, counted down with Time.deltaTime, before updateOtherWritting runs;
	 /// Update zeroes it whenever it handles waitingMyResponse, so it normally delays only the
	 /// first typing phase.
	 /// </summary>
	 float firstTimeWait=2;
	 GameObject waitGO;
	 /// <summary>
	 /// Set by showUnavailable when the chat app is not installed yet, so that Update plays the
	 /// notification sound the next time the chat is visible and then clears it.
	 /// </summary>
	 bool waitFinishInstall;
	  string definitiveResponse;
	  /// <summary>
	  /// Unit whose text the other side is typing; waitToProcess routes from it once all pieces are
	  /// posted.
	  /// </summary>
	  Hashtable nextChat;
	  /// <summary>
	  /// The player's chosen unit, either a Hashtable or an array of conditioned alternatives;
	  /// processStep consumes it and sets it back to null.
	  /// </summary>
	  object nextStep;
	  bool writting=false;
	  float writtingTime;
	  /// <summary>
	  /// Pieces still to be typed by the other side, made by splitting the unit text on "|";
	  /// updateOtherWritting posts and shifts them one at a time.
	  /// </summary>
	  UnityScript.Lang.Array writtingTexts;
	  bool isSendingVideo=false;
	  float isSendingVideoTime;
	  bool failCharacter=false;
	 public int uniqueChatId;
	  bool waitingMyResponse=false;
	  float waitingMyResponseTime;
	  string waitingMyResponseTxt;
	  bool isInit=false;
	  /// <summary>
	  /// Unit whose options or keywords are currently offered; both keyword callbacks look up its
	  /// "keywords" table.
	  /// </summary>
	  Hashtable currentConversationItem;
	  /// <summary>
	  /// The whole chat from the story data's "chats" table: units keyed by ids such as "1", plus
	  /// "endConversation". Every goto, gotoTexts and gotoKeywords value indexes into it.
	  /// </summary>
	  Hashtable originalData;
	Hashtable chatConfig;
	chatOptionClick waitingUnitIRespondItem;
	SpriteRenderer iconRenderer;
	ChatController chatController;
	BlockPhoneInterface blockResponse;

	public virtual string getChatId() { 
		return chatId;
	}

	public virtual UnityScript.Lang.Array getChatHistory(){
		return talkHistory;
	}
	/// <summary>
	/// isInit makes this idempotent; addText and startFromSave call it directly when a bubble is
	/// added before Unity has run Start, since layout needs chatRef.
	/// </summary>
	public virtual void Start () {		
		if (isInit)
		{
			return;	
		}
		iconRenderer=(main.getObject("desktopChat").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer);
		responsesRef=transform.Find("chatResponsesContainer").gameObject;
		chatRef=transform.Find("chatTextContainer").gameObject;	
		chatController = (main.getObject("Chat").GetComponent(typeof(ChatController)) as ChatController);
		isInit=true;
		blockResponse=(main.getObject("phoneBlockTime").GetComponent(typeof(BlockPhoneInterface)) as BlockPhoneInterface);
	}

	public virtual bool checkActive(){
		return isActive;
	}
	
	/// <summary>
	/// Uses the first entry of the chat's "endConversation" texts. It queues the unit named by its
	/// goto as the other side's reply, then posts its text as the player's line, so the player's
	/// bubble appears now while the reply waits for the typing timer.
	/// </summary>
	public virtual void endConversationOption(){		
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();
		
		var c=(((originalData["endConversation"] as Hashtable)["texts"] as UnityScript.Lang.Array)[0] as Hashtable);		
		setChatWait(originalData[c["goto"]] as Hashtable);	
		addText(c["text"] as string,"me");
	}

	public virtual void endConversation(){
		endConversation(false);
	}

	/// <summary>
	/// byUnavalabilty is true when called from showUnavailable; it skips the end sound and the
	/// finishEvents, and every other step runs in both cases.
	/// </summary>
	public virtual void endConversation(bool byUnavalabilty){
		chatRef.transform.localPosition = chatRef.transform.localPosition=new Vector3(chatRef.transform.localPosition.x, chatRef.transform.localPosition.y, (float)(-1));		
		
		if (!byUnavalabilty){
			main.playSoundFromResources("alpha/Fin de chat");
		}
		
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();
		((main.getObject("Chat").GetComponent(typeof(ChatController)) as ChatController)).endConversation(sc);		
		// Clearing isActive stops the selection countdown in Update's default branch.
		isActive=false;
		hideStartTime=myTime.time;		
		
		var tempResponsesRef=transform.Find("chatResponsesContainer").gameObject;
		if (tempResponsesRef.transform.childCount>0) {
			// Destroys the option objects from the last child down; Unity removes them at the end
			// of the frame.
			for( int n=tempResponsesRef.transform.childCount; n>0; n--) {				
				GameObject.Destroy(tempResponsesRef.transform.GetChild(n-1).gameObject);
			}
		}		
		var tempHashtable=sc.getStoryData();
		var chatsHash=(tempHashtable["chats"] as Hashtable);
		var c=(chatsHash[chatId] as Hashtable);
		
		// finishEvents are read from unit "1" of this chat in the current story data, not from the
		// current unit; a chat missing from the table skips them.
		if (!byUnavalabilty && c != null && isSet((c["1"] as Hashtable)["finishEvents"]))
		{
			main.@object.events.processEvents((c["1"] as Hashtable)["finishEvents"] as UnityScript.Lang.Array, sc);
		}

		main.getObject("chatSkipText").SetActive(false);
		var chatTimeRef=transform.Find("chatTime").gameObject;
		// Collapses the countdown bar to zero width.
		chatTimeRef.transform.localScale=new Vector3(0, chatTimeRef.transform.localScale.y, chatTimeRef.transform.localScale.z);
	}

	public virtual void addText(string text,string who){
		addText(text, who, false);
	}
	/// <summary>
	/// who must be "me", "theOther" or "unavailable". Only these instantiate a bubble template,
	/// each with its own sound (silent while main.isInitFromSaving) and its own x position.
	/// breakLine marks the bubble as a continuation line, which tightens spacing in the relayout
	/// below.
	/// </summary>
	public virtual void addText(string text,string who,bool breakLine ){
		if (!isInit)
		{
			Start();
		}
		GameObject newChatRef=null;
		if (who=="me")
		{
			if (!main.isInitFromSaving)
			{
				main.playSoundFromResources("alpha/Knock Notification 11");
			}
			newChatRef=GameObject.Instantiate(main.getObject("tplchatTextMe"));		
		}
		if (who=="theOther")
		{
			if (!main.isInitFromSaving)
			{
				main.playSoundFromResources("alpha/Knock Notification 14");
			}
			newChatRef=GameObject.Instantiate(main.getObject("tplchatTextOther"));
		}
		if (who=="unavailable"){
			newChatRef=GameObject.Instantiate(main.getObject("tplchatTextUnavailable"));			
		}
		
		var chatTextController=(newChatRef.transform.Find("chatText").gameObject.GetComponent(typeof(TextController)) as TextController);
	
		chatTextController.isBreakLine=breakLine;
		chatTextController.setText(text, sc);
		
		// A text that TextMeshPro wraps onto several lines becomes one bubble per rendered line.
		// The characters from firstCharacterIndex to lastCharacterIndex of each line are copied
		// and passed back to addText, with breakLine true for every line but the first, and the
		// multi-line bubble is destroyed. Example: text wrapped onto 3 lines gives 3 single-line
		// bubbles, the last two marked as continuations.
		var countLines=((newChatRef.transform.Find("chatText")).GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).textInfo.lineCount;
		var isPrevLineBreak=false;
		if (countLines>1){			
			for (int n = 0; n < countLines; n++)
			{
				var firstIdx=((newChatRef.transform.Find("chatText")).GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).textInfo.lineInfo[n].firstCharacterIndex;
				var lastIdx=((newChatRef.transform.Find("chatText")).GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).textInfo.lineInfo[n].lastCharacterIndex;
				var tempText="";
				for (int m=firstIdx;m<=lastIdx;m++)
				{
					tempText+=((newChatRef.transform.Find("chatText")).GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).textInfo.characterInfo[m].character;
				}
				addText(tempText,who,isPrevLineBreak);
				isPrevLineBreak=true;
			}
			GameObject.Destroy(newChatRef);
		}else{
			// Only single-line bubbles are parented and laid out; the loop below repositions every
			// child of chatRef, not just the new one.
			newChatRef.transform.parent=chatRef.transform;

		// y and z are zeroed before x is set by speaker; the relayout loop sets the final y.
		float posY=0;
		newChatRef.transform.localPosition=new Vector3(newChatRef.transform.localPosition.x, posY,  newChatRef.transform.localPosition.z);
		newChatRef.transform.localPosition=new Vector3(newChatRef.transform.localPosition.x, newChatRef.transform.localPosition.y,  0);
		if (who=="me"){
			newChatRef.transform.localPosition=new Vector3(90.5f, newChatRef.transform.localPosition.y,  newChatRef.transform.localPosition.z);
		}
		if (who=="theOther"){
			newChatRef.transform.localPosition=new Vector3(-35.5f, newChatRef.transform.localPosition.y,  newChatRef.transform.localPosition.z);
		}
		if (who=="unavailable"){
			newChatRef.transform.localPosition=new Vector3(25, newChatRef.transform.localPosition.y,  newChatRef.transform.localPosition.z);
		}
		float tempPosY=-16;
		string prev=null;
		string nxt=null;
		var pastBreak=false;

		for (var i=chatRef.transform.childCount-1;i>=0;i--){
			var item=chatRef.transform.GetChild(i).gameObject;
			if ((chatRef.transform.GetChild(i).gameObject as GameObject).transform.Find("chatText")){
				var txt=((item.transform.Find("chatText")).GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro);
				var txtC=((item.transform.Find("chatText")).GetComponent(typeof(TextController)) as TextController);
				txt.ForceMeshUpdate();				
				chatRef.transform.GetChild(i).gameObject.transform.localPosition=new Vector3(chatRef.transform.GetChild(i).gameObject.transform.localPosition.x, chatRef.transform.GetChild(i).gameObject.transform.localPosition.y,  0);
				nxt="they";
				// Speaker is inferred from the object name: clones of the "Me" template count as
				// "me", and everything else, unavailable notices included, counts as "they".
				if (item.name.Contains("Me")){
					nxt="me";
				}
				if (string.IsNullOrEmpty(prev)){
				}else if (prev == nxt){
					tempPosY+=6;
				}else{
					tempPosY+=8;
				}
				if (pastBreak){
					tempPosY-=1;
				}
				pastBreak = txtC.isBreakLine;
			}else{
				tempPosY+=8;
			}
			prev=nxt;

			chatRef.transform.GetChild(i).gameObject.transform.localPosition=new Vector3(chatRef.transform.GetChild(i).gameObject.transform.localPosition.x,tempPosY,   chatRef.transform.GetChild(i).gameObject.transform.localPosition.z);
			// Bubbles pushed above y 17 are deactivated because they have scrolled out of the
			// visible area.
			if (chatRef.transform.GetChild(i).gameObject.transform.localPosition.y>17){
				chatRef.transform.GetChild(i).gameObject.SetActive(false);
			}
			
			// Unavailable notices are drawn 4 lower than their slot; tempPosY itself is unchanged,
			// so the offset does not carry to older bubbles.
			if (item.name.Contains("Unavailable")){
				var tempPosY2=chatRef.transform.GetChild(i).gameObject.transform.localPosition.y-4;
				chatRef.transform.GetChild(i).gameObject.transform.localPosition=new Vector3(chatRef.transform.GetChild(i).gameObject.transform.localPosition.x, tempPosY2,  chatRef.transform.GetChild(i).gameObject.transform.localPosition.z);
			}
		}
		}
	}

	/// <summary>
	/// Starts the other side's typing phase for unit c. The text chosen by getText is translated,
	/// has its placeholders replaced and is split on "|", so that each piece posts as its own
	/// message. The raw text goes into talkHistory at once, and onInitTalk events fire before any
	/// piece appears.
	/// </summary>
	public virtual void setChatWait(Hashtable c){
		nextChat=c;
		status="otherWritting";
		main.getObject("chatSkipText").SetActive(true);
		writtingTime=0;		
		selectedText=getText(c);
		writtingTexts= new UnityScript.Lang.Array(TextController.replaceText(main.@object.getString(selectedText["text"] as string), sc, null).Split("|"[0]));

		var historyItem=new Hashtable();
		historyItem["who"]="theOther";
		historyItem["text"]=selectedText["text"];
		talkHistory.push(historyItem);
		if (isSet(selectedText["onInitTalk"]))
		{
			main.@object.events.processEvents((selectedText["onInitTalk"] as UnityScript.Lang.Array), sc);
		}
		// An empty first piece sets writtingTime to 400, so updateOtherWritting posts it without
		// the usual delay as long as the configured wait plus duration stay below 400 seconds.
		if (object.Equals(writtingTexts[0], string.Empty)){
			writtingTime=400;
		}
	}

	/// <summary>
	/// Uses the Boo runtime truthiness conversion; null, and therefore a missing Hashtable key,
	/// counts as unset.
	/// </summary>
	static bool isSet(object value){
		return Boo.Lang.Runtime.RuntimeServices.ToBool(value);
	}

	/// <summary>
	/// When "text" is an array of conditioned alternatives, returns the first unit
	/// processConditions yields; otherwise the unit itself carries the text.
	/// </summary>
	Hashtable getText(Hashtable c){
		Hashtable finalText=null;
		if ( c["text"] is UnityScript.Lang.Array){
			var units=main.@object.processConditions(c["text"] as UnityScript.Lang.Array, sc, dataLocation);
			finalText=units[0] as Hashtable;
		}else{
			finalText=c;
		}
		return finalText;
	}
	void emptyResponses(){
		var tempResponsesRef=transform.Find("chatResponsesContainer").gameObject;
		if (tempResponsesRef.transform.childCount>0) {
			for( int n=tempResponsesRef.transform.childCount; n>0; n--) {				
				GameObject.Destroy(tempResponsesRef.transform.GetChild(n-1).gameObject);
			}
		}
	}

	/// <summary>
	/// Clears the hover preview text and disables its collider.
	/// </summary>
	public virtual void emptyOverText(){
		(main.getObject("chatOverText").GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=string.Empty;
		((main.getObject("chatOverText").GetComponent(typeof(BoxCollider)) as BoxCollider)).enabled=false;
	}

	/// <summary>
	/// Hover handler for diary keywords: shows in chatOverText the text that choosing the keyword
	/// would send, without changing any state. A null or non-main keyword clears the preview and
	/// shows the generic response line again. Lookup goes to the keyword's own entry first, then
	/// "default", and "{%word}" in the keyword's own text is replaced with the keyword's displayed
	/// text.
	/// </summary>
	public virtual void keywordOverCallbak(keywordInterface kw){
		if (!kw || !kw.isMain){
			emptyOverText();
			transform.Find("chatGenericResponse").gameObject.SetActive(true);
		}else{
			string tempText=null;	
			var kwHash=(currentConversationItem["keywords"] as Hashtable);		
			transform.Find("chatGenericResponse").gameObject.SetActive(false);

			// endConversation is handled before the keywords table is consulted, so it works even
			// when the unit does not list it.
			if (kw.id=="endConversation"){				
				var c=originalData["endConversation"] as Hashtable;
				tempText=((c["texts"] as UnityScript.Lang.Array)[0] as Hashtable)["text"] as string;				
				(main.getObject("chatOverText").GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=main.@object.getString(tempText);
				((main.getObject("chatOverText").GetComponent(typeof(BoxCollider)) as BoxCollider)).enabled=true;
				return;
			}			
			if (isSet(kwHash[kw.id])){
				if (kwHash[kw.id] is UnityScript.Lang.Array){
					var units=main.@object.processConditions(kwHash[kw.id] as UnityScript.Lang.Array, sc, dataLocation);
					tempText=(units[0] as Hashtable)["text"] as string;
				}else{
					tempText=(kwHash[kw.id] as Hashtable)["text"] as string;
				}

				tempText=tempText.Replace("{%word}", (kw as keywordInterface).text);				
				(main.getObject("chatOverText").GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=main.@object.getString(tempText);
				((main.getObject("chatOverText").GetComponent(typeof(BoxCollider)) as BoxCollider)).enabled=true;
			}else if(isSet(kwHash["default"])){
				var tempUnit=kwHash["default"] as Hashtable;
				if (tempUnit["text"] is UnityScript.Lang.Array){
					var units=main.@object.processConditions(tempUnit["text"] as UnityScript.Lang.Array, sc, dataLocation);
					tempText=(units[0] as Hashtable)["text"] as string;
				}else{
					tempText=tempUnit["text"] as string;
				}				
				(main.getObject("chatOverText").GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=main.@object.getString(tempText);
				((main.getObject("chatOverText").GetComponent(typeof(BoxCollider)) as BoxCollider)).enabled=true;
			}else{
				tempText="No definido";			
			}			
		}
	}

	/// <summary>
	/// Sends nextStep and routes onward. For an array step, only the first unit returned by
	/// processConditions supplies text and goto. A Hashtable step checks gotoKeywords, then
	/// gotoTexts, then goto, in that order. After the text posts as the player's bubble and the
	/// step's events fire, gotoKeywords or gotoTexts open their unit at once through setChat, while
	/// goto queues it as the other side's reply through setChatWait.
	/// </summary>
	void processStep(){
		var tempResKw=string.Empty;
		var tempResNext=string.Empty;
		var tempResTxt=string.Empty;
		var tempResTxt2=string.Empty;
		Hashtable responseHashtable=null;
		if (nextStep is UnityScript.Lang.Array){
			var units=main.@object.processConditions((nextStep as UnityScript.Lang.Array), sc, dataLocation);
			tempResTxt2=(units[0] as Hashtable)["text"] as string;
			tempResNext=(units[0] as Hashtable)["goto"] as string;
			responseHashtable=units[0] as Hashtable;
		}else{
			if (isSet((nextStep as Hashtable)["gotoKeywords"])){
				tempResKw=(nextStep as Hashtable)["gotoKeywords"] as string;
			}else if(isSet((nextStep as Hashtable)["gotoTexts"])){
				tempResTxt=(nextStep as Hashtable)["gotoTexts"] as string;
			}else{
				tempResNext=((nextStep as Hashtable)["goto"] as string);
			}
			tempResTxt2=getText(nextStep as Hashtable)["text"] as string;
			responseHashtable=(nextStep as Hashtable);
		}

		addText(tempResTxt2,"me");		
		main.playSoundFromResources("Chat", 0.8f);

		if (isSet(responseHashtable["events"])){
			main.@object.events.processEvents(responseHashtable["events"] as UnityScript.Lang.Array, sc);
		}

		if (!string.IsNullOrEmpty(tempResKw)){
			setChat(originalData[tempResKw] as Hashtable);			
		}else if(!string.IsNullOrEmpty(tempResTxt)){

			setChat(originalData[tempResTxt] as Hashtable);	
		}else{

			setChatWait(originalData[tempResNext] as Hashtable);	
		}

		nextStep=null;
		definitiveResponse=null;
		lastSelect=0;

	}
	/// <summary>
	/// Click handler given to the diary. It restores the chat window bar on every call, even for a
	/// null keyword. A main keyword closes the diary and preview and takes its response from the
	/// unit's keyword entry or its "default" entry. The response is recorded in talkHistory, and
	/// status becomes waitingMyResponse so the next Update sends it through processStep.
	/// </summary>
	public virtual void keywordCallbak(keywordInterface kw){
		main.getObject("ChatBar/windowBar").SetActive(true);
		if (!kw){
			return;
		}
		if ((!kw && string.IsNullOrEmpty(kw.id)) || !kw.isMain){
			return;
		}


		transform.Find("chatGenericResponse").gameObject.SetActive(false);
		(main.getObject("chatOverText").GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=string.Empty;
		((main.getObject("chatOverText").GetComponent(typeof(BoxCollider)) as BoxCollider)).enabled=false;
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();

		string tempText=null;
		var kwHash=(currentConversationItem["keywords"] as Hashtable);		
		if(kw.id=="endConversation"){			
			endConversationOption();
			return;
		}
		
		if (isSet(kwHash[kw.id])){
			
			if (kwHash[kw.id] is UnityScript.Lang.Array){
				var units=main.@object.processConditions(kwHash[kw.id] as UnityScript.Lang.Array, sc, dataLocation);
				tempText=(units[0] as Hashtable)["text"] as string;
				definitiveResponse=tempText;
			}else{
				tempText=(kwHash[kw.id] as Hashtable)["text"] as string;
				definitiveResponse=tempText;
			}
			nextStep=kwHash[kw.id];
		}else if (isSet(kwHash["default"])){
			var tempUnit=kwHash["default"] as Hashtable;
			tempText=getText(tempUnit)["text"] as string;
			definitiveResponse=tempText;
			nextStep=tempUnit;
		}else{
			// A keyword without its own or a default entry is logged and ignored.
			tempText="No definido";
			Debug.Log("NO ESTA CONFIGURADO");
			return;
		}

		var historyItem=new Hashtable();
		historyItem["who"]="me";
		historyItem["text"]=tempText;
		talkHistory.push(historyItem);
		status="waitingMyResponse";
		main.getObject("chatSkipText").SetActive(true);

		// For an image keyword the step is processed immediately, which already queues the reply
		// and sets otherWritting. status is then overridden to sendingVideo, so the reply starts
		// typing only after updateSendingVideo finishes its 4-second animation.
		if (kw.isImage)
		{
			updateWritingMyResponse();
			status="sendingVideo";					
			isSendingVideoTime=0;
		}

		// In the image case this also resets the 400 that setChatWait may have set.
		writtingTime=0;

	}

	/// <summary>
	/// Stores an option's response as the pending step and text and clears the option list; the
	/// next Update sends it through updateWritingMyResponse.
	/// </summary>
	public virtual void setResponse(Hashtable res){
		emptyResponses();
		var tempResTxt=string.Empty;
		if ((object)res is UnityScript.Lang.Array){
			var units=main.@object.processConditions((object)res as UnityScript.Lang.Array, sc, dataLocation);
			tempResTxt=(units[0] as Hashtable)["text"] as string;

		}else{
			tempResTxt=res["text"] as string;
		}

		definitiveResponse=tempResTxt;
		nextStep=res;
		status="waitingMyResponse";
		main.getObject("chatSkipText").SetActive(true);
	}
	
	/// <summary>
	/// Opens diary keyword answering again for the unit being answered (chatSelectKeyword), as
	/// setChat and gotoKeywords open it. A unit that takes no keywords leaves the diary closed.
	/// </summary>
	public virtual void openKeywords()
	{
		if (currentConversationItem==null || !isSet(currentConversationItem["keywords"])){
			return;
		}
		var opnKeyHash=new Hashtable();
		opnKeyHash["enabled"]=currentConversationItem["keywords"];
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).setActiveStory(sc);
		main.getObject("ChatBar/windowBar").SetActive(false);
		// Same placement as in setChat and gotoKeywords: the chat window moves to x -305, y 72.5
		// beside the diary.
		main.getObject("Chat").transform.localPosition=new Vector3(-305, 72.5f, main.getObject("Chat").transform.localPosition.z);
		blockResponse.on();
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).setSelectionMode(keywordCallbak, keywordOverCallbak, opnKeyHash);
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hideTabs();
	}
	/// <summary>
	/// Builds clickable options from the unit's "texts". The entries are copied and reversed before
	/// processConditions, then laid out downward from y -38 with a step of round(20 / unit count).
	/// For 3 units the step is round(6.67) = 7, giving -38, -45, -52. The count includes units
	/// later skipped for empty text.
	/// </summary>
	void responseList(Hashtable what){			
		var responsesRef=transform.Find("chatResponsesContainer").gameObject;
		
		emptyResponses();		
		var originalUnit=(what["texts"] as UnityScript.Lang.Array);
		var handleUnit=new UnityScript.Lang.Array();
		foreach (Hashtable i in originalUnit)
		{
			handleUnit.push(i);
		}
		var handleUnitInverted=new UnityScript.Lang.Array(handleUnit.length);
		var c=handleUnit.length-1;		
		for (var i=0; i<handleUnit.length; i++){
			handleUnitInverted[c]=(handleUnit[i] as Hashtable);
			c--;
		}
		var units=main.@object.processConditions(handleUnitInverted, sc, dataLocation);
		
		int n=0;
		GameObject tempres=null;
		var distance=Mathf.Round(20/((units.length*1.0f)));				
		float nextYPos=-38;
		foreach (Hashtable response in units){
			var timesOk=true;

			// neededMoney may contain a "%" placeholder resolved by replaceText, and the result
			// must parse as an int. When main.money is lower, the option stays visible but
			// unclickable and gets a red suffix.
			if (isSet(response["neededMoney"])){
				var neededMoney=0;
				if ((response["neededMoney"] as string).Contains("%")){
					neededMoney=int.Parse((TextController.replaceText(response["neededMoney"] as string, null, null) ));
				}else{
					neededMoney=int.Parse((response["neededMoney"] as string));
				}
				if (main.money<neededMoney){
					timesOk=false;
				}
			}
			UnityScript.Lang.Array tempTxt=null;
			var responseText=string.Empty;
			if (response["text"] is UnityScript.Lang.Array){
				tempTxt=main.@object.processConditions(response["text"] as UnityScript.Lang.Array, sc, dataLocation);
				responseText=(tempTxt[0] as Hashtable)["text"] as string;
				
			}else{
				responseText=main.@object.getString(response["text"] as string);
			}
			// Units whose resolved text is empty produce no option and do not count toward n.
			if (responseText==string.Empty){
				continue;
			}
			tempres=GameObject.Instantiate(main.getObject("tplchatResponseOption"));
				
			var finalText=TextController.replaceText(main.@object.getString(responseText), sc, null);
			if (!timesOk){
				finalText=finalText+"  <color=red>("+main.@object.getString("misc2_optionNoFunds~")+")</color>";
			}
			(tempres.GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=finalText;					
			((tempres.GetComponent(typeof(chatOptionClick)) as chatOptionClick)).sc=sc;
			(tempres.GetComponent(typeof(chatOptionClick)) as chatOptionClick).data=response;
			(tempres.GetComponent(typeof(chatOptionClick)) as chatOptionClick).updateCollider();									
			(tempres.GetComponent(typeof(chatOptionClick)) as chatOptionClick).setClickable(timesOk);

			tempres.transform.SetParent(responsesRef.transform);
			tempres.transform.localPosition=new Vector3(0, tempres.transform.localPosition.y,  tempres.transform.localPosition.z);			
			tempres.transform.localPosition=new Vector3(tempres.transform.localPosition.x, nextYPos,  tempres.transform.localPosition.z);
			tempres.transform.localPosition=new Vector3(tempres.transform.localPosition.x, tempres.transform.localPosition.y,  0);
			nextYPos-=distance;
			n++;
		}
		// With exactly one shown option there is no real choice: it is hidden, and Update chooses
		// it after waitingTimeUntilIRespond seconds. Zero or several options take the else branch.
		if (n==1){			
			tempres.SetActive(false);
			waitingUnitIRespondItem=(tempres.GetComponent(typeof(chatOptionClick)) as chatOptionClick);
			writtingTime=0;
			main.getObject("chatSkipText").SetActive(true);
			status="waitingUnitIRespond";
		}else{	
			blockResponse.on();
		}
	}

	/// <summary>
	/// Picks the generic response as though its keyword had been clicked, using the
	/// keywordInterface found on the generic response template.
	/// </summary>
	public virtual void chooseDefault(){
		var tempClick=main.getObject("tplchatGenericResponse").GetComponent(typeof(keywordInterface))  as keywordInterface;
		keywordCallbak(tempClick);
	}

	/// <summary>
	/// Enters unit c with no typing phase, treating a null unit as an empty one. A unit with "end"
	/// ends the chat. One with "keywords" opens the diary in selection mode, and its "none" entry
	/// adds a red-prefixed generic response line that the countdown picks on timeout. One with
	/// "texts" shows them as options, and a unit with none of these ends the chat.
	/// </summary>
	public virtual void setChat(Hashtable c){
		if (c==null){
			c=new Hashtable();
			c["text"]=string.Empty;
		}
			
		lastSelect=0;
		if (isSet(c["returnBranch"])){
			returnBranch=c;
		}
		if (isSet(c["end"])){			
			emptyResponses();
			endConversation();
		}else{

			currentConversationItem=c;
			if (isSet(c["keywords"])){
				emptyResponses();
				var opnKeyHash=new Hashtable();				
				opnKeyHash["enabled"]=c["keywords"];
				var kwHash=(c["keywords"] as Hashtable);
				if (isSet(kwHash["none"])){
					Hashtable rKeyHash;
					
					
					// For an array "none" entry only its first element is used, without running
					// conditions.
					if (kwHash["none"] is UnityScript.Lang.Array){
						rKeyHash=((kwHash["none"] as UnityScript.Lang.Array)[0] as Hashtable);					
					}else{
						rKeyHash=kwHash["none"] as Hashtable;
					}


					transform.Find("chatGenericResponse").gameObject.SetActive(true);
					var endChatText=(string)main.@object.getString("misc", "hangUpPhone");
					if (isSet(rKeyHash["endText"])){
						endChatText=main.@object.getString(rKeyHash["endText"] as string);
					}
					(transform.Find("chatGenericResponse").gameObject.GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text= "<color=red>("+endChatText+")</color> "+main.@object.getString(rKeyHash["text"] as string);					
				}
					
				(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).setActiveStory(sc);
				
				main.getObject("ChatBar/windowBar").SetActive(false);

				main.getObject("Chat").transform.localPosition=new Vector3(-305, main.getObject("Chat").transform.localPosition.y, main.getObject("Chat").transform.localPosition.z);
				main.getObject("Chat").transform.localPosition=new Vector3(main.getObject("Chat").transform.localPosition.x, 72.5f, main.getObject("Chat").transform.localPosition.z);


				blockResponse.on();

				(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).setSelectionMode(keywordCallbak, keywordOverCallbak, opnKeyHash);
				(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hideTabs();
		
			}else{
				if (!isSet(c["texts"])){
					emptyResponses();
					endConversation();
				}else{
					responseList(currentConversationItem);
				}
			}
		}
	}
	public virtual void showAvailable(){
		(transform.Find("chatTextUnavailable")).gameObject.SetActive(false);
	}
	/// <summary>
	/// Shows the contact as unavailable and ends the chat with no end sound or finish events. If
	/// the desktop chat app is not installed yet, the notification sound is deferred to Update
	/// through waitFinishInstall.
	/// </summary>
	public virtual void showUnavailable(){
		Debug.Log("showUnavailable");
		(transform.Find("chatTextUnavailable")).gameObject.SetActive(true);
		if (!(main.getObject("desktopChat").GetComponent(typeof(installAppInterface)) as installAppInterface).appInstalled)
		{			
			waitFinishInstall=true;
		}else{
			main.playSoundFromResources("alpha/Knock Notification 8");
		}
		endConversation(true);
	}
	public virtual storyController getStoryController() { 
		return sc;
	}

	/// <summary>
	/// Fills a chat selector template from the chatConfig entry named by the first unit's "config".
	/// It sets a sprite from the configured image (pivot at centre, 100 pixels per unit), the name
	/// text, the diary keyword action when relatedKeyword is set, the availability conditions and
	/// the story controller. Without originalData it does nothing.
	/// </summary>
	public virtual void setImage(GameObject tpl) {
		//PRECONDITION
		if (originalData==null)
		{
			return;
		}
		var firstUnit=(originalData["1"] as Hashtable);
		var conf=firstUnit["config"] as string;
		var data=sc.getStoryData();
		var imageChatData=(((data["chatConfig"] as Hashtable)[conf]as Hashtable) as Hashtable)["image"] as string;
		Texture2D imageChatTexture=main.loadImage(imageChatData);
		Rect rec = new Rect(0, 0, imageChatTexture.width, imageChatTexture.height);
		Sprite spriteToUse = Sprite.Create(imageChatTexture, rec, new Vector2(0.5f,0.5f), 100);
  		var oriObject=(tpl.transform.Find("tplchatSelectorImage").gameObject as GameObject);
        (oriObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = spriteToUse;

		var oriObject2=(tpl.transform.Find("tplchatSelectorName").gameObject.GetComponent(typeof(TextController)) as TextController);
		oriObject2.setText(((data["chatConfig"] as Hashtable)[conf]as Hashtable)["name"] as string, null);

		var oriObject3=(((data["chatConfig"] as Hashtable)[conf]as Hashtable)["relatedKeyword"] as string);
		if (!string.IsNullOrEmpty(oriObject3)){
			(tpl.GetComponent(typeof(chatSelectorInterface)) as chatSelectorInterface).actionClick=(main.getObject("diaryStory/diary"+sc.getStoryId()+"/diaryWord"+oriObject3+"Action").GetComponent(typeof(KeywordActionInterface)) as KeywordActionInterface);
		}
		
		(tpl.GetComponent(typeof(chatSelectorInterface)) as chatSelectorInterface).availability=((data["chatConfig"] as Hashtable)[conf]as Hashtable)["availability"] as UnityScript.Lang.Array;
		(tpl.GetComponent(typeof(chatSelectorInterface)) as chatSelectorInterface).sc=sc;
	}

	/// <summary>
	/// Returns true while the ChatConversation on this GameObject is active. Otherwise it returns
	/// the "availability" value of the first unit processConditions yields, or true when none is
	/// returned. The result is an object, which callers test with isSet.
	/// </summary>
	public virtual object checkAvailability(UnityScript.Lang.Array avail){
		object r;
		if (((this.GetComponent(typeof(ChatConversation)) as ChatConversation)).checkActive())		{
			r=true;
		}else{
			var myAvail=main.@object.processConditions(avail, sc, null);
			if (myAvail.length>0){									
				r=(myAvail[0] as Hashtable)["availability"];							
			}else{
				r=true;
			}
		}
		return r;
	}

	/// <summary>
	/// Restores a saved chat: talkHistory becomes the saved "texts" array and every entry is
	/// redrawn, split on "|" as in setChatWait. Each replayed piece is marked breakLine, so gaps in
	/// the redrawn history are 1 smaller than between separately sent live messages. status, the
	/// timers and isActive are not set here.
	/// </summary>
	public virtual void startFromSave(storyController sController, Hashtable data, string chatId){
		talkHistory=data["texts"] as UnityScript.Lang.Array;
		chatConfig=main.genericConfig["chat"] as Hashtable;
		sc=sController;
		this.chatId=chatId;
		
		var tempHashtable=sc.getStoryData();

		originalData=(tempHashtable["chats"] as Hashtable)[this.chatId] as Hashtable;
		for(var n=0;n<talkHistory.length;n++){
			var unit=(talkHistory[n] as Hashtable);
			var finalText=main.@object.getString(unit["text"] as string);
			var tempTxts=TextController.replaceText(finalText, sc, null).Split("|"[0]);
			for (var n2=0;n2<tempTxts.Length;n2++){
				addText(tempTxts[n2] as string, unit["who"] as string, true);
			}
			
		}	

		// addText already calls Start when needed, so this call matters only for an empty history.
		if (!isInit){
			Start();
		}
		if (!chatRef){
			Debug.Log("Error cargando chat "+sController.getStoryId()+" this.chatRef "+chatRef);
			Debug.Log(chatRef);			
		}else{
			(chatRef.transform.parent.Find("chatTextUnavailable")).gameObject.SetActive(false);
			(chatRef.transform.parent.Find("chatTextWritting")).gameObject.SetActive(false);
			(chatRef.transform.parent.Find("chatTextSending")).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens chat id from the story data and marks it active. It first checks availability, then
	/// adds a separator if the container already holds older bubbles. The chat then starts either
	/// with the player's line, when the first unit has "who", or with the other side typing unit
	/// "1". Unit "1"'s events fire after that first step is queued.
	/// </summary>
	public virtual void startChat(string id, storyController sController){
		if (!chatRef){
			chatRef=transform.Find("chatTextContainer").gameObject;
		}
		
		chatConfig=main.genericConfig["chat"] as Hashtable;
		(main.getObject("chatOverText").GetComponent(typeof(BoxCollider)) as BoxCollider).enabled=false;
		(transform.Find("chatTextSending")).gameObject.SetActive(false);
		(transform.Find("chatTextWritting")).gameObject.SetActive(false);		
		(transform.Find("chatGenericResponse")).gameObject.SetActive(false);		
		chatId = id;
		// Differs per call: the current time times a random factor in [0, 100], truncated to int.
		uniqueChatId=(int)(myTime.time * Random.Range(0f, 100f));		
		returnBranch=null;
		var tempChatRef=transform.Find("chatTextContainer").gameObject;
		sc=sController;
		var tempHashtable=sc.getStoryData();
		
		var chatsHash=(tempHashtable["chats"] as Hashtable);
		var c=(chatsHash[id] as Hashtable);
		var confField=((c["1"] as Hashtable)["config"] as string);		
		var chatConfHash=(tempHashtable["chatConfig"] as Hashtable)[confField] as Hashtable;
		originalData=c;
		chatRef.transform.localPosition=new Vector3(chatRef.transform.localPosition.x, chatRef.transform.localPosition.y, -1);
		// Availability is checked only when the chat's config has an availability array, or for id
		// "fake". An unavailable chat is refused only when the player would write first (first
		// unit's who is "me", or initByMe is set); otherwise it starts normally.
		if (((chatConfHash as Hashtable).ContainsKey("availability") && (chatConfHash["availability"] is UnityScript.Lang.Array)) || id=="fake"){			
			var avaHash=((chatConfHash)["availability"] as UnityScript.Lang.Array);
			if (!isSet(checkAvailability(avaHash))){	
				var myFirstUnit=(c["1"] as Hashtable);					
				if(isSet(myFirstUnit["who"]) && object.Equals(myFirstUnit["who"], "me") || isSet(myFirstUnit["initByMe"])){
					showUnavailable();
					return;
				}				
			}
		}

		(transform.Find("chatTextUnavailable")).gameObject.SetActive(false);
		
		if (tempChatRef.transform.childCount>0) {
			// The separator's y of -21 holds only until the next addText relayout, which gives it
			// the +8 spacing of non-text children.
			var m=GameObject.Instantiate(main.getObject("tplchatSeparator"));
			m.transform.parent=tempChatRef.transform;
			m.transform.localPosition=new Vector3(27, m.transform.localPosition.y, m.transform.localPosition.z);
			m.transform.localPosition=new Vector3(m.transform.localPosition.x, m.transform.localPosition.y, 0);
			m.transform.localPosition=new Vector3(m.transform.localPosition.x, -21, m.transform.localPosition.z);
		}
		
		// Player-initiated chat: the first unit's text, or its first conditioned alternative, is
		// posted as the player's line. The goto of the first conditioned entry in "texts" picks
		// the unit the other side replies with; without a texts array the chat ends at once.
		if (isSet((c["1"] as Hashtable)["who"])){
			Hashtable neFirstUnit=null;
			if ((c["1"] as Hashtable)["text"] is UnityScript.Lang.Array){
				var units=main.@object.processConditions((c["1"] as Hashtable)["text"] as UnityScript.Lang.Array, sc, string.Empty);
				neFirstUnit=(units[0] as Hashtable);
			}else{
				neFirstUnit=((c["1"] as Hashtable) as Hashtable);	
			}

			var historyItem=new Hashtable();
			historyItem["who"]="me";
			historyItem["text"]=neFirstUnit["text"];
			talkHistory.push(historyItem);
			addText(neFirstUnit["text"] as string, "me");							

			if ((c["1"] as Hashtable)["texts"] is UnityScript.Lang.Array){
				var userOpt=main.@object.processConditions((c["1"] as Hashtable)["texts"] as UnityScript.Lang.Array, sc, string.Empty);

				var posNext=(userOpt[0] as Hashtable)["goto"] as string;
				setChatWait(c[posNext] as Hashtable);
			}else{
				endConversation();
			}

		}else{
			setChatWait(c["1"] as Hashtable);
			// Overrides the reset done in setChatWait so the opening message skips its typing
			// delay; firstTimeWait still applies first.
			writtingTime=400;
		}

		if (isSet((c["1"] as Hashtable)["events"])){
			main.@object.events.processEvents((c["1"] as Hashtable)["events"] as UnityScript.Lang.Array, sc);
		}
		isActive=true;
	}

	/// <summary>
	/// Opens diary keyword selection for originalData[index], like the keyword branch of setChat.
	/// The difference is that the generic response label falls back to the "hangUpChat" string
	/// rather than "hangUpPhone". The unit must contain a "keywords" table.
	/// </summary>
	public virtual void gotoKeywords(string index){	
		lastSelect=0;
		emptyResponses();
		currentConversationItem=(originalData[index] as Hashtable);
		var opnKeyHash=new Hashtable();
		opnKeyHash["enabled"]=currentConversationItem["keywords"];
		var kwHash=(currentConversationItem["keywords"] as Hashtable);


		if (isSet(kwHash["none"])){

			Hashtable rKeyHash;
			
			
			if (kwHash["none"] is UnityScript.Lang.Array){
				rKeyHash=((kwHash["none"] as UnityScript.Lang.Array)[0] as Hashtable);					
			}else{
				rKeyHash=kwHash["none"] as Hashtable;
			}

			
			transform.Find("chatGenericResponse").gameObject.SetActive(true);
			var endChatText="COLGAR";
			if (isSet(rKeyHash["endText"])){
				endChatText=main.@object.getString(rKeyHash["endText"] as string);
			}else{
				endChatText=(string)main.@object.getString("misc", "hangUpChat");
			}
			(transform.Find("chatGenericResponse").gameObject.GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text= "<color=red>("+endChatText+")</color> "+main.@object.getString(rKeyHash["text"] as string);					
		}		
		
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).setActiveStory(sc);
					
		main.getObject("ChatBar/windowBar").SetActive(false);

		main.getObject("Chat").transform.localPosition=new Vector3(-305, main.getObject("Chat").transform.localPosition.y, main.getObject("Chat").transform.localPosition.z);
		main.getObject("Chat").transform.localPosition=new Vector3(main.getObject("Chat").transform.localPosition.x, 72.5f, main.getObject("Chat").transform.localPosition.z);


		blockResponse.on();


		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).setSelectionMode(keywordCallbak, keywordOverCallbak, opnKeyHash);
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hideTabs();
	}

	
	 

	/// <summary>
	/// Runs each frame while status is sendingVideo. The sending label appears after 1 second and
	/// gains dots at 2 and 3 seconds. At 4 seconds a sent notice is posted as the player's line and
	/// status returns to otherWritting, so the queued reply starts typing.
	/// </summary>
	public virtual void updateSendingVideo(){
		if (!waitGO) waitGO=transform.Find("chatTextSending").gameObject;
		isSendingVideoTime+=myTime.deltaTime;
		if (isSendingVideoTime>1) waitGO.SetActive(true);
		if (isSendingVideoTime>1 && isSendingVideoTime<2){
			(waitGO.GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=(string)main.@object.getString("chat", "sending");
		}
		if (isSendingVideoTime>2 && isSendingVideoTime<3){
			(waitGO.GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=(string)main.@object.getString("chat", "sending")+".";
		}
		if (isSendingVideoTime>3){
			(transform.Find("chatTextSending").GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=(string)main.@object.getString("chat", "sending")+"..";
		}
		if (isSendingVideoTime<4){
			return;
		}
		addText("misc2_videoSent~Video enviado", "me");
		status="otherWritting";
		waitGO.SetActive(false);		
		main.playSoundFromResources("alpha/Choose D");
	}

	/// <summary>
	/// Sends the pending choice within a single call: the player's typing label gets
	/// definitiveResponse, processStep posts and routes it, and the label is cleared and hidden
	/// again. status is cleared before processStep so that the routing there can set the next
	/// state.
	/// </summary>
	public virtual void updateWritingMyResponse(){
		transform.Find("chatMyWritting").gameObject.SetActive(true);
		(transform.Find("chatMyWritting").gameObject.GetComponent(typeof(TextController)) as TextController).setText(definitiveResponse, null);
		status=string.Empty;
		processStep();
		(transform.Find("chatMyWritting").gameObject.GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).text=string.Empty;
		transform.Find("chatMyWritting").gameObject.SetActive(false);
	}

	/// <summary>
	/// Jumps the shared timer forward. In otherWritting the current piece posts on the next Update
	/// whenever wait plus estimate is under 1000 seconds. It also ends the waitToProcess pause and,
	/// when the limit is under 1000, the wait before the automatic single-option choice.
	/// </summary>
	public virtual void skipText(){		
		writtingTime=1000;
	}
	/// <summary>
	/// Posts the other side's queued pieces with a typing delay. The typing label shows after
	/// waitingTimeUntilTheyRespond, and the piece posts once the time beyond that exceeds
	/// wordDuration × word count, clamped to minDuration..maxDuration. Example: wordDuration 0.3
	/// and 5 words give 1.5; with a wait of 1 the piece posts after 2.5 seconds. The timer restarts
	/// for every piece, and after the last one status becomes waitToProcess.
	/// </summary>
	public virtual void updateOtherWritting(){
		writtingTime+=myTime.deltaTime;
		
		var minWaitToNextResponse=System.Convert.ToSingle(chatConfig["waitingTimeUntilTheyRespond"]);
		
		if (writtingTime>minWaitToNextResponse){
			transform.Find("chatTextWritting").gameObject.SetActive(true);
		}

		else{
			return;
		}
		// Words are counted by splitting on single spaces, so the count is the number of spaces
		// plus one.
		var wordCount=(writtingTexts[0] as string).Split(" "[0]);
		var wordDuration=System.Convert.ToSingle(chatConfig["wordDuration"]);
		var minDuration=System.Convert.ToSingle(chatConfig["minDuration"]);
		var maxDuration=System.Convert.ToSingle(chatConfig["maxDuration"]);
			var estimated=wordDuration*wordCount.Length;
			if (estimated<minDuration){
				estimated=minDuration;
			}
			if (estimated>maxDuration){
				estimated=maxDuration;
			}
		if (writtingTime-minWaitToNextResponse>estimated){
			var t= writtingTexts.Shift() as string;			
			addText(t, "theOther");
			if (writtingTexts.length==0){
				main.getObject("chatSkipText").SetActive(false);
				status="waitToProcess";
				(transform.Find("chatTextWritting")).gameObject.SetActive(false);
				writtingTime=0;
			}else{
				writtingTime=0;																
			}
		}
	}

	/// <summary>
	/// After a 0.5-second pause, fires the typed unit's onFinishTalk and then its events, and
	/// routes from nextChat. gotoKeywords opens keyword selection, and gotoTexts shows the named
	/// unit's options. texts shows options: when its first entry has no text, that entry's
	/// gotoKeywords or gotoTexts is followed, and with neither the chat ends. Anything else goes to
	/// setChat.
	/// </summary>
	public virtual void waitToProcess(){
		writtingTime+=myTime.deltaTime;
		if (writtingTime<0.5f){
			return;
		}
		if (isSet(selectedText["onFinishTalk"])){
			main.@object.events.processEvents((selectedText["onFinishTalk"] as UnityScript.Lang.Array), sc);
		}

		if (isSet(selectedText["events"])){
			main.@object.events.processEvents((selectedText["events"] as UnityScript.Lang.Array), sc);
		}
		status=string.Empty;		
		(transform.Find("chatTextWritting")).gameObject.SetActive(false);
		if (isSet(nextChat["gotoKeywords"])){
			Debug.Log("Textos A");
			var opening=nextChat["gotoKeywords"].ToString();		
			gotoKeywords(opening);
		}else if (isSet(nextChat["gotoTexts"]) || isSet(nextChat["texts"])){
			if (isSet(nextChat["texts"])){
				// If the first element of texts is not a Hashtable, no options are built and
				// status stays empty, so Update's countdown branch runs.
				if ((nextChat["texts"] as UnityScript.Lang.Array)[0] is Hashtable){
					
				var fUnit=((nextChat["texts"] as UnityScript.Lang.Array)[0] as Hashtable);
				if (isSet(fUnit["text"]) && !object.Equals(fUnit["text"], string.Empty)){
					currentConversationItem=nextChat;
				}else if (isSet(fUnit["gotoKeywords"])){
					var opening=fUnit["gotoKeywords"].ToString();		
					gotoKeywords(opening);
					return;
				}else if (isSet(fUnit["gotoTexts"])){
					var opening=fUnit["gotoTexts"].ToString();						
					currentConversationItem=originalData[opening] as Hashtable;
				}else{
					endConversation();
					return;
				}
					responseList(currentConversationItem);				
				}
			}else{
				Debug.Log("Textos 2");
				var opening=nextChat["gotoTexts"].ToString();						
				Debug.Log("gotoTexts "+opening);
				currentConversationItem=originalData[opening] as Hashtable;
				responseList(currentConversationItem);										
			}
		}else{
			setChat(nextChat);
		}
	}
	/// <summary>
	/// Dispatches on status once per frame. waitingMyResponse also zeroes firstTimeWait.
	/// sendingVideo and waitingUnitIRespond return early; the latter counts unscaled time and, once
	/// waitingTimeUntilIRespond is reached, calls choose on the single hidden option.
	/// </summary>
	public virtual void Update () {
		if (!(chatController).isVisible()){
			return;
		}

		if (waitFinishInstall){
			main.playSoundFromResources("alpha/Knock Notification 8");
			waitFinishInstall=false;
		}
		
		if (status=="sendingVideo"){
			updateSendingVideo();
			return;
		}
		if (status=="waitingMyResponse"){
			firstTimeWait=0;
			updateWritingMyResponse();			
		}else if (status=="otherWritting"){
			if (firstTimeWait>0){
				firstTimeWait-=Time.deltaTime;
			}else{
				updateOtherWritting();
			}
		}else if(status=="waitToProcess"){
			waitToProcess();
		}else if (status=="waitingUnitIRespond"){		
			writtingTime+=main.@object.getUnscaledDelta();		
			var maxDuration=System.Convert.ToSingle(chatConfig["waitingTimeUntilIRespond"]);
			if (writtingTime>=maxDuration){
			main.getObject("chatSkipText").SetActive(false);
				waitingUnitIRespondItem.choose();
			}
			return;			
		}else{
			if (!isActive){
				return;
			}
			// Selection countdown in unscaled time: the bar's x scale shrinks from 60 to 0 over
			// selectTime (30 s), so 15 s gives 60 - 0.5 × 60 = 30. Once time runs out, the generic
			// response is chosen if its line is visible, otherwise the last option object in the
			// container.
			lastSelect+=main.@object.getUnscaledDelta();
			var newScale=60-((lastSelect/selectTime)*60);
			var chatTimeRef=transform.Find("chatTime").gameObject;
			chatTimeRef.transform.localScale=new Vector3(newScale, chatTimeRef.transform.localScale.y, chatTimeRef.transform.localScale.z);
			if (lastSelect>selectTime){
				if (transform.Find("chatGenericResponse").gameObject.activeInHierarchy){
					chooseDefault();
				}else{
					var tempRes=transform.Find("chatResponsesContainer").gameObject;
					Debug.Log(tempRes);
					if (tempRes.transform.childCount>0){
						// The last child is the last option laid out, the lowest on screen.
						// Because of the reversal in responseList, that is the first shown entry
						// of texts, provided processConditions keeps order.
						var tempClick=(tempRes.transform.GetChild(tempRes.transform.childCount-1).gameObject)  as GameObject;
						Debug.Log(tempClick);
						(tempClick.GetComponent(typeof(chatOptionClick)) as chatOptionClick).choose();
					}
				}
			}
		}
	}
}
