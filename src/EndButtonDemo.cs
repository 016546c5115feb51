/*
 * End-screen button. Exit starts a fade to black and, about one second later, loads the closing
 * scene; survey opens a survey page for the stored language.
 */
using UnityEngine;

[System.Serializable]
public class EndButtonDemo : MonoBehaviour{
	
	public string type;

	bool activated;
	float accumulated = 0f;

	public virtual void Update(  ){

		if(!activated)return;

		// Unscaled time keeps the countdown running even when the time scale is zero.
		accumulated += Time.unscaledDeltaTime;

		if (accumulated >= 1)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("DemoSceneEnd");
		}
	}

	public virtual void OnMouseOver(  ){
	if (Input.GetMouseButtonUp(0)){
		main.playSoundFromResources("Click");
		if (type == "exit")
		{
			activated = true;
			(main.getObject("endingBgFundido").GetComponent(typeof(Animator)) as Animator).Play("toBlack");
		}
		if (type == "survey")
		{
			// The language defaults to "es" when unset; a code outside the four handled opens
			// nothing.
			if(PlayerPrefs.GetString("lang", "es") == "es")Application.OpenURL("https://www.surveygizmo.com/s3/SURVEY_ID/spanish");
			if(PlayerPrefs.GetString("lang", "es") == "en")Application.OpenURL("https://www.surveygizmo.com/s3/SURVEY_ID/english");
			if(PlayerPrefs.GetString("lang", "es") == "ru")Application.OpenURL("https://www.surveygizmo.com/s3/SURVEY_ID/russian");
			if(PlayerPrefs.GetString("lang", "es") == "ch")Application.OpenURL("https://www.surveygizmo.com/s3/SURVEY_ID/chinese");
		}
	}
	}

	public virtual void Main(  ){
	}

}
