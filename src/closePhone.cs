/*
 * On a left release, sets main status to "playing" and moves the "Phone" object to y 20000,
 * keeping its x and z.
 */
using System;
using UnityEngine;

[Serializable]
public class closePhone : MonoBehaviour
{
	public string type;

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			main.status = "playing";
			int num = 20000;
			Vector3 vector = main.getObject("Phone").transform.position;
			float num2 = num;
			vector.y = num2;
			main.getObject("Phone").transform.position = vector;
		}
	}

	public virtual void Main()
	{
	}
}
