/*
 * Opens the index section of the shop through the "Browser" object's BrowserController when the
 * left mouse button is released over this object. It acts once per click, since only the release
 * frame passes the check.
 */
using Boo.Lang;

using System;

[Serializable]
public class shopLinkInterfaceIndex : UnityEngine.MonoBehaviour
{
	public shopLinkInterfaceIndex()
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
		((System.Collections.Hashtable)hash).Add((object)"section", (object)"index");
		browserController.openShop((System.Collections.Hashtable)hash);
	}

	public virtual void Main()
	{
	}
}
