/*
 * On a click, tells the clickCameraCollider two levels up which camera letter to use. It then
 * moves the story's cameraC marker and its text label onto the object named Story, story number
 * and letter; story 3 with cam B looks up Story3B and cameraC3.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class changeCameraBtn : MonoBehaviour
{

	public int story;

	public string cam = "A";

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0) )
		{

			((clickCameraCollider) gameObject.transform.parent.gameObject.transform.parent.GetComponent (typeof(clickCameraCollider))).setCamera (cam);
			
			string storyName = story.ToString ();
			GameObject cams = (GameObject)main.getObject ("Story" + story.ToString () + cam);
			GameObject txtCams = (GameObject)main.getObject ("cameraC" + storyName);
			
			Debug.Log ("sscamera " + "Story" + story.ToString () + cam);
			
			
			//Set this cords
			Vector3 pos = txtCams.transform.position;
			// x and y are copied one at a time, so each object keeps its own z.
			pos.x = cams.transform.position.x;
			txtCams.transform.position = pos;
			pos = txtCams.transform.position;
			pos.y = cams.transform.position.y;
			txtCams.transform.position = pos;
			
			
			//Set txtCams
			txtCams = (GameObject)main.getObject ("cameraC" + storyName + "text");
			
			pos = txtCams.transform.position;
			pos.x = cams.transform.position.x;
			txtCams.transform.position = pos;
			pos = txtCams.transform.position;
			pos.y = cams.transform.position.y;
			txtCams.transform.position = pos;
			
			
			
		}
	}

}
