/*
 * Runs the in-game mail client: it holds received and sent mails as Hashtables, draws them in
 * eight fixed list slots, opens one mail at a time, and turns replies into story events. Data
 * comes in through addMail or setData, is drawn by populateList, and is opened by openMail, which
 * stores the mail in openedMail. A mission reply passes from responseClicked to the diary keyword
 * callbacks, then through showReplyPopUp into sendResponse or cancelResponse. The list scroll
 * state lives in emailListOffset and scrollBar. Saving first calls collectData, which strips story
 * references, and then saveEnd, which restores them through each mail's scName.
 */
using System;
using UnityEngine;
using System.Collections;
using TMPro;
using Array = UnityScript.Lang.Array;

[Serializable]
public class EmailController : AppController
{
	
	public EmailController()
	{
	}
	
	/// <summary>
	/// Lets untyped values from the mail tables be used as conditions, so the checks below can test
	/// whether a key is set.
	/// </summary>
	private static bool isTrue(object value)
	{
		return Boo.Lang.Runtime.RuntimeServices.ToBool(value);
	}
	
	public override string getLastResponse()
	{
		return lastResponse;
	}
	
	/// <summary>
	/// Moves the visible window one mail at a time over receivedMails, redraws the list, then
	/// places the scroll bar to match the new offset.
	/// </summary>
	public override void moveScroll(string to)
	{
		var ec = this;
		
		// A stored value of zero means the bar's start height has not been captured yet, so the
		// first call records it.
		if (originalStartPosition == 0.0f)
		{
			originalStartPosition = scrollBar.transform.localPosition.y;
		}
		
		if (to == "down")
		{
			// Scrolling down stops once exactly eight mails remain past the offset. With 10 mails
			// the offset can reach 2 but not 3, so the largest offset is length minus 8.
			if (receivedMails.length - emailListOffset <= 8)
			{
				return;
			}
			emailListOffset++;
		}
		else
		{
			// Scrolling up clamps at zero, so extra up presses at the top only redraw the list.
			emailListOffset--;
			if (emailListOffset < 0)
			{
				emailListOffset = 0;
			}
		}
		
		ec.populateList(receivedMails);
		
		float offset = 0.0f;
		// The step is the distance between the scrollTop and scrollBottom heights, split over the
		// possible offsets. The guard skips the division when there are exactly eight mails, which
		// leaves the step at 0.
		if ((receivedMails.length - 8) != 0)
		{
			offset = (Mathf.Abs(scrollTop.transform.localPosition.y)+ Mathf.Abs(scrollBottom.transform.localPosition.y)) / (receivedMails.length-8);
		}
		// Example: top at 20, bottom at -20 and 12 mails give a step of 40/4 = 10, so offset 2
		// puts the bar at y = 0.
		float originalEnding = scrollTop.transform.localPosition.y - offset * emailListOffset;
		Vector3 vec = scrollBar.transform.localPosition;
		vec.y = originalEnding;
		scrollBar.transform.localPosition = vec;
	}
	
	/// <summary>
	/// Sets the offset directly and places the bar from the captured start height rather than from
	/// scrollTop. It does not redraw the list; showIncoming and removeMail redraw after calling it.
	/// </summary>
	public override void setScroll(int to)
	{
		if (originalStartPosition == 0.0f)
		{
			originalStartPosition = scrollBar.transform.localPosition.y;
		}
		// With eight or fewer mails nothing scrolls, so both the offset and the bar are left
		// unchanged.
		if (receivedMails.length <= 8)
		{
			return;
		}
		emailListOffset = to;
		// Unlike moveScroll, the two heights are added as they are, without absolute values.
		float offset = (scrollTop.transform.localPosition.y+ scrollBottom.transform.localPosition.y) / (receivedMails.length-8);
		float originalEnding = originalStartPosition - offset * emailListOffset;
		Vector3 vec = scrollBar.transform.localPosition;
		vec.y = originalEnding;
		scrollBar.transform.localPosition = vec;
	}
	
	/// <summary>
	/// Finds the first received mail whose story has the same story id as sc and marks it answered.
	/// It then removes that story's mission calendar event and queues the cancellation mail as an
	/// event.
	/// </summary>
	public override void cancelMission(storyController sc)
	{
		Debug.Log("cancelMission");
		bool found = false;
		Hashtable currentMail = null;
		// Stops at the first match, so only one mail per story is marked.
		for (var i = 0;i < receivedMails.length;i++)
		{
			currentMail = (Hashtable)receivedMails[i];
			if ((currentMail["storyController"] as storyController).getStoryId() == sc.getStoryId())
			{
				Debug.Log("Misión encontrada");
				(receivedMails[i] as Hashtable)["reply"] = true;
				(receivedMails[i] as Hashtable)["responded"] = true;
				found = true;
				break;
			}
		}
		
		// If no mail belongs to the story, neither the calendar nor the event queue is touched.
		if (!found)
		{
			return;
		}
		
		// Borrar Evento Calendario
		(main.getObject("Calendar").GetComponent(typeof(CalendarController)) as CalendarController).removeEvent("mission_"+ (currentMail["storyController"] as storyController).getStoryId());
		
		// Añadir Email
		Hashtable addEmail = new Hashtable();
		addEmail["type"] = "addEmail";
		addEmail["id"] = "cancelMissionsMail";
		
		Array a = new Array();
		a.push(addEmail);
		
		// The new mail is added through the event system as a single addEmail event, not by
		// calling addMail directly.
		main.@object.events.processEvents(a,sc);
	}
	
