/*
 * Moves a Rigidbody2D to a point given in the parent's local space, once per request. Callers set
 * x, y and mustUpdate, and the next FixedUpdate applies the move and then clears the flag.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
[Serializable]
public class movableInterface : MonoBehaviour {
	public bool mustUpdate;
	public float x;
	public float y;
	Rigidbody2D my;
	public virtual void Start(){
		my=(Rigidbody2D)GetComponent(typeof(Rigidbody2D));
	}
	public virtual void Update(){
	}
	public virtual void FixedUpdate(){
		if(!mustUpdate)return;
		Vector3 pos=transform.parent.TransformPoint(x,y,transform.position.z);
		my.MovePosition(pos);
		mustUpdate=false;
	}
	public virtual void Main(){
	}
}
