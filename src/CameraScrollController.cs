/*
 * Pans this object's local x back and forth between two margins set on the first Update, moving
 * one unit per unit of myTime.deltaTime and pausing two seconds at each end. Update is a
 * string-keyed state machine cycling through left, waitLeft, right and waitRight.
 */
using UnityEngine;

[System.Serializable]
public class CameraScrollController : MonoBehaviour
{
	float scrollMarginLeft;
	float scrollMarginRight;
	string scrollStatus = "";
	float scrollTime;
	
	float originalPosition;
	
	bool started = false;

	public virtual void  ownStart (){
		started = true;
		originalPosition = transform.localPosition.x;
		// The margins sit halfway toward leftLimit's x on either side: original x 4 and leftLimit
		// x 0 give dif 2, so the margins are 2 and 6.
		float dif = (originalPosition - transform.Find("leftLimit").localPosition.x) / 2;
		scrollMarginLeft = originalPosition - dif;
		scrollMarginRight = originalPosition + dif;
	}	
	 
	// Update is called once per frame
	public virtual void  Update (){
		if (!started) ownStart();
		
		// The first call only picks the starting state, so movement begins on the next frame.
		if(scrollStatus == "") scrollStatus = "left";
		else {
			
			if(scrollStatus == "left") {
				// Each "left" or "right" state moves until it reaches its margin, then goes to a wait
				// state of two seconds.
				transform.localPosition = new Vector3(transform.localPosition.x - myTime.deltaTime*1, transform.localPosition.y, transform.localPosition.z);
				if(transform.localPosition.x < scrollMarginLeft) { transform.localPosition = new Vector3(scrollMarginLeft, transform.localPosition.y, transform.localPosition.z);
				scrollTime = 0;
				scrollStatus = "waitLeft"; }
			} else if(scrollStatus == "waitLeft") {
				scrollTime+= myTime.deltaTime;
				if(scrollTime > 2) scrollStatus = "right";
			} else if(scrollStatus == "right") {
				transform.localPosition = new Vector3(transform.localPosition.x + myTime.deltaTime*1, transform.localPosition.y, transform.localPosition.z);
				if(transform.localPosition.x > scrollMarginRight) { transform.localPosition = new Vector3(scrollMarginRight, transform.localPosition.y, transform.localPosition.z);
				scrollTime = 0;
				scrollStatus = "waitRight"; }
			} else if(scrollStatus == "waitRight") {
				scrollTime+= myTime.deltaTime;
				if(scrollTime > 2) scrollStatus = "left";
			}
		}
	}
	
	void  Main (){}
}
