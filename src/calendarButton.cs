/*
 * Moves the shared Calendar one day forward or back when the left button is released over this
 * sprite, according to the type string 'next' or 'prev'. Any other type does nothing.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class calendarButton : MonoBehaviour
{

	public string type;

	public virtual void Start ()
	{
	
	}

	public virtual void Update ()
	{
	
	}

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0) )
		{

			if(type == "next")
				((CalendarController) main.getObject ("Calendar").GetComponent (typeof(CalendarController))).addDay ();
			if(type == "prev")
				((CalendarController) main.getObject ("Calendar").GetComponent (typeof(CalendarController))).removeDay ();
			
		}
	}

}
