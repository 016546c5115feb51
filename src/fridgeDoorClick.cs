/*
 * Switches the fridge between open and closed: open() and close() flip the same five scene objects
 * in opposite directions, play the matching sound and mixer call, and show or hide the "corazon1"
 * prize item when the "empty_corazon1" prize is set. click(bool) picks one of them by the to
 * field, and a mouse release over the object calls it unforced.
 */
using UnityEngine;

[System.Serializable]
public class fridgeDoorClick : MonoBehaviour
{

    public string to;

    public virtual void click()
    {
        click(false);
    }


    public virtual void open()
    {

        main.getObject("fridgeBlock").SetActive(true);
        main.getObject("fridgeDoorOpen").SetActive(true);
        main.getObject("fridgeContent").SetActive(true);
        main.getObject("fridgeBadges").SetActive(false);
        main.getObject("fridgeDoorClose").SetActive(false);



        main.@object.playSound("abrirNeveraSound");
        (main.getObject("sounds").GetComponent(typeof(mixerController)) as mixerController).abrirNevera();

        // Because of true.Equals on the returned value, the prize item is touched only when the
        // result is true.
        if (true.Equals((main.getObject("prizeHolder").GetComponent(typeof(prizeController)) as prizeController).getPrize("empty_corazon1")))
            main.getObject("prizeHolderItems/corazon1").SetActive(true);




    }


    public virtual void close()
    {

        main.getObject("fridgeBlock").SetActive(false);
        main.getObject("fridgeDoorOpen").SetActive(false);
        main.getObject("fridgeContent").SetActive(false);
        main.getObject("fridgeDoorClose").SetActive(true);
        main.getObject("fridgeBadges").SetActive(true);



        main.@object.playSound("cerrarNeveraSound");
        (main.getObject("sounds").GetComponent(typeof(mixerController)) as mixerController).cerrarNevera();

        if (true.Equals((main.getObject("prizeHolder").GetComponent(typeof(prizeController)) as prizeController).getPrize("empty_corazon1")))
            main.getObject("prizeHolderItems/corazon1").SetActive(false);



    }


    public virtual void click(bool force)
    {



        // While the cursor is locked, unforced clicks are ignored; orderButton.getFood passes
        // force true right after it locks the cursor.
        if ((Cursor.lockState == CursorLockMode.Locked) && (!force))
            return;

        (GetComponent(typeof(OnMouseOutline)) as OnMouseOutline).off();
        // Only "close" and "open" act, and any other to value just turns off the outline.
        if (to == "close")
            close();
        if (to == "open")
            open();

    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
            click(false);
    }

}
