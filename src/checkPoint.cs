/*
 * Caches this object's PolygonCollider2D in the public field c during Start, replacing any value
 * assigned earlier.
 */
using System;

[Serializable]
public class checkPoint : UnityEngine.MonoBehaviour
{
	public UnityEngine.PolygonCollider2D c;

	public checkPoint()
	{
	}

	public virtual void Start()
	{
		this.c = (UnityEngine.PolygonCollider2D)this.GetComponent(typeof(UnityEngine.PolygonCollider2D));
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
