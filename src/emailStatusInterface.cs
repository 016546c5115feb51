/*
 * Swaps this object's SpriteRenderer sprite to match an email status string given as "pending",
 * "responded" or "none".
 */
using UnityEngine;

[System.Serializable]
public class emailStatusInterface : MonoBehaviour
{
	public Sprite none;
	public Sprite pending;
	public Sprite responded;
	
	public emailStatusInterface(){
	}

	public virtual void setStatus(string status){
		if (status == "pending") {
			GetComponent<SpriteRenderer> ().sprite = pending;
		}
		if (status == "responded") {
			GetComponent<SpriteRenderer> ().sprite = responded;
		}
		// "none" clears the sprite to show nothing, and an unrecognised status leaves the current
		// sprite as it is.
		if (status == "none") {
			GetComponent<SpriteRenderer> ().sprite = null;
		}
	}

	public void Start(){
	
	}

	public void Update(){
	}

	public virtual void Main (){
	}

}
