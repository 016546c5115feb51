/*
 * A sprite-swapping button for the agreement screen whose type string picks the action. "next" and
 * "prev" page the parent MonitorAgreement, and "OK" calls aceptAgreement on the
 * firstdayContainer's firstdayController. The isActive flag is set through setActive and
 * setInactive by MonitorAgreement and MonitorCheckbox, and it decides whether a release runs the
 * action or plays the invalid-click sound.
 */
using UnityEngine;

[System.Serializable]
public class MonitorAgreementButton : MonoBehaviour
{
	public string type;
	
	public Sprite sprActive;
	public Sprite sprOver;
	public Sprite sprInactive;
	
	private bool isActive;
	
	/// <summary>
	/// The OK button starts inactive, and MonitorCheckbox activates it once the box is ticked.
	/// </summary>
	public virtual void  Start ()
	{
		if(type=="OK")
			setInactive();
	}
	
	public virtual void  Update (){}
	
	public  virtual void setActive()
	{
		isActive = true;
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprActive;
	}
	
	public  virtual void setInactive()
	{
		isActive = false;
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprInactive;
	}
	
	public virtual void  OnMouseExit ()
	{
		if(isActive)
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprActive;
	}
	
	public virtual void  OnMouseOver ()
	{
		// A release on an inactive button returns here, so neither the action nor the sprite
		// update below runs.
		if(Input.GetMouseButtonUp(0) == true && isActive == false)
		{
			main.playSoundFromResources("ClickInvalido");
			return;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(type=="next")
				((MonitorAgreement)transform.parent.GetComponent(typeof(MonitorAgreement))).nextPage();
				
			if(type=="prev")
				((MonitorAgreement)transform.parent.GetComponent(typeof(MonitorAgreement))).prevPage();
				
			if(type=="OK"){
				main.playSoundFromResources("Click");
				((firstdayController)main.getObject("firstdayContainer").GetComponent(typeof(firstdayController))).aceptAgreement();
			}
		}
		if(Input.GetMouseButton(0))
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprOver;
		else if(isActive)
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprActive;		
	}
	
	public virtual void  Main (){}
}
