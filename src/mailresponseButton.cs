/*
 * Email action button whose type field selects its action on a left-button release. "reply" starts
 * a response and "remove" shows the removal view, both through the grandparent's EmailController.
 */
using UnityEngine;

[System.Serializable]
public class mailresponseButton : MonoBehaviour
{
	public string type;

	public mailresponseButton(){
	}

	public void Start(){
	
	}

	public void Update(){
	}

	public virtual void OnMouseOver(){
		if (Input.GetMouseButtonUp (0)) {
			// Any other type value makes a click do nothing.
			if (type == "reply") {
				((EmailController)transform.parent.parent.gameObject.GetComponent (typeof(EmailController))).responseClicked ();
			}
			if (type == "remove") {
				((EmailController)transform.parent.parent.gameObject.GetComponent (typeof(EmailController))).showRemove ();
			}
		}
	}

	public virtual void Main (){
	}

}
