/*
 * Fades blackScreen from opaque to clear over about one second of unscaled time, and makes the
 * mouse object follow the cursor's world x and y each frame.
 */
using UnityEngine;

[System.Serializable]
public class DemoSceneController : MonoBehaviour {

	public SpriteRenderer blackScreen;


	float accumulated = 0;

	GameObject mouse;

	bool actived = true;
	// Use this for initialization
	public virtual void Start () {
		blackScreen.color = (new Color(blackScreen.color.r, blackScreen.color.g, blackScreen.color.b, 1));

		mouse = GameObject.Find("mouse");
		mainCamera = (Camera)GameObject.Find("MainCamera").GetComponent(typeof(Camera));

		((LangController)main.getObject("LangManager").GetComponent(typeof(LangController))).updateFonts();
	}

	Camera mainCamera;

	// Update is called once per frame
	public virtual void  Update (){
		
		if(actived) {
			// Alpha is 1 minus the unscaled time elapsed, e.g. 0.75 after 0.25 seconds; once it
			// reaches 0 the fade stops updating.
			float real = 1 - accumulated;
			blackScreen.color = new Color(blackScreen.color.r, blackScreen.color.g, blackScreen.color.b, real);

			if(blackScreen.color.a <= 0) actived = false;
			accumulated += Time.unscaledDeltaTime;
		}

		Vector3 mousePos2d = Input.mousePosition;

		Vector3 mousePos3d = mainCamera.ScreenToWorldPoint(mousePos2d); 

		// Only x and y come from the cursor; the object keeps its own z.
		mouse.transform.position = new Vector3(mousePos3d.x, mouse.transform.position.y, mouse.transform.position.z);
		mouse.transform.position = new Vector3(mouse.transform.position.x, mousePos3d.y, mouse.transform.position.z);
	}
	void  Main (){}
}
