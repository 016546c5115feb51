/*
 * Mirrors the sibling "woman" sprite: every LateUpdate, which runs after all Update calls of the
 * frame, copies that renderer's current sprite onto this object's own renderer.
 */
using System;
using UnityEngine;

[Serializable()]
public class LobaController : MonoBehaviour
{
	private bool ownStart;
	private SpriteRenderer mySprite;
	private SpriteRenderer otherSprite;
	public virtual void Start()
	{
	}

	public virtual void LateUpdate()
	{
		if (!ownStart)
		{
			ownStart = true;
			mySprite = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
			otherSprite = (SpriteRenderer)((Component)transform.parent.Find
							("woman")).GetComponent(typeof(SpriteRenderer));
		}
		mySprite.sprite = otherSprite.sprite;
	}
}
