/*
 * A bar icon tied to the app named type. sprPushed and spr mark its pressed look, and isPressed
 * reads which one is shown.
 */
using UnityEngine;
using System;
[Serializable]
public class bariconInterface : MonoBehaviour {
	public string type;
	public Sprite sprPushed;
	public Sprite spr;

	public virtual void Start () {}

	public virtual void setActive(){
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite=sprPushed;
	}

	public virtual void setInactive(){
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite=spr;
	}

	public virtual Boolean isPressed(){
		return (((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite==sprPushed);
	}

	public virtual void OnMouseOver () {
		if(Input.GetMouseButtonUp(0)){
			main.@object.playSound("clickSound");
			var app=main.winManager.isOpen(type) as AppController;
			// A click on an open app hides it only when it is the last opened and not minimized;
			// every other case goes to openApp.
			if(app){
				AppController lastApp=main.winManager.getLastOpen() as AppController;
				if(lastApp.type==type && !lastApp.isMinimized)main.winManager.hideApp(type);
				else main.winManager.openApp(type);
			}
			else main.winManager.openApp(type);
		}
	}

	public virtual void Main (){}

}
