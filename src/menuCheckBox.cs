/*
 * A menu checkbox whose checked state is the active state of its first child. A click toggles that
 * child, calls MenuController.click and shows the menuOptionApply control.
 */
using UnityEngine;

[System.Serializable]
public class menuCheckBox : MonoBehaviour
{		
	private GameObject child;
	
	public virtual void  Start ()
	{
		child = transform.GetChild(0).gameObject;
	}
	
	public virtual void  Update ()
	{
	
	}		
	
	public virtual void  OnMouseOver ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
			main.getObject("menuOptionApply").SetActive(true);
			child.SetActive(!child.activeInHierarchy);
		}
	}
	
	public virtual bool isChecked()
	{
		return child.activeInHierarchy;
	}
	
	public virtual void  Main (){}
}
