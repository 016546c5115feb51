/*
 * At start, adds a keyword component with the id endConversation. It then reports this object to
 * the parent ChatConversation: a button release counts as a selection, and any other hovered frame
 * counts as a hover.
 */
using System;
using UnityEngine;

[Serializable]
public class chatEndConversation : MonoBehaviour
{

	private keywordInterface kw;

	public virtual void Start ()
	{
		kw = (keywordInterface)gameObject.AddComponent (typeof(keywordInterface));
		kw.id = "endConversation";
		kw.isMain = true;
	}

	public virtual void OnMouseOver ()
	{
		Debug.Log("END CONV");
		if (Input.GetMouseButtonUp (0))
			((ChatConversation)((ChatConversation)transform.parent.GetComponent (typeof(ChatConversation)))).keywordCallbak (kw);
		else
			((ChatConversation)((ChatConversation)transform.parent.GetComponent (typeof(ChatConversation)))).keywordOverCallbak (kw);
	}

	public virtual void OnMouseExit ()
	{
	}

}
