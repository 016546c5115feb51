/*
 * A left-button release closes a door popup: it first unblocks the popup block UI, then asks the
 * doorController two levels up the hierarchy for the next note.
 */
using UnityEngine;

[System.Serializable]
public class doorPopupButton : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void close()
    {
        ((popUpBlockUI)main.getObject("popUpBlock").GetComponent<popUpBlockUI>()).unblock();

        ((doorController)(this.transform.parent.parent.GetComponent<doorController>())).nextNote();
    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
            this.close();
    }
}
