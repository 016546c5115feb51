/*
 * Toggles an end-game confirmation on each left-button release over the object: the first release
 * enables the end button, switches the end text key and shows sprActive, and the next release
 * reverts all three. isActive carries the state between clicks.
 */
using UnityEngine;

/// <summary>
/// End confirmation checkbox: checking enables the end button and switches the location text key.
/// </summary>
[System.Serializable]
public partial class MonitorEndCheckbox : MonoBehaviour
{	
	public Sprite sprActive;
	public Sprite sprInactive;
    
	public bool isActive;
	
	/// <summary>
	/// Changes only the flag and sprite. OnMouseOver sets the end button and text before it calls
	/// this.
	/// </summary>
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
	
	public virtual void  OnMouseOver ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(isActive == false){
				((MonitorEndGame)main.getObject("MonitorEndButton").GetComponent(typeof(MonitorEndGame))).setEnabled();
				((locationText)main.getObject("camsEndText").GetComponent(typeof(locationText))).setText("misc2_uninstall3Bis~");
                
				setActive();
			}else{
				((MonitorEndGame)main.getObject("MonitorEndButton").GetComponent(typeof(MonitorEndGame))).setDisabled();
				((locationText)main.getObject("camsEndText").GetComponent(typeof(locationText))).setText("misc2_uninstall3~");
				setInactive();
			}
		}
	}
	
	public  virtual void Main (){}
}
