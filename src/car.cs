/*
 * color() paints the renderer of the object returned for "cocheColor" with a random opaque color.
 * Each RGB channel is drawn between 0 and 1.
 */
using System;
using UnityEngine;

[Serializable]
public class car : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void color()
    {
        GameObject gameObject = main.getObject("cocheColor");
        Renderer renderer = (Renderer)gameObject.GetComponent(typeof(Renderer));
        // Using renderer.material, not sharedMaterial, gives the renderer its own material
        // instance, so other objects sharing the asset keep their color.
        renderer.material.SetColor("_Color", new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f));
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
