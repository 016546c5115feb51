/*
 * Opens a shop page in the "Browser" object's BrowserController when the left mouse button is
 * released over this object. Type "item" opens the item section with data, "buy" passes data to
 * showBuyItem, and any other type does nothing.
 */
using Boo.Lang.Runtime;

using Boo.Lang;

using System;

[Serializable]
public class shopLinkInterface : UnityEngine.MonoBehaviour
{
	public string type;

	public System.Collections.Hashtable data;

	public shopLinkInterface()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void OnMouseOver()
	{
		// OnMouseOver runs every frame while hovered, so this check limits the action to the
		// release frame.
		if (!UnityEngine.Input.GetMouseButtonUp(0))
		{
			return;
		}
		if (this.type == "item")
		{
			BrowserController browserController = (BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController));
			Boo.Lang.Hash hash = new Boo.Lang.Hash();
			((System.Collections.Hashtable)hash).Add((object)"section", (object)"item");
			((System.Collections.Hashtable)hash).Add((object)"item", (object)this.data);
			browserController.openShop((System.Collections.Hashtable)hash);
		}
		if (this.type == "buy")
		{
			((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).showBuyItem(this.data);
		}
	}

	public virtual void Main()
	{
	}
}
