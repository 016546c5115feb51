/*
 * A left-button release over this object closes the diary's open question through the
 * diaryController.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class mainWordSelectorBlockInterface : MonoBehaviour
{
	public mainWordSelectorBlockInterface(){
	}

	public virtual void OnMouseOver(){
		if (Input.GetMouseButtonUp (0)) {
			((diaryController)main.getObject ("diaryObject").GetComponent (typeof(diaryController))).closeOpenQuestion ();
		}
	}

	public virtual void Main (){
	}

}
