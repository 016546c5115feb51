/*
 * Handles the two answers of the uninstall dialog on release of the left button.
 */
using UnityEngine;
using System;
[Serializable]
public class UninstallActionButton : MonoBehaviour {
	public string type;
	public virtual void Start () {}
	public virtual void Update () {}

	public virtual void OnMouseOver(){
		if(Input.GetMouseButtonUp(0)){
			if(type=="yes"){
				// Answering yes on day 0 up to hour 12 also grants achievement L28. The uninstall
				// only starts while fbi is unset; otherwise the game goes to the uninstallPostFbi
				// ending.
				if(main.day==0 && main.hour<=12)main.@object.setAchievement("L28");
				if(!main.@object.fbi)((UninstallController)main.getObject("uninstallContainer").GetComponent(typeof(UninstallController))).startUninstall();
				else main.@object.preEndGame("uninstallPostFbi");
			}
            if(type=="no"){
                ClockInterface.notShowClock=false;
                ((UninstallController)main.getObject("uninstallContainer").GetComponent(typeof(UninstallController))).hide();
            }
		}
	}

	public virtual void Main (){}

}
