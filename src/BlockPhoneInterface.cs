/*
 * Enables a box collider for a short window. on() turns the collider on and arms a half-second
 * countdown. While active, Update keeps the object at y zero each frame and calls off() once the
 * countdown drops below zero. off() disables the collider and moves the object to y 10000.
 */
using UnityEngine;

[System.Serializable] public class  BlockPhoneInterface:MonoBehaviour {
	private bool activated = false;
	private float waitTime = 0;
	public virtual void Start () {
	}
	public virtual void Update(){
		if(!activated){
			return;
		}
		// The countdown uses myTime.deltaTime, so it follows the game's own clock rather than
		// Time.deltaTime.
		waitTime -= myTime.deltaTime;
		if(waitTime < 0)
			off();
		transform.position = new Vector3(transform.position.x,0,transform.position.z);
	}
	public virtual void on(){
		(GetComponent("BoxCollider") as BoxCollider).enabled = true;
		activated = true;
		waitTime = 0.5f;
	}
	public virtual void off(){
		(GetComponent("BoxCollider") as BoxCollider).enabled = false;
		activated = false;
		transform.position = new Vector3(transform.position.x,10000,transform.position.z);
	}
}
