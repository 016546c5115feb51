/*
 * On left release, builds a sent-mail record from the reply form's subject, sender and body texts
 * plus the story id, and stores it through EmailController.addSentMail before showing the sent
 * list. It then marks dataToBeReplied as responded and runs any events stored in data for that
 * story.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class sendEmailInterface : MonoBehaviour
{
	public Hashtable data;
	public Hashtable dataToBeReplied;

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			EmailController email = ((EmailController)main.getObject("Email").GetComponent(typeof(EmailController))) as EmailController;
			Boo.Lang.Hash hash = new Boo.Lang.Hash();
			hash.Add("subject", ((TMPro.TextMeshPro)main.getObject("emailReplySubject").GetComponent(typeof(TMPro.TextMeshPro))).text);
			hash.Add("email", ((TMPro.TextMeshPro)main.getObject("emailReplyFrom").GetComponent(typeof(TMPro.TextMeshPro))).text);
			hash.Add("text", ((TMPro.TextMeshPro)main.getObject("emailReplyMail").GetComponent(typeof(TMPro.TextMeshPro))).text);
			hash.Add("scName", (this.data["storyController"] as storyController).getStoryId());

			email.addSentMail(hash);
			(main.getObject("Email").GetComponent(typeof(EmailController)) as EmailController).showSent();
			// The responded flag is set before the events below are processed.
			this.dataToBeReplied["responded"] = true;

			Debug.Log("///////////");
			Debug.Log(this.data["storyController"]);
			// ToBool treats a missing or null "events" entry as false, so in that case no events
			// run.
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(this.data["events"])) main.@object.events.processEvents(this.data["events"] as UnityScript.Lang.Array, this.data["storyController"] as storyController);
		}
	}

	public virtual void Main()
	{
	}
}
