/*
 * Only stores an inspector-set AnimationCurve for other scripts to sample.
 */
using UnityEngine;
using System;
[Serializable]
public class WalkingCurve : MonoBehaviour {
	public AnimationCurve curve;
	public virtual void Start () {}
	public virtual void Update () {}
	public virtual void Main (){}
}
