using UnityEngine;
using System.Collections;

[System.Serializable]
public class DiaryMenuInterface : MonoBehaviour{

/// <summary>
/// This shared table is what child DiaryMenuOptionInterface objects read their keyword, story and
/// per-app payloads from.
/// </summary>
public Hashtable data;

/// <summary>
/// Opens the menu at position for one diary keyword. info becomes the shared data: the keyword's
/// "word" and "storyController", and the story's payloads for it ("browser", "phoneCall",
/// "chatEvents", "emailMessages"). A search is always offered; phone, chat and email options show
/// only when the keyword has their payload.
/// </summary>
public virtual void show( Vector3 position , Hashtable info ){
	data = info;
	transform.position = position;
	gameObject.SetActive(true);
	for (int i = 0; i < transform.childCount; i++) {
		var option = transform.GetChild(i).GetComponent(typeof(DiaryMenuOptionInterface)) as DiaryMenuOptionInterface;
		if (!option)
			continue;
		string payload = option.type == "phone" ? "phoneCall" : option.type == "chat" ? "chatEvents" : option.type == "email" ? "emailMessages" : null;
		option.gameObject.SetActive(payload == null || data[payload] != null);
	}
}

public virtual void Start(  ){
}

public virtual void Update(  ){
}

public virtual void Main(  ){
}

}
