/*
 * A clickable sprite that turns yellow on hover and white on exit. After a click it fades a black
 * overlay and a text in together, then loads the "Loading" level.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialNextScene : MonoBehaviour
{
    public Sprite standard;

    public Sprite over;

    public SpriteRenderer black;

    public TextMesh text;

    private bool mustLoad;

    public virtual void OnMouseExit()
    {
        ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = Color.white;
    }

    public virtual void OnMouseOver()
    {
        ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = Color.yellow;
        // The click counts on release of the left button while the pointer is over the object. It
        // hides the object named "mouse" and hands the fade to Update.
        if (Input.GetMouseButtonUp(0))
        {
            GameObject.Find("mouse").SetActive(false);
            mustLoad = true;
        }
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (mustLoad)
        {
            // Each frame adds elapsed myTime to the overlay and text alpha. From an alpha of 0,
            // reaching 1 takes about one second.
            float x = black.color.a + myTime.deltaTime;
            Color color = black.color;
            color.a = x;
            black.color = color;
            float x2 = text.color.a + myTime.deltaTime;
            Color color3 = text.color;
            color3.a = x2;
            text.color = color3;
            // The level load fires once the overlay alpha reaches 1, whatever the text alpha is.
            if (!(black.color.a < 1f))
            {
                UnityEngine.Application.LoadLevel("Loading");
            }
        }
    }

    public virtual void Main()
    {
    }
}
