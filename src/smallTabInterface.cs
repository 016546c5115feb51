/*
 * Slides a small tab to a target local position over half a second and picks its sprite from the
 * linked story's diary state. startMove arms the animation, Update advances it each frame with
 * myTime.deltaTime, and stopMove jumps straight to the end.
 */
using UnityEngine;

[System.Serializable]
public class smallTabInterface : MonoBehaviour {
	private Vector3 end;
	private Vector3 startPos;
	private float timeStart;
	private bool isMoving;

	public Sprite selected;
	public Sprite normal;
	public Sprite wait;
	public Sprite close;

	public storyController sc;

	public GameObject bigTab;

	public void stopMove(){
		if(!isMoving)return;
		Vector3 pos = transform.localPosition;
		// Evaluates the curve at progress 1, so the tab lands where a finished animation would
		// leave it, then clears isMoving so Update stops moving it.
		pos.x = Mathfx.Berp(startPos.x,end.x,1);
		transform.localPosition = pos;
		pos = transform.localPosition;
		pos.y = Mathfx.Berp(startPos.y,end.y,1);
		transform.localPosition = pos;
		isMoving = false;
	}

	public void setImage(){
		if(sc){
			((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = normal;
			// These checks override the normal sprite set above: pending and end show wait,
			// canceled shows close, and any other state keeps normal.
			if(sc.diaryState == "pending")((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = wait;
			if(sc.diaryState == "canceled")((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = close;
			if(sc.diaryState == "end")((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = wait;
		}else{
			((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite = normal;
		}
	}

	public void startMove(Vector3 endPos){
		end = endPos;
		startPos = transform.localPosition;
		isMoving = true;
		timeStart = 0;
	}

	public void Start () {
	}
	
	public void Update () {
		if(isMoving){
			timeStart += myTime.deltaTime;
			// Progress is elapsed time over 0.5 s, so after 0.25 s mytmp is 0.5 and the move stops
			// once mytmp reaches 1.
			float mytmp = timeStart/0.5f;
			Vector3 pos = transform.localPosition;
			pos.x = Mathfx.Berp(startPos.x,end.x,mytmp);
			transform.localPosition = pos;
			pos = transform.localPosition;
			pos.y = Mathfx.Berp(startPos.y,end.y,mytmp);
			transform.localPosition = pos;
			if(mytmp >= 1)isMoving = false;
		}
	}
}
