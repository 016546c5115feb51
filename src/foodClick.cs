/*
 * A left-button release passes this item's type to eatFood on the FridgeController two levels up.
 * The images and total, which defaults to 4, are not read here.
 */
using UnityEngine;

[System.Serializable]
public class foodClick : MonoBehaviour
{
    public string type;
    public Sprite image1;
    public Sprite image2;
    public Sprite image3;
    public Sprite image4;
    public int total;

    public foodClick()
    {
        total = 4;
    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
            ((FridgeController)(this.transform.parent.parent.GetComponent<FridgeController>())).eatFood(type);
    }
}
