/*
 * Destroys every child of this object each frame, walking from the last index down. Unity defers
 * the destruction to the end of the frame.
 */
using System;

[Serializable]
public class removeScript : UnityEngine.MonoBehaviour
{
	public removeScript()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (0 < this.transform.childCount)
		{
			for (int i = this.transform.childCount; 0 < i; i--)
			{
				UnityEngine.GameObject gameObject = this.transform.GetChild(i - 1).gameObject;
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}

	public virtual void Main()
	{
	}
}
