/*
 * Releasing the left button over a prize asks the grandparent prize controller to open the prize
 * named after this object.
 */
using System;
using UnityEngine;

[Serializable]
public class prizeInterface : MonoBehaviour
{
	public Sprite popupBackground;

	public virtual void Start()
	{
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			(transform.parent.parent.GetComponent(typeof(prizeController)) as prizeController).openPrize(name);
		}
	}
}
