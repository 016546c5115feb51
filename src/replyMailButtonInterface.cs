/// <summary>
/// On left-click release, hands its data table to sendMail on the EmailController of the registered
/// "Email" object.
/// </summary>
[System.Serializable]
public class replyMailButtonInterface : UnityEngine.MonoBehaviour
{
    public System.Collections.Hashtable data;
    public replyMailButtonInterface() {}
    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
            ((EmailController) main.getObject("Email").GetComponent(typeof (EmailController))).sendMail(this.data);
    }

    public virtual void Main() {}
}
