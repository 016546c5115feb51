/*
 * Shows an ending: setEnd picks a sprite by key, moves this object to the camera's x and y, and
 * fills a text object with the string looked up for txt; clicking it then opens a web page and
 * quits.
 */
using UnityEngine;

[System.Serializable]
public class EndingController : MonoBehaviour {

	public Sprite police;
	public Sprite homeless;

	public EndingController () {}

	public virtual void  setEnd (string end, string txt )
	{
		// Any other end value leaves the current sprite as it is.
		if (end == "police")
			((SpriteRenderer)(GetComponent(typeof(SpriteRenderer)))).sprite = police;
		if (end == "homeless")
			((SpriteRenderer)(GetComponent(typeof(SpriteRenderer)))).sprite = homeless;
		
		// Only x and y are copied, so this object keeps its own z depth.
		float x = main.getObject("MainCamera").transform.position.x;
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
		
		float y = main.getObject("MainCamera").transform.position.y;
		position = transform.position;
		position.y = y;
		transform.position = position;
		
		Debug.Log(txt);
		Debug.Log(main.getObject("endingText"));
		((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("endingText").GetComponent(typeof(TMPro.TextMeshPro))).text = main.@object.getString(txt);
	}

	public virtual void  Start (){}

	public virtual void  Update (){}

	public virtual void OnMouseOver()
	{
		// This fires only in the frame the left button is released while the pointer is over this
		// object's collider.
		if (Input.GetMouseButtonUp(0))
		{
			Application.OpenURL("http://www.game-studio.example/redirect.html");
			Application.Quit();
		}
	}
	
	public virtual void  Main (){}
}
