/// <summary>
/// Clickable search result. On left-click release it gets the registered "Browser" object's
/// BrowserController and opens the page kind named by type, passing its data table. For "shop",
/// data["id"] is split on '/' into section and item, which go to openShop in a new hash.
/// </summary>
[System.Serializable]
public class searchEntryClick : UnityEngine.MonoBehaviour
{
    public string type;
    public System.Collections.Hashtable data;
    public searchEntryClick()
    {
        // Starts empty, so a click before type is set matches no branch.
        this.type = string.Empty;
    }

    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
        {
            UnityEngine.Debug.Log("type " + this.type);
            BrowserController browserController = (BrowserController) main.getObject("Browser").GetComponent(typeof (BrowserController));
            if (this.type == "guide")
                browserController.openPhoneGuide(this.data);
            if (this.type == "new")
                browserController.openNew(this.data);
            if (this.type == "metayou")
                browserController.openMetayou(this.data);
            if (this.type == "web")
                browserController.openWeb(this.data);
            if (this.type == "wiki")
                browserController.openWiki(this.data);
            if (this.type == "shop")
            {
                // An id like "a/b" gives section "a" and item "b". An id without '/' has only one
                // part, and reading the second throws IndexOutOfRangeException.
                string[] idParts = (this.data["id"] as string).Split('/');
                // The id's section and item are passed to openShop under those names; the item must
                // exist in that section.
                System.Collections.Hashtable shopItem = (System.Collections.Hashtable) browserController.getShopItem(idParts[0], idParts[1]);
                Boo.Lang.Hash hash = new Boo.Lang.Hash();
                hash.Add("section", idParts[0]);
                hash.Add("item", idParts[1]);
                browserController.openShop(hash);
            }
        }
    }

    public virtual void Main() {}
}
