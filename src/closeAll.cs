/*
 * Click catcher that, on a left release, deactivates itself and hides both the diary and the
 * newspaper view.
 */
using System;
using UnityEngine;

[Serializable]
public class closeAll : MonoBehaviour
{
	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			gameObject.SetActive(false);
			GameObject obj = main.getObject("diaryObject");
			((diaryController)obj.GetComponent(typeof(diaryController))).hide();
			obj = main.getObject("newspapperClick");
			((newspapperColliderController)obj.GetComponent(typeof(newspapperColliderController))).hide();
			Debug.Log("CloseAll");
		}
	}

	public virtual void Main()
	{
	}
}
