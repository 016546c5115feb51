/*
 * Handles a click on a badge that opens one food-order panel. On left-button release it plays a
 * sound, hides both order panels, then resets and shows the panel that matches id. Resetting
 * writes "0" into each item's quantity text and "0$" into the panel total. For "market" it also
 * refreshes the localized labels through locationText. It then sets the delivery-time labels and
 * the fridgeOrderFoodLimusine object from FridgeController.getFastBuy(). Every click then calls
 * popUpBlockUI.block().
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class badgeInterface : MonoBehaviour
{
	/// <summary>
	/// Selects the panel to open: only "fastfood" and "market" are handled. Any other value still
	/// hides both panels and still triggers the block call.
	/// </summary>
	public string id;

	public badgeInterface()
	{
	}

	public virtual void OnMouseOver()
	{
		// Checking GetMouseButtonUp inside OnMouseOver fires once, when the left button is
		// released while the pointer is over this object's collider.
		if (Input.GetMouseButtonUp(0))
		{
			main.playSoundFromResources("alpha/Suck Pop Message1");
			// Both panels are hidden first, so at most one is active after the click.
			main.getObject("fridgeOrderFoodFastfood").SetActive(false);
			main.getObject("fridgeOrderFoodMarket").SetActive(false);
			// Quantities must be reset to integer text because changeQuantityButton and
			// foodPriceInterface read them with int.Parse. The "0$" total matches the
			// number-plus-"$" format that updateTotalPrice writes.
			if (id == "fastfood")
			{
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderPizza").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TMPro.TextMeshPro))).text = "0";
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderHotDog").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TMPro.TextMeshPro))).text = "0";
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderHotDog").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TMPro.TextMeshPro))).text = "0";
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderChinese").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TMPro.TextMeshPro))).text = "0";
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodFastfood").transform.Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TMPro.TextMeshPro))).text = "0$";
				main.getObject("fridgeOrderFoodFastfood").SetActive(true);
			}
			if (id == "market")
			{
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderFruits").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TMPro.TextMeshPro))).text = "0";
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderYogurts").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TMPro.TextMeshPro))).text = "0";
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderChicken").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TMPro.TextMeshPro))).text = "0";
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderCoffee").Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TMPro.TextMeshPro))).text = "0";
				((TMPro.TMP_Text)main.getObject("fridgeOrderFoodMarket").transform.Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TMPro.TextMeshPro))).text = "0$";
				// Only the market branch refreshes its item labels and promo text on each opening;
				// the fast-food panel's labels are left as they were.
				main.getObject("fridgeOrderFoodMarket").SetActive(true);
				((locationText)main.getObject("fridgeOrderFruits/fridgeOrderFoodOrderText").GetComponent(typeof(locationText))).reloadText();
				((locationText)main.getObject("fridgeOrderYogurts/fridgeOrderFoodOrderText").GetComponent(typeof(locationText))).reloadText();
				((locationText)main.getObject("fridgeOrderChicken/fridgeOrderFoodOrderText").GetComponent(typeof(locationText))).reloadText();
				((locationText)main.getObject("fridgeOrderCoffee/fridgeOrderFoodOrderText").GetComponent(typeof(locationText))).reloadText();
				((locationText)main.getObject("fridgeOrderFoodOrderPromo").GetComponent(typeof(locationText))).reloadText();
				// The fast-buy flag drives three things together: fridgeOrderFoodLimusine is shown
				// and both time labels read "5'" when it is set. Otherwise the object is hidden
				// and both labels read "30'".
				if (((FridgeController)main.getObject("fridge").GetComponent(typeof(FridgeController))).getFastBuy())
				{
					main.getObject("fridgeOrderFoodLimusine").SetActive(true);
					((TMPro.TMP_Text)main.getObject("fridgeOrderFoodOrderTime").GetComponent(typeof(TMPro.TextMeshPro))).text = "5'";
					((TMPro.TMP_Text)main.getObject("fridgeOrderFoodOrderTime2").GetComponent(typeof(TMPro.TextMeshPro))).text = "5'";
				}
				else
				{
					main.getObject("fridgeOrderFoodLimusine").SetActive(false);
					((TMPro.TMP_Text)main.getObject("fridgeOrderFoodOrderTime").GetComponent(typeof(TMPro.TextMeshPro))).text = "30'";
					((TMPro.TMP_Text)main.getObject("fridgeOrderFoodOrderTime2").GetComponent(typeof(TMPro.TextMeshPro))).text = "30'";
				}
			}
			((popUpBlockUI)main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI))).block();
		}
	}
}
