/*
 * An acceptance checkbox on the agreement's last page. A click flips isActive, swaps the sprite
 * and switches the agreement text between the "agreement4" and "agreement4long" strings. It also
 * activates or deactivates the OK button to match. MonitorAgreement reads isActive whenever it
 * redraws page 4, so the text stays in step after the user pages away and back.
 */
using UnityEngine;

[System.Serializable]
public class MonitorCheckbox : MonoBehaviour
{	
	public Sprite sprActive;
	public Sprite sprInactive;

	public bool isActive;
	
	public  virtual void setActive()
	{
		isActive = true;
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprActive;
		((MonitorAgreementButton)main.getObject("MonitorAgreementOk").GetComponent(typeof(MonitorAgreementButton))).setActive();
	}
	
	public  virtual void setInactive()
	{
		isActive = false;
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = sprInactive;
		((MonitorAgreementButton)main.getObject("MonitorAgreementOk").GetComponent(typeof(MonitorAgreementButton))).setInactive();
	}
	
	public  virtual void OnMouseOver(){
		if(Input.GetMouseButtonUp(0))
		{
			main.playSoundFromResources("Click");
			
			if(isActive == false)
			{
				((TMPro.TextMeshPro)main.getObject("MonitorAgreementText").GetComponent(typeof(TMPro.TextMeshPro))).text = ((string)main.@object.getString("monitor", "agreement4long"));
			
				setActive();
			}else
			{
				((TMPro.TextMeshPro)main.getObject("MonitorAgreementText").GetComponent(typeof(TMPro.TextMeshPro))).text = ((string)main.@object.getString("monitor", "agreement4"));
				setInactive();
			}	
		}
	}
	public  virtual void Main (){}
}
