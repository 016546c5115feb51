/// <summary>
/// Reply-panel button. On left-click release it plays the click sound, then calls sendResponse,
/// cancelResponse or closeResponse on the EmailController two parents up, depending on type.
/// </summary>
[System.Serializable]
public class replyEmailButtonInterface : UnityEngine.MonoBehaviour
{
    public string type;
    public replyEmailButtonInterface() {}
    public virtual void Start() {}

    public virtual void Update() {}

    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
        {
            // The sound plays on every click, even when type matches none of the three values.
            main.@object.playSound("clickSound");
            if (this.type == "send")
                ((EmailController) this.transform.parent.parent.gameObject.GetComponent(typeof (EmailController))).sendResponse();
            if (this.type == "cancel")
                ((EmailController) this.transform.parent.parent.gameObject.GetComponent(typeof (EmailController))).cancelResponse();
            if (this.type == "close")
                ((EmailController) this.transform.parent.parent.gameObject.GetComponent(typeof (EmailController))).closeResponse();
        }
    }

    public virtual void Main() {}
}
