/*
 * Releasing the left mouse button over this object closes the shop pop-up by calling close on the
 * popUpCloseButton component of its close child.
 */
using UnityEngine;

[System.Serializable] public class  CloseShopInterface:MonoBehaviour {
	public virtual void Start () {
	}
	public virtual void Update () {
	}
	public virtual void OnMouseOver(){
		if(Input.GetMouseButtonUp(0))
			((popUpCloseButton)main.getObject("shopPopUp/shopPopUpClose").GetComponent("popUpCloseButton")).close();
	}
}
