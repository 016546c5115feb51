/*
 * A text menu entry whose TextMeshPro font grows by 10% under the cursor. On mouse release it runs
 * the MenuController command its type string names, most of them after a click call and the
 * resolution steps after a slide call. enable greys the entry out and turns off its collider so it
 * gets no clicks. The "survey" type opens a web page picked by the lang PlayerPrefs value and
 * makes no click call.
 */
using UnityEngine;

[System.Serializable]
public class menuTextOption : MonoBehaviour
{
	/// <summary>
	/// The font size and colour are captured in Start, so hovering and enable always restore the
	/// initial values instead of compounding changes.
	/// </summary>
	private float originalFontSize;
	public string type;
	private Color originalColor;
	
	public virtual void  Start ()
	{
		originalFontSize = ((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).fontSize;
		originalColor = ((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).color;
	}
	
	public virtual void  Update ()
	{
	
	}		
	
	public virtual void  OnMouseEnter ()
	{
		((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).fontSize = (originalFontSize*1.1f);
	}	
	
	public virtual void  OnMouseExit ()
	{
		((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).fontSize = (originalFontSize);
	}
	
	/// <summary>
	/// Dividing a Color by 2 halves all four channels, alpha included, so the disabled text is both
	/// darker and more transparent.
	/// </summary>
	public virtual void  enable (bool b)
	{
		if(b)
		{
			((BoxCollider)GetComponent(typeof(BoxCollider))).enabled = true;
			((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).color = originalColor;
		}else
		{
			((BoxCollider)GetComponent(typeof(BoxCollider))).enabled = false;
			((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).color = (originalColor/(2));
		}
	}
	
	
	public virtual void  OnMouseOver ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			if(type == "continue")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				// Outside StartScene, "continue" only hides the menu; in StartScene it calls
				// loadLastGame instead.
				if(Application.loadedLevelName != "StartScene")
				{
					main.@object.hideMenu();
				}else
					((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).loadLastGame();
			}
			// This chain starts with a new if rather than else-if, so a "continue" entry is still
			// checked against the types below, none of which match it.
			if(type == "apply")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).applyChanges();
			}else if(type == "exit")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).showExit();
			}else if(type == "options")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).showOptions();
			}else if(type == "new")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).showNew();
			}else if(type == "load")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).showLoad();
			}else if(type == "credits")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).showCredits();
			}else if(type == "shortcuts"){
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).showShortcuts();
            }else if(type == "prevResolution")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).prevResolution();
			}else if(type == "nextResolution")
			{
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).slide();
				((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).nextResolution();
			}else if (type == "survey")
			{
					// The lang preference is read again for each check and defaults to "es" when
					// unset; any value other than the four tested opens nothing.
					if (PlayerPrefs.GetString("lang", "es") == "es")
						Application.OpenURL("https://www.surveygizmo.com/s3/SURVEY_ID/spanish");
					if(PlayerPrefs.GetString("lang","es") == "en")
						Application.OpenURL("https://www.surveygizmo.com/s3/SURVEY_ID/english");
					if(PlayerPrefs.GetString("lang","es")=="ru")
						Application.OpenURL("https://www.surveygizmo.com/s3/SURVEY_ID/russian");
					if(PlayerPrefs.GetString("lang","es") == "ch")
						Application.OpenURL("https://www.surveygizmo.com/s3/SURVEY_ID/chinese");
			}
		}
	}
	
	public virtual void  Main (){}
}
