/*
 * A chat answer that, on click, passes its data table to the ChatConversation two levels up
 * through setResponse; setClickable(false) turns it red and makes it ignore clicks. On hover it
 * shows the first child's sprite and tints the text red, then restores the saved color on exit.
 * updateCollider sizes the box collider to the text width and places that child 7 units left of
 * the text.
 */
using System;
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using TMPro;

[Serializable]
public class chatOptionClick : MonoBehaviour
{

	public Hashtable data;

	public Hashtable nextStep;

	public string gotoKeyword;

	public storyController sc;

	public UnityScript.Lang.Array events;

	public Hashtable option;

	private Color32 originalColor;

	private bool clickable = true;
	
	
	

	public virtual void setClickable (bool c)
	{
		clickable = c;
	    
		if (!clickable)
			((TMP_Text)(TextMeshPro)GetComponent (typeof(TextMeshPro))).color = Color.red;
	 }

	public virtual void updateCollider ()
	{
		 ((TextMeshPro)GetComponent (typeof(TextMeshPro))).ForceMeshUpdate ();
		
		// ForceMeshUpdate must run first so that textBounds reflects the current text.
		Bounds txtBounds = (Bounds)((TMP_Text)(TextMeshPro)GetComponent (typeof(TextMeshPro))).textBounds;
		
		float sizex = txtBounds.extents.x * 2;
		
		Vector3 colliderSize = ((BoxCollider)GetComponent (typeof(BoxCollider))).size;
		colliderSize.x = sizex;
		( (BoxCollider)GetComponent (typeof(BoxCollider))).size = colliderSize;
		
		
		// A text half-width of 40 gives a collider 80 wide and puts the child at x = -47.
		float originalOffset = -(txtBounds.extents.x+7);
		
		Vector3 childPosition = transform.GetChild (0).transform.localPosition;
		childPosition.x = originalOffset;
		transform.GetChild (0).transform.localPosition = childPosition;
	
	 }
	
	
	 public virtual void choose ()
	 {
		if (!clickable)
			return;
		
		((ChatConversation)transform.parent.parent.GetComponent (typeof(ChatConversation))).setResponse (data);
	 }

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0))
		{

			choose ();
		}
	}

	public virtual void OnMouseExit ()
	{
	((Renderer)(SpriteRenderer)(transform.GetChild (0).gameObject.GetComponent (typeof(SpriteRenderer)))).enabled = false;
	
	//Default color
	((TMP_Text)(TextMeshPro)GetComponent (typeof(TextMeshPro))).color = originalColor;
	}

	public virtual void OnMouseEnter ()
	{
	((Renderer)(SpriteRenderer)(transform.GetChild (0).gameObject.GetComponent (typeof(SpriteRenderer)))).enabled = true;
	//Default color
	originalColor = (Color32)((TMP_Text)(TextMeshPro)GetComponent (typeof(TextMeshPro))).color;
	((TMP_Text)(TextMeshPro)GetComponent (typeof(TextMeshPro))).color = Color.red;
	}
	
}
