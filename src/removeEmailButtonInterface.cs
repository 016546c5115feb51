/// <summary>
/// Button inside an email view. On left-click release it calls hideRemove or removeMail on the
/// EmailController two parents up, depending on type.
/// </summary>
[System.Serializable]
public class removeEmailButtonInterface : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Expected to be "close" or "remove"; any other value makes clicks do nothing.
    /// </summary>
    public string type;
    public removeEmailButtonInterface() {}
    public virtual void Start() {}

    public virtual void Update() {}

    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
        {
            if (this.type == "close")
                ((EmailController) this.transform.parent.parent.gameObject.GetComponent(typeof (EmailController))).hideRemove();
            if (this.type == "remove")
                ((EmailController) this.transform.parent.parent.gameObject.GetComponent(typeof (EmailController))).removeMail();
        }
    }

    public virtual void Main() {}
}
