/*
 * Buy button for one shop item. While hovered it shows clickSpr if the left button is held and the
 * sprite saved at Start otherwise. A left-button release over it plays a click and passes its item
 * Hashtable to the Browser's BrowserController.showItem.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class buyButtonInterface : MonoBehaviour
{
	public Hashtable item;
	public virtual Hashtable getItem()
	{
		return item;
	}

	public Sprite clickSpr;
	private Sprite originalSpr;
	// Use this for initialization
	public virtual void Start()
	{
		// Saved before any hover so that OnMouseOver and OnMouseExit have a sprite to go back to.
		originalSpr = ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite;
	}

	// Update is called once per frame
	public virtual void Update()
	{
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButton(0)) {
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = clickSpr;
		}
		else {
 			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = originalSpr;
		}
		if (Input.GetMouseButtonUp(0))
		{
			main.@object.playSound("clickSound");
			((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).showItem(this.item);
		}
	}

	public virtual void OnMouseExit()
	{
		((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = originalSpr;
	}

	public virtual void Main()
	{
	}
}
