/*
 * Releasing the left button over this text picks the phone's default response, but only while the
 * text on this object is not empty.
 */
using System;
using TMPro;
using UnityEngine;

[Serializable]
public class phoneGenericResponse : MonoBehaviour
{
	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			if ((GetComponent(typeof(TextMeshPro)) as TextMeshPro).text != string.Empty)
			{
				(main.getObject("Phone").GetComponent(typeof(PhoneController)) as PhoneController).chooseDefault();
			}
		}
	}
}
