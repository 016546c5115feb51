/*
 * Scrolls the room view left or right when the mouse rests at a screen edge, passing the direction
 * to the sound mixer's move and to main.moveBackground. Start caches the controllers and measures
 * how far a marker object sits from the right edge of the screen. That wider margin is used only
 * until the first scroll, after which the right margin is 5 pixels. Update gives up early while
 * the menu, a popup, an app, a block or a held mouse button is in the way.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
[Serializable]
public class moveScreen : MonoBehaviour {
	float timeOver;
	bool firstTime;
	diaryController dc;
	safetyNetController safety;
	TutorialController tutorial;
	float diffFirstTime;
	Transform menuRef;
	public bool userEnabled;
	public moveScreen(){
		firstTime=true;
		userEnabled=true;
	}
	public virtual void Start(){
		dc=(diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController));
		safety=(safetyNetController)main.getObject("safetyNet").GetComponent(typeof(safetyNetController));
		tutorial=(TutorialController)main.getObject("tutorialController").GetComponent(typeof(TutorialController));
		Vector3 pos=((Camera)main.getObject("MainCamera").GetComponent(typeof(Camera))).WorldToScreenPoint(GameObject.Find("moveScreenFirstTime").transform.position);
		// For example, a marker at screen x 1800 on a 1920-wide screen gives 120, so the first
		// right scroll starts from x 1800.
		diffFirstTime=Screen.width-pos.x;
		menuRef=main.getObject("menu").transform;
	}
	public virtual void OnMouseOver(){
	}
	public virtual void Update(){
		// The menu counts as in the way when it sits at world x 0; popUpBlock gets the same x 0
		// test below.
		if(menuRef.position.x==0)return;
		if(main.getObject("firstdayContainer") && main.getObject("firstdayContainer").activeInHierarchy)return;
		if(!main.gameStart)return;
		if(!main.getObject("mouse").activeInHierarchy)return;
		if(((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).actives>0)return;
		if(((PhoneController)main.getObject("Phone").GetComponent(typeof(PhoneController))).isActive)return;
		if(main.getObject("openDoor").activeInHierarchy)return;
		if(main.getObject("workInfo").activeInHierarchy)return;
		if(main.getObject("bedOptions").activeInHierarchy)return;
		if(main.getObject("prizeHolderPopup").activeInHierarchy)return;
		if(main.getObject("popUpBlock").transform.position.x==0)return;
		if(main.getObject("emailReplyBlock") && ((BoxCollider)main.getObject("emailReplyBlock").GetComponent(typeof(BoxCollider))).enabled)return;
		if(Input.GetMouseButton(0))return;
		if(safety.clickInWordEnabled())return;
		// While the game is paused, scrolling is blocked only when the tutorial sits at local x 0.
		if(Time.timeScale==0)if(tutorial.transform.localPosition.x==0)return;
		if(main.getObject("workFeedback").activeInHierarchy)return;
		string direction=string.Empty;
		if(firstTime){
			if(Input.mousePosition.x>=(Screen.width-diffFirstTime) && main.@object.getDirection()!="right" && userEnabled)direction="right";
		}
		else{
			if(Input.mousePosition.x>=(Screen.width-5) && main.@object.getDirection()!="right" && userEnabled)direction="right";
		}
		// The left test runs after the right one, so at x 0 or less left wins; userEnabled gates
		// only the right direction.
		if(Input.mousePosition.x<=(0) && main.@object.getDirection()!="left")direction="left";
		if(direction!=string.Empty){
			// Unscaled time is used, so the hover time still grows while timeScale is 0.
			timeOver+=main.@object.getUnscaledDelta();
			if(main.getObject("fridgeOrderFoodFastfood").activeInHierarchy)main.@object.hidePopUps();
			if(main.getObject("fridgeOrderFoodMarket").activeInHierarchy)main.@object.hidePopUps();
			// The first scroll fires at once, and later ones need the cursor to stay at the edge
			// for more than 0.2 s. Leaving the edge resets timeOver.
			if(timeOver>0.2f || firstTime){
				firstTime=false;
				mixerController mc=(mixerController)main.getObject("sounds").GetComponent(typeof(mixerController));
				mc.move(direction);
				main mo=(main)GameObject.Find("MainCamera").GetComponent(typeof(main));
				mo.moveBackground(direction);
				firstTime=false;
				timeOver=0;
			}
		}
		else timeOver=0;
	}
	public virtual void Main(){
	}
}
