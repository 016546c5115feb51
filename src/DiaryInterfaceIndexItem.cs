/*
 * Diary index entry. A left click plays a page sound and tells the diary controller to show the
 * story this entry holds; Start finds that controller. setNormal and setSelected swap its sprite.
 */
using UnityEngine;

[System.Serializable]
public class DiaryInterfaceIndexItem : MonoBehaviour{

public string type;
public Sprite selected;
public Sprite normal;
public storyController sc;

private diaryController diaryRef;

public virtual void setNormal(  ){
	(gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = normal;
}

public virtual void setSelected(  ){
	(gameObject.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = selected;
}

public virtual void OnMouseOver(  ){
	if (Input.GetMouseButtonUp(0)) {
		main.playSoundFromResources("alpha/Pagina" + Random.Range(1, 2));
		// This call relies on Start having already looked up the diary object.
		diaryRef.setActiveStory(sc);
	}
}

public virtual void Start(  ){
	diaryRef = main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController;
}

public virtual void Update(  ){
}

public virtual void Main(  ){
}

}
