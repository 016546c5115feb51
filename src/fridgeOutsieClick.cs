/*
 * A left-button release here goes to the fridgeDoorClick on "fridgeDoorOpen" through its unforced
 * click().
 */
using UnityEngine;

[System.Serializable]
public class fridgeOutsieClick : MonoBehaviour
{

    public string to;



    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
            ((fridgeDoorClick)main.getObject("fridgeDoorOpen").GetComponent(typeof(fridgeDoorClick))).click();
    }

}
