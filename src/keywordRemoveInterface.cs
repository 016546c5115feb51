/*
 * Remove button for a keyword. setEnable and setDisable swap its sprite and switch its collider,
 * and a left-button release resets its resize effect, restarts the browser search and notifies the
 * linked keywordInterface.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class keywordRemoveInterface : MonoBehaviour
{
	public keywordInterface keyword;
	public Sprite sprActive;
	public Sprite sprInactive;

	public keywordRemoveInterface(){
	}

	public void Start(){
	
	}

	public void Update(){
	}

	public virtual void setEnable(){
		GetComponent<SpriteRenderer> ().sprite = sprActive;
		GetComponent<Collider> ().enabled = true;
	}

	public virtual void setDisable(){
		GetComponent<SpriteRenderer> ().sprite = sprInactive;
		// With the collider off, mouse events stop reaching this object, so OnMouseOver cannot
		// fire while disabled.
		GetComponent<Collider> ().enabled = false;
	}

	public virtual void OnMouseExit(){
	}

	public virtual void OnMouseEnter(){
	}

	public virtual void OnMouseOver(){
		if (Input.GetMouseButtonUp (0)) {
			(GetComponent(typeof(redimSprite)) as redimSprite).setOriginalSize ();

			((BrowserController)main.getObject ("Browser").GetComponent (typeof(BrowserController))).restartSearch ();
			// The keyword is notified only after the search has been restarted.
			keyword.keywordRemoveClicked ();
		}
	}

	public virtual void Main (){
	}

}
