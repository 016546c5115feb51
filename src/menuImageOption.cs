/*
 * A menu image button that grows to 1.2 times its starting scale under the cursor. On mouse
 * release it sends the command its type string names to the MenuController on the menu object. The
 * stepper types step resolution, effects, music or language, calling slide first. "back" returns
 * to the main menu, and newGame1 to newGame4 call click and then startNewGame with that number.
 * Starting a game clears isEnabled, so the button keeps its enlarged scale after the cursor
 * leaves.
 */
using UnityEngine;

[System.Serializable]
public class menuImageOption : MonoBehaviour
{
	/// <summary>
	/// The scale is captured once in Start, and both hover handlers work from it, so repeated
	/// enters set 1.2 times the original rather than compounding.
	/// </summary>
	private Vector3 originaSize;
	public string type;
	private bool isEnabled = true;
	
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
	
	public virtual void  OnMouseExit ()
	{
		// Once a new game has been started, leaving the button no longer restores its scale.
		if(!isEnabled)  return;
		transform.localScale = (originaSize);
	}
	
	public virtual void  OnMouseOver ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			// The types are compared in order and only the first match runs; a type that matches
			// none of them does nothing on click.
			if(type == "back")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).showMainMenu();
				
			}else if(type == "prevResolution")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).prevResolution();
			}else if(type == "nextResolution")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).nextResolution();
			}else if(type == "newGame1")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				// The flag is cleared before startNewGame runs, so the hover exit that may follow
				// finds it already false.
				isEnabled = false;
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).startNewGame(1);
			}else if(type == "newGame2")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				isEnabled = false;
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).startNewGame(2);
			}else if(type == "newGame3")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				isEnabled = false;
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).startNewGame(3);
			}else if(type == "newGame4")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				isEnabled = false;
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).startNewGame(4);
			}else if(type == "prevFx")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).prevFx();
			}else if(type == "nextFx")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).nextFx();
			}else if(type == "prevMusic")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).prevMusic();
			}else if(type == "nextMusic")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).nextMusic();
			}else if(type == "nextLang")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).nextLang();
			}else if(type == "prevLang")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).prevLang();
			}
		}
	}
	
	public virtual void  Main (){}
}
