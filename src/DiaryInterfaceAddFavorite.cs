/*
 * Each release of the left mouse button over this object alternately adds and removes the sc of
 * the parent DiaryInterfaceIndexItem as a diaryController tab. Which of the two happens depends
 * only on the local selected flag, which starts false.
 */
using UnityEngine;

[System.Serializable] public class  DiaryInterfaceAddFavorite:MonoBehaviour {
	private bool selected = false;
	public virtual void OnMouseOver(){
		if(Input.GetMouseButtonUp(0))
		{
			if(!selected)
				(main.getObject("diaryObject").GetComponent("diaryController") as diaryController).addTab(((DiaryInterfaceIndexItem)transform.parent.GetComponent("DiaryInterfaceIndexItem")).sc);
			else
				(main.getObject("diaryObject").GetComponent("diaryController") as diaryController).removeTab(((DiaryInterfaceIndexItem)transform.parent.GetComponent("DiaryInterfaceIndexItem")).sc);
			selected = !selected;
		}
	}
}
