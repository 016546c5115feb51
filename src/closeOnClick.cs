/*
 * Carries only empty callbacks, so it does nothing at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class closeOnClick : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
