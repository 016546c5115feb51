/*
 * Fades blackScreen from opaque to clear over about one second and makes the object named "mouse"
 * follow the pointer in world space while the system cursor stays hidden.
 */
using System;
using UnityEngine;

[Serializable()]
public class MenuScript : MonoBehaviour
{
	public GameObject mouse;
	public Camera mainCamera;
	private bool actived = true;
	public SpriteRenderer blackScreen;
	private float accumulated;
	public virtual void Start()
	{
		mouse = GameObject.Find("mouse");
		mainCamera = (Camera)GameObject.Find("MainCamera").GetComponent(typeof(Camera));
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = false;
	}

	public virtual void Update()
	{
		if (blackScreen && actived)
		{
			// Unscaled time keeps the fade running even at a time scale of zero. Alpha is written
			// before accumulated grows, so the first frame is fully opaque.
			float a = 1 - accumulated;
			Color color = blackScreen.color;
			color.a = a;
			blackScreen.color = color;
			if (!(blackScreen.color.a > 0))
			{
				actived = false;
			}
			accumulated += Time.unscaledDeltaTime;
		}
		Vector3 a2 = mainCamera.ScreenToWorldPoint(Input.mousePosition);
		float num = a2.x;
		Vector3 position = mouse.transform.position;
		position.x = num;
		mouse.transform.position = position;
		float num2 = a2.y;
		Vector3 position2 = mouse.transform.position;
		position2.y = num2;
		mouse.transform.position = position2;
	}
}