	/// <summary>
	/// Shows a preview of the hovered keyword under the open mail. When no keyword is given, the
	/// preview is cleared; cancelResponse relies on this by passing null.
	/// </summary>
	public override void keywordCallbakHover(keywordInterface kw)
	{
		if (!kw)
		{
			(main.getObject("emailOpenResponse").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = string.Empty;
			
		}
		else
		{
			
			(main.getObject("emailOpenResponse").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString("empty","112") + " "+ main.@object.getString(kw.text);
		}
	}
	
	
	public override void closeResponse()
	{
		replyMission.SetActive(false);
		replyMissionCallback.SetActive(false);
	}
	
	/// <summary>
	/// Confirms the keyword chosen in showReplyPopUp as the answer to openedMail. It runs the
	/// matching reply events, marks the mail responded and returns to the inbox.
	/// </summary>
	public override void sendResponse()
	{
		main.@object.playSound("mailSend");
		replyMission.SetActive(false);
		replyMissionCallback.SetActive(true);
	
		// preselectedMissionWord must have been set by showReplyPopUp before this runs;
		// lastResponse is stored here and again after any time reformatting below.
		keywordInterface kw = preselectedMissionWord;
		(main.getObject("Calendar").GetComponent(typeof(CalendarController)) as CalendarController).removeEvent("mission_"+ (openedMail["storyController"] as storyController).getStoryId());
		lastResponse = kw.id;
		
		if (isTrue(openedMail["reply"]))
		{

			Hashtable reply = (Hashtable)openedMail["reply"];
			Array responses = null;
			
			
			// A time keyword is looked up by its text without colons, padded to four characters.
			// Example: "9:30" becomes "930" and then "0930", which is used as the key into the
			// reply table. The keyword's own id is changed in place.
			if (kw.id == "time")
			{
				kw.id = kw.text.Replace(":","");
				
				if (kw.id.Length < 4)
				{
					kw.id = "0" + kw.id;
				}

			}
			
			lastResponse = kw.id;
			
			// An exact keyword match wins; otherwise the "default" list is used, and if neither
			// exists no events run, though the mail is still marked responded.
			if (isTrue(reply[kw.id]))
			{	
				
				responses = (Array)reply[kw.id];
				// For ordinary missions the first response carries the mail's reward, and a money
				// event is added after the responses.
				if (!isTrue(openedMail["specialMission"]))
				{
					(responses[0] as Hashtable)["reward"] = openedMail["reward"];
					Hashtable rewardOrder = new Hashtable();
					rewardOrder["type"] = "addMoney";
					rewardOrder["when"] = "future";
					
					rewardOrder["day"] = (responses[0] as Hashtable)["day"] ;
					
					
					// The payment is scheduled on the response's day, 0.02 after its hour, so it
					// follows the response. Example: hour "10" gives "+10.02". The hour must be
					// parseable by float.Parse.
					float newVal = float.Parse((responses[0] as Hashtable)["hour"] as string);
					newVal+=0.02f;
					rewardOrder["hour"] ="+"+ newVal.ToString();
					
					rewardOrder["q"] = openedMail["reward"];
					rewardOrder["concept"] = "misc2_bankMission~";
					responses.push(rewardOrder);
					
				}
			
			}
			else if (isTrue(reply["default"]))
			{				
				responses = (Array)reply["default"];
				
			}
			
			
			if (responses != null)
			{
				
				main.@object.events.processEvents(responses,openedMail["storyController"] as storyController);
				
				
			}
			
			// Marking the mail here makes populateList show it as responded and openMail show the
			// done button.
			openedMail["responded"] = true;
		}
		
		main.getObject("emailOpenResponded").SetActive(true);

		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();
		
		// Special missions get their own automatic reply text; all others get the standard mission
		// text.
		if (isTrue(openedMail["specialMission"]))
		{
			(main.getObject("emailReplyCallback/emailReplyText").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString("misc2_respuestaAutomaticaMisionEspecial~");
		}
		else
		{
			
			(main.getObject("emailReplyCallback/emailReplyText").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString("misc2_respuestaAutomaticaMision~");
			
		}
		
		(main.getObject("emailReplyBlock").GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = false;
		// Sending always ends on the inbox, which redraws the list with the new status.
		showIncoming();
	}
	
	
	/// <summary>
	/// Closes the confirm popup without sending and goes straight back into keyword selection
	/// through responseClicked, so the player can pick another word.
	/// </summary>
	public override void cancelResponse()
	{
		replyMission.SetActive(false);
		
		keywordCallbakHover(null);
		
		// The static flag is raised before the diary is re-entered; it is read outside the code
		// shown here.
		recentlyClick = true;
		Debug.Log("Llego A "+recentlyClick);
		(main.getObject("emailReplyBlock").GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = false;
		responseClicked();
		
	}
	
	public override void hideRemove()
	{
		removeRef.SetActive(false);
	}
	
	public override void showRemove()
	{
		
		removeRef.SetActive(true);
		(main.getObject("emailRemove/emailRemoveText").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString("misc2_borrarCorreo~");
		
	}
	
	
	/// <summary>
	/// Opens the confirm popup for the chosen keyword and remembers the keyword for sendResponse.
	/// It also enables the emailReplyBlock collider, which sendResponse and cancelResponse turn off
	/// again.
	/// </summary>
	private void showReplyPopUp(keywordInterface kw)
	{
		
		replyMission.SetActive(true);
		main.getObject("emailReply/emailReplyClose").SetActive(false);
		main.getObject("emailReply/emailReplyOk").SetActive(true);
		main.getObject("emailReply/emailReplyCancel").SetActive(true);
		preselectedMissionWord = kw;
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();
		(main.getObject("emailReply/emailReplyText").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString("misc2_responderMision~");
		
		(main.getObject("emailReplyBlock").GetComponent(typeof(BoxCollider)) as BoxCollider).enabled = true;
	}
	
	
	/// <summary>
	/// The diary calls this when a keyword is picked. The window bar comes back either way, but the
	/// popup only opens for a real keyword.
	/// </summary>
	public override void keywordCallbak(keywordInterface kw)
	{
		EmailController ec = this;

		main.getObject("EmailBar/windowBar").SetActive(true);
		
		if (!kw)
		{
			return;
		}
		ec.showReplyPopUp(kw);
	}
	
	/// <summary>
	/// Deletes openedMail from the inbox, runs its onDelete events, then resets the list to the
	/// top.
	/// </summary>
	public override void removeMail()
	{
		main.playSoundFromResources("alpha/Papelera");
		// The mail is removed before its onDelete events run, so those events see an inbox without
		// it.
		receivedMails.remove(openedMail);
		if (isTrue(openedMail["onDelete"]))
		{
			main.@object.events.processEvents(openedMail["onDelete"] as Array,openedMail["storyController"] as storyController);
			
		}
		// The scroll bar is only shown when more mails exist than the eight slots can hold.
		if (receivedMails.length <= 8)
		{
			scrollBar.gameObject.SetActive(false);
		}
		else
		{
			scrollBar.gameObject.SetActive(true);
		}
		setScroll(0);
		showIncoming();
	}
	
	/// <summary>
	/// Hands control to the diary in keyword selection mode for openedMail's story, with
	/// keywordCallbak and keywordCallbakHover as the pick and hover callbacks.
	/// </summary>
	public override void responseClicked()
	{
		
		storyController sc = openedMail["storyController"] as storyController;
		Hashtable storyData = sc.getStoryData();
		
		
		// Asks Update to reposition the window on the next frame.
		mustUpdatePosition = true;
		
		main.getObject("closeAll").SetActive(true);
	
		
		
		// If no diary tab object exists for this story number, all stories are hidden instead of
		// one being selected.
		if (!main.getObject("tplDiaryTabsTab"+(openedMail["storyController"] as storyController).getStoryNumber()))
		{
			
			
			(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hideAllStories();
		}
		else
		{
			(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).setActiveStory(openedMail["storyController"] as storyController);
		}
		
		// The window bar stays hidden until keywordCallbak brings it back.
		main.getObject("EmailBar/windowBar").SetActive(false);
		
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).setMissionSelectionMode(keywordCallbak,keywordCallbakHover);
		
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).activateKeywords();
		(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hideTabs();
	}
	
	
	
	/// <summary>
	/// Set by cancelResponse and never cleared here; being static, it is shared by every instance.
	/// </summary>
	[NonSerialized]
	public static bool recentlyClick;
	
	/// <summary>
	/// Kept oldest first: addMail appends at the end, and populateList draws from the end, so the
	/// newest mail is on top.
	/// </summary>
	private Array receivedMails;
	private Array sentMails;
	
	private GameObject listRef;
	private GameObject openRef;
	private GameObject removeReply;
	private GameObject replyRef;
	/// <summary>
	/// Counted by hand: raised in addMail, lowered when a mail is first opened or an unopened mail
	/// expires, and restored in setData.
	/// </summary>
	private int unreadMails;
	
	private GameObject removeRef;
	private GameObject replyMission;
	
	private GameObject replyMissionCallback;
	
	/// <summary>
	/// The mail shown by openMail; sendResponse, removeMail and responseClicked all act on it, so
	/// one of them must not run before a mail has been opened.
	/// </summary>
	private Hashtable openedMail;
	
	
	
	/// <summary>
	/// The keyword waiting for confirmation between showReplyPopUp and sendResponse.
	/// </summary>
	private keywordInterface preselectedMissionWord;
	
	private bool firstTimeOpen;
	
	/// <summary>
	/// One-shot request read and cleared by Update.
	/// </summary>
	private bool mustUpdatePosition;
	
	private string lastResponse;
	
	/// <summary>
	/// Number of newest mails skipped at the top of the list. It goes from 0 up to length minus 8.
	/// </summary>
	private int emailListOffset;
		
	public Transform scrollTop;
	public Transform scrollBottom;
	public Transform scrollBar;
	
	/// <summary>
	/// Zero means the bar's start height has not been captured yet.
	/// </summary>
	private float originalStartPosition = 0.0f;
	
	/// <summary>
	/// Creates empty mail stores and caches the panels, then hides the popups and the reply panel
	/// so the client starts with only the list panel available.
	/// </summary>
	public override void Start ()
	{
		receivedMails = new Array();
		sentMails = new Array();
		listRef = main.getObject("emailList");
		openRef = main.getObject("emailOpen");
		
		replyMission = main.getObject("emailReply");
		replyMissionCallback = main.getObject("emailReplyCallback");
		removeRef = main.getObject("emailRemove");
		replyRef = main.getObject("emailReplyContainer");
		
		GameObject okButton = main.getObject("emailReply/emailReplyCancel");
		
		removeRef.SetActive(false);
		replyMission.SetActive(false);
		replyMissionCallback.SetActive(false);
		replyRef.SetActive(false);
	}
	
	
	
	/// <summary>
	/// Fills the reply panel with the options given by evaluating the root mail's message
	/// conditions. Each resulting action names a mail in the story's "emails" table, and that mail
	/// becomes one clickable row.
	/// </summary>
	public override void writeMail(Hashtable rootHash)
	{
		
		listRef.SetActive(false);
		replyRef.SetActive(true);
		openRef.SetActive(false);
		

		main.getObject("emailReplySend").SetActive(false);
		
		GameObject emailReplyList = main.getObject("emailReplyList");
		
		
		// Old rows are destroyed from the last child to the first. Unity destroys them at the end
		// of the frame, so they still count as children during this call.
		if (emailReplyList.transform.childCount > 0)
		{
			var i=emailReplyList.transform.childCount;
			
			for(;i>0 ; i--)
			{
				Destroy(emailReplyList.transform.GetChild(i-1).gameObject);
			}
		}
		
		
		var emptySpace = 0;
		
		(main.getObject("emailReplyFrom").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(rootHash["email"] as string);
		(main.getObject("emailReplySubject").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(rootHash["subject"] as string);
		(main.getObject("emailReplyMail").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(rootHash["text"] as string);
		
		// Anadir evaluación de condiciones de mensajes
		
		string operativeData = rootHash["data"] as string;
		
		// processConditions decides which reply options apply, using the story and the root mail's
		// "data" string.
		Array actions = main.@object.processConditions(rootHash["messages"] as Array,rootHash["storyController"] as storyController,operativeData);
		
		storyController sc = rootHash["storyController"] as storyController;
		
		Hashtable storyData = sc.getStoryData() as Hashtable;
		
		Hashtable j;
		
		// Each action's "mail" value must be a key in the story's "emails" table; the table found
		// there gets the story attached before it is handed to the row.
		foreach (Hashtable action in actions)
		{
			j = (storyData["emails"] as Hashtable)[action["mail"]] as Hashtable;
			
			// The story mail table is changed in place, so the story data itself now holds the
			// controller reference.
			j["storyController"] = sc;
			
			GameObject a = Instantiate(main.getObject("templates/emailReplyText"));
			a.transform.parent = main.getObject("emailReplyList").transform;
			Vector3 position = a.transform.localPosition;
			position.x = 0;
			position.y = emptySpace;
			position.z = 0;
			a.transform.localPosition = position;
			
			(a.GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(j["subject"] as string);
			(a.GetComponent(typeof(mailReplyInterface)) as mailReplyInterface).originalText = main.@object.getString(j["text"] as string);
			(a.GetComponent(typeof(mailReplyInterface)) as mailReplyInterface).originalSubject = main.@object.getString(j["subject"] as string);
			(a.GetComponent(typeof(mailReplyInterface)) as mailReplyInterface).data = j;
			(a.GetComponent(typeof(mailReplyInterface)) as mailReplyInterface).parentData = rootHash;
			
			
			// Rows stack downward 6 units apart: 0, -6, -12 and so on.
			emptySpace-=6;
			
		}
		
		 
	}
	
	
	
	/// <summary>
	/// Works like writeMail, but the rows come straight from the root mail's "responses" list
	/// without evaluating conditions. Each row shows the response text as it is, not looked up
	/// through getString.
	/// </summary>
	public override void sendMail(Hashtable rootHash)
	{
		listRef.SetActive(false);
		replyRef.SetActive(true);
		openRef.SetActive(false);
		
		
		
		main.getObject("emailReplySend").SetActive(false);
		
		GameObject emailReplyList = main.getObject("emailReplyList");
		
		
		if (emailReplyList.transform.childCount > 0)
		{
			var i=emailReplyList.transform.childCount;
			
			for(;i>0 ; i--)
			{
				Destroy(emailReplyList.transform.GetChild(i-1).gameObject);
			}
		}
		
		
		var emptySpace = 0;
		
		(main.getObject("emailReplyFrom").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(rootHash["email"] as string);
		(main.getObject("emailReplySubject").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(rootHash["subject"] as string);
		(main.getObject("emailReplyMail").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(rootHash["text"] as string);
		
		
		// Each response table gets the root mail's story attached in place before it is handed to
		// its row.
		foreach (Hashtable response in (IEnumerable)rootHash["responses"])
		{
			response["storyController"] = rootHash["storyController"];
			
			Debug.Log(rootHash["Añado repsuesta"]);
			
			GameObject a = Instantiate(main.getObject("templates/emailReplyText"));
			a.transform.parent = main.getObject("emailReplyList").transform;
			Vector3 position = a.transform.localPosition;
			position.x = 0;
			position.y = emptySpace;
			position.z = 0;
			a.transform.localPosition = position;
			
			(a.GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = response["text"] as string;
			
			(a.GetComponent(typeof(mailReplyInterface)) as mailReplyInterface).originalText = main.@object.getString(rootHash["text"] as string);
			(a.GetComponent(typeof(mailReplyInterface)) as mailReplyInterface).originalSubject = main.@object.getString(rootHash["subject"] as string);
			
			(a.GetComponent(typeof(mailReplyInterface)) as mailReplyInterface).data = response;
			
			(a.GetComponent(typeof(mailReplyInterface)) as mailReplyInterface).parentData = rootHash;
			
			
			emptySpace-=6;
		}
		
	}
	
	
	/// <summary>
	/// Disables and blanks all eight list slots, numbered 1 to 8 in their object names.
	/// </summary>
	private void emptyList()
	{
		for (int emailEntry = 1; emailEntry < 9 ; emailEntry++)
		{
			GameObject emailContainer = main.getObject("tplemailListEntry"+emailEntry);
			(emailContainer.GetComponent(typeof(Collider)) as Collider).enabled = false;
			((emailContainer.transform.Find("emailListEntryStatus")).gameObject.GetComponent(typeof(emailStatusInterface)) as emailStatusInterface).setStatus("none");
			((((emailContainer.transform.Find("emailListEntrySubject")).transform).gameObject as GameObject).GetComponent(typeof(TextController)) as TextController).empty();
			((((emailContainer.transform.Find("emailListEntryFrom")).transform).gameObject as GameObject).GetComponent(typeof(TextController)) as TextController).empty();
			((((emailContainer.transform.Find("emailListEntryDate")).transform).gameObject as GameObject).GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = string.Empty;
		}
	}
	
	/// <summary>
	/// Draws up to eight mails from data into the list slots, newest first, starting after
	/// emailListOffset. Mails whose time has run out are handled here: their expiry events run once
	/// and they are removed from the inbox.
	/// </summary>
	private void populateList(Array data)
	{
		EmailController ec = this;
		
		ec.emptyList();
		int emptySpace = 0;
		
		GameObject gameObject = main.getObject("emailListContainer");
		
		// With eight or fewer mails there is nothing to scroll, so the offset is reset.
		if (data.length <= 8)
		{
			emailListOffset = 0;
		}
		
		// Example: 12 mails with offset 2 give start 9 and end 2, so indices 9 down to 2 fill
		// slots 1 to 8. With 5 mails, end is clamped to 0 and only five slots are filled.
		int start = data.length - 1- emailListOffset;
		int end = start - 7;
		
		if (end<0)
		{
			end = 0;
		} 
		
		int emailEntry = 1;
		
		Hashtable current;
		string caducityString = "-";
		
		// Each mail is drawn into the next slot number; emailEntry tracks which slot comes next.
		for (int i = start; i >= end ; i--)
		{
			current = data[i] as Hashtable;
			
			caducityString = "-";
			
			if (isTrue(current["caducity"]))
			{
				
				if (!isTrue(current["responded"]))
				{
				
					int timeStamp = Convert.ToInt32(current["dateAdded"]);
					
					int timeStart = Convert.ToInt32(current["caducity"]);
				
					// Days left equals caducity minus days since the mail arrived. Example:
					// caducity 4, added on day 10, today day 13 gives 1, shown in the date column.
					// Answered mails never expire.
					int timeDiff = timeStart - (main.day-timeStamp);
					
					// At zero or less the mail expires now.
					if (timeDiff <= 0)
					{
						
						// onExpireExecuted keeps the expiry events from running a second time for
						// the same mail.
						if (!isTrue(current["onExpireExecuted"]) && isTrue(current["onExpire"]))
						{	
							main.@object.events.processEvents(current["onExpire"] as Array,current["storyController"] as storyController);
							current["onExpireExecuted"] = true;
							
							if (object.Equals(current["mailId"], "mission"))
							{
								(main.getObject("Calendar").GetComponent(typeof(CalendarController)) as CalendarController).removeEvent("mission_"+ (current["storyController"] as storyController).getStoryId());
							}
						}
						
						// Expired mails are always taken out of receivedMails, even when data is
						// another list, and unread mails lower the counter.
						receivedMails.remove(current);
						if (!isTrue(current["opened"]))
						{
							unreadMails--;
							ec.updateUnread(unreadMails);
						}
						
						// The list is redrawn from the start after each removal, and this pass
						// stops, since the indices computed above no longer match.
						ec.populateList(data);
						
						return;
					}
					else
					{
					
						caducityString = timeDiff.ToString();
					}
				}
			}
			
			
			
			GameObject emailContainer = main.getObject("tplemailListEntry"+emailEntry);
			
			(emailContainer.GetComponent(typeof(Collider)) as Collider).enabled = true;
			
			
			((emailContainer.transform.Find("emailListEntryStatus")).gameObject.GetComponent(typeof(emailStatusInterface)) as emailStatusInterface).setStatus("none");
			
			// The status icon is only set for mails that expect a reply: responded or pending.
			if (isTrue(current["reply"]))
			{
				if (isTrue(current["responded"]))
				{
					((emailContainer.transform.Find("emailListEntryStatus")).gameObject.GetComponent(typeof(emailStatusInterface)) as emailStatusInterface).setStatus("responded");
				}
				else
				{
					((emailContainer.transform.Find("emailListEntryStatus")).gameObject.GetComponent(typeof(emailStatusInterface)) as emailStatusInterface).setStatus("pending");
				}
			}
			
			
			// Añade la traducción y parseo de strings a los mails
			// Lo he metido en los datos ya que es lo más fácil de trasladar a los controladores, a los cuales puede hacer falta añadir datos en el futuro
			
			if (current["storyController"] as storyController)
			{
				
				// The replace table carries the story number and the reward into the text
				// substitution done by TextController.
				if (!isTrue(current["replace"]))
				{
					current["replace"] = new Hashtable();
				}
				
				(current["replace"] as Hashtable)["storyNumber"] = (current["storyController"] as storyController).getStoryNumber().ToString();
				string storyNumberCheck = (current["storyController"] as storyController).getStoryNumber().ToString();
				
				if (isTrue(current["reward"]))
				{	
					(current["replace"] as Hashtable)["reward"] = current["reward"];
				}
				
			}
			
			((((emailContainer.transform.Find("emailListEntrySubject")).transform).gameObject as GameObject).GetComponent(typeof(TextController)) as TextController).setText(current["subject"] as string,null,current["replace"] as Hashtable);
			((((emailContainer.transform.Find("emailListEntryFrom")).transform).gameObject as GameObject).GetComponent(typeof(TextController)) as TextController).setText(current["email"] as string,null,current["replace"] as Hashtable);
			((((emailContainer.transform.Find("emailListEntryDate")).transform).gameObject as GameObject).GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(caducityString);
			
			if (!isTrue(current["opened"]))
			{
				((((emailContainer.transform.Find("emailListEntrySubject")).transform).gameObject as GameObject).GetComponent(typeof(TextMeshPro)) as TextMeshPro).fontStyle = TMPro.FontStyles.Bold;
				((((emailContainer.transform.Find("emailListEntryFrom")).transform).gameObject as GameObject).GetComponent(typeof(TextMeshPro)) as TextMeshPro).fontStyle = TMPro.FontStyles.Bold;
				((((emailContainer.transform.Find("emailListEntryDate")).transform).gameObject as GameObject).GetComponent(typeof(TextMeshPro)) as TextMeshPro).fontStyle = TMPro.FontStyles.Bold;
			}
			else
			{
				((((emailContainer.transform.Find("emailListEntrySubject")).transform).gameObject as GameObject).GetComponent(typeof(TextMeshPro)) as TextMeshPro).fontStyle = TMPro.FontStyles.Normal;
				((((emailContainer.transform.Find("emailListEntryFrom")).transform).gameObject as GameObject).GetComponent(typeof(TextMeshPro)) as TextMeshPro).fontStyle = TMPro.FontStyles.Normal;
				((((emailContainer.transform.Find("emailListEntryDate")).transform).gameObject as GameObject).GetComponent(typeof(TextMeshPro)) as TextMeshPro).fontStyle = TMPro.FontStyles.Normal;
			}
			
			
			
			
			(emailContainer.gameObject.GetComponent(typeof(emailClick)) as emailClick).mailData = current;
			
			emptySpace++;
			
			emailEntry++;
		}
		
		// Slots left unused after the last mail are disabled and blanked, the same way emptyList
		// does it.
		if (emailEntry < 9)
		{
			for (; emailEntry < 9 ; emailEntry++)
			{
				GameObject emailContainer = main.getObject("tplemailListEntry"+emailEntry);
				(emailContainer.GetComponent(typeof(Collider)) as Collider).enabled = false;
				((emailContainer.transform.Find("emailListEntryStatus")).gameObject.GetComponent(typeof(emailStatusInterface)) as emailStatusInterface).setStatus("none");
				((((emailContainer.transform.Find("emailListEntrySubject")).transform).gameObject as GameObject).GetComponent(typeof(TextController)) as TextController).empty();
				((((emailContainer.transform.Find("emailListEntryFrom")).transform).gameObject as GameObject).GetComponent(typeof(TextController)) as TextController).empty();
				((((emailContainer.transform.Find("emailListEntryDate")).transform).gameObject as GameObject).GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Shows one mail in full and makes it the current mail for reply and delete actions.
	/// </summary>
	public override void openMail(Hashtable data)
	{
		EmailController ec = this;
		
		openedMail = data;
	
	
		listRef.SetActive(false);
		listRef.SetActive(false);
		openRef.SetActive(true);
		
		// Unread count and onOpen events apply only on the first opening, because the mail is then
		// marked opened.
		if (!isTrue(data["opened"]))
		{
			unreadMails--;
			ec.updateUnread(unreadMails);
			
			if (isTrue(data["onOpen"]))
			{
				main.@object.events.processEvents(data["onOpen"] as Array,data["storyController"] as storyController);
				
			}
			
		}
		
		
		
		data["opened"] = true;
		
		
		
		(main.getObject("emailOpenFrom").GetComponent(typeof(TextController)) as TextController).setText(data["email"] as string,null,null);
		
		
		storyController sc = data["storyController"] as storyController;
		
		
		
		
		// The story number and the reward go into the replace table only when the mail has a
		// story.
		if (sc)
		{
			
			if (!isTrue(data["replace"]))
			{
				data["replace"] = new Hashtable();
			}
			
			(data["replace"] as Hashtable)["storyNumber"] = (data["storyController"] as storyController).getStoryNumber().ToString();
			string storyNumberCheck = (data["storyController"] as storyController).getStoryNumber().ToString();
			
			if (isTrue(data["reward"]))
			{	
				(data["replace"] as Hashtable)["reward"] = data["reward"];
			}
			
		}
		
		if (isTrue(data["item"]))
		{
			(data["replace"] as Hashtable)["item"] = data["item"];
			
		}
		
		
		(main.getObject("emailOpenResponse").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = string.Empty;
		
		(main.getObject("emailOpenSubject").GetComponent(typeof(TextController)) as TextController).setText(data["subject"] as string,sc,data["replace"] as Hashtable);
		(main.getObject("emailOpenText").GetComponent(typeof(TextController)) as TextController).setText(data["text"] as string,sc,data["replace"] as Hashtable);
		
		// The page count is read before the display is reset to page 1, and the scroll control is
		// only shown when the text spans more than one page.
		int oldNumberPages = (main.getObject("emailOpenText").GetComponent(typeof(TextMeshPro)) as TextMeshPro).textInfo.pageCount;
		
		(main.getObject("emailOpenText").GetComponent(typeof(TextMeshPro)) as TextMeshPro).pageToDisplay = 1;
		
		// Check pages and activate scrollbar
		if (oldNumberPages > 1)
		{
		
		
			// Puts the page scroll control back at its fixed start height each time a long mail
			// opens.
			float posChange = 17.5f;
			
			Vector3 scrollPosition = main.getObject("emailRemoveScroll").transform.localPosition;
			scrollPosition.y = posChange;
			main.getObject("emailRemoveScroll").transform.localPosition = scrollPosition;
			
			main.getObject("emailRemoveScroll").gameObject.SetActive(true);
			
			main.getObject("emailOpenMoreText").SetActive(true);
			
		}
		else
		{
			main.getObject("emailRemoveScroll").gameObject.SetActive(false);
			main.getObject("emailOpenMoreText").gameObject.SetActive(false);
		}
		
		
		
		
		// Reply mails show either the reply button or the done button, depending on whether they
		// have been answered; other mails show neither.
		if (isTrue(data["reply"]))
		{
			if (!isTrue(data["responded"]))
			{
				main.getObject("emailResponseButton").SetActive(true);
				main.getObject("emailResponseButtonDone").SetActive(false);
			}
			else
			{
				main.getObject("emailResponseButton").SetActive(false);
				main.getObject("emailResponseButtonDone").SetActive(true);
				
			}
		}
		else
		{
			main.getObject("emailResponseButton").SetActive(false);
			main.getObject("emailResponseButtonDone").SetActive(false);
		}
		
		// The responded notice stays hidden until sendResponse turns it on.
		main.getObject("emailOpenResponded").SetActive(false);
	}
	
	
	/// <summary>
	/// Shows the list panel with every slot blank; no mails are drawn here.
	/// </summary>
	public override void showDeleted()
	{
		EmailController ec = this;
		ec.emptyList();
		removeRef.SetActive(false);
		listRef.SetActive(true);
		replyRef.SetActive(false);
		openRef.SetActive(false);
		
	}
	
	/// <summary>
	/// Draws sentMails into the same eight slots that the inbox uses.
	/// </summary>
	public override void showSent()
	{
		EmailController ec = this;
		ec.emptyList();
			
		listRef.SetActive(true);
		replyRef.SetActive(false);
		openRef.SetActive(false);
		removeRef.SetActive(false);
		
		ec.populateList(sentMails);
	}
	
	/// <summary>
	/// Goes back to the top of the inbox, redraws it and refreshes the unread badge.
	/// </summary>
	public override void showIncoming()
	{
		EmailController ec = this;
		
		emailListOffset = 0;
		setScroll(0);
		
		listRef.SetActive(true);
		removeRef.SetActive(false);
		openRef.SetActive(false);
		replyRef.SetActive(false);
		
		ec.populateList(receivedMails);
		
		ec.updateUnread(unreadMails);
	}
	
	// Fix para actualizar posición de la interface
	// Se llama al Update y es un poco patata, pero si hay que actualizar después de la primera escena todos los componentes
	public override void Update()
	{
		// Runs once after responseClicked sets the flag; the window is moved to fixed coordinates
		// and the flag is cleared.
		if (mustUpdatePosition)
		{
			Vector3 emailPosition = main.getObject("Email").transform.localPosition;
			emailPosition.x = -305;
			emailPosition.y = 71;
			main.getObject("Email").transform.localPosition = emailPosition;
			Vector3 position = transform.position;
			position.y = 71;
			transform.position = position;
			
			mustUpdatePosition = false;
		}
		
	}
	
	/// <summary>
	/// Stores the count and shows it on the badge; zero hides the circle and blanks the number.
	/// </summary>
	private void updateUnread(int unread)
	{
		
		unreadMails = unread;
		
		string toWrite = unreadMails+"";
		
		if (unread == 0)
		{
			toWrite = string.Empty;
			(main.getObject("desktopEmailCircle").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
		}
		else
		{
			
			(main.getObject("desktopEmailCircle").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
		}
		
		(main.getObject("unreadMails").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = toWrite;
	}
	
	
	
	public override int getUnread()
	{
		return unreadMails;
	}
	
	/// <summary>
	/// Stores a copy of an incoming mail, sets up notifications, mission reward and calendar event,
	/// and scoring, then appends it to the inbox and redraws the list.
	/// </summary>
	public override void addMail(Hashtable mailOriginal)
	{
		
		EmailController ec = this;
		
		Hashtable mail = new Hashtable();
		
		// We copy the mail
		
		foreach (string key in mailOriginal.Keys)
		{
		
			// Only the top-level keys are copied; tables and arrays inside are shared with the
			// original.
			mail[key] = mailOriginal[key];
		
		}
		
		
		
		
		main.playSoundFromResources("Click Mail");
		
		// A silent mail neither raises the unread count nor notifies, and is marked as read right
		// away.
		if (!isTrue(mail["noNotify"]))
		{
			
			ec.updateUnread(unreadMails+1);
			if (main.@object.playerAvailable())
			{
				(main.getObject("desktopNotification").GetComponent(typeof(desktopNotificationInterface)) as desktopNotificationInterface).notify("email");
			}
			else if (object.Equals(mail["mailId"], "missionCorrect"))
			{
				(main.getObject("desktopNotification").GetComponent(typeof(desktopNotificationInterface)) as desktopNotificationInterface).notify("email",true);
			
			}
		
			
		
		}
		else
		{
			mail["opened"] = true;
		}
		
		
		
		// A mission mail gets a calendar deadline four days later, under the "mission_" key that
		// cancelMission and sendResponse remove.
		if (object.Equals(mail["mailId"], "mission"))
		{
			
			(main.getObject("Calendar").GetComponent(typeof(CalendarController)) as CalendarController).addEvent(main.day+4,"misc2_misionCaducidad~","morning",false,"mission_"+ (mail["storyController"] as storyController).getStoryId());
			
			Hashtable options = main.genericConfig["rewards"] as Hashtable;
			int val;
			
			// Range with integers excludes the upper bound, so prob2 is 1 or 2 and the reward
			// comes from "random1" or "random2".
			int prob2 = UnityEngine.Random.Range(1,3);
			
			val = Convert.ToInt32(options["random"+prob2]);
			
			mail["reward"] = val;
			
		}
		
		// A correct mission raises the mission count, adds points and unlocks achievements at 3, 6
		// and 9 correct missions.
		if (object.Equals(mail["mailId"], "missionCorrect"))
		{
			
			main.correctMissions++;
			storyController currentSc = mailOriginal["storyController"] as storyController;
			Hashtable currentStory = currentSc.getStoryData();
		
			
			// Whether the mission is special is read from the story's "mission" mail, not from
			// this mail.
			if (isTrue(((currentStory["emails"] as Hashtable)["mission"] as Hashtable)["specialMission"]))
			{
				main.points += 2;
				
				main.pointsMission+=2;
			}
			else
			{
				main.points++;
				main.pointsMission+=2;
			}
			
			if (main.correctMissions >= 3)
			{
				main.@object.setAchievement("L17");
			}
			if (main.correctMissions >= 6)
			{
				main.@object.setAchievement("L18");
			}
			if (main.correctMissions >= 9)
			{
				main.@object.setAchievement("L19");
			}
			
		}
		
		
		if (isTrue(mail["events"]))
		{
			main.@object.events.processEvents(mail["events"] as Array,mail["storyController"] as storyController);
		}
		
		
		// dateAdded is the base for the expiry count in populateList, and scName lets saveEnd and
		// setData find the story again.
		mail["dateAdded"] = main.day;
		
		mail["scName"] = (mail["storyController"] as storyController).getStoryId();
		
		// The check uses the count before this mail is added, so the bar appears once the inbox
		// already holds eight mails.
		if (receivedMails.length < 8)
		{
			scrollBar.gameObject.SetActive(false);
		}
		else
		{
			scrollBar.gameObject.SetActive(true);
		}
		
		receivedMails.Add( mail);
		ec.populateList(receivedMails);
	}

	
	/// <summary>
	/// Sent mails are stored as given, with no copy and no list redraw.
	/// </summary>
	public override void addSentMail(Hashtable mail)
	{
		sentMails.Add(mail);
	}
	
	/// <summary>
	/// Clears the story reference from one mail and from every event table in its event lists and
	/// reply lists, so that the saved data holds no controller objects.
	/// </summary>
	private void cleanMails(Hashtable sc)
	{
		sc["storyController"] = null;
		
		
		if (isTrue(sc["events"]))
		{
			
			foreach (Hashtable li in (sc["events"] as Array))
			{
				li["storyController"] = null;
			}
		}
		
		if (isTrue(sc["onOpen"]))
		{
			foreach (Hashtable li in (sc["onOpen"] as Array))
			{
				li["storyController"] = null;
			}
		}
		
		if (isTrue(sc["onDelete"]))
		{
			foreach (Hashtable li in (sc["onDelete"] as Array))
			{
				li["storyController"] = null;
			}
		}
		
		if (isTrue(sc["onExpire"]))
		{
			foreach (Hashtable li in (sc["onExpire"] as Array))
			{
				li["storyController"] = null;
			}
		}
		
		
		// Every value in the reply table must be an event list, because each one is iterated as an
		// Array.
		if (isTrue(sc["reply"]))
		{
			foreach (string i in (sc["reply"] as Hashtable).Keys)
			{
				foreach (Hashtable li in ((sc["reply"] as Hashtable)[i] as Array))
				{
					li["storyController"] = null;
				}
			}
		}
		
	}
	
	public override Hashtable collectData()
	{
		
		Hashtable r = new Hashtable();
		
		// The live arrays are returned as they are, not copies. Their story references are cleared
		// for the save; saveEnd puts them back from scName.
		foreach (Hashtable currentMail in receivedMails) cleanMails(currentMail);
		foreach (Hashtable currentMail in sentMails) cleanMails(currentMail);
		r["receivedMails"] = receivedMails;
		r["sentMails"] = sentMails;
		r["unreadMails"] = unreadMails;

		return r;
	}
	
	/// <summary>
	/// Puts the story references back after a save, looking them up through scName. This must
	/// follow collectData, which cleared them.
	/// </summary>
	public override void saveEnd()
	{
		foreach (Hashtable currentMail in receivedMails)
		{
			
			currentMail["storyController"] = main.@object.getStory(currentMail["scName"] as string);
			
		}
		
		foreach (Hashtable currentMail in sentMails)
		{
			currentMail["storyController"] = main.@object.getStory(currentMail["scName"] as string);
		}
	}
	
	/// <summary>
	/// Replaces both mail stores with the saved arrays and restores the unread badge from the saved
	/// count.
	/// </summary>
	public override void setData(Hashtable data)
	{
	
		EmailController ec = this;
		ec.receivedMails = data["receivedMails"] as Array;
		ec.sentMails = data["sentMails"] as Array;
		unreadMails = Convert.ToInt32(data["unreadMails"]);
		ec.updateUnread(unreadMails);
		
		
		// Only received mails get their story references restored here.
		foreach (Hashtable currentMail in receivedMails)
		{
			currentMail["storyController"] = main.@object.getStory(currentMail["scName"] as string);
		}
		
		// Returns the scroll bar to the top for the loaded inbox.
		setScroll(0);
	}
	
	/// <summary>
	/// Opening the app clears the pending mail notification and always starts at the top of the
	/// inbox.
	/// </summary>
	public override void open()
	{
		base.open();
		(main.getObject("desktopNotification").GetComponent(typeof(desktopNotificationInterface)) as desktopNotificationInterface).hideEmailNotification();
		
		emailListOffset = 0;
		showIncoming();
	}
	
	
}
