/*
 * Button that locks the cursor, hides the mouse object and fades a black screen in. Once it is
 * opaque, exit quits and any other type loads the start scene.
 */
using UnityEngine;

[System.Serializable]
public class MainSceneButtonDemo : MonoBehaviour{

	public SpriteRenderer blackScreen;
	public string type;

	bool isActive;
	float accumulated = 0f;

	public virtual void Update(  ){

		if(!isActive)return;

		if(blackScreen.color.a < 1)
		{
			var c = blackScreen.color;
			// Alpha tracks elapsed unscaled seconds, so the fade takes about one second.
			c.a = accumulated;
			blackScreen.color = c;
			accumulated += Time.unscaledDeltaTime;
			
		}else if(type == "exit"){
			Application.Quit();
		}else{
			UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
		}

	}

	public virtual void OnMouseOver(  ){
	if (Input.GetMouseButtonUp(0)){

		Cursor.lockState = CursorLockMode.Locked;
		GameObject.Find("mouse").SetActive(false);
		isActive = true;
	}
	}

	public virtual void Main(  ){
	}

}
