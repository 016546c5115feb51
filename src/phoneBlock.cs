/*
 * Plays a click sound from resources when the left button is released over this object.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class phoneBlock : MonoBehaviour
{

	public virtual void Start ()
	{
	
	}

	public virtual void Update ()
	{
	
	}

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0))
			main.playSoundFromResources ("alpha/Uisynth5simpleC x2");
	}

}
