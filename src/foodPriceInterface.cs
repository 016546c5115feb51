/*
 * Computes one order row's cost. It reads the row's quantity and its per-unit price text with "$"
 * stripped, applies the row's offer, and multiplies the two. changeQuantityButton.updateTotalPrice
 * sums these values across the panel.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class foodPriceInterface : MonoBehaviour
{
	private offerInterface offer;

	public foodPriceInterface()
	{
	}

	private offerInterface getOfferContainer()
	{
		offerInterface offerInterface;
		if (offer)
		{
			offerInterface = offer;
		}
		else
		{
			offer = (offerInterface)transform.Find("offerContainer").gameObject.GetComponent(typeof(offerInterface));
			offerInterface = offer;
		}
		return offerInterface;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual float getTotal()
	{
		foodPriceInterface foodPriceInterface = this;
		int num = int.Parse(((TMPro.TMP_Text)transform.Find("fridgeOrderFoodOrderQuantity").GetComponent(typeof(TMPro.TextMeshPro))).text);
		string text = ((TMPro.TMP_Text)transform.Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TMPro.TextMeshPro))).text;
		text = text.Replace("$", string.Empty);
		float num2 = float.Parse(text);
		// Worked examples for a price of 10: "2x1" gives 5 per unit, "33" gives 10 - round(3.3) =
		// 7, and "50" gives round(5) = 5. Any other offer leaves the price as it is.
		if (foodPriceInterface.getOfferContainer().offerType == "2x1")
		{
			num2 /= 2f;
		}
		if (foodPriceInterface.getOfferContainer().offerType == "33")
		{
			num2 -= Mathf.Round(num2 / 100f * 33f);
		}
		if (foodPriceInterface.getOfferContainer().offerType == "50")
		{
			num2 = Mathf.Round(num2 / 2f);
		}
		return num2 * (float)num;
	}
}
