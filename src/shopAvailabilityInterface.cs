using UnityEngine;
using System;

/// <summary>
/// Holds the high, low and none sprites. It does no work of its own.
/// </summary>
[Serializable]
public class shopAvailabilityInterface : MonoBehaviour
{
	public Sprite high;
	public Sprite low;
	public Sprite none;
	// Use this for initialization
	public virtual void Start()
	{
	}

	// Update is called once per frame
	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
