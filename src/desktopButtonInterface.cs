/*
 * Desktop button that shows the clicked sprite while the left mouse button is held over it, and
 * the standard sprite otherwise or when the pointer leaves. On release it plays a click sound. It
 * then hides the apps if the WindowManager reports that not all windows are hidden; otherwise it
 * opens the desktop bar menu.
 */
using UnityEngine;

[System.Serializable] public class  desktopButtonInterface:MonoBehaviour {
	public Sprite standard; 
	public Sprite clicked;
	public virtual void Start () {
	}
	public virtual void Update () {
	}
	public virtual void OnMouseExit(){
		(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = standard;
	}
	public virtual void OnMouseOver()
	{
		// OnMouseOver runs every frame the pointer is over the object, so the sprite follows the
		// button state frame by frame.
		if(Input.GetMouseButton(0))
			(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = clicked;
		else
			(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = standard;
		if(Input.GetMouseButtonUp(0))
		{
			main.@object.playSound("clickSound");
			if(!((WindowManager)main.getObject("MainCamera").GetComponent("WindowManager")).checkAllHidden())
				((WindowManager)main.getObject("MainCamera").GetComponent("WindowManager")).hideApps();
			else
				((desktopbarController)main.getObject("desktopBar").GetComponent("desktopbarController")).showMenu();
		}
	}
}
