/*
 * A buy or cancel button for the monitor's purchase view. On mouse release it plays a click and
 * then acts on the MonitorCameras controller according to its type: "buy" calls buyItem and then
 * reopens the options view through the MonitorButtonsOptions button's click, and "cancel" calls
 * cancelBuyItem.
 */
using UnityEngine;

[System.Serializable]
public class buyItemButtonInterface : MonoBehaviour
{
	public string type;
	
	public Sprite enableImage;
	public Sprite disableImage;
	public virtual void Start (){}
	
	public virtual void Update (){}
	
	/// <summary>
	/// This also turns off the BoxCollider, so mouse events stop reaching OnMouseOver until enabled
	/// is called.
	/// </summary>
	public virtual void disabled()
	{
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = disableImage;
		((BoxCollider)GetComponent(typeof(BoxCollider))).enabled = false;
	}
	
	/// <summary>
	/// The new modifier hides the inherited Behaviour.enabled property behind this method of the
	/// same name.
	/// </summary>
	public new virtual void enabled()
	{
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = enableImage;
		((BoxCollider)GetComponent(typeof(BoxCollider))).enabled = true;
	}
	
	public virtual void OnMouseOver ()
	{
		if(Input.GetMouseButtonUp(0))
		{	
			main.@object.playSound("clickSound");
			
			
			if(type =="buy")
			{
				((MonitorCamerasController)main.getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController))).buyItem();
				((MonitorButtonInterface)main.getObject("MonitorButtonsOptions").GetComponent(typeof(MonitorButtonInterface))).click();
			}
			
			if(type =="cancel"){
				((MonitorCamerasController)main.getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController))).cancelBuyItem();
			}
		}
	}
	public virtual void Main(){}
}
