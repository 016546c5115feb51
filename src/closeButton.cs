/*
 * Closes the app named by type on a left release, after a click sound; under "MonitorBar" it first
 * disables cameras.
 */
using System;
using UnityEngine;

[Serializable]
public class closeButton : MonoBehaviour
{
	public string type;

	public virtual void closeMe()
	{
		if (((UnityEngine.Object)transform.parent).name == "MonitorBar")
		{
			main.@object.disableCameras(true);
		}
		main.winManager.closeApp(type);
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			main.playSoundFromResources("Click cerrar");
			closeMe();
		}
	}

	public virtual void Main()
	{
	}
}
