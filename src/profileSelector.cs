/*
 * Clicking stores this object's name as the "profile" preference and loads the scene named
 * Loading.
 */
using System;
using UnityEngine;

[Serializable()]
public class profileSelector : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			PlayerPrefs.SetString("profile", ((UnityEngine.Object)this).name);
			Application.LoadLevel("Loading");
		}
	}
}
