/*
 * Hover handler for a food item: entering shows the info of the matching clickFood and places the
 * shared "foodPopUp" at this item's "infoPosition" child, and leaving hides that info.
 */
using UnityEngine;
[System.Serializable]
public class foodInfoInterface : MonoBehaviour
{
    public string type = string.Empty;



    private float hoverTime;




    public virtual void OnMouseExit()
    {

        // type picks the target: "Coffee" uses "coffeeMaker", and any other value looks up
        // "fridgeContent" + type, so "Fruit" gives "fridgeContentFruit".
        if (type == "Coffee")
            ((main.getObject("coffeeMaker").GetComponent(typeof(clickFood)))as clickFood).hideInfo();
        else
            ((main.getObject("fridgeContent" + type).GetComponent(typeof(clickFood)) as clickFood)).hideInfo();


    }


    public virtual void OnMouseEnter()
    {

        if (type == "Coffee")
            ((main.getObject("coffeeMaker").GetComponent(typeof(clickFood)))as clickFood).showInfo();
        else
            ((main.getObject("fridgeContent" + type).GetComponent(typeof(clickFood)) as clickFood)).showInfo();

        //posicion
        main.getObject("foodPopUp").transform.position = new Vector3
        {
            x = transform.position.x,
            y = main.getObject("foodPopUp").transform.position.y,
            z = main.getObject("foodPopUp").transform.position.z

        };

        // After the three world-position writes, the popup's x and y equal those of the child
        // "infoPosition" and its world z is unchanged, so this object needs that child.
        Transform infoPos = transform.Find("infoPosition");
        main.getObject("foodPopUp").transform.position = new Vector3
        {
            x = infoPos.position.x,
            y = main.getObject("foodPopUp").transform.position.y,
            z = main.getObject("foodPopUp").transform.position.z

        };

        main.getObject("foodPopUp").transform.position = new Vector3
        {
            x = infoPos.position.x,
            y = infoPos.position.y,
            z = main.getObject("foodPopUp").transform.position.z

        };

        // This write comes last and is in local space, so the popup's depth is -800 relative to
        // its parent whatever the world placement above.
        main.getObject("foodPopUp").transform.localPosition = new Vector3
        {
            x = main.getObject("foodPopUp").transform.localPosition.x,
            y = main.getObject("foodPopUp").transform.localPosition.y,
            z = -800

        };



    }

}
