/*
 * Sends clicks to the Chat controller's skipText, but drops any click that comes within 0.2 of
 * myTime after the last accepted one.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class chatSkip : MonoBehaviour
{

	private float lastSkip;

	public virtual void OnMouseOver ()
	{
	if (Input.GetMouseButtonUp (0)) {
		if (myTime.time - lastSkip < 0.2f)
			return;
		
		lastSkip = myTime.time;
		
		((ChatController) main.getObject ("Chat").GetComponent (typeof(ChatController))).skipText ();
		
	}
	}

}
