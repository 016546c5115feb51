/*
 * Counts input blocks: block moves this object to x 0, y 0 and counts up, and unblock counts down
 * and moves it to x 20000, y 20000 only when the count reaches zero. Clicking the blocker closes
 * work feedback, then refuses, closes the prize popup, or hides all popups and releases one block,
 * depending on which popup is showing.
 */
using UnityEngine;

[System.Serializable]
public class popUpBlockUI : MonoBehaviour
{
    private int totalBlock = 0;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {

    }

    public virtual void block()
    {

        int y = 0;
        transform.position = new Vector3
        {
            y = y,
            x = transform.position.x,
            z = transform.position.z,

        };


        int x = 0;
        transform.position = new Vector3
        {
            y = transform.position.y,
            x = x,
            z = transform.position.z,

        };




        totalBlock++;
    }

    public virtual void unblock()
    {
        totalBlock--;
        // Nested blocks need matching unblocks: two blocks give 2, and the first unblock leaves 1
        // and returns. Resetting to 0 keeps extra unblocks from driving the count negative.
        if (totalBlock > 0)
            return;
        totalBlock = 0;

        int y = 20000;
        transform.position = new Vector3
        {
            y = y,
            x = transform.position.x,
            z = transform.position.z,
        };


        int x = 20000;
        transform.position = new Vector3
        {
            y = transform.position.y,
            x = x,
            z = transform.position.z,
        };





    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
        {
            (main.getObject("Works").GetComponent(typeof(WorksController)) as WorksController).closeFeedbackWork();

            // While door feedback is active, a click only plays the invalid sound and leaves
            // everything in place.
            if (main.getObject("doorFeedback").activeInHierarchy)
                main.playSoundFromResources("ClickInvalido");
            else if (main.getObject("prizeHolderPopup").activeInHierarchy)
                (main.getObject("prizeHolderPopupCloseInfo").GetComponent(typeof(prizeButtonInterface))as prizeButtonInterface).click();
            else
            {
                main.@object.hidePopUps();
                main.playSoundFromResources("alpha/Suck Pop Message2", 0.85f);
                unblock();

            }
        }



    }


}
