/*
 * Back button in an email view: a left-button release plays a click sound and asks the
 * EmailController two levels up to show incoming mail.
 */
using UnityEngine;

[System.Serializable]
public class mailBackButtonInterface : MonoBehaviour
{
	public mailBackButtonInterface(){
	}

	public virtual void OnMouseOver(){
		if (Input.GetMouseButtonUp (0)) {
			main.@object.playSound("clickSound");
			((EmailController)transform.parent.parent.gameObject.GetComponent (typeof(EmailController))).showIncoming ();
		}
	}

	public virtual void Main (){
	}

}
