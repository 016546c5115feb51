/*
 * Plus/minus button for one item row in an order panel. It swaps sprites for hover, press and
 * normal states. On release it reads the row's quantity text and steps it by 1, or by 2 when the
 * row's offerInterface has offerType "2x1". It then recomputes the panel total by summing
 * foodPriceInterface.getTotal() over the panel's item rows. That total also enables or disables
 * the order button against main.money.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class changeQuantityButton : MonoBehaviour
{
	/// <summary>
	/// "more" adds the step and "less" subtracts it. Any other value leaves the quantity unchanged
	/// but still plays the sound and recomputes the total.
	/// </summary>
	public string type;

	public Sprite over;

	public Sprite standard;

	public Sprite click;

	private offerInterface offer;

	public changeQuantityButton()
	{
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Finds the offerContainer that sits beside this button under the same row, and caches it in
	/// offer on first use.
	/// </summary>
	private offerInterface getOfferContainer()
	{
		offerInterface offerInterface;
		if (offer)
		{
			offerInterface = offer;
		}
		else
		{
			offer = (offerInterface)(transform.parent.Find("offerContainer").gameObject.GetComponent(typeof(offerInterface)));
			offerInterface = offer;
		}
		return offerInterface;
	}

	public virtual void updateTotalPrice()
	{
		// The panel is the grandparent: button, then item row, then panel.
		Transform transform = this.transform.parent.parent;
		float num = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject gameObject = transform.GetChild(i).gameObject;
			// Children with no children, children whose first child is "infoPosition", and the
			// time label are skipped. Every other child must carry a foodPriceInterface, or the
			// getTotal call fails on null.
			if (gameObject.transform.childCount == 0)
			{
				continue;
			}
			if (gameObject.transform.GetChild(0).name == "infoPosition")
			{
				continue;
			}
			if (gameObject.name == "fridgeOrderFoodOrderTime")
			{
				continue;
			}
			num += ((foodPriceInterface)gameObject.GetComponent(typeof(foodPriceInterface))).getTotal();
		}
		// Ordering is disabled when nothing is chosen or the total exceeds main.money. For
		// example, a total of 12 with money 10 disables it. The total text is written as the
		// number followed by "$", e.g. "12$".
		if (num == 0f || main.money < num)
		{
			((orderButton)transform.Find("fridgeOrderFoodOrderButton").GetComponent(typeof(orderButton))).setDisabled();
		}
		else
		{
			((orderButton)transform.Find("fridgeOrderFoodOrderButton").GetComponent(typeof(orderButton))).setEnabled();
		}
		((TMPro.TMP_Text)transform.Find("fridgeOrderFoodOrderTotal").GetComponent(typeof(TMPro.TextMeshPro))).text = RuntimeServices.op_Addition(num, "$");
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseExit()
	{
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
			.sprite = standard;
	}

	public virtual void OnMouseOver()
	{
		changeQuantityButton changeQuantityButton = this;
		if (Input.GetMouseButton(0))
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
				.sprite = click;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			int num = 1;
			int num2 = int.Parse(((TMPro.TMP_Text)transform.parent.Find("fridgeOrderFoodOrderQuantity").gameObject.GetComponent(typeof(TMPro.TextMeshPro))).text);
			if (changeQuantityButton.getOfferContainer().offerType == "2x1")
			{
				num = 2;
			}
			if (type == "more")
			{
				num2 += num;
			}
			if (type == "less")
			{
				num2 -= num;
			}
			// An out-of-range step is dropped, not clamped. At quantity 1 with a 2x1 offer, "less"
			// gives -1, so the click is ignored and 1 stays.
			if (num2 < 0)
			{
				return;
			}
			if (num2 > 99)
			{
				return;
			}
			((TMPro.TMP_Text)transform.parent.Find("fridgeOrderFoodOrderQuantity").gameObject.GetComponent(typeof(TMPro.TextMeshPro))).text = num2.ToString();
			main.playSoundFromResources("alpha/Game Notification 81");
			updateTotalPrice();
		}
		else
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
				.sprite = over;
		}
	}
}
