/*
 * After setReady, slides this object right at a random whole-number speed from 4 to 14 units per
 * second and jumps it back to its setReady x whenever x passes 800; setOff halts it where it is.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable()]
public class HumoController : MonoBehaviour
{
	public float speed;
	public float xStart;
	public bool ready;
	public virtual void setOff()
	{
		ready = false;
	}

	public virtual void setReady()
	{
		ready = true;
		speed = Random.Range(4, 15);
		xStart = transform.position.x;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (ready)
		{
			float num = transform.position.x + myTime.deltaTime * speed;
			Vector3 position = transform.position;
			position.x = num;
			transform.position = position;
			if (!(transform.position.x <= 800))
			{
				float num2 = xStart;
				Vector3 position3 = transform.position;
				position3.x = num2;
				transform.position = position3;
			}
		}
	}
}
