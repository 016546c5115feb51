/*
 * Drives one menu text entry. Hovering scales its TextMeshPro font to 110% and leaving restores
 * it. A left-button release plays the menu click, then quits on action "yes" or shows the main
 * menu on "no". Start must run first, because it records the size and colour that these handlers
 * restore.
 */
using System;
using UnityEngine;

[Serializable()]
public class MenuExit : MonoBehaviour
{
	public string action;
	private float originalFontSize;
	private Color originalColor;
	public virtual void Start()
	{
		originalFontSize =((TMPro.TMP_Text)(TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).fontSize;
		originalColor = ((TMPro.TMP_Text)(TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).color;
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseEnter()
	{
		((TMPro.TMP_Text)(TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).fontSize = originalFontSize * 1.1f;
	}

	public virtual void OnMouseExit()
	{
		((TMPro.TMP_Text)(TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).fontSize = originalFontSize;
	}

	/// <summary>
	/// Disabling turns the collider off so mouse events stop. It also halves every colour channel,
	/// alpha included, so white becomes 0.5 grey at half opacity.
	/// </summary>
	public virtual void enable(bool b)
	{
		if (b)
		{
			((Collider)(BoxCollider)GetComponent(typeof(BoxCollider))).enabled = true;
			((TMPro.TMP_Text)(TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).color = originalColor;
		}
		else
		{
			((Collider)(BoxCollider)GetComponent(typeof(BoxCollider))).enabled = false;
			((TMPro.TMP_Text)(TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).color = originalColor / 2;
		}
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).click();
			if (action == "yes")
			{
				Application.Quit();
			}
			if (action == "no")
			{
				((MenuController)transform.parent.parent.GetComponent(typeof(MenuController))).showMainMenu();
			}
		}
	}
}
