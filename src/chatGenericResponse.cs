/*
 * A click on this text picks the parent ChatConversation's default reply. Start caches this
 * object's text and collider in the public fields, and choose does nothing.
 */
using System;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

[Serializable]
public class chatGenericResponse : MonoBehaviour
{

	public TextMeshPro myText;
	public BoxCollider myCollider;

	public virtual void choose ()
	{
	
	}

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0))
			((ChatConversation)transform.parent.gameObject.GetComponent (typeof(ChatConversation))).chooseDefault ();
	
	}

	public virtual void Start ()
	{
		myText = (TextMeshPro)GetComponent (typeof(TextMeshPro));
		myCollider = (BoxCollider)GetComponent (typeof(BoxCollider));
	}

	public virtual void Update ()
	{
	
	}

}
