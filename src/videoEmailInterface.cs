/*
 * Runs a story's recorded events for a video email when the email is clicked. fullID names the
 * story and the video. The story's recordings table is looked up by video, falling back to its
 * anything entry, and then by mailID. The event array it finds is processed, and then the email
 * list is moved aside.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class videoEmailInterface : MonoBehaviour {
	public string fullID;
	public string mailID;

	public void configure(string id,string mail){
		fullID = id;
		mailID = mail;
	}

	public void Start () {	
	}

	public void OnMouseOver () {
		if(Input.GetMouseButtonUp(0)){
			// fullID is expected as story.video: for example, s1.v2 gives story s1 and video v2.
			// Without a dot, reading tmpid[1] throws.
			string[] tmpid = fullID.Split('.');
			string storyId = tmpid[0];
			string videoId = tmpid[1];
			storyController eveSt = main.@object.getStory(storyId);
			Hashtable storyData = (eveSt.getStoryData());
			if(!RuntimeServices.ToBool(storyData["recordings"]))return;
			foreach(object k in ((storyData["recordings"] as Hashtable).Keys)){
				Debug.Log("K "+k);
			}
			Debug.Log("VIDEOID "+videoId);
			Hashtable mp = null;
			if(!RuntimeServices.ToBool((storyData["recordings"] as Hashtable)[videoId])){
				Debug.Log("NO HAY EVENTOS");
				// With neither a video-specific entry nor an anything entry, the click does
				// nothing.
				if(!RuntimeServices.ToBool((storyData["recordings"] as Hashtable)["anything"]))return;
				Debug.Log("Cogemos video por defecto");
				mp = ((storyData["recordings"] as Hashtable)["anything"] as Hashtable);
			}else{
				Debug.Log("HAY EVENTOS");
				mp = ((storyData["recordings"] as Hashtable)[videoId] as Hashtable);
			}
			Debug.Log("this.mailID "+mailID);
			if(!RuntimeServices.ToBool(mp[mailID]))return;
			UnityScript.Lang.Array ar = mp[mailID] as UnityScript.Lang.Array;

			main.@object.events.processEvents(ar,eveSt);

			Vector3 tmpPos = main.getObject("camsEmailList").transform.position;
			tmpPos.x = -20000;
			main.getObject("camsEmailList").transform.position = tmpPos;
		}
	}
}
