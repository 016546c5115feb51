/*
 * Switches the email folder view: on a left-button release, an action of "incoming", "sent" or
 * "deleted" calls the matching EmailController method, and any other action does nothing. The
 * controller is cached in Start.
 */
using UnityEngine;

[System.Serializable]
public class emailInterfaceButton : MonoBehaviour
{
    public string action;
    private EmailController emailControllerRef;

    public virtual void Start()
    {
        emailControllerRef = (EmailController)main.getObject("Email").GetComponent<EmailController>() as EmailController;
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (action == "incoming")
                emailControllerRef.showIncoming();

            if (action == "sent")
                emailControllerRef.showSent();

            if (action == "deleted")
                emailControllerRef.showDeleted();
        }
    }
}
