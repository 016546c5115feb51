/*
 * Opens mailData in EmailController on a left-button release and plays a click sound. clickable
 * becomes true only when the cursor enters while the button is up, and it resets on exit and after
 * opening. A press started elsewhere and released here does not open the mail, and an entry opens
 * once per hover.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class emailClick : MonoBehaviour
{
    public string type;
    public System.Collections.Hashtable mailData;
    private bool clickable;

    public virtual void open()
    {
        ((EmailController)main.getObject("Email").GetComponent<EmailController>() as EmailController).openMail(mailData);
    }

    public virtual void OnMouseEnter()
    {
        if (Input.GetMouseButton(0))
            return;

        clickable = true;
    }

    public virtual void OnMouseExit()
    {
        clickable = false;
    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0) && clickable)
        {
            main.@object.playSound("clickSound");
            this.open();

            clickable = false;
        }
    }
}
