/*
 * Drives the beat of a redimSprite on another object from this object's polygon collider. Each
 * frame the point from main.mousePosition is tested against the collider, calling beat while
 * inside and noBeat while outside. Start must run first. When element has no SpriteRenderer, only
 * its redimText is fetched and Update then does nothing.
 */
using Boo.Lang.Runtime;

using System;

[Serializable]
public class diaryCircleFeedback : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform element;

	private UnityEngine.PolygonCollider2D col;

	private redimText feedbackText;

	private redimSprite feedbackSprite;

	private bool isSprite;

	public diaryCircleFeedback()
	{
	}

	public virtual void Start()
	{
		this.col = (UnityEngine.PolygonCollider2D)this.GetComponent(typeof(UnityEngine.PolygonCollider2D));
		// Unity's object-to-bool conversion makes this false when element has no SpriteRenderer.
		if ((UnityEngine.SpriteRenderer)this.element.GetComponent(typeof(UnityEngine.SpriteRenderer)))
		{
			this.feedbackSprite = (redimSprite)this.element.GetComponent(typeof(redimSprite));
			this.isSprite = true;
		}
		else
		{
			this.feedbackText = (redimText)this.element.GetComponent(typeof(redimText));
		}
	}

	public virtual void disable()
	{
		((UnityEngine.PolygonCollider2D)this.GetComponent(typeof(UnityEngine.PolygonCollider2D))).enabled = false;
	}

	public virtual void enable()
	{
		((UnityEngine.PolygonCollider2D)this.GetComponent(typeof(UnityEngine.PolygonCollider2D))).enabled = true;
	}

	public virtual void Update()
	{
		if (this.col.OverlapPoint(new UnityEngine.Vector2(main.mousePosition.x, main.mousePosition.y)))
		{
			if (this.isSprite)
			{
				this.feedbackSprite.beat();
			}
		}
		else if (this.isSprite)
		{
			this.feedbackSprite.noBeat();
		}
	}

	public virtual void Main()
	{
	}
}
