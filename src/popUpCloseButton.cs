/*
 * Close button for the browser's item pop-up. It shows clickSpr while the left button is held over
 * it and restores its starting sprite otherwise or on exit. On left release it plays a sound and
 * calls BrowserController.hideItem.
 */
using UnityEngine;
using System;

[Serializable]
public class popUpCloseButton : MonoBehaviour
{
	public Sprite clickSpr;
	private Sprite originalSpr;

	// Use this for initialization
	public virtual void Start()
	{
		originalSpr = ((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite;
	}

	// Update is called once per frame
	public virtual void Update()
	{
	}

	/// <summary>
	/// Public, so the pop-up can also be hidden without a click on this button.
	/// </summary>
	public virtual void close()
	{
		main.playSoundFromResources("alpha/Suck Pop Message2", 0.85f);
		((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).hideItem();
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButton(0)) {
			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = clickSpr;
		}
		else {
 			((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = originalSpr;
		}
		if (Input.GetMouseButtonUp(0)) close();
	}

	public virtual void OnMouseExit()
	{
		((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite = originalSpr;
	}

	public virtual void Main()
	{
	}
}
