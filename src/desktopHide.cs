/*
 * Holding the left button over this object hides all apps; leaving it resets Unity's timeScale to
 * 1 and the physics step to 0.02 s.
 */
using UnityEngine;

[System.Serializable]
public class desktopHide : MonoBehaviour
{
    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButton(0))
            main.winManager.hideApps();
    }

    public virtual void OnMouseExit()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
    }
}
