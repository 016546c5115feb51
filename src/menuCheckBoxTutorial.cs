/*
 * Treats the active state of the first child object as the checkbox value; clicks flip it and
 * isChecked reports it, so Start must run before either.
 */
using UnityEngine;

[System.Serializable]
public class menuCheckBoxTutorial : MonoBehaviour
{
	private GameObject child;
	
	public virtual void Start()
	{
		// GetChild(0) throws if the object has no children.
		child = transform.GetChild(0).gameObject;
	}
	
	public virtual void Update()
	{
	
	}		
	
	/// <summary>
	/// Toggles the tutorial and stores it at once as 1 or 0 under "tutorialEnabled".
	/// </summary>
	public virtual void OnMouseOver()
	{
		if(Input.GetMouseButtonUp(0))
		{
			((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
			child.SetActive(!child.activeInHierarchy);
			// Reads the state after the flip, so the stored value matches the shown tick.
			if(child.activeInHierarchy)
				PlayerPrefs.SetInt("tutorialEnabled", 1);
			else
				PlayerPrefs.SetInt("tutorialEnabled", 0);
		} 
	}
	
	public virtual bool isChecked()
	{
		return child.activeInHierarchy;
	}
	
	public virtual void  Main(){}
}
