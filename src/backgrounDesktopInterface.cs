/*
 * Closes the desktop bar menu whenever the left mouse button is released over this object's
 * collider.
 */
using UnityEngine;

public class backgrounDesktopInterface : MonoBehaviour {

	private desktopbarController closeRef;
	
	// Use this for initialization
	public new void Start () {
		closeRef = (desktopbarController) main.getObject("desktopBar").GetComponent(typeof(desktopbarController));

	}

	public void OnMouseOver() {
		if(Input.GetMouseButtonUp(0)) {
			closeRef.closeMenu();
		}
	}

}
