/*
 * Close button for the enlarged camera view. While recSquare is active, a click only plays the
 * invalid-click sound. Otherwise, outside tutorial mode, it closes the sibling camsSelectedCam
 * view and hides the rec items and the camera lock.
 */
using UnityEngine;
using System;

[Serializable]
public class selectedCameraInterfaceClose : MonoBehaviour
{
	public selectedCameraInterfaceClose()
	{
	}

	// Use this for initialization
	public virtual void Start()
	{
	}

	public virtual void close()
	{
		if (main.getObject("recSquare") && main.getObject("recSquare").activeInHierarchy)
		{
			main.playSoundFromResources("ClickInvalido");
		}
		else
		{
			// In tutorial mode with no recSquare active, a click does nothing.
			if (main.@object.tutorialMode) return;
			main.playSoundFromResources("Click cerrar");
			((selectedCameraInterface)this.transform.parent.Find("camsSelectedCam").gameObject.GetComponent(typeof(selectedCameraInterface))).close();
			main.getObject("recItems").SetActive(false);
			main.getObject("lockCamBuy").SetActive(false);
		}
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0)) close();
	}

	// Update is called once per frame
	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
