/*
 * Holds the current offer type and displays it, as a sprite when hasImage is set or as TextMeshPro
 * text otherwise. Recognised values are empty, "33", "50" and "2x1". Any other value is stored but
 * leaves the display unchanged. changeQuantityButton and foodPriceInterface read offerType for the
 * step size and the price.
 */
using System;
using UnityEngine;

[Serializable]
public class offerInterface : MonoBehaviour
{
	public string offerType;

	public Sprite offer33Sprite;

	public Sprite offer50Sprite;

	public Sprite offer2x1Sprite;

	public bool hasImage;

	public offerInterface()
	{
	}

	public virtual void setOffer(string str)
	{
		// offerType is stored before any display check, so pricing sees the new value even when it
		// matches no display case.
		offerType = str;
		if (hasImage)
		{
			if (str == string.Empty)
			{
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
					.sprite = null;
			}
			if (str == "33")
			{
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
					.sprite = offer33Sprite;
			}
			if (str == "50")
			{
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
					.sprite = offer50Sprite;
			}
			if (str == "2x1")
			{
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
					.sprite = offer2x1Sprite;
			}
		}
		else
		{
			if (str == string.Empty)
			{
				((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).text = string.Empty;
			}
			if (str == "33")
			{
				((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).text = "-33%";
			}
			if (str == "50")
			{
				((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).text = "-50%";
			}
			if (str == "2x1")
			{
				((TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).text = "2x1";
			}
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}
