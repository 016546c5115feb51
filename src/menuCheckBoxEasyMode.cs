/*
 * A difficulty checkbox whose checked state is its first child's active state. A click toggles the
 * child and writes "easy" or "hard" to the difficultMode PlayerPrefs key at once.
 */
using UnityEngine;

[System.Serializable]
public class menuCheckBoxEasyMode : MonoBehaviour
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
			child.SetActive(!child.activeInHierarchy);
			// The state is read after the toggle, so the stored value matches the new state.
			if(child.activeInHierarchy)
				PlayerPrefs.SetString("difficultMode", "easy");
			else
				PlayerPrefs.SetString("difficultMode", "hard");
		} 
	}
	
	public virtual bool isChecked()
	{
		return child.activeInHierarchy;
	}
	
	public virtual void  Main (){}
}
