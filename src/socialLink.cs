/*
 * Opens the configured url when the left mouse button is released over this object.
 */
using System;
using UnityEngine;

[Serializable]
public class socialLink : MonoBehaviour
{
    public string url;

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Application.OpenURL(url);
        }
    }

    public virtual void Main()
    {
    }
}
