/*
 * Only carries the inspector flag isVideo for other scripts to read.
 */
using UnityEngine;
using System;
[Serializable]
public class VideoHidden : MonoBehaviour {
	public bool isVideo;
	public virtual void Start () {}
	public virtual void Update () {}
	public virtual void Main (){}
}
