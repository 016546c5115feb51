/*
 * A send-target line. Releasing the left button looks up recId in data.recordingData and then the
 * entry for toId. It closes the send list when that entry has remove set, then calls the entry's
 * callback with no arguments.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class recordingSendSelection : MonoBehaviour
{
	public string recId;
	public string toId;

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			Debug.Log("CLOCK ENTRU " + recId + " " + toId);
			object recording = data.recordingData[recId];
			if (!RuntimeServices.ToBool(recording))
			{
				return;
			}
			Hashtable target = (recording as Hashtable)[toId] as Hashtable;
			if (target != null)
			{
				if (RuntimeServices.ToBool(target["remove"]))
				{
					main.getObject("recordingsSend").SetActive(false);
				}
				(target["callback"] as Delegate).DynamicInvoke();
			}
			else
			{
				Debug.Log("NO EXISTE");
			}
		}
	}
}
