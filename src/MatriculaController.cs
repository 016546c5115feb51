/*
 * Keeps imEnabled matching the component's enabled state: OnEnable sets it true and OnDisable
 * clears it.
 */
using System;
using UnityEngine;

[Serializable()]
public class MatriculaController : MonoBehaviour
{
	private bool imEnabled;
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnDisable()
	{
		imEnabled = false;
	}

	public virtual void OnEnable()
	{
		if (!imEnabled)
		{
			imEnabled = true;
		}
	}
}
