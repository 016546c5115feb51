/*
 * Releasing the left button over this object passes its type to skipText, on the parent door
 * conversation when the parent is named doorConversation, otherwise on the phone.
 */
using System;
using UnityEngine;

[Serializable]
public class PhoneSkipText : MonoBehaviour
{
	public string type;

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			if (transform.parent.name == "doorConversation")
			{
				(transform.parent.GetComponent(typeof(DoorConversationController)) as DoorConversationController).skipText(type);
			}
			else
			{
				(main.getObject("Phone").GetComponent(typeof(PhoneController)) as PhoneController).skipText(type);
			}
		}
	}
}
