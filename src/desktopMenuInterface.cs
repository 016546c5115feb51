/*
 * Menu object that deactivates itself in Start and again whenever the left mouse button is
 * released over it.
 */
using UnityEngine;

[System.Serializable] public class  desktopMenuInterface:MonoBehaviour {
	public virtual void Start () {
		main.getObject("desktopMenu");
		gameObject.SetActive(false);
	}
	public virtual void OnMouseOver()
	{
		if(Input.GetMouseButtonUp(0))
			gameObject.SetActive(false);
	}
}
