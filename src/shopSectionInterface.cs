/*
 * On mouse release over this object, plays the click sound and asks the browser controller to open
 * the shop category named by sectionId.
 */
using UnityEngine;

[System.Serializable]
public class shopSectionInterface : MonoBehaviour {
	public string sectionId;

	public void Start () {
	
	}
	
	public void Update () {
	
	}

	public void click(){
		((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).shopCategory(sectionId);
	}

	public void OnMouseOver(){
		if(Input.GetMouseButtonUp(0)){
			main.@object.playSound("clickSound");
			click();
		}
	}
}
