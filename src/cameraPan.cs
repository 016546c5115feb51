/*
 * Sweeps an object back and forth between two horizontal bounds, pausing at each end, and keeps
 * offset as the pan value read by getPan. setMargins must run first: it sets the bounds, starts
 * the loop and finds the storyController whose waiting check can freeze movement on any frame. The
 * state string cycles through left, waitLeft, right and waitRight. pause halts the loop where it
 * is, while stop also recenters the object and makes later setMargins calls do nothing.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class cameraPan : MonoBehaviour
{

	public bool working = true;
	
	private float marginLeft;
	private float marginRight;
	
	private bool configured;
	
	private string state = "left";
	
	private float speed = 30f;
	private float waitTime = 2f;
	
	private float waitTimeLeft = 2f;
	private float waitTimeRight = 2f;
	
	private float waitTimeCount;
	
	private float offset;
	private float maxOffset;
	
	
	private storyController sc;

	public virtual void setMargins (GameObject ml, GameObject mr)
	{
	if (!working)
			return;
		
		// Both bounds are pulled 126 units inward, so margin objects at x=-300 and x=300 give
		// bounds of -174 and 174.
		marginLeft = ml.transform.position.x + 126;
		marginRight = mr.transform.position.x - 126;
		
		configured = true;
		
		// Absolute values are subtracted, so bounds of -200 and 100 give (200-100)/2 = 50, and
		// bounds of -174 and 174 give 0.
		maxOffset = ( Mathf.Abs ( marginLeft) - Mathf.Abs (marginRight) )/2;
		
		offset = maxOffset;
		
		sc = (storyController) transform.parent.GetComponent (typeof(storyController));
	}

	public virtual void setInRight ()
	{
		Debug.Log ("setInRight");
		state = "right";
		offset = -maxOffset;
		Vector3 pos = transform.position;
		pos.x = marginLeft;
		transform.position = pos;
	}

	public virtual void stop ()
	{
		Debug.Log ("stop cameraPan " + name);
		
		configured = false;
		Vector3 localPos = transform.localPosition;
		localPos.x = 0;
		transform.localPosition = localPos;
		
		working = false;
	}

	public virtual void pause ()
	{
		configured = false;
	}

	public virtual void Start ()
	{
	}

	public virtual float getPan ()
	{
		return offset;
	}

	public virtual void setSpeed (int sp)
	{
		if (sp < 0)
			sp = 0;
		
		speed = sp;
	}

	public virtual void setWait (int sp)
	{
		waitTimeLeft = sp;
		waitTimeRight = sp;
	}

	public virtual void setWaitLeft (int sp)
	{
		waitTimeLeft = sp;
		
	}

	public virtual void setWaitRight (int sp)
	{
		waitTimeRight = sp;
		
	}

	public virtual void Update ()
	{
	
	
	
		
		if (!configured)
			return;
		
		if(sc.checkWaitingMonkeyBrench () )
			return;
		
		
		// The step is deltaTime times speed, so speed 30 with a deltaTime of 0.5 moves the object
		// 15 units.
		float finalVar = myTime.deltaTime * speed;
		
		
		if (state == "left") {
			Vector3 pos = transform.position;
			pos.x = transform.position.x - finalVar;
			transform.position = pos;
			
			offset -= finalVar;
			
			// An overshoot is clamped back onto the bound and offset snaps to its extreme, so
			// frame-sized steps do not build up drift.
			if (transform.position.x < marginLeft) {
				offset = -maxOffset;
				pos = transform.position;
				pos.x = marginLeft;
				transform.position = pos;
				state = "waitLeft";
				waitTimeCount = 0;
			}
		} else if (state == "right") {
			
			Vector3 pos = transform.position;
			pos.x = transform.position.x + finalVar;
			transform.position = pos;
			offset += finalVar;
			
			if (transform.position.x >marginRight) {
				offset = maxOffset;
				pos = transform.position;
				pos.x = marginRight;
				transform.position = pos;
				state = "waitRight";
				waitTimeCount = 0;
			}
		} else if (state == "waitRight") {
			
			waitTimeCount += myTime.deltaTime;
			
			if (waitTimeCount > waitTimeLeft) {
				state = "left";
			}
			
		} else if (state == "waitLeft") {
			
			waitTimeCount += myTime.deltaTime;
			
			if (waitTimeCount > waitTimeRight) {
				state = "right";
			}
			
		}
	}

}
