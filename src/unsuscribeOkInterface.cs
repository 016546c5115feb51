/*
 * On mouse release, plays the click sound. If onlyHide is set, it hides the end-club image, text
 * and button; otherwise it asks the EndController to end with its own preEnd value.
 */
using UnityEngine;

[System.Serializable]
public class unsuscribeOkInterface : MonoBehaviour {
	public bool onlyHide;

	public void Start () {	
	}

	public void OnMouseOver(){
		if(Input.GetMouseButtonUp(0)){
			main.@object.playSound("clickSound");
			if(onlyHide){
				main.getObject("endClubImage").SetActive(false);
				main.getObject("endClubText").SetActive(false);
				main.getObject("endClubButton").SetActive(false);
			}else{
				((EndController)main.getObject("endingGame").GetComponent(typeof(EndController))).end(((EndController)main.getObject("endingGame").GetComponent(typeof(EndController))).preEnd);
			}
		}
	}
}
