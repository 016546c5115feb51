/*
 * When the left mouse button is released over this object, asks the "Browser" object's
 * BrowserController to open the shop's category section for category. OnMouseOver fires every
 * hovered frame, so the release check makes it act once per click.
 */
using Boo.Lang.Runtime;

using Boo.Lang;

using System;

[Serializable]
public class shopLinkInterfaceCategory : UnityEngine.MonoBehaviour
{
	public string category;

	public shopLinkInterfaceCategory()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void OnMouseOver()
	{
		if (!UnityEngine.Input.GetMouseButtonUp(0))
		{
			return;
		}
		BrowserController browserController = (BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController));
		Boo.Lang.Hash hash = new Boo.Lang.Hash();
		((System.Collections.Hashtable)hash).Add((object)"section", (object)"category");
		((System.Collections.Hashtable)hash).Add((object)"category", (object)this.category);
		browserController.openShop((System.Collections.Hashtable)hash);
	}

	public virtual void Main()
	{
	}
}
