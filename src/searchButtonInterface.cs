/// <summary>
/// Browser-view button whose type picks the action. A left-click release stores "yes" under
/// "tutorialPlayer" in PlayerPrefs. It then opens search terms, removes search items or opens diary
/// term 1 or 2 on the BrowserController two parents up, which Start caches. setEnabled and
/// setDisabled swap the sprite and toggle the BoxCollider; the "search" type also swaps in a hover
/// sprite.
/// </summary>
[System.Serializable]
public class searchButtonInterface : UnityEngine.MonoBehaviour
{
    public string type;
    public UnityEngine.Sprite normal;
    public UnityEngine.Sprite hover;
    public UnityEngine.Sprite disableSpr;
    private BrowserController browserRef;
    public searchButtonInterface() {}
    public virtual void Start()
    {
        this.browserRef = (BrowserController) this.transform.parent.parent.GetComponent(typeof (BrowserController));
    }

    public virtual void setEnabled()
    {
        ((UnityEngine.SpriteRenderer) this.GetComponent(typeof (UnityEngine.SpriteRenderer))).sprite = this.normal;
        ((UnityEngine.BoxCollider) this.GetComponent(typeof (UnityEngine.BoxCollider))).enabled = true;
    }

    /// <summary>
    /// Turning off the collider stops OnMouseOver, so a disabled button neither clicks nor shows
    /// hover.
    /// </summary>
    public virtual void setDisabled()
    {
        ((UnityEngine.SpriteRenderer) this.GetComponent(typeof (UnityEngine.SpriteRenderer))).sprite = this.disableSpr;
        ((UnityEngine.BoxCollider) this.GetComponent(typeof (UnityEngine.BoxCollider))).enabled = false;
    }

    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
        {
            UnityEngine.PlayerPrefs.SetString("tutorialPlayer", "yes");
            if (this.type == "search")
                this.browserRef.openSearchTerms();
            if (this.type == "removeItems")
            {
                this.browserRef.removeSearchItems();
                UnityEngine.Debug.Log("removeItems");
            }
            if (this.type == "term1")
                this.browserRef.openDiaryTerm(1);
            if (this.type == "term2")
                this.browserRef.openDiaryTerm(2);
        }
        // Runs every frame the pointer stays over the button, not only on click; OnMouseExit puts
        // the normal sprite back.
        if (this.type == "search")
            ((UnityEngine.SpriteRenderer) this.GetComponent(typeof (UnityEngine.SpriteRenderer))).sprite = this.hover;
    }

    public virtual void OnMouseExit()
    {
        if (this.type == "search")
            ((UnityEngine.SpriteRenderer) this.GetComponent(typeof (UnityEngine.SpriteRenderer))).sprite = this.normal;
    }

    public virtual void Main() {}
}
