/*
 * Turns a left-button release over a browser toolbar sprite into a call on the BrowserController
 * two levels up: back, next or home, picked by the type string. Other code can swap the sprite or
 * hide it.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class browserButtonInterface : MonoBehaviour
{

	public string type;
	public Sprite desactive;
	public Sprite pushed;

	SpriteRenderer render;

	BrowserController browserRef;

	public virtual void Start ()
	{
		// The controller is looked up once here, so the button must already sit two levels under
		// it when Start runs.
		browserRef = (BrowserController)transform.parent.parent.gameObject.GetComponent (typeof(BrowserController));
		render = (SpriteRenderer)GetComponent (typeof(SpriteRenderer));
	
	}

	public virtual void Update ()
	{
	
	}

	public virtual void setDesactive ()
	{
		((Renderer)(SpriteRenderer)GetComponent (typeof(SpriteRenderer))).enabled = true;
		((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).sprite = desactive;
	}

	public virtual void setActive ()
	{
		((Renderer)(SpriteRenderer)GetComponent (typeof(SpriteRenderer))).enabled = false;
	}

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0) )
		{
			if (type == "back")
				browserRef.goBack ();
			if (type == "next")
				browserRef.goForward ();
			if (type == "home" )
				browserRef.openSearchScreen(null);
			
			Debug.Log (type);
		}
	}

}
