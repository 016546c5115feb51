/*
 * A monitor menu button that, on mouse release, plays a click and forwards to the
 * MonitorCamerasController two levels up the hierarchy, calling showOptions, showBuy or showEnd
 * according to its type string.
 */
using UnityEngine;

[System.Serializable]
public class MonitorButtonInterface : MonoBehaviour
{
	public string type;
	
	private UnityScript.Lang.Array recordings;
	
	public virtual void  Start (){}
	
	public virtual void  Update (){}
	
	public virtual void Main()
	{
		recordings = new UnityScript.Lang.Array();
	}
	
	/// <summary>
	/// This method is public because buyItemButtonInterface calls it to reopen the options view
	/// after a purchase; a type that matches none of the branches does nothing.
	/// </summary>
	public virtual void click()
	{
		if(type=="options")
		{
			((MonitorCamerasController)transform.parent.parent.gameObject.GetComponent(typeof(MonitorCamerasController))).showOptions();
			
		}else if(type=="buy")
		{
			((MonitorCamerasController)transform.parent.parent.gameObject.GetComponent(typeof(MonitorCamerasController))).showBuy();
			
		}else if(type=="end")
		{
			((MonitorCamerasController)transform.parent.parent.gameObject.GetComponent(typeof(MonitorCamerasController))).showEnd();
		}
	}
	
	public virtual void OnMouseOver ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			main.@object.playSound("clickSound");
			
			click();
		}
	}
}
