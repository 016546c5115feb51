/*
 * Lines up this selector's "diaryWordpalabra" word children and "_question" children against a
 * marker object, using the widest word's box collider. reposition does the work, and Update calls
 * it again each frame while forceReposition is set. That flag is set whenever a word is still
 * updating its collider or no word reaches a half-width of 1 unit.
 */
using Boo.Lang.Runtime;

using System;

[Serializable]
public class selectorPositioner : UnityEngine.MonoBehaviour
{
	private bool forceReposition;

	private UnityEngine.GameObject realPositionGO;

	public selectorPositioner()
	{
	}

	public virtual void reposition()
	{
		// For a selector named "nameSelector", the marker is the parent's child "name" and then
		// its child "nameposition". The marker is cached after the first lookup.
		string str = this.name.Replace("Selector", string.Empty);
		if (!this.realPositionGO)
		{
			this.realPositionGO = this.transform.parent.Find(str).Find(Boo.Lang.Runtime.RuntimeServices.op_Addition(str, "position")).gameObject;
		}
		float x = this.realPositionGO.transform.position.x;
		float num = 0f;
		for (int i = 0; i < this.transform.childCount; i++)
		{
			UnityEngine.GameObject gameObject = this.transform.GetChild(i).gameObject;
			if (gameObject.name.Contains("diaryWordpalabra"))
			{
				if (((keywordInterfaceDiary)gameObject.GetComponent(typeof(keywordInterfaceDiary))).updatingCollider)
				{
					this.forceReposition = true;
					return;
				}
				UnityEngine.Debug.Log((object)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, " "), (object)((UnityEngine.BoxCollider)gameObject.GetComponent(typeof(UnityEngine.BoxCollider))).bounds.extents));
				// bounds.extents.x is half the world-space width, so num ends up as the largest
				// half-width among the words.
				if (!(((UnityEngine.BoxCollider)gameObject.GetComponent(typeof(UnityEngine.BoxCollider))).bounds.extents.x <= num))
				{
					num = ((UnityEngine.BoxCollider)gameObject.GetComponent(typeof(UnityEngine.BoxCollider))).bounds.extents.x;
				}
			}
		}
		this.forceReposition = false;
		UnityEngine.Debug.Log((object)Boo.Lang.Runtime.RuntimeServices.op_Addition("maxWidth ", (object)num));
		// This branch is also taken when there are no word children, since num then stays 0.
		if (!(num >= 1f))
		{
			this.forceReposition = true;
		}
		else
		{
			TMPro.TextAlignmentOptions textAlignmentOptions = default(TMPro.TextAlignmentOptions);
			for (int i = 0; i < this.transform.childCount; i++)
			{
				UnityEngine.GameObject gameObject = this.transform.GetChild(i).gameObject;
				if (gameObject.name.Contains("diaryWordpalabra"))
				{
					UnityEngine.Debug.Log((object)((UnityEngine.BoxCollider)gameObject.GetComponent(typeof(UnityEngine.BoxCollider))).bounds.extents);
					UnityEngine.Debug.Log((object)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.name, " realPosition. "), (object)x));
					if (((TMPro.TextMeshProUGUI)gameObject.GetComponent(typeof(TMPro.TextMeshProUGUI))).alignment != TMPro.TextAlignmentOptions.Left)
					{
						// For example, a marker x of 10 and a largest half-width of 3 put each
						// word that is not left-aligned at x 16.
						float x2 = x + (num * 2f);
						UnityEngine.Vector3 position = gameObject.transform.position;
						position.x = x2;
						gameObject.transform.position = position;
					}
					// A question child uses the alignment of the last word child before it in
					// child order.
					textAlignmentOptions = ((TMPro.TextMeshProUGUI)gameObject.GetComponent(typeof(TMPro.TextMeshProUGUI))).alignment;
				}
				else if (gameObject.name.Contains("_question"))
				{
					if (textAlignmentOptions == TMPro.TextAlignmentOptions.Left)
					{
						// The left-aligned case measures from the parent's first child instead.
						// With that child's x at 2 and a half-width of 3, the question goes to 34,
						// while the marker example above gives 20.25.
						float num2 = this.transform.parent.GetChild(0).position.x + num * 2 + 26f;
						UnityEngine.Vector3 position = gameObject.transform.position;
						position.x = num2;
						gameObject.transform.position = position;
					}
					else
					{
						float x5 = x + (num * 2f) + 4.25f;
						UnityEngine.Vector3 position = gameObject.transform.position;
						position.x = x5;
						gameObject.transform.position = position;
					}
				}
			}
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (this.forceReposition)
		{
			this.reposition();
		}
	}

	public virtual void Main()
	{
	}
}
