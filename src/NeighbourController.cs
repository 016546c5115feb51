/*
 * Schedules visits by the neighbour as knockDoor events and fills the neighbour chat of the empty
 * story with text for each visit. check and force gate a visit by game day; _check then raises a
 * running probability, rolls against it and queues the event through the main object's event
 * system. getConversation writes into the shared story data. The opening line comes from phrases
 * stored by addPhrase or from a generic pool, and the reply slot comes from a request pool, with
 * an extra line added while fbi is set. The consumed arrays, phrases and counters go through
 * collectData and setData for saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class NeighbourController : MonoBehaviour
{
	/// <summary>
	/// Chance in percent for the next visit; it grows by probs on each _check and drops back to 40
	/// after a visit.
	/// </summary>
	private int probability;
	/// <summary>
	/// Changed by neighbourStoryCommentModifyProb in getConversation; otherwise it is only saved,
	/// loaded and reported in the debug data.
	/// </summary>
	private int probabilityStory;
	private Array phrases;
	/// <summary>
	/// Holds the generic phrase indices not yet used in the current cycle; refilled with every
	/// index once it is empty.
	/// </summary>
	private Array genericPhrasesConsumed;
	private Array requestPhrasesConsumed;
	private Array genericPhrasesFbiConsumed;
	/// <summary>
	/// Day of the last scheduled visit; check allows no new visit while this is at or past the
	/// current day.
	/// </summary>
	private int lastDay;
	public int neighbourCount;
	/// <summary>
	/// The fbi value seen on the previous getConversation call, used to notice a change.
	/// </summary>
	private bool lastFbi;
	private bool mustCome;
	private bool firstTime;

	public NeighbourController()
	{
		this.probabilityStory = 80;
		this.phrases = new Array();
		this.genericPhrasesConsumed = new Array();
		this.requestPhrasesConsumed = new Array();
		this.genericPhrasesFbiConsumed = new Array();
		this.lastDay = -1;
		this.firstTime = true;
	}

	public virtual Hashtable setData(Hashtable d)
	{
		Hashtable result = new Hashtable();
		this.probability = RuntimeServices.UnboxInt32(d["probability"]);
		this.probabilityStory = RuntimeServices.UnboxInt32(d["probabilityStory"]);
		NeighbourController neighbourController = this;
		object obj = d["phrases"];
		while (!(obj is Array))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Array));
		}
		neighbourController.phrases = (Array)obj;
		this.lastDay = RuntimeServices.UnboxInt32(d["lastDay"]);
		this.mustCome = RuntimeServices.UnboxBoolean(d["mustCome"]);
		this.firstTime = RuntimeServices.UnboxBoolean(d["firstTime"]);
		NeighbourController neighbourController2 = this;
		object obj2 = d["genericPhrasesConsumed"];
		while (!(obj2 is Array))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(Array));
		}
		neighbourController2.genericPhrasesConsumed = (Array)obj2;
		NeighbourController neighbourController3 = this;
		object obj3 = d["genericPhrasesFbiConsumed"];
		while (!(obj3 is Array))
		{
			obj3 = RuntimeServices.Coerce(obj3, typeof(Array));
		}
		neighbourController3.genericPhrasesFbiConsumed = (Array)obj3;
		NeighbourController neighbourController4 = this;
		object obj4 = d["requestPhrasesConsumed"];
		while (!(obj4 is Array))
		{
			obj4 = RuntimeServices.Coerce(obj4, typeof(Array));
		}
		neighbourController4.requestPhrasesConsumed = (Array)obj4;
		this.neighbourCount = RuntimeServices.UnboxInt32(d["neighbourCount"]);
		return result;
	}

	public virtual Hashtable collectData()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["probability"] = this.probability;
		hashtable["probabilityStory"] = this.probabilityStory;
		hashtable["phrases"] = this.phrases;
		hashtable["lastDay"] = this.lastDay;
		hashtable["mustCome"] = this.mustCome;
		hashtable["firstTime"] = this.firstTime;
		hashtable["genericPhrasesFbiConsumed"] = this.genericPhrasesFbiConsumed;
		hashtable["genericPhrasesConsumed"] = this.genericPhrasesConsumed;
		hashtable["requestPhrasesConsumed"] = this.requestPhrasesConsumed;
		hashtable["neighbourCount"] = this.neighbourCount;
		return hashtable;
	}

	public virtual void addPhrase(string t)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.phrases);
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			while (!(obj is Hashtable))
			{
				obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
			}
			Hashtable hashtable = (Hashtable)obj;
			// A text already stored is ignored, so its original day and expiry stay unchanged.
			if (RuntimeServices.EqualityOperator(hashtable["text"], t))
			{
				return;
			}
		}
		Hashtable hashtable2 = new Hashtable();
		hashtable2["text"] = t;
		hashtable2["day"] = main.day;
		this.phrases.Add(hashtable2);
	}

	public virtual Hashtable getDebugData()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["neighbourProbabilityStory"] = this.probabilityStory;
		hashtable["neighbourProbability"] = this.probability;
		hashtable["neighbourMustCome"] = this.mustCome;
		hashtable["neighbourPhrases"] = this.phrases.length;
		hashtable["neighbourLastDay"] = this.lastDay;
		return hashtable;
	}

	public virtual void addVisit()
	{
	}

	private void cleanPhrases()
	{
		Array array = new Array();
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.phrases);
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			while (!(obj is Hashtable))
			{
				obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
			}
			Hashtable hashtable = (Hashtable)obj;
			int num = RuntimeServices.UnboxInt32(hashtable["day"]);
			UnityRuntimeServices.Update(enumerator, hashtable);
			// Keeps phrases younger than three days: a phrase added on day 4 survives up to day 6
			// and is dropped on day 7.
			if (main.day - num < 3)
			{
				array.push(hashtable);
				UnityRuntimeServices.Update(enumerator, hashtable);
			}
		}
		this.phrases = array;
	}

	public virtual void force()
	{
		// Adding 100 makes the roll in _check always pass when probability is not negative, though
		// the day gates in check still apply.
		this.check(100, false);
	}

	public virtual void check(int probs, bool isFood)
	{
		// No visits on days 0 and 1, and at most one per day, unless endPlant is set on the main
		// object.
		if (main.day < 2 && !main.@object.endPlant)
		{
			return;
		}
		if (this.lastDay >= main.day && !main.@object.endPlant)
		{
			return;
		}
		this._check(probs, isFood);
	}

	public virtual Hashtable getConversation(bool isFood)
	{
		storyController story = main.@object.getStory("empty");
		bool flag = false;
		if (this.lastFbi != main.@object.fbi)
		{
			flag = true;
		}
		this.lastFbi = main.@object.fbi;
		// The first conversation, and the one right after fbi changes, always take a generic
		// phrase; otherwise a random stored phrase is used and removed.
		if (this.phrases.length > 0 && !flag && !this.firstTime)
		{
			int num = UnityEngine.Random.Range(0, this.phrases.length);
			object obj = this.phrases[num];
			while (!(obj is Hashtable))
			{
				obj = RuntimeServices.Coerce(obj, typeof(Hashtable));
			}
			Hashtable hashtable = (Hashtable)obj;
			((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbour"])["1"])["text"] = hashtable["text"];
			this.phrases.RemoveAt(num);
			int num2 = RuntimeServices.UnboxInt32(main.genericConfig["neighbourStoryCommentModifyProb"]);
			// Combined with the increase below, a stored phrase leaves probabilityStory unchanged,
			// while a generic one raises it by the configured amount.
			this.probabilityStory -= num2;
		}
		else
		{
			Array array = (Array)((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbourGenerics"])["1"])["text"];
			// Once every generic index has been used, all indices 0 to n-1 are put back, so each
			// generic phrase appears once per cycle.
			if (this.genericPhrasesConsumed.length == 0)
			{
				for (int i = 0; i < array.length; i++)
				{
					this.genericPhrasesConsumed[i] = i;
				}
			}
			int num3 = UnityEngine.Random.Range(0, this.genericPhrasesConsumed.length);
			((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbour"])["1"])["text"] = ((Hashtable)array[RuntimeServices.UnboxInt32(this.genericPhrasesConsumed[num3])])["text"];
			this.genericPhrasesConsumed.RemoveAt(num3);
		}
		Array array3 = (Array)((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbourRequests"])["1"])["text"];
		// The request pool is cycled the same way and fills node 3 of the chat.
		if (this.requestPhrasesConsumed.length == 0)
		{
			for (int j = 0; j < array3.length; j++)
			{
				this.requestPhrasesConsumed[j] = j;
			}
		}
		int num4 = UnityEngine.Random.Range(0, this.requestPhrasesConsumed.length);
		((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbour"])["3"])["text"] = ((Hashtable)array3[RuntimeServices.UnboxInt32(this.requestPhrasesConsumed[num4])])["text"];
		this.requestPhrasesConsumed.RemoveAt(num4);
		int num5 = RuntimeServices.UnboxInt32(main.genericConfig["neighbourStoryCommentModifyProb"]);
		this.probabilityStory += num5;
		if (main.@object.fbi)
		{
			Array array4 = (Array)((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbourFbi"])["1"])["text"];
			if (this.genericPhrasesFbiConsumed.length == 0)
			{
				for (int k = 0; k < array4.length; k++)
				{
					this.genericPhrasesFbiConsumed[k] = k;
				}
			}
			int num6 = UnityEngine.Random.Range(0, this.genericPhrasesFbiConsumed.length);
			object obj4 = ((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbour"])["1"])["text"];
			while (!(obj4 is string))
			{
				obj4 = RuntimeServices.Coerce(obj4, typeof(string));
			}
			string left = (string)obj4;
			// With fbi set, node 1's text becomes the localized current line and the localized fbi
			// line joined by a pipe, such as "A|B".
			string left2 = main.@object.getString(left) + "|";
			object obj5 = ((Hashtable)array4[RuntimeServices.UnboxInt32(this.genericPhrasesFbiConsumed[num6])])["text"];
			while (!(obj5 is string))
			{
				obj5 = RuntimeServices.Coerce(obj5, typeof(string));
			}
			string right = (string)obj5;
			left = left2 + main.@object.getString(right);
			((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbour"])["1"])["text"] = left;
			this.genericPhrasesFbiConsumed.RemoveAt(num6);
		}
		// The second reply of node 1 leads to node 3 for a normal visit and to node 4 for a food
		// visit.
		if (!isFood)
		{
			((Hashtable)((Array)((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbour"])["1"])["texts"])[1])["goto"] = "3";
		}
		else
		{
			((Hashtable)((Array)((Hashtable)((Hashtable)((Hashtable)story.getStoryData()["chats"])["neighbour"])["1"])["texts"])[1])["goto"] = "4";
		}
		this.firstTime = false;
		// Returns the chat table inside the story data itself, so the texts written above remain
		// in that story.
		return ((Hashtable)story.getStoryData()["chats"])["neighbour"] as Hashtable;
	}

	public virtual void _check(int probs, bool isFood)
	{
		// No visits once neighbourCount reaches 5, or after the empty_finalVecino variable is set.
		if (this.neighbourCount >= 5)
		{
			return;
		}
		if (RuntimeServices.ToBool(main.@object.getVar("empty_finalVecino")))
		{
			return;
		}
		this.cleanPhrases();
		storyController story = main.@object.getStory("empty");
		this.probability += probs;
		// Range(0, 100) yields 0 to 99, so a visit happens when the roll is at most probability:
		// at 60, that is 61 of 100 rolls.
		if (UnityEngine.Random.Range(0, 100) > this.probability)
		{
			return;
		}
		// After a successful roll the chance restarts at 40.
		this.probability = 40;
		this.lastDay = main.day;
		Hashtable hashtable = new Hashtable();
		hashtable["type"] = "knockDoor";
		hashtable["image"] = "Vecino";
		hashtable["when"] = "future";
		hashtable["whenHome"] = true;
		hashtable["isFood"] = isFood;
		hashtable["repeat"] = true;
		hashtable["repeatTimes"] = 1;
		hashtable["neighbourNotInLaundry"] = true;
		if (!isFood)
		{
			int num;
			if (!main.@object.endPlant)
			{
				// A random hour from 0 to 24, or the current hour when endPlant is set.
				num = UnityEngine.Random.Range(0, 25);
			}
			else
			{
				num = main.hour;
			}
			// Two zero-padded digits from 00 to 98 follow the dot: hour 7 and 5 give "7.05".
			int num2 = UnityEngine.Random.Range(0, 99);
			string right = null;
			if (num2 < 10)
			{
				right = "0" + num2.ToString();
			}
			else
			{
				right = num2.ToString();
			}
			hashtable["hour"] = num.ToString() + "." + right;
			// This also blocks check on the following day.
			this.lastDay = main.day + 1;
			// Hours before 9 are passed with day "+1".
			if (num < 9)
			{
				hashtable["day"] = "+1";
			}
		}
		else
		{
			// Food visits use the relative hour string "+0.1".
			hashtable["hour"] = "+0.1";
		}
		Array array = new Array();
		array.Push(hashtable);
		main.@object.events.processEvents(array, story);
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// In demo mode, key 4 calls _check directly, skipping the day gates in check.
		if (RuntimeServices.ToBool(main.genericConfig["demoMode"]) && Input.GetKeyDown("4"))
		{
			this._check(100, false);
		}
	}
}
