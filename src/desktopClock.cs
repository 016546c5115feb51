/*
 * In debug mode, hovering over this object changes game speed. Holding the left mouse button
 * applies the configured acceleratedSpeed, holding the right button slows it to 0.5, and holding
 * neither or leaving the object restores speed 1. ignoreSpeed is true only while a forced speed is
 * held.
 */
using UnityEngine;

[System.Serializable]
public class desktopClock : MonoBehaviour
{
    public virtual void OnMouseOver()
    {
        if (!main.@object.debugMode)
            return;

        if (Input.GetMouseButton(0))
        {
            main.@object.ignoreSpeed = true;
            // The config value is converted with Convert.ToSingle, so it must hold a number.
            main.@object.forceSpeed(System.Convert.ToSingle(main.genericConfig["acceleratedSpeed"]));
        }
        // Desacelerar tiempo con BOTON DERECHO DEL MOUSE
        else if (Input.GetMouseButton(1))
        {
            main.@object.ignoreSpeed = true;
            main.@object.forceSpeed(0.5f);
        }
        else
        {
            main.@object.ignoreSpeed = false;
            main.@object.forceSpeed(1);
        }
    }

    public virtual void OnMouseExit()
    {
        if (!main.@object.debugMode)
            return;

        // Restore original full-speed time on exit of mouse cursor
        main.@object.ignoreSpeed = false;
        main.@object.forceSpeed(1);
    }
}
