/*
 * Handles clicks on one option of the diary keyword menu. Start takes the parent's menu, whose
 * shared data table supplies the keyword, its story controller and the payload for each action.
 * The option's type picks the action. A search opens the browser with the keyword, and phone
 * starts a call or runs events. Chat opens the chat app and runs events, and email opens the mail
 * app with a prepared message.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DiaryMenuOptionInterface : MonoBehaviour{

public string type;
private DiaryMenuInterface menuRef;

public virtual void Start(  ){
	menuRef = transform.parent.GetComponent(typeof(DiaryMenuInterface)) as DiaryMenuInterface;
}

public virtual void OnMouseOver(  ){
	if (Input.GetMouseButtonUp(0)) {
		Debug.Log(type);
		if (type == "searchResults") {
			if (menuRef.data["browser"] != null) {
				Debug.Log(menuRef.data["browser"]);
				Debug.Log(menuRef.data["browser"].GetType());
				Debug.Log(menuRef.data["storyController"]);
				Debug.Log(menuRef.data["browser"] == null);
				(menuRef.data["browser"] as Hashtable)["storyController"] = menuRef.data["storyController"];
			} else {
				Debug.Log("NO HAY DATOS PARA NAVEGACION");
			}
			(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();
			(main.getObject("desktopBrowser").GetComponent(typeof(desktopButton)) as desktopButton).openApp();
			// Without a browser payload, a fresh table is made so the search term can still be
			// stored; that table carries no story controller.
			if (menuRef.data["browser"] == null) {
				menuRef.data["browser"] = new Hashtable();
			}
			(menuRef.data["browser"] as Hashtable)["search"] = menuRef.data["word"];
			(main.getObject("Browser").GetComponent(typeof(BrowserController)) as BrowserController).openSearchResults(menuRef.data["browser"] as Hashtable);
		}
		if (type == "phone") {
			(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();
			var sc = (menuRef.data["storyController"] as storyController);
			var data = sc.getStoryData() as Hashtable;
			// A string payload names a call in the story's phoneCalls table; anything else is
			// treated as an event list.
			if (menuRef.data["phoneCall"] is string) {
				var msg = menuRef.data["phoneCall"] as string;
				(main.getObject("Phone").GetComponent(typeof(PhoneController)) as PhoneController).startConversation((data["phoneCalls"] as Hashtable)[msg] as Hashtable, (menuRef.data["storyController"] as storyController));
			} else {
				var ev = menuRef.data["phoneCall"] as UnityScript.Lang.Array;
				main.@object.events.processEvents(ev, sc);
			}
		}
		if (type == "chat") {
			(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();
			(main.getObject("desktopChat").GetComponent(typeof(desktopButton)) as desktopButton).openApp();
			var ev2 = menuRef.data["chatEvents"] as UnityScript.Lang.Array;
			// Chat events run against the diary's active story, not the stored story controller.
			main.@object.events.processEvents(ev2, (main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).getActiveStory());
		}
		if (type == "email") {
			(main.getObject("desktopEmail").GetComponent(typeof(desktopButton)) as desktopButton).openApp();
			var sc2 = (menuRef.data["storyController"] as storyController);
			var data2 = sc2.getStoryData() as Hashtable;
			// The payload is a key in the story's emails table; that message gets its story
			// controller attached before being written.
			var messageId = menuRef.data["emailMessages"] as string;
			Debug.Log("CORREO " + messageId);
			((data2["emails"] as Hashtable)[messageId] as Hashtable)["storyController"] = sc2;
			(main.getObject("Email").GetComponent(typeof(EmailController)) as EmailController).writeMail((data2["emails"] as Hashtable)[messageId] as Hashtable);
		}
	}
}

public virtual void Main(  ){
}

}
