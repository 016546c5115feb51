/*
 * On a left click over this object, slides the background left and starts the phone conversation
 * stored under phoneCalls, comida in the strike story's data.
 */
using UnityEngine;
using System.Collections;

public class pedirComidaAlpha : MonoBehaviour {

	public void OnMouseOver (){
		if (Input.GetMouseButtonDown(0))
		{
			main mc = (main)GameObject.Find("MainCamera").GetComponent(typeof(main));
			mc.moveBackground("left");

			storyController sc = main.@object.getStory("strike");
			Hashtable story = sc.getStoryData();

			Debug.Log(story);

			Hashtable npc = story["phoneCalls"] as Hashtable;
			Hashtable npypc = npc["comida"] as Hashtable;

			Debug.Log(npypc);


			((PhoneController)(main.getObject("Phone").GetComponent(typeof(PhoneController)))).startConversation(npypc, sc);
		}
	}
}
