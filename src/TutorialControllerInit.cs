/*
 * Sets up the tutorial scene. Start hides the system cursor, finds the mouse sprite and the
 * camera, and swaps the background and next-button sprites for the esBack and esButton ones when
 * genericConfig.json sets tutorialLang to "es". Update keeps the mouse sprite on the pointer.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class TutorialControllerInit : MonoBehaviour
{
	public GameObject mouse;
	public Camera mainCamera;

	public virtual void Start()
	{
		this.mouse = GameObject.Find("mouse");
		this.mainCamera = (Camera)GameObject.Find("MainCamera").GetComponent(typeof(Camera));
		Cursor.visible = false;
		string resourceFile = main.getResourceFile("genericConfig.json");
		Hashtable hashtable = JSONUtils.ParseJSON(resourceFile);
		if (RuntimeServices.EqualityOperator(hashtable["tutorialLang"], "es"))
		{
			((SpriteRenderer)GameObject.Find("fondo").GetComponent(typeof(SpriteRenderer))).sprite = ((SpriteRenderer)GameObject.Find("esBack").GetComponent(typeof(SpriteRenderer))).sprite;
			((SpriteRenderer)GameObject.Find("next").GetComponent(typeof(SpriteRenderer))).sprite = ((SpriteRenderer)GameObject.Find("esButton").GetComponent(typeof(SpriteRenderer))).sprite;
		}
	}
	public virtual void Update()
	{
		// Only x and y follow the pointer; the sprite keeps its own z.
		Vector3 position = this.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		Vector3 position2 = this.mouse.transform.position;
		float num = position.x;
		position2.x = num;
		this.mouse.transform.position = position2;
		Vector3 position3 = this.mouse.transform.position;
		float num2 = position.y;
		position3.y = num2;
		this.mouse.transform.position = position3;
	}
}
