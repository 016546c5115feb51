/*
 * One recordings-menu action bound by config to a video id; hideMenu hides the parent menu by
 * moving it to x 20000 rather than deactivating it.
 */
using System;
using UnityEngine;

[Serializable]
public class recordingActionInterface : MonoBehaviour
{
	public string type;
	public string videoID;

	public virtual void config(string v)
	{
		videoID = v;
	}

	public virtual void Start()
	{
	}

	public virtual void hideMenu()
	{
		Vector3 pos = transform.parent.position;
		pos.x = 20000;
		transform.parent.position = pos;
	}

	public virtual void OnMouseOver()
	{
	}
}
