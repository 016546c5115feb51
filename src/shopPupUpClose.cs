/*
 * Hides its own GameObject on a left-button release over it.
 */
using UnityEngine;
using System;

[Serializable]
public class shopPupUpClose : MonoBehaviour
{
	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0)) this.gameObject.SetActive(false);
	}

	public virtual void Main()
	{
	}
}
