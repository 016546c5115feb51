/*
 * On a left-button release over this object, opens the reply send panel, passes it this reply's
 * data and the mail being answered, and fills the subject and body text from the reply's entries
 * via getString.
 */
using UnityEngine;
using System.Collections;
using TMPro;

[System.Serializable]
public class mailReplyInterface : MonoBehaviour
{
	/// <summary>
	/// Read by the keys "subject" and "text"; a missing key or a non-string value reaches getString
	/// as null, through the as-string cast.
	/// </summary>
	public Hashtable data;
	public Hashtable parentData;
	public string originalText;
	public string originalSubject;


	public mailReplyInterface(){
	}

	/// <summary>
	/// Fills the send panel with this reply's data and keeps parentData as the mail being answered.
	/// </summary>
	public virtual void OnMouseOver(){
		if (Input.GetMouseButtonUp (0)) {
			main.getObject ("emailReplySend").SetActive (true);
			((sendEmailInterface)main.getObject ("emailReplySend").GetComponent (typeof(sendEmailInterface))).data = data;
			((sendEmailInterface)main.getObject ("emailReplySend").GetComponent (typeof(sendEmailInterface))).dataToBeReplied = parentData;
			((TextMeshPro)main.getObject ("emailReplySubject").GetComponent (typeof(TextMeshPro))).text = main.@object.getString (data ["subject"] as string);
			((TextMeshPro)main.getObject ("emailReplyMail").GetComponent (typeof(TextMeshPro))).text = main.@object.getString (data ["text"] as string);
		}
	}

	public virtual void Main (){
	}

}
