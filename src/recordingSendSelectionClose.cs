/*
 * Releasing the left button over this object hides the recordings send list.
 */
using System;
using UnityEngine;

[Serializable]
public class recordingSendSelectionClose : MonoBehaviour
{
	public string type;

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			main.getObject("recordingsSend").SetActive(false);
		}
	}
}
