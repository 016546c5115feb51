/*
 * Opens the app named after this object's parent when the left mouse button is released while the
 * pointer is over it.
 */
using UnityEngine;

[System.Serializable]
public class ActivateAppController : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
        {
            main.winManager.openApp(this.transform.parent.name);
        }
    }
}
