/*
 * Draws a two-point line that starts vertical under the midpoint of two objects and then stays
 * attached to objects that move. setLine adds a LineRenderer to this object, copies its material
 * from "lineBlue" and sets the first two points. Update then moves the ends onto the followed
 * objects every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class childLineInterface : MonoBehaviour
{
	private GameObject fromObject;

	private GameObject toObject;

	private Vector3 startLine;

	private Vector3 endLine;

	private GameObject objectToFollowFrom;

	private GameObject objectToFollowTo;

	private LineRenderer line;

	/// <summary>
	/// Returns the value set by setLine; Update never changes it, so it can differ from the drawn
	/// line.
	/// </summary>
	public virtual Vector3 getStartLine()
	{
		return startLine;
	}

	public virtual Vector3 getEndLine()
	{
		return endLine;
	}

	public virtual void Update()
	{
		// Needs setLine first, since line and objectToFollowFrom are only assigned there; point 0
		// follows objectToFollowFrom in x and y at a fixed z of -401.
		Vector3 vector = default(Vector3);
		vector.x = objectToFollowFrom.transform.position.x;
		vector.y = objectToFollowFrom.transform.position.y;
		vector.z = -401;
		line.SetPosition(0, vector);
		// Point 1 keeps setLine's endLine until setObjectToFollow supplies a target.
		if (!objectToFollowTo)
		{
			return;
		}
		Vector3 vector2 = default(Vector3);
		vector2.x = objectToFollowTo.transform.position.x;
		vector2.y = objectToFollowTo.transform.position.y;
		vector2.z = -401;
		line.SetPosition(1, vector2);
	}

	public virtual void setObjectToFollow(GameObject go1)
	{
		objectToFollowTo = go1;
	}

	public virtual void setLine(GameObject go1, GameObject go2, GameObject toFollowFrom)
	{
		objectToFollowFrom = toFollowFrom;
		fromObject = go1;
		toObject = go2;
		line = (LineRenderer)gameObject.AddComponent(typeof(LineRenderer));
		line.material = ((LineRenderer)main.getObject("lineBlue").GetComponent(typeof(LineRenderer))).material;
		// x is halfway between go1 and go2: go1.x 100 and go2.x 60 give 100 - 40/2 = 80; the end
		// uses the same x, 40 below go1.
		startLine.x = go1.transform.position.x - (go1.transform.position.x - go2.transform.position.x) / 2;
		startLine.y = go1.transform.position.y;
		startLine.z = go1.transform.position.z;
		endLine.x = go1.transform.position.x - (go1.transform.position.x - go2.transform.position.x) / 2;
		endLine.y = go1.transform.position.y - 40;
		endLine.z = go1.transform.position.z;
		line.SetPosition(0, startLine);
		line.SetPosition(1, endLine);
	}

	public virtual void Main()
	{
	}
}
