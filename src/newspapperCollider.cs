/*
 * When the left button is released over this collider, it opens the newspaper view and activates
 * the closeAll object. It does nothing while a chat or phone call is active, and it hides the
 * diary first if the diary is open.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
[Serializable]
public class newspapperCollider : MonoBehaviour {
	public virtual void OnMouseOver(){
		if(Input.GetMouseButtonUp(0)){
			// These checks return before any change, so an active chat or phone leaves the diary
			// open.
			if(((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).actives>0)return;
			if(((PhoneController)main.getObject("Phone").GetComponent(typeof(PhoneController))).isActive)return;
			if(((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).diaryOpen)((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
			GameObject go=main.getObject("newspapperClick");
			newspapperColliderController ncc=(newspapperColliderController)go.GetComponent(typeof(newspapperColliderController));
			ncc.show();
			GameObject closeAll=main.getObject("closeAll");
			closeAll.SetActive(true);
		}
	}
	public virtual void Start(){
	}
	public virtual void Update(){
	}
	public virtual void Main(){
	}
}
