/*
 * One recording entry in the monitor list. addEntry appends a send-target line to
 * recordingsSendList. A right-button press opens the recordings action menu at this entry, with
 * its send and remove actions bound to this recId.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public class recordClick : MonoBehaviour
{
	public string recId;
	/// <summary>
	/// Number of entries added so far; it sets the next row's offset and is never reset here.
	/// </summary>
	private int total;

	public virtual void addEntry(object text, object toId)
	{
		GameObject template = main.getObject("recordingsSendList");
		GameObject tmp = UnityEngine.Object.Instantiate<GameObject>(main.getObject("tplrecordingsSendListEntry"));
		tmp.transform.parent = template.transform;
		Vector3 position = tmp.transform.localPosition;
		position.x = 0;
		tmp.transform.localPosition = position;
		position = tmp.transform.localPosition;
		// Rows stack downward 20 units apart: the third entry, added when total is 2, sits at y =
		// -40.
		position.y = total * -20;
		tmp.transform.localPosition = position;
		TextMeshPro tmpTextMesh = tmp.gameObject.GetComponent(typeof(TextMeshPro)) as TextMeshPro;
		// text is used as a key for getString; toId is kept as a string for the selection
		// handler's lookup.
		tmpTextMesh.text = main.@object.getString(Convert.ToString(text));
		(tmp.gameObject.GetComponent(typeof(recordingSendSelection)) as recordingSendSelection).recId = recId;
		(tmp.gameObject.GetComponent(typeof(recordingSendSelection)) as recordingSendSelection).toId = Convert.ToString(toId);
		total++;
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonDown(1))
		{
			Debug.Log("CLICKE");
			GameObject menu = main.getObject("MonitorRightMenuRecordings").transform.Find("camsRecordingsActions").gameObject;
			menu.SetActive(true);
			Vector3 position = menu.transform.position;
			position.x = transform.position.x;
			menu.transform.position = position;
			position = menu.transform.position;
			position.y = transform.position.y;
			menu.transform.position = position;
			position = menu.transform.position;
			// The menu takes the entry's x and y, with z set one less than the entry's.
			position.z = transform.position.z - 1;
			menu.transform.position = position;
			(menu.transform.Find("camsRecordingsActionsSend").gameObject.GetComponent(typeof(recordingActionInterface)) as recordingActionInterface).config(recId);
			(menu.transform.Find("camsRecordingsActionsRemove").gameObject.GetComponent(typeof(recordingActionInterface)) as recordingActionInterface).config(recId);
		}
	}
}
