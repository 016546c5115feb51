/*
 * Purchase button in the shop pop-up. setAddress and unsetAddress store or clear the chosen
 * keywordInterface target and switch between the enabled and disabled sprites. On left release it
 * compares main.money with the item's price: too little money switches the pop-up to its
 * unavailable state. With enough money and an address, it records a negative bank movement, tells
 * the address's story about the item and calls BrowserController.buyItem. Without an address it
 * shows an error text.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class popUpBuyButton : MonoBehaviour
{
	public Sprite enabledSpr;
	public Sprite clickSpr;
	public Sprite disabledSpr;
	public Hashtable item;
	private Sprite originalSpr;
	/// <summary>
	/// Null until setAddress runs; whether it is set decides between completing the purchase and
	/// showing the address error.
	/// </summary>
	private keywordInterface address;
	/// <summary>
	/// The state's sprite also becomes the one hover and release go back to.
	/// </summary>
	public virtual void setEnabled()
	{
		originalSpr = enabledSpr;
		((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = enabledSpr;
	}

	public virtual void setDisabled()
	{
		originalSpr = disabledSpr;
		((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = disabledSpr;
	}

	// Use this for initialization
	public virtual void Start()
	{
		// Captures the starting sprite; later calls to setEnabled or setDisabled replace it.
		originalSpr = ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite;
	}

	// Update is called once per frame
	public virtual void Update()
	{
	}

	public virtual void unsetAddress()
	{
		address = null;
		setDisabled();
	}

	public virtual void setAddress(keywordInterface a)
	{
		address = a;
		setEnabled();
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButton(0)) {
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = clickSpr;
		}
		else {
 			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = originalSpr;
		}
		if (Input.GetMouseButtonUp(0))
		{
			// Convert.ToSingle accepts a numeric or numeric-string price, so "25" becomes 25f, and
			// with main.money at 20 the first branch runs.
			float price = Convert.ToSingle(item["price"]);
			// Money is checked before the address, so an unaffordable item reports the money
			// problem even when an address is set.
			if (!(main.money >= price))
			{
				main.getObject("shopPopUpBuy").SetActive(false);
				main.getObject("shopPopUpBuyDisable").SetActive(true);
				((TMPro.TextMeshPro)main.getObject("shopPopUpNotAvailable").GetComponent(typeof(TMPro.TextMeshPro))).text = (string)(main.@object.getString("misc2", "buyCamerasNoMoney"));
				((shopChooseAddress)main.getObject("shopPopUpAddressBg").GetComponent(typeof(shopChooseAddress))).available = false;
				((TMPro.TextMeshPro)main.getObject("shopPopUpAddress").GetComponent(typeof(TMPro.TextMeshPro))).text = string.Empty;
				main.playSoundFromResources("ClickInvalido");
				main.getObject("shopPopUpNotAvailable").SetActive(true);
			}
			else if (address)
			{
				BankController bank = (BankController)main.getObject("Bank").GetComponent(typeof(BankController)) as BankController;
				Boo.Lang.Hash data = new Boo.Lang.Hash();
				data.Add("concept", item["name"] as string);
				data.Add("date", main.day);
				// The price is stored negated, so an item costing 25 records a quantity of -25.
				data.Add("quantity", -(float)price);
				bank.addMoneyMovement(data);

				storyController story = address.sc as storyController;
				story.checkItem(address.id, (string)item["id"]);
				((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).buyItem(this.item);
			}
			else
			{
				main.playSoundFromResources("alpha/Uisynth5simpleC x2");
				((TMPro.TextMeshPro)main.getObject("shopPopUpAddress").GetComponent(typeof(TMPro.TextMeshPro))).text = (string)(main.@object.getString("shop", "addressError"));

			}
		}
	}

	public virtual void OnMouseExit()
	{
		((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = originalSpr;
	}

	public virtual void Main()
	{
	}
}
