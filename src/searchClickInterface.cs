/// <summary>
/// Forwards a left-button release over this object to the click method of the keywordInterface on
/// wordGO.
/// </summary>
[System.Serializable]
public class searchClickInterface : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject wordGO;

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(((int)0)))
        {
            ((keywordInterface)this.wordGO.GetComponent(((System.Type)(typeof(keywordInterface))))).click();
        }
    }

    public void Main()
    {
    }
}
