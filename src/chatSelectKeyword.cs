/*
 * On a left-button release, looks up the sibling named chatConversations and opens the keyword
 * list of its first active child conversation; with no active child, nothing opens.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class chatSelectKeyword : MonoBehaviour
{

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0))
		{
			UnityEngine.Debug.Log ("CLICK");
			
			// The parent must have a direct child named chatConversations, since Find returns null
			// otherwise.
			GameObject chatConversations = this.transform.parent.Find ("chatConversations").gameObject;
			
			for (int i = 0; i < chatConversations.transform.childCount; i++) {
				Debug.Log ("entro");
				GameObject child = chatConversations.transform.GetChild (i).gameObject;
				
				// Only the first active conversation opens its keywords; the loop stops there.
				if (!child.active)
					continue;

				((ChatConversation)child.GetComponent (typeof(ChatConversation))).openKeywords ();
				break;
			}
		}
	}

}
