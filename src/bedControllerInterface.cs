/*
 * Handles the bed options pop-up, where each button component is tagged by its type string (more,
 * less, sleep or close) and acts when the left button is released over it. The hour count lives in
 * selectedHours on the bedController found under the name bed, so every button reads and writes
 * that one shared value. More and less step it, swap the button sprites and rebuild the quantity
 * label; sleep and close both end by unblocking popUpBlock.
 */
using UnityEngine;
using System;
[Serializable]
public class bedControllerInterface : MonoBehaviour {
	public string type;
	public Sprite activeImage;
	public Sprite inactiveImage;
	public virtual void sleep(){
		// The hours are read from the bed found by name, while the sleep call goes to the
		// bedController two levels above this button.
		int hours=((bedController)main.getObject("bed").GetComponent(typeof(bedController))).selectedHours;
		main.@object.playSound("Cerrarpop");
		// With coquePolice set, the bed options close and the door is dismissed instead of
		// sleeping.
		if(main.@object.coquePolice){
			GameObject bedOptions=main.getObject("bedOptions");
			bedOptions.SetActive(false);
			((doorController)main.getObject("door").GetComponent(typeof(doorController))).dismissDoor();
		}
		else ((bedController)this.gameObject.transform.parent.parent.gameObject.GetComponent(typeof(bedController))).sleep(hours);
		((popUpBlockUI)main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI))).unblock();
	}

	/// <summary>
	/// This overload always plays the click sound; passing false changes the hours silently.
	/// </summary>
	public virtual void click(){click(true);}

	public virtual void click (Boolean sound){
		// selectedHours stays between 1 and 8; the more and less buttons stop at those ends and
		// grey themselves out there.
		int hours=((bedController)main.getObject("bed").GetComponent(typeof(bedController))).selectedHours;
		// Types are matched exactly, so any other value makes a click do nothing.
		if(type=="more"){
			if(hours==8)return;
			hours=hours+1;
			String texto=(String)main.@object.getString("sleep","hours");
			// Reaching 8 disables "more"; "less" is re-enabled, since 8 is above the minimum of 1.
			if(hours==8)((SpriteRenderer)main.getObject("bedOptionMore").GetComponent(typeof(SpriteRenderer))).sprite=inactiveImage;
			((SpriteRenderer)main.getObject("bedOptionLess").GetComponent(typeof(SpriteRenderer))).sprite=activeImage;
			((locationText)main.getObject("bedOptionQuantity").GetComponent(typeof(locationText))).setText("sleep_hours~");
			((locationText)main.getObject("bedOptionQuantity").GetComponent(typeof(locationText))).extraTextBefore=hours+" ";
			((locationText)main.getObject("bedOptionQuantity").GetComponent(typeof(locationText))).reloadText();
			((bedController)main.getObject("bed").GetComponent(typeof(bedController))).selectedHours=hours;
			// selectedHours is written after the label and sprites are updated, so the label shows
			// the new count (e.g. 3 becomes 4) in the same click.
			if(sound)main.playSoundFromResources("alpha/Game Notification 81");
		}
		else if(type=="less"){
			if(hours==1)return;
			hours=hours-1;
			String texto=(String)main.@object.getString("misc","hours");
			// At 1 the singular label is used; any other count uses the plural label.
			if(hours==1){
				texto=(String)main.@object.getString("misc","hour");
				((SpriteRenderer)main.getObject("bedOptionLess").GetComponent(typeof(SpriteRenderer))).sprite=inactiveImage;
				((locationText)main.getObject("bedOptionQuantity").GetComponent(typeof(locationText))).setText("misc_hour~");
			}
			else ((locationText)main.getObject("bedOptionQuantity").GetComponent(typeof(locationText))).setText("sleep_hours~");
			((SpriteRenderer)main.getObject("bedOptionMore").GetComponent(typeof(SpriteRenderer))).sprite=activeImage;
			((locationText)main.getObject("bedOptionQuantity").GetComponent(typeof(locationText))).extraTextBefore=hours+" ";
			((locationText)main.getObject("bedOptionQuantity").GetComponent(typeof(locationText))).reloadText();
			((bedController)main.getObject("bed").GetComponent(typeof(bedController))).selectedHours=hours;
			if(sound)main.playSoundFromResources("alpha/Game Notification 81");
		}
		else if(type=="sleep"){
			if(sound)main.playSoundFromResources("alpha/Game Notification 81");
			sleep();
		}
		else if(type=="close"){
			// Closing plays its sound regardless of the sound flag.
			main.playSoundFromResources("alpha/Suck Pop Message2",0.85f);
			// Closing leaves selectedHours and both button sprites unchanged.
			main.getObject("bedOptions").SetActive(false);
			((popUpBlockUI)main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI))).unblock();
		}
	}

	public virtual void OnMouseOver () {
		// Acting on release rather than press means one click fires once, even while the pointer
		// stays over the button.
		if(Input.GetMouseButtonUp(0)){
			click();
		}
	}
	
	public virtual void Main (){}

}
