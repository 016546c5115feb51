/*
 * On mouse release, routes this button's action string to the WorksController two levels up the
 * hierarchy. "close" plays a sound and hides the popup, "accept" runs click, and "closeFeedback"
 * runs close. After any of these, or none, the popUpBlock is unblocked on every release.
 */
using UnityEngine;

[System.Serializable]
public class workButtonInterface : MonoBehaviour {
	public string action;

	public void Start () {
	}
	
	public void Update () {
	}

	public void click(){
		// The popup is hidden first in every case, before the door state picks the branch.
		main.@object.playSound("Cerrarpop");
		((WorksController)transform.parent.parent.GetComponent(typeof(WorksController))).hidePopUp();
		// If the landlord is knocking, accepting instead closes the feedback and answers the door.
		if((main.getObject("door").GetComponent(typeof(doorController)) as doorController).isLandlordKnocking()){
			((WorksController)transform.parent.parent.GetComponent(typeof(WorksController))).closeFeedbackWork();
			((doorController)main.getObject("door").GetComponent(typeof(doorController))).click();
		}else{
			// With coquePolice set the door is dismissed and the work is not accepted.
			if(main.@object.coquePolice){
				(main.getObject("door").GetComponent(typeof(doorController)) as doorController).dismissDoor();
			}else{
				((WorksController)transform.parent.parent.GetComponent(typeof(WorksController))).acceptWork();
			}
		}
	}

	public void close(){
		((WorksController)transform.parent.parent.GetComponent(typeof(WorksController))).closeFeedbackWork();
		((WorksController)transform.parent.parent.GetComponent(typeof(WorksController))).hidePopUp();
	}

	public void OnMouseOver(){
		if(Input.GetMouseButtonUp(0)){
			// Actions are compared exactly; an unmatched value does nothing but the unblock below.
			if(action == "close"){
				main.playSoundFromResources("alpha/Suck Pop Message2",0.85f);
				((WorksController)transform.parent.parent.GetComponent(typeof(WorksController))).hidePopUp();
			}

			if(action == "accept")
				click();

			if(action == "closeFeedback")
				close();

			((popUpBlockUI)main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI))).unblock();
		}
	}
}
