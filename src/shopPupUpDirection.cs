/*
 * Handles choosing a delivery option in the shop pop-up. directionId holds "storyId.action". The
 * story's items table is searched for an itemId entry with that action, then for a "default"
 * entry, and the matching event list is processed with that story. If neither exists, an addEmail
 * event with id defaultBuy runs against the "empty" story. The pop-up two levels up is then
 * hidden.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class shopPupUpDirection : MonoBehaviour
{
	public string directionId;
	public string itemId;

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			// For example, "s1.home" gives story "s1" and action "home"; any parts after the
			// second are not read.
			UnityScript.Lang.Array data = (UnityScript.Lang.Array)directionId.Split(new Char[] { Convert.ToChar(".") });
			string storyId = (string)data[0];
			string action = (string)data[1];
			
			storyController story = main.@object.getStory(storyId);
			Hashtable storyData = story.getStoryData();

			if ((storyData["items"] as Hashtable)[itemId] is Hashtable && Boo.Lang.Runtime.RuntimeServices.ToBool(((storyData["items"] as Hashtable)[itemId] as Hashtable)[action]))
			{
				Debug.Log("Hay evento defindo");
				UnityScript.Lang.Array itemEvents = ((storyData["items"] as Hashtable)[itemId] as Hashtable)[action] as UnityScript.Lang.Array;
				// Item events are rescheduled from the current hour: from 7 through 17 they get
				// hour "+2"; before 7 they get day "0" and hour "9"; from 18 on they get day "1"
				// and hour "9".
				if (main.hour >= 7 && main.hour < 18)
				{
					Debug.Log("EN DOS HORAS");
					foreach (Hashtable itemEvent in itemEvents)
					{
						itemEvent["when"] = "future";
						itemEvent["hour"] = "+2";
						// Removing day leaves only the relative hour "+2" for these events.
						itemEvent.Remove("day");
					}
				}
				else if (main.hour < 7)
				{
					foreach (Hashtable itemEvent in itemEvents)
					{
						itemEvent["when"] = "future";
						itemEvent["day"] = "0";
						itemEvent["hour"] = "9";
					}
				}
				else
				{
					foreach (Hashtable itemEvent in itemEvents)
					{
						itemEvent["when"] = "future";
						itemEvent["day"] = "1";
						itemEvent["hour"] = "9";
					}
				}
				// The list processed here is the same one just edited above.
				main.@object.events.processEvents(((storyData["items"] as Hashtable)[itemId] as Hashtable)[action] as UnityScript.Lang.Array, story);
			}
			else
			{
				if (((storyData["items"] as Hashtable)["default"] is Hashtable && Boo.Lang.Runtime.RuntimeServices.ToBool(((storyData["items"] as Hashtable)["default"] as Hashtable)[action])))
				{
					// Default events are processed as stored, without the hour-based rescheduling.
					main.@object.events.processEvents(((storyData["items"] as Hashtable)["default"] as Hashtable)[action] as UnityScript.Lang.Array, story);
					Debug.Log("No hay evento defindo pero sí lo hay por defecto");
				} else {
					Debug.Log("Ni hay evento defindo ni hay por defecto");
					UnityScript.Lang.Array defaultEvents = new UnityScript.Lang.Array();
					storyController emptyStory = main.@object.getStory("empty");
					Hashtable defaultEvent = new Hashtable();
					defaultEvent["type"] = "addEmail";
					defaultEvent["id"] = "defaultBuy";
					defaultEvents.push(defaultEvent);
					main.@object.events.processEvents(defaultEvents, emptyStory);
				}
			}
			
			this.transform.parent.parent.gameObject.SetActive(false);
		}
	}

	public virtual void Main()
	{
	}
}
