/*
 * Releasing the left button over this object asks the phone controller to end the current
 * conversation option.
 */
using System;
using UnityEngine;

[Serializable]
public class phoneEndCall : MonoBehaviour
{
	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			(main.getObject("Phone").GetComponent(typeof(PhoneController)) as PhoneController).endConversationOption();
		}
	}
}
