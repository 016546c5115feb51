/*
 * Keeps a queue of story ids whose story data has a mission email. At most once per game day after
 * hour 9, or whenever forceMission is set, it sends the mission email for the first queued story
 * that is still eligible. addStory enqueues and may check at once, and Update drives the later
 * checks. checkDay chooses the story, and sendMission schedules an addEmail event through the main
 * object's event system. collectData and setData carry the queue, day counter and flags through a
 * save.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MissionController : MonoBehaviour
{
	private int lastDayChecked;
	/// <summary>
	/// Only carried through collectData and setData; nothing shown here reads or changes its
	/// contents.
	/// </summary>
	private Hashtable consumedMissions;
	private bool firstFrame;
	private bool forceMission;
	private Array missionArray;

	public MissionController()
	{
		this.firstFrame = true;
	}

	public virtual void Start()
	{
		this.consumedMissions = new Hashtable();
		this.missionArray = new Array();
	}

	public virtual void setData(Hashtable data)
	{
		this.forceMission = RuntimeServices.UnboxBoolean(data["forceMission"]);
		this.lastDayChecked = RuntimeServices.UnboxInt32(data["lastDayChecked"]);
		MissionController missionController = this;
		object obj = data["missionArray"];
		while (!(obj is Array))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Array));
		}
		missionController.missionArray = (Array)obj;
		MissionController missionController2 = this;
		object obj2 = data["consumedMissions"];
		while (!(obj2 is Hashtable))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(Hashtable));
		}
		missionController2.consumedMissions = (Hashtable)obj2;
		// Looks up each queued id through getStory after loading; the returned story is not kept.
		for (int i = 0; i < this.missionArray.length; i++)
		{
			main obj3 = main.@object;
			object obj4 = this.missionArray[i];
			while (!(obj4 is string))
			{
				obj4 = RuntimeServices.Coerce(obj4, typeof(string));
			}
			obj3.getStory((string)obj4);
		}
	}

	public virtual Hashtable collectData()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["forceMission"] = this.forceMission;
		hashtable["lastDayChecked"] = this.lastDayChecked;
		hashtable["missionArray"] = this.missionArray;
		hashtable["consumedMissions"] = this.consumedMissions;
		return hashtable;
	}

	private void sendMission(storyController randomStory)
	{
		Hashtable storyData = randomStory.getStoryData();
		if (RuntimeServices.ToBool(storyData["emails"]) && RuntimeServices.ToBool((storyData["emails"] as Hashtable)["mission"]))
		{
			Hashtable hashtable = new Hashtable();
			hashtable["id"] = "mission";
			hashtable["type"] = "addEmail";
			hashtable["when"] = "future";
			// Integer Range excludes the upper bound, so the email is scheduled for an hour from 9
			// to 14.
			int num = UnityEngine.Random.Range(9, 15);
			hashtable["hour"] = num.ToString();
			Array array = new Array();
			array.push(hashtable);
			main.@object.events.processEvents(array, randomStory);
			// Clearing the flag stops Update from calling checkDay on every frame.
			this.forceMission = false;
		}
	}

	public virtual void addStory(storyController s)
	{
		Hashtable storyData = s.getStoryData();
		if (RuntimeServices.ToBool(storyData["emails"]) && RuntimeServices.ToBool((storyData["emails"] as Hashtable)["mission"]))
		{
			this.missionArray.push(s.getStoryId());
			// A story added before today's check triggers that check immediately rather than
			// waiting for Update.
			if (this.lastDayChecked < main.day)
			{
				this.checkDay();
			}
		}
	}

	private void checkDay()
	{
		if (main.isInitFromSaving)
		{
			// Returning before lastDayChecked is updated leaves the day unchecked, so Update
			// retries once loading has finished.
			return;
		}
		this.lastDayChecked = main.day;
		if (this.missionArray.length == 0)
		{
			return;
		}
		while (this.missionArray.length > 0)
		{
			main obj = main.@object;
			object obj2 = this.missionArray[0];
			while (!(obj2 is string))
			{
				obj2 = RuntimeServices.Coerce(obj2, typeof(string));
			}
			storyController story = obj.getStory((string)obj2);
			// Stories with a non-empty diaryState are dropped without an email, and the loop moves
			// on to the next id.
			if (story.diaryState != string.Empty)
			{
				this.missionArray.Shift();
			}
			else
			{
				if (story.isWaiting)
				{
					// A waiting story stays at the front of the queue. Because lastDayChecked was
					// already set, it is retried the next day or when forceMission is set.
					return;
				}
				this.sendMission(story);
				this.missionArray.Shift();
				// Only one email is sent per check.
				break;
			}
		}
	}

	public virtual void Update()
	{
		if (main.isInitFromSaving)
		{
			return;
		}
		// The first frame after creation never checks, even if a day has passed.
		if (this.firstFrame)
		{
			this.firstFrame = false;
		}
		else if (this.lastDayChecked < main.day && main.hour > 9 || this.forceMission)
		{
			this.checkDay();
		}
	}
}
