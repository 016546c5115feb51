/*
 * The type chooses the action. A close button hides the info and prize popups, closes the prize,
 * runs its events and unblocks input. A sell button hides the prize popup, unblocks input and asks
 * the grandparent prize controller to sell.
 */
using System;
using UnityEngine;

[Serializable]
public class prizeButtonInterface : MonoBehaviour
{
	public string type;

	public virtual void click()
	{
		if (type == "close")
		{
			main.playSoundFromResources("alpha/Suck Pop Message2", 0.85f);
			main.getObject("itemInfoPopup").SetActive(false);
			main.getObject("prizeHolderPopup").SetActive(false);
			(main.getObject("prizeHolder").GetComponent(typeof(prizeController)) as prizeController).closePopUp();
			(main.getObject("prizeHolder").GetComponent(typeof(prizeController)) as prizeController).executeEvents();
			(main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI)) as popUpBlockUI).unblock();
		}
		if (type == "sell")
		{
			main.getObject("prizeHolderPopup").SetActive(false);
			(main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI)) as popUpBlockUI).unblock();
			(transform.parent.parent.GetComponent(typeof(prizeController)) as prizeController).sellPrize();
		}
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			click();
		}
	}
}
