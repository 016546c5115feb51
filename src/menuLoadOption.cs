/*
 * A load-screen button that grows to 1.2 times its starting scale while hovered. On mouse release
 * it has the menu's MenuController step the selected day back or forward, calling slide first, or
 * call click and then loadGame.
 */
using UnityEngine;

[System.Serializable]
public class menuLoadOption : MonoBehaviour
{		
	private Vector3 originaSize;
	public string type;
	
	public virtual void  Start ()
	{
		originaSize = transform.localScale;
	}
	
	public virtual void  Update ()
	{
	
	}		
	
	public virtual void  OnMouseEnter ()
	{
		transform.localScale = (originaSize*1.2f);
	}	
	
	/// <summary>
	/// Unlike menuImageOption, this exit handler always restores the scale and has no flag to
	/// prevent it.
	/// </summary>
	public virtual void  OnMouseExit ()
	{
		transform.localScale = (originaSize);
	}
	
	public virtual void  OnMouseOver ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(type == "nextDay")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();				
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).nextDay();	
			}else if(type == "prevDay")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();				
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).prevDay();
			}else if(type == "load")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).loadGame();
			}
		}
	}
	
	public virtual void  Main (){}
}
