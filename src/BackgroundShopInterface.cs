/*
 * Plays the invalid-click sound whenever the left mouse button is released over this object's
 * collider.
 */
using UnityEngine;

[System.Serializable] public class  BackgroundShopInterface:MonoBehaviour {
	public virtual void Start () {
	}
	public virtual void Update () {
	}
	public virtual void OnMouseOver()
	{
		if(Input.GetMouseButtonUp(0))
			main.playSoundFromResources("ClickInvalido");
	}
}
