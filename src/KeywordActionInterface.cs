/*
 * Clickable chat or phone icon for a diary keyword. setImage records the kind and shows its icon;
 * enable and disable toggle the collider and swap between the normal and greyed icons. A click
 * first closes the diary's open question. It then forwards to the keyword, unless it is a phone
 * action and the phone is busy.
 */
using UnityEngine;

[System.Serializable]
public class KeywordActionInterface : MonoBehaviour{
public keywordInterface keyword;
public Sprite chatIcon;
public Sprite phoneIcon;
public Sprite chatIconDisable;
public Sprite phoneIconDisable;
public bool configured;

private string type;

public virtual void Start(  ){
}

public virtual void Update(  ){
}

public virtual void disable(  ){
	((GetComponent(typeof(BoxCollider))as BoxCollider)).enabled = false;
	// Any kind other than phone, including an unset one, falls back to the chat icons.
	if (type == "phone") {
		((GetComponent(typeof(SpriteRenderer))as SpriteRenderer)).sprite = phoneIconDisable;
	} else {
		((GetComponent(typeof(SpriteRenderer))as SpriteRenderer)).sprite = chatIconDisable;
	}
}

public virtual void setImage( string _type ){
	type = _type;
	// An unknown kind is recorded but leaves the sprite unchanged.
	if (_type == "chat") {
		((GetComponent(typeof(SpriteRenderer))as SpriteRenderer)).sprite = chatIcon;
	} else if (_type == "phone") {
		((GetComponent(typeof(SpriteRenderer))as SpriteRenderer)).sprite = phoneIcon;
	}
}

public virtual void enable(  ){
	((GetComponent(typeof(BoxCollider))as BoxCollider)).enabled = true;
	if (type == "phone") {
		((GetComponent(typeof(SpriteRenderer))as SpriteRenderer)).sprite = phoneIcon;
	} else {
		((GetComponent(typeof(SpriteRenderer))as SpriteRenderer)).sprite = chatIcon;
	}
}

public virtual void click(  ){
	(main.getObject("diaryObject").GetComponent(typeof(diaryController))as diaryController).closeOpenQuestion();
	// When the phone is busy, an invalid-click sound plays and the keyword is not notified.
	if ((type == "phone") && (main.getObject("phoneObjectManager").GetComponent(typeof(phoneInterface)) as phoneInterface).isBusy()) {
		main.playSoundFromResources("ClickInvalido");
	} else {
		keyword.keywordActionClicked();
	}
}

public virtual void OnMouseExit(  ){
}

public virtual void OnMouseEnter(  ){
}

public virtual void OnMouseOver(  ){
	if (Input.GetMouseButtonUp(0)) {
		click();
	}
}

public virtual void Main(  ){
}

}
