/*
 * A clickable section that sends its number to MenuController.setFx when its type is "fx", and to
 * setMusic for any other type.
 */
using UnityEngine;

[System.Serializable]
public class menuSectionClick : MonoBehaviour
{		
	public string type;
	private int section;
	
	public virtual void  Start ()
	{
		// The number comes from the object's name, so "section3" gives 3; any other text left in
		// the name makes int.Parse throw.
		section = int.Parse(name.Replace("section", string.Empty));
	}

	public virtual void  OnMouseOver ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(type == "fx")
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).setFx(section);
			else
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).setMusic(section);
		}
	}
	
	public virtual void  Main (){}
}
