/*
 * Stores an action string; its mouse-over handler is empty.
 */
using System;

[Serializable]
public class foodPopUpButtonsInterface : UnityEngine.MonoBehaviour
{
	public string action;

	public foodPopUpButtonsInterface()
	{
	}

	public virtual void OnMouseOver()
	{
	}
}
