/*
 * Handles clicks on a notification's accept or cancel button and forwards them to the parent's
 * notificationInterface. The click sound plays first, then the click is ignored while chatBlock or
 * phoneBlock sits at world x 0, y 0.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
[Serializable]
public class notificationButtonInterface : MonoBehaviour {
	public string type;
	public virtual void Start(){
	}
	public virtual void Update(){
	}
	public virtual void OnMouseOver(){
		if(Input.GetMouseButtonUp(0)){
			main.@object.playSound("clickSound");
			if(main.getObject("chatBlock").transform.position.x==0 && main.getObject("chatBlock").transform.position.y==0)return;
			if(main.getObject("phoneBlock").transform.position.x==0 && main.getObject("phoneBlock").transform.position.y==0)return;
			// Other type values do nothing. Cancel goes through clickDismiss so that
			// notRepeatOnCancel is honoured.
			if(type=="accept"){
				notificationInterface ni=(notificationInterface)transform.parent.GetComponent(typeof(notificationInterface));
				ni.accept();
			}
			if(type=="cancel"){
				notificationInterface ni=(notificationInterface)transform.parent.GetComponent(typeof(notificationInterface));
				ni.clickDismiss();
			}
		}
	}
	public virtual void Main(){
	}
}
