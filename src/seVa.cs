/*
 * Hides its GameObject by moving it to x = 5000 in world space, keeping y and z unchanged.
 */
using System;
using UnityEngine;

using UnityEngine.UI;

[Serializable]
public class seVa : MonoBehaviour
{
	public seVa()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void  Update ()
	{
	}
	
	public virtual void esconder()
	{
		var _thisPosition = transform.position;
		var pos = 5000;
		
		_thisPosition.x = pos;

		
		transform.position = _thisPosition;
		
	}
	
	public virtual void Main()
	{
	}
}
