/*
 * One selectable response line in a phone or door conversation. Its creator fills nextStep, sc,
 * events and option. A left-button release calls select, which stores the controller's
 * uniquePhoneId in option under lastSelected, runs the option's events, and passes this text and
 * nextStep to setMyResponse on the door conversation or on the phone. Hovering shows the child
 * sprite and turns the text white; leaving restores the colour.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

[Serializable]
public class phoneOptionClick : MonoBehaviour
{
	public Hashtable nextStep;
	public storyController sc;
	public UnityScript.Lang.Array events;
	public Hashtable option;
	private Color32 originalColor;
	/// <summary>
	/// When false, select plays an error sound instead of answering.
	/// </summary>
	private bool clickable = true;

	public virtual void setClickable(bool c)
	{
		clickable = c;
		// Disabled options turn red; calling this again with true does not restore the colour.
		if (!clickable)
		{
			(GetComponent(typeof(TextMeshPro)) as TextMeshPro).color = Color.red;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void updateCollider()
	{
		(GetComponent(typeof(TextMeshPro)) as TextMeshPro).ForceMeshUpdate();
		Bounds bounds = (GetComponent(typeof(TextMeshPro)) as TextMeshPro).textBounds;
		float width = bounds.extents.x * 2;
		BoxCollider boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
		Vector3 size = boxCollider.size;
		size.x = width;
		boxCollider.size = size;
		// Example: text 40 units wide has extents.x 20, so the collider becomes 40 wide and the
		// first child moves to x = -27.
		float x = -(bounds.extents.x + 7);
		Vector3 position = transform.GetChild(0).transform.localPosition;
		position.x = x;
		transform.GetChild(0).transform.localPosition = position;
	}

	public virtual void select()
	{
		if (clickable)
		{
			// Options sit two levels under doorConversation when shown at a door; otherwise the
			// phone controller handles them.
			if (transform.parent.parent.name == "doorConversation")
			{
				DoorConversationController doorController = transform.parent.parent.GetComponent(typeof(DoorConversationController)) as DoorConversationController;
				option["lastSelected"] = doorController.uniquePhoneId;
				if (events != null)
				{
					main.@object.events.processEvents(events, sc);
				}
				(transform.parent.parent.GetComponent(typeof(DoorConversationController)) as DoorConversationController).setMyResponse((GetComponent(typeof(TextMeshPro)) as TextMeshPro).text, nextStep);
			}
			else
			{
				PhoneController phoneController = main.getObject("Phone").GetComponent(typeof(PhoneController)) as PhoneController;
				option["lastSelected"] = phoneController.uniquePhoneId;
				if (events != null)
				{
					main.@object.events.processEvents(events, sc);
				}
				(main.getObject("Phone").GetComponent(typeof(PhoneController)) as PhoneController).setMyResponse((GetComponent(typeof(TextMeshPro)) as TextMeshPro).text, nextStep);
			}
		}
		else
		{
			main.playSoundFromResources("alpha/Uisynth5simpleC x2");
		}
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			select();
		}
	}

	public virtual void OnMouseExit()
	{
		(transform.GetChild(0).gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
		(GetComponent(typeof(TextMeshPro)) as TextMeshPro).color = originalColor;
	}

	public virtual void OnMouseEnter()
	{
		(transform.GetChild(0).gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
		// The colour is captured on enter so exit can restore it, including the red of a disabled
		// option.
		originalColor = (GetComponent(typeof(TextMeshPro)) as TextMeshPro).color;
		(GetComponent(typeof(TextMeshPro)) as TextMeshPro).color = Color.white;
	}
}
