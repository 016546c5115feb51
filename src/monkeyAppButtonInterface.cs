/*
 * Tracks an app button's availability and chooses its sprite. internalStateEnabled stores whether
 * the button may be used, and clickable reflects what is currently offered. setAvailable also
 * keeps the button unusable while its first child is active. Start must cache that child before
 * setAvailable runs.
 */
using UnityEngine;

[System.Serializable]
public class monkeyAppButtonInterface:MonoBehaviour
{
	public Sprite blockButton;
	public Sprite enabledButton;
	public Sprite unavailableButton;
	public Sprite pushButton;
	public bool clickable;
	public Sprite enabledPadlock;
	public string state = "block";

	private Transform myChild;
	private bool internalStateEnabled = false;

	public virtual void setNotPush(){
		GetComponent<SpriteRenderer> ().sprite = enabledButton;
		clickable = true;
		internalStateEnabled = true;
	}

	/// <summary>
	/// Rebuilds the sprite and clickable from the stored flag alone, without checking the child.
	/// </summary>
	public virtual void updateState(){
		clickable = internalStateEnabled;
		if (!internalStateEnabled) {
			GetComponent<SpriteRenderer> ().sprite = unavailableButton;
		} else {
			GetComponent<SpriteRenderer> ().sprite = enabledButton;
		}
	}

	/// <summary>
	/// Changes only the sprite and leaves clickable as it was.
	/// </summary>
	public virtual void setPush(){
		GetComponent<SpriteRenderer> ().sprite = pushButton;
	}

	public virtual void setAvailable(){
		internalStateEnabled = true;
		// An active first child overrides availability, so the button shows as unavailable even
		// though the stored flag is now true.
		if (myChild.gameObject.activeInHierarchy) {
			this.GetComponent<SpriteRenderer> ().sprite = unavailableButton;
			clickable = false;
		} else {
			this.GetComponent<SpriteRenderer> ().sprite = enabledButton;
			clickable = true;
		}
	}

	public virtual void setUnavailable(){
		internalStateEnabled = false;
		this.GetComponent<SpriteRenderer> ().sprite = unavailableButton;
		clickable = false;
	}

	public void Start(){
		myChild = transform.GetChild (0);
	}

	public void Update(){
	}

	public virtual void Main (){
	}
}
