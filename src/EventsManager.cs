/*
 * Keeps the game's queue of scheduled events, each a Hashtable, and carries them out.
 * processEvents takes a batch from a story and filters it through the story's conditions. It fills
 * in retry defaults, then either queues each event with addFutureEvent or hands it to consumeEvent
 * at once; addFutureEvent turns day and hour strings into an absolute startTime on main's clock.
 * checkFutureEvents is polled and looks at one queued event per call, while forceNewDayEvents
 * drains due events marked execOnEndDay. consumeEvent may requeue an event, or else dispatches on
 * its type string to a game controller and records it in a short history.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public class EventsManager
{
	/// <summary>
	/// Pending events, each a Hashtable with at least startTime once queued. Other code removes
	/// entries by index while it scans, so the order of entries matters.
	/// </summary>
	private UnityScript.Lang.Array futureEvents;
	/// <summary>
	/// Most recent consumed events, capped at 20 by addToLastEvents. The oldest entry is dropped
	/// first.
	/// </summary>
	private UnityScript.Lang.Array lastEvents;
	/// <summary>
	/// Round-robin cursor used by checkFutureEvents. It may point past the end after removals;
	/// checkFutureEvents wraps it to 0 before using it.
	/// </summary>
	private int futureEventsPointer;
	/// <summary>
	/// Earliest main.time at which a queued event carrying repeatCount may fire again. consumeEvent
	/// pushes it forward after every repeating event, which spaces retries apart.
	/// </summary>
	private float lastRepeatEventTime;
	public EventsManager()
	{
		futureEvents = new UnityScript.Lang.Array();
		lastEvents = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Creates the queue only when it is null, so any events already queued are kept. emptyQueue,
	/// by contrast, always discards them.
	/// </summary>
	public virtual void EventManager()
	{
		if (futureEvents == null) futureEvents = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Returns the live queue rather than a copy. Changes made by the caller therefore affect the
	/// queue itself.
	/// </summary>
	public virtual UnityScript.Lang.Array collectData()
	{
		return futureEvents;
	}

	/// <summary>
	/// Rebinds each queued event's storyController by looking up its scName. This keeps the story
	/// reference in step with the event's story name.
	/// </summary>
	public virtual void saveEnd()
	{
		Hashtable event_;
		IEnumerator tempEnum_0 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(futureEvents);
		while (tempEnum_0.MoveNext())
		{
			event_ = (Hashtable)(tempEnum_0.Current);
			event_["storyController"] = main.@object.getStory((string)event_["scName"]);
		}
	}

	/// <summary>
	/// Appends loaded events to the current queue rather than replacing it. Each event gets its
	/// storyController back from scName. Events without scName pass a null name to getStory.
	/// </summary>
	public virtual void setData(UnityScript.Lang.Array data)
	{
		Hashtable event_;
		IEnumerator tempEnum_0 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(data);
		while (tempEnum_0.MoveNext())
		{
			event_ = (Hashtable)(tempEnum_0.Current);
			event_["storyController"] = main.@object.getStory((string)event_["scName"]);
			futureEvents.push(event_);
		}
	}

	public virtual void emptyQueue()
	{
		futureEvents = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Removes every queued event whose key equals val, whatever its story.
	/// </summary>
	public virtual void removeEvent(string key, string val)
	{
		this.removeEvent(key, val, null);
	}

	/// <summary>
	/// Removes all queued events where event[key] equals val. When sc is given, the event's
	/// storyController must also have the same story id. Each removal restarts the whole scan by
	/// calling itself again, because RemoveAt shifts the later entries. Recursion stops when a full
	/// pass finds nothing. With sc set, an event whose key matches but whose story differs is
	/// skipped, and index still advances past it.
	/// </summary>
	public virtual void removeEvent(string key, string val, storyController sc)
	{
		bool found = false;
		int index = 0;
		Hashtable event_;
		IEnumerator tempEnum_0 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(futureEvents);
		while (tempEnum_0.MoveNext())
		{
			event_ = (Hashtable)(tempEnum_0.Current);
			if (RuntimeServices.EqualityOperator(event_[key], val))
			{
				UnityEngine.Debug.Log((("Encontrado " + key) + ": ") + val);
				if (sc)
				{
					UnityEngine.Debug.Log((sc.getStoryId() + "==") + ((event_["storyController"] as storyController).getStoryId()));
					if (sc.getStoryId() == (event_["storyController"] as storyController).getStoryId())
					{
						found = true;
						break;
					}
				}
				else
				{
					found = true;
					break;
				}
			}
			// index counts every entry passed, so it stays aligned with the queue position for
			// RemoveAt.
			index++;
		}
		if (found)
		{
			futureEvents.RemoveAt(index);
			this.removeEvent(key, val, sc);
		}
	}

	/// <summary>
	/// Works out data["startTime"], and optionally data["limitTime"], as absolute values on main's
	/// clock, then appends the event. day is an offset from main.day; for example "2" on day 3
	/// gives day 5. hour that starts with '+' or '-' is relative and also adds the current minutes.
	/// Plain hour is absolute. With no hour at all, the current hour is used without minutes.
	/// Example: main.hour 10, hour "+2" gives hour 12 and val = dayConstant*day + hourConstant*12 +
	/// minutes*minConstant.
	/// </summary>
	public virtual void addFutureEvent(Hashtable data)
	{
		int day = main.day;
		float hour = main.hour;
		float limitHour = 0;
		if (RuntimeServices.ToBool(data["day"]))
		{
			day = (int.Parse((string)data["day"]) + main.day);
		}
		// Default start, used when no hour is given: the target day at the current hour, with
		// minutes ignored.
		int val = (int)((main.dayConstant * day) + (main.hourConstant * hour));
		if (RuntimeServices.ToBool(data["hour"]))
		{
			string h;
			h = (string)data["hour"];
			// 43 is the '+' character. float.Parse accepts the leading sign, so "+1.5" adds 1.5
			// hours to the current hour.
			if (h[0] == 43)
			{
				hour = (float.Parse((string)data["hour"]) + main.hour);
				val = (int)((main.dayConstant * day) + (main.hourConstant * hour) + (main.minutes * main.minConstant));
			}
			else
			{
				// 45 is the '-' character. The parsed value is already negative, so adding it to
				// main.hour moves the start earlier, for example hour 10 with "-2" gives 8.
				if (h[0] == 45)
				{
					hour = (main.hour + float.Parse((string)data["hour"]));
					val = (int)((main.dayConstant * day) + (main.hourConstant * hour) + (main.minutes * main.minConstant));
				}
				else
				{
					hour = float.Parse((string)data["hour"]);
					val = (int)((main.dayConstant * day) + (main.hourConstant * hour));
				}
			}
		}
		data["startTime"] = val;
		// limitTime is an expiry measured from the start value just computed. checkFutureEvents
		// fires the event early once main.time passes it. ignoreHourLimit suppresses the expiry
		// completely.
		if (RuntimeServices.ToBool(data["hourLimit"]) && !RuntimeServices.ToBool(data["ignoreHourLimit"]))
		{
			string h;
			h = (string)data["hourLimit"];
			if (h[0] == 43)
			{
				hour = (float.Parse((string)data["hourLimit"]) + main.hour);
			}
			else
			{
				if (h[0] == 45)
				{
					hour = (float.Parse((string)data["hourLimit"]) - main.hour);
				}
				else
				{
					hour = float.Parse((string)data["hourLimit"]);
				}
			}
			// Example: startTime val with an absolute hourLimit "3" gives limitTime = val +
			// 3*hourConstant.
			data["limitTime"] = (val + (main.hourConstant * hour));
		}
		// Mailman visits are also written on the calendar. t is the hour of day recovered from
		// startTime: 15 gives "afternoon", 10 gives "morning", and 17 or later gives "night".
		if (RuntimeServices.EqualityOperator(data["type"], "mailman"))
		{
			float t = RuntimeServices.UnboxSingle(data["startTime"]);
			t = ((t - (main.dayConstant * day)) / main.hourConstant);
			if (!RuntimeServices.ToBool(data["day"]))
				data["day"] = "0";
			// The calendar gets the absolute start day. This step requires "hour" to be set, or
			// float.Parse throws.
			float h = float.Parse((string)data["hour"]);
			string h2 = "morning";
			if (!(t >= 13))
				h2 = "morning";
			if (!(t < 13) && !(t >= 17))
				h2 = "afternoon";
			if (!(t < 17))
				h2 = "night";
			((CalendarController)(main.getObject("Calendar").GetComponent(typeof(CalendarController)))).addEvent(
				day,
				"misc2_cartero~",
				h2
			);
		}
		// Guards against a queue that is null, which can happen when this object is built without
		// the constructor.
		if (futureEvents == null) futureEvents = new UnityScript.Lang.Array();
		futureEvents.push(data);
	}

	/// <summary>
	/// Keeps a rolling window of the last 20 events. Shift drops the oldest before the new one is
	/// pushed.
	/// </summary>
	private void addToLastEvents(Hashtable last)
	{
		if (lastEvents.length >= 20)
			lastEvents.Shift();
		lastEvents.Push(last);
	}

	public virtual UnityScript.Lang.Array getFutureEvents()
	{
		return futureEvents;
	}

	public virtual UnityScript.Lang.Array getLastEvents()
	{
		return lastEvents;
	}

	/// <summary>
	/// Consumes every due event that is flagged execOnEndDay, meaning main.time has reached its
	/// startTime. After each hit it removes the event, consumes it and restarts the scan from index
	/// 0. The restart is needed because RemoveAt shifts indices, and consumeEvent may requeue or
	/// add events. Not-yet-due events stay queued.
	/// </summary>
	public virtual void forceNewDayEvents()
	{
		bool recheck = false;
		for (int t = 0; t < futureEvents.length; t++)
		{
			Hashtable event_ = futureEvents[t] as Hashtable;
			int startTime = RuntimeServices.UnboxInt32(event_["startTime"]);
			if (!(main.time >= startTime))
			{
				continue;
			}
			if (!RuntimeServices.ToBool(event_["execOnEndDay"]))
			{
				continue;
			}
			futureEvents.RemoveAt(t);
			this.consumeEvent(event_);
			recheck = true;
			break;
		}
		if (recheck)
			this.forceNewDayEvents();
	}

	/// <summary>
	/// Examines exactly one queued event per call, moving the cursor forward first. With three
	/// events the calls visit indices 1, 2, 0, 1 and so on. The event fires only if every gate
	/// below passes; otherwise it stays queued for a later pass. The hour argument is overwritten
	/// inside and only serves as a scratch value.
	/// </summary>
	public virtual void checkFutureEvents(int hour)
	{
		if (main.endingGame)
			return;
		if (futureEvents.length == 0)
			return;
		futureEventsPointer++;
		if (futureEventsPointer >= futureEvents.length)
			futureEventsPointer = 0;
		Hashtable event_ = futureEvents[futureEventsPointer] as Hashtable;
		int startTime = RuntimeServices.UnboxInt32(event_["startTime"]);
		// End-of-day events are left for forceNewDayEvents.
		if (RuntimeServices.ToBool(event_["execOnEndDay"]))
			return;
		// Repeating events wait until the spacing window set by the last repeat event has passed.
		if (RuntimeServices.ToBool(event_["repeatCount"]) && !(main.time >= lastRepeatEventTime))
			return;
		// An expired event is removed and consumed here even if it is not yet due and its other
		// gates would block it.
		if (RuntimeServices.ToBool(event_["limitTime"]))
		{
			float limitTime = RuntimeServices.UnboxSingle(event_["limitTime"]);
			if (!(limitTime >= main.time))
			{
				futureEvents.RemoveAt(futureEventsPointer);
				this.consumeEvent(event_);
				return;
			}
		}
		if (!(main.time >= startTime))
			return;
		// whenIdle events need the game to be idle. When whenIdleTill is also set, the event also
		// fires once that deadline passes, whether or not the game is idle.
		if (RuntimeServices.ToBool(event_["whenIdle"]))
		{
			if (RuntimeServices.ToBool(event_["whenIdleTill"]))
			{
				string whenIdleTill;
				int val;
				// The whenIdleTill deadline is resolved only once, against the clock of the first
				// check.
				if (!RuntimeServices.ToBool(event_["whenIdleTillProcessed"]))
				{
					whenIdleTill = (string)event_["whenIdleTill"];
					if (whenIdleTill[0] == 43)
					{
						hour = (int)(float.Parse((string)event_["whenIdleTill"]) + main.hour);
					}
					else
					{
						if (whenIdleTill[0] == 45)
						{
							hour = (int)(float.Parse((string)event_["whenIdleTill"]) - main.hour);
						}
						else
						{
							hour = (int)float.Parse((string)event_["whenIdleTill"]);
						}
					}
					// The deadline uses the current day and the current minutes. For example, "+2"
					// at 14:30 resolves to 16:30 today.
					val = (int)((main.dayConstant * main.day) + (main.hourConstant * hour));
					val += (int)(main.minutes * main.minConstant);
					event_["whenIdleTillProcessed"] = val;
				}
				float whenIdleTillProcessed = RuntimeServices.UnboxSingle(event_["whenIdleTillProcessed"]);
				if (!(whenIdleTillProcessed <= main.time) && !main.@object.isGameIdle())
					return;
			}
			else
			{
				if (!main.@object.isGameIdle())
					return;
			}
		}
		// The following flags each hold the event back while a piece of game state is
		// unfavourable: the view moving right, the neighbour in the laundry, the player away or
		// asleep, and the newspaper open or not yet closed once.
		if (RuntimeServices.ToBool(event_["notInKitchen"]) && main.@object.isMovingDirection == "right")
			return;
		if (RuntimeServices.ToBool(event_["neighbourNotInLaundry"]) && RuntimeServices.ToBool(main.@object.getVar("snLaundry_neighbourInLaundry")))
			return;
		if (RuntimeServices.ToBool(event_["whenHome"]) && !main.@object.playerAvailable())
			return;
		if (RuntimeServices.ToBool(event_["whenAwake"]) && main.@object.bedControllerComponent.isSleeping)
			return;
		if (RuntimeServices.ToBool(event_["newspapperClosed"]) && ((newspapperColliderController)(main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController)))).isOpen)
			return;
		if (RuntimeServices.ToBool(event_["newspapperClosedFirstTime"]) && !((newspapperColliderController)(main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController)))).closefFirstTime())
			return;
		// waitNotVar and waitVar name story variables, looked up as "<storyId>_<name>". The event
		// waits while waitNotVar is set, or while waitVar is unset.
		if (RuntimeServices.ToBool(event_["waitNotVar"]))
		{
			UnityEngine.Debug.Log(
				((event_["storyController"] as storyController).getStoryId() + "_") +
				event_["waitNotVar"] + "->" +
				main.@object.getVar((event_["storyController"] as storyController).getStoryId() +
				"_" + event_["waitNotVar"])
			);
			if (RuntimeServices.ToBool(main.@object.getVar((event_["storyController"] as storyController).getStoryId() + "_" + event_["waitNotVar"])))
				return;
		}
		if (RuntimeServices.ToBool(event_["waitVar"]) && !RuntimeServices.ToBool(main.@object.getVar((event_["storyController"] as storyController).getStoryId() + "_" + event_["waitVar"])))
			return;
		// All gates passed. The cursor still points at this event, so it is removed before being
		// consumed.
		futureEvents.RemoveAt(futureEventsPointer);
		this.consumeEvent(event_);
	}

	public virtual void processEvents(UnityScript.Lang.Array eventsToCheck, storyController sc)
	{
		this.processEvents(eventsToCheck, sc, false);
	}

	/// <summary>
	/// Runs a batch of event definitions for story sc. force bypasses the preEnding freeze. A
	/// missing sc falls back to the "empty" story. The batch first goes through processConditions,
	/// and only the events it returns are handled. Each event is tagged with its story, given retry
	/// defaults if it repeats, and then queued (when "future" or execOnEndDay) or consumed at once.
	/// </summary>
	public virtual void processEvents(UnityScript.Lang.Array eventsToCheck, storyController sc, bool force)
	{
		if (main.@object.preEnding && !force)
			return;
		if (!(bool)sc)
			sc = main.@object.getStory("empty");
		UnityScript.Lang.Array eventsToProcess = main.@object.processConditions(eventsToCheck, sc);
		string scId = (sc as storyController).getStoryId();
		Hashtable event_;
		IEnumerator tempEnum_0 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(eventsToProcess);
		while (tempEnum_0.MoveNext())
		{
			event_ = (Hashtable)(tempEnum_0.Current);
			if (!RuntimeServices.ToBool(event_["scName"]))
			{
				event_["scName"] = scId;
			}
			// Outside the "empty" story, chats, phone calls, door knocks and mailman events become
			// repeating unless "repeat" is already present. A setChat whose first message has who
			// "me" is excluded.
			if (scId != "empty" && event_["repeat"] == null)
			{
				if (
					RuntimeServices.EqualityOperator(event_["type"], "setChat") ||
					RuntimeServices.EqualityOperator(event_["type"], "phoneCall") ||
					RuntimeServices.EqualityOperator(event_["type"], "knockDoor") ||
					RuntimeServices.EqualityOperator(event_["type"], "mailman")
				)
				{
					Hashtable scd = sc.getStoryData();
					string chat_id = (string)(event_["id"]);
					if (
						!(
							RuntimeServices.EqualityOperator(event_["type"], "setChat") &&
							RuntimeServices.ToBool((((scd["chats"] as Hashtable)[chat_id] as Hashtable)["1"] as Hashtable)["who"]) &&
							RuntimeServices.EqualityOperator((((scd["chats"] as Hashtable)[chat_id] as Hashtable)["1"] as Hashtable)["who"], "me")
						)
					)
					{
						event_["repeat"] = true;
						// Mailman visits, and knocks using the "Cartero" image, retry 7 to 9 hours
						// later and do not need the player home. Other auto-repeated events get
						// whenHome true, unless the key is already present with any value.
						if (
							RuntimeServices.EqualityOperator(event_["type"], "mailman") ||
							(
								RuntimeServices.EqualityOperator(event_["type"], "knockDoor")
								&&
								(
									RuntimeServices.EqualityOperator(event_["image"], "Cartero") ||
									RuntimeServices.EqualityOperator(event_["type"], "mailman")
								)
							)
						)
						{
							event_["repeatFirstTry"] = "7-9";
							event_["repeatSecondTry"] = "7-9";
							event_["whenHome"] = false;
						}
						else
						{
							bool whenHomeFound = false;
							string key;
							IEnumerator tempEnum_1 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(event_.Keys);
							while (tempEnum_1.MoveNext())
							{
								key = (string)(tempEnum_1.Current);
								if (key != "whenHome")
									continue;
								else
								{
									whenHomeFound = true;
								}
								break;
							}
							if (!whenHomeFound)
							{
								event_["whenHome"] = true;
							}
						}
					}
				}
			}
			event_["storyController"] = sc;
			event_["storyId"] = sc.getStoryId();

			// Each pass through here counts one attempt. Defaults: 3 attempts, retries 1 to 3
			// hours later, then 4 to 7, all within hours 10 to 20. Once repeatCount exceeds
			// repeatTimes, the endRepeatsEvents batch runs and the event is dropped.
			if (RuntimeServices.ToBool(event_["repeat"]))
			{
				if (!RuntimeServices.ToBool(event_["repeatTimes"]))
					event_["repeatTimes"] = 3;
				if (!RuntimeServices.ToBool(event_["repeatFirstTry"]))
					event_["repeatFirstTry"] = "1-3";
				if (!RuntimeServices.ToBool(event_["repeatSecondTry"]))
					event_["repeatSecondTry"] = "4-7";
				if (!RuntimeServices.ToBool(event_["repeatOthers"]))
					event_["repeatOthers"] = "4-7";
				if (!RuntimeServices.ToBool(event_["repeatRange"]))
					event_["repeatRange"] = "10-20";
				if (!RuntimeServices.ToBool(event_["repeatCount"]))
					event_["repeatCount"] = 0;
				int repeatCount = RuntimeServices.UnboxInt32(event_["repeatCount"]);
				repeatCount++;
				event_["repeatCount"] = repeatCount;
				int repeatTimes = RuntimeServices.UnboxInt32(event_["repeatTimes"]);
				if (repeatCount > repeatTimes)
				{
					if (RuntimeServices.ToBool(event_["endRepeatsEvents"]))
					{
						this.processEvents((UnityScript.Lang.Array)event_["endRepeatsEvents"], sc);
					}
					continue;
				}
				else
				{
					// Attempt 1 keeps its own timing. Later attempts pick a random delay; the
					// integer Random.Range excludes its maximum, hence the +1. Example: hour 15
					// with "1-3" giving 2 means the event is due today at 17. At hour 19 with 3
					// the result, 22, passes 20, so it is moved to tomorrow at 10 plus 1 to 3
					// hours.
					if (repeatCount > 1 && !RuntimeServices.ToBool(event_["manuallySettedHour"]))
					{
						string repeat = null;
						if (repeatCount == 2)
						{
							repeat = (string)(event_["repeatFirstTry"]);
						}
						if (repeatCount == 3)
						{
							repeat = (string)(event_["repeatSecondTry"]);
						}
						if (repeatCount > 3)
						{
							repeat = (string)(event_["repeatOthers"]);
						}
						string[] repeatSplit = repeat.Split("-"[0]);
						float addition = UnityEngine.Random.Range(
							int.Parse(repeatSplit[0]),
							int.Parse(repeatSplit[1]) + 1
						);
						string[] repeatRangeSplit = (event_["repeatRange"] as string).Split("-"[0]);
						int repeatRangeMin = int.Parse(repeatRangeSplit[0]);
						int repeatRangeMax = int.Parse(repeatRangeSplit[1]);
						if (!((main.hour + addition) <= repeatRangeMax))
						{
							float totalHour = repeatRangeMin + UnityEngine.Random.Range(1.0f, 3.0f);
							event_["hour"] = totalHour.ToString();
							event_["day"] = "+1";
						}
						else
						{
							event_["day"] = "";
							event_["hour"] = (main.hour + addition).ToString();
						}
					}
					// manuallySettedHour skips the recomputation for one attempt only.
					event_["manuallySettedHour"] = null;
				}
			}
			// Timed emails outside missions are made future events and land a fraction past the
			// hour; for example "14" becomes "14.10". An hour already containing '.' is left
			// alone.
			if (
				RuntimeServices.EqualityOperator(event_["type"], "addEmail") &&
				RuntimeServices.ToBool(event_["hour"]) &&
				!(event_["hour"] as string).Contains(".") &&
				!(event_["id"] as string).ToLower().Contains("mission")
			)
			{
				event_["hour"] = event_["hour"] + ".10";
				event_["when"] = "future";
			}
			if (
				RuntimeServices.ToBool(event_["when"]) && event_["when"] as string == "future" ||
				RuntimeServices.ToBool(event_["execOnEndDay"])
			)
			{
				this.addFutureEvent(event_);
			}
			else
			{
				this.consumeEvent(event_);
			}
		}
	}

	/// <summary>
	/// Carries out one event unless something sends it back into the queue first. After the ending,
	/// only events flagged forceAfterEnding run. Failed wait conditions retry an hour later.
	/// whenHome events with a repeatRange are moved into that hour window. Periodic events are
	/// requeued before the action runs. The type string then selects the controller call, and the
	/// event is recorded in lastEvents unless an early return skipped that step.
	/// </summary>
	private void consumeEvent(Hashtable event_)
	{
		if (main.endingGame && !RuntimeServices.ToBool(event_["forceAfterEnding"]))
			return;
		if (!main.@object.checkWaitConditions(event_))
		{
			event_["when"] = "future";
			event_["hour"] = "+1";
			event_["day"] = "";
			this.addFutureEvent(event_);
			return;
		}
		// Example with repeatRange "10-20": at hour 8 the event is requeued for 10 today, and at
		// 21 for 10 tomorrow.
		if (RuntimeServices.ToBool(event_["whenHome"]) && RuntimeServices.ToBool(event_["repeatRange"]))
		{
			string[] range = (event_["repeatRange"] as string).Split("-"[0]);
			float rangeMin = float.Parse(range[0]);
			float rangeMax = float.Parse(range[1]);
			if (main.hour < rangeMin)
			{
				event_["when"] = "future";
				event_["day"] = "";
				event_["hour"] = rangeMin.ToString();
				this.addFutureEvent(event_);
				return;
			}
			else
			{
				if (main.hour > rangeMax)
				{
					event_["when"] = "future";
					event_["day"] = "+1";
					event_["hour"] = rangeMin.ToString();
					this.addFutureEvent(event_);
					return;
				}
			}
		}
		// Periodic events requeue themselves for the morning of the day the periodicity names, and
		// they still run now as well. addCalendarEvent is excluded because its branch below writes
		// all the dates at once.
		if (
			RuntimeServices.ToBool(event_["periodicity"])
		)
		{
			event_["when"] = "morning";
			if (RuntimeServices.EqualityOperator(event_["periodicity"], "daily"))
				event_["day"] = "+1";
			if (RuntimeServices.EqualityOperator(event_["periodicity"], "twoDays"))
				event_["day"] = "+2";
			if (RuntimeServices.EqualityOperator(event_["periodicity"], "threeDays"))
				event_["day"] = "+3";
			if (RuntimeServices.EqualityOperator(event_["periodicity"], "fourDays"))
				event_["day"] = "+4";
			if (RuntimeServices.EqualityOperator(event_["periodicity"], "fiveDays"))
				event_["day"] = "+5";
			if (RuntimeServices.EqualityOperator(event_["periodicity"], "sixDays"))
				event_["day"] = "+6";
			if (RuntimeServices.EqualityOperator(event_["periodicity"], "weekly"))
				event_["day"] = "+7";
			if (!RuntimeServices.EqualityOperator(event_["type"], "addCalendarEvent"))
				this.addFutureEvent(event_);
		}
		// Sets the spacing window that checkFutureEvents uses to hold back the next repeating
		// event: half to one game hour from now.
		if (RuntimeServices.ToBool(event_["repeat"]))
			lastRepeatEventTime = main.time + UnityEngine.Random.Range(0.50f, 1.0f) * main.hourConstant;
		string eventType = event_["type"] as string;
		// Events coming back from the queue may have lost storyController, so it is looked up
		// again by storyId.
		if (!RuntimeServices.ToBool(event_["storyController"]))
			event_["storyController"] = main.@object.getStory((string)event_["storyId"]);
		storyController sc = event_["storyController"] as storyController;
		if (!(bool)sc)
			UnityEngine.Debug.Log("ERROR!!!! sc no encontrado para " + eventType);
		else
		{
			Hashtable scd = sc.getStoryData();
			// The branches below are independent comparisons on one type string, so at most one of
			// them matches.
			if (eventType == "fakeCall")
			{
				((diaryController)(main.getObject("diaryObject").GetComponent(
					typeof(diaryController)
			))).hide();
				if (RuntimeServices.ToBool(event_["waitToNot"]))
				{
					((PhoneController)(main.getObject("Phone").GetComponent(
						typeof(PhoneController)
					))).pickupPhone((string)event_["waitToNot"], sc);
				}
				else
				{
					((PhoneController)(main.getObject("Phone").GetComponent(
						typeof(PhoneController)
					))).pickupPhone();
				}
			}
			if (eventType == "achievement")
			{
				main.@object.setAchievement((string)event_["achievement"]);
			}
			if (eventType == "activateHerbicide")
			{
				((BrowserController)(main.getObject("Browser").GetComponent(
					typeof(BrowserController)
				))).activateHerbicide();
			}
			if (eventType == "enableTequila")
			{
				((BrowserController)(main.getObject("Browser").GetComponent(
					typeof(BrowserController)
				))).enableTequila();
			}
			if (eventType == "disableTequila")
			{
				((BrowserController)(main.getObject("Browser").GetComponent(
					typeof(BrowserController)
				))).disableTequila();
			}
			// Ends the plant line: it runs the "empty" story's genericEvents finalPlanta batch and
			// sets empty_finalPlanta.
			if (eventType == "finalPlanta")
			{
				main.@object.endPlant = true;
				storyController scEmpty = main.@object.getStory("empty");
				Hashtable scdEmpty = scEmpty.getStoryData();
				main.@object.events.processEvents(
					(scdEmpty["genericEvents"] as Hashtable)["finalPlanta"] as UnityScript.Lang.Array,
					scEmpty
				);
				main.@object.setVar("empty_finalPlanta", true);
			}
			if (eventType == "activarPlanta")
			{
				((UnityEngine.SpriteRenderer)(main.getObject("modoNoche/plantaDia").GetComponent(
					typeof(UnityEngine.SpriteRenderer)
				))).enabled = true;
				((UnityEngine.SpriteRenderer)(main.getObject("modoNoche/plantaNoche").GetComponent(
					typeof(UnityEngine.SpriteRenderer)
				))).enabled = true;
			}
			if (eventType == "stopScroll")
			{
				UnityEngine.Debug.Log("stopScroll");
				int t;
				// Stops every cameraPan found on the story's direct children. Children that lack
				// one are skipped.
				for (t = 0; t < sc.gameObject.transform.childCount; t++)
				{
					UnityEngine.GameObject child = sc.gameObject.transform.GetChild(t).gameObject;
					if ((bool)(((cameraPan)(child.GetComponent(typeof(cameraPan))))))
						((cameraPan)(child.GetComponent(typeof(cameraPan)))).stop();
				}
			}
			if (eventType == "addCalendarEvent")
			{
				// "threeDays" writes five entries, 3 to 15 days ahead. "daily" writes one for each
				// day from tomorrow up to day 15. Without periodicity, a single entry goes on the
				// event's own day.
				if (RuntimeServices.ToBool(event_["periodicity"]))
				{
					if (RuntimeServices.EqualityOperator(event_["periodicity"], "threeDays"))
					{
						((CalendarController)(main.getObject("Calendar").GetComponent(typeof(
							CalendarController
						)))).addEvent(
							main.day + 3,
							(string)(event_["text"]),
							(string)(event_["when"])
						);
						((CalendarController)(main.getObject("Calendar").GetComponent(typeof(
							CalendarController
						)))).addEvent(
							main.day + 6,
							(string)(event_["text"]),
							(string)(event_["when"])
						);
						((CalendarController)(main.getObject("Calendar").GetComponent(typeof(
							CalendarController
						)))).addEvent(
							main.day + 9,
							(string)(event_["text"]),
							(string)(event_["when"])
						);
						((CalendarController)(main.getObject("Calendar").GetComponent(typeof(
							CalendarController
						)))).addEvent(
							main.day + 12,
							(string)(event_["text"]),
							(string)(event_["when"])
						);
						((CalendarController)(main.getObject("Calendar").GetComponent(typeof(
							CalendarController
						)))).addEvent(
							main.day + 15,
							(string)(event_["text"]),
							(string)(event_["when"])
						);
					}
					if (RuntimeServices.EqualityOperator(event_["periodicity"], "daily"))
					{
						int i;
						for (i = (main.day + 1); i < 16; i++)
						{
							((CalendarController)(main.getObject("Calendar").GetComponent(typeof(
								CalendarController
							)))).addEvent(
								i,
								(string)(event_["text"]),
								(string)(event_["when"])
							);
						}
					}
				}
				else
				{
					((CalendarController)(main.getObject("Calendar").GetComponent(typeof(
						CalendarController
					)))).addEvent(
						RuntimeServices.UnboxInt32(event_["day"]),
						(string)(event_["text"]),
						(string)(event_["when"])
					);
				}
			}
			if (eventType == "modifyHealth")
			{
				float q = 0;
				// A string q may hold placeholders; replaceText fills them in before int.Parse.
				// Numeric q is unboxed directly.
				if (!string.IsNullOrEmpty(event_["q"] as string))
				{
					string qu = TextController.replaceText((string)(event_["q"]));
					q = int.Parse(qu);
				}
				else
				{
					q = RuntimeServices.UnboxSingle(event_["q"]);
				}
				((HealthController)(main.getObject("healthContainer").GetComponent(
					typeof(HealthController)
				))).modifyHealth(q);
			}
			if (eventType == "fastSupermarket")
			{
				main.@object.fridgeControllerComponent.setFastBuy();
			}
			if (eventType == "modifySleep")
			{
				float q = RuntimeServices.UnboxSingle(event_["q"]);
				main.@object.sleepControllerComponent.reduceSleep(q);
			}
			if (eventType == "modifyKarma")
			{
				// Same string-or-number handling as modifyHealth. The change is also logged to
				// DebugScript as "<storyId>->q".
				int q = 0;
				if (!string.IsNullOrEmpty(event_["q"] as string))
				{
					string qu = TextController.replaceText((string)(event_["q"]));
					q = int.Parse(qu);
				}
				else
				{
					q = RuntimeServices.UnboxInt32(event_["q"]);
				}
				((DebugScript)(
					((UnityEngine.GameObject)(
					main.getObject("DebugObject"))
				).GetComponent(typeof(DebugScript)))
				).addKarma((sc.getStoryId() + "->") + q.ToString());
				((KarmaController)(
					main.getObject("karmaContainer")
				).GetComponent(typeof(KarmaController))).modifyKarma(q);
			}
			// Turns on the FBI state and drops every queued event whose image is "Vecino".
			if (eventType == "enableFBI")
			{
				main.@object.fbi = true;
				((MusicController)(main.getObject("music").GetComponent(
					typeof(MusicController)
				))).fadeIn();
				this.removeEvent("image", "Vecino");
			}
			if (eventType == "addNeighbourPhrase")
			{
				string text = (string)(event_["text"]);
				((NeighbourController)(main.getObject("NeighbourController").GetComponent(typeof(
					NeighbourController
				)))).addPhrase(text);
			}
			if (eventType == "gainWorkExperience")
			{
				// Experience is counted in the variable "work_<work>". A missing value counts as
				// 0, so the first gain stores 1.
				string work = (string)(event_["work"]);
				int w = 0;
				if (RuntimeServices.ToBool(main.@object.getVar("work_" + work)))
					w = RuntimeServices.UnboxInt32(main.@object.getVar("work_" + work));
				w++;
				main.@object.setVar("work_" + work, w);
			}
			if (eventType == "forceNeighbour")
			{
				((NeighbourController)(main.getObject("NeighbourController").GetComponent(typeof(
					NeighbourController
				)))).force();
			}
			if (eventType == "forceMailman")
			{
				((MailmanController)(main.getObject("MailmanController").GetComponent(typeof(
					MailmanController
				)))).force();
			}
			if (eventType == "installApp")
			{
				main _main = ((main)(UnityEngine.GameObject.Find("MainCamera").GetComponent(
					typeof(main)
				)));
				_main.moveBackground("left", true);
				((installAppInterface)(
					((UnityEngine.GameObject)(main.getObject("desktop" + event_["id"])))
						.GetComponent(typeof(installAppInterface))
				)).install();
			}
			if (eventType == "setChat")
			{
				string chatId = (string)(event_["id"]);
				// showApp opens the chat right away, but while the view is moving right the event
				// is only queued again. Without showApp a notification is raised, and the chat id
				// and story are attached to the event for it.
				if (RuntimeServices.ToBool(event_["showApp"]) && RuntimeServices.EqualityOperator(event_["showApp"], true))
				{
					if (main.@object.isMovingDirection == "right")
					{
						this.addFutureEvent(event_);
						return;
					}
					scd = ((sc.getStoryData()) as Hashtable);
					((desktopButton)(main.getObject("desktopChat").GetComponent(
						typeof(desktopButton))
					)).openApp();
					((diaryController)(main.getObject("diaryObject").GetComponent(
						typeof(diaryController)
					))).hide();
					main.@object.chatControllerComponent.startChat(chatId, sc);
				}
				else
				{
					event_["chatId"] = chatId;
					event_["sc"] = sc;
					((desktopNotificationInterface)(
						main.getObject("desktopNotification").
						GetComponent(typeof(desktopNotificationInterface))
					)).notify("chat", event_);
				}
			}
			if (eventType == "addMoney")
			{
				float q = 0;
				// String q may carry placeholders. randomRange "5-10" adds a random integer from 5
				// to 9, because the integer Random.Range excludes its maximum.
				if (!string.IsNullOrEmpty(event_["q"] as string))
				{
					q = float.Parse(TextController.replaceText(event_["q"] as string));
				}
				else
				{
					q = RuntimeServices.UnboxSingle(event_["q"]);
				}

				if (RuntimeServices.ToBool(event_["randomRange"]))
				{
					string[] rsplit = (event_["randomRange"] as string).Split("-"[0]);
					int rmin = int.Parse(rsplit[0]);
					int rmax = int.Parse(rsplit[1]);
					q += UnityEngine.Random.Range(rmin, rmax);
				}
				((BankController)(
				 	main.getObject("Bank")
				).GetComponent(
				 	typeof(BankController)
				)).addMoneyMovement(
					new Boo.Lang.Hash
					{
						{ "concept", event_["concept"] },
						{ "date", main.day },
						{ "quantity", q }
					}
				);
			}
			if (eventType == "addWork")
			{
				((WorksController)(
				 	main.getObject("Works")
				).GetComponent(
				 	typeof(WorksController)
				)).addWorkById((string)(event_["work"]));
			}
			if (eventType == "removeWork")
			{
				((WorksController)(
				 	main.getObject("Works")
				).GetComponent(
				 	typeof(WorksController)
				)).removeWorkById((string)(event_["id"]));
			}
			if (eventType == "debug")
			{
				UnityEngine.Debug.Log("LOG: " + event_["string"]);
			}
			if (eventType == "naveRescued")
			{
				(
					(naveController)(
						((UnityEngine.Component)(main.@object.getStory("lostInSpace"))).transform.GetChild(0).Find("camera1Bg")
							.GetComponent(typeof(naveController))
					)
				).rescued();
			}
			if (eventType == "openCam")
			{
				((desktopButton)(main.getObject("desktopMonitorCameras").GetComponent(
					typeof(desktopButton)
				))).openApp();

				// Opens the camera app and switches to camera cam of this story, defaulting to 1.
				// The switch is skipped when the selected camera already belongs to this story and
				// its name ends in the matching letter, A for 1 or B for 2.
				ScriptController scrc = sc.getScriptController(0);
				UnityEngine.GameObject camera_container = main.getObject("camsContainerList");
				if (!RuntimeServices.ToBool(event_["cam"]))
					event_["cam"] = 1;
				bool open = true;
				if ((bool)main.selectedCamera)
				{
					string camera_str = main.selectedCamera.name.
						Substring(main.selectedCamera.name.Length - 1, 1);
					int camera_int = 0;
					if (camera_str == "A")
						camera_int = 1;
					if (camera_str == "B")
						camera_int = 2;
					if (
						(
							(storyController)(
								((UnityEngine.Component)(main.selectedCamera.transform.parent))
									.GetComponent(
										typeof(storyController)
									)
							)
						).getStoryId() == sc.getStoryId()
						&&
						RuntimeServices.EqualityOperator(event_["cam"], camera_int)
					)
					{
						open = false;
					}
				}
				if (open)
				{
					int i;
					// Finds the first camera entry belonging to this story. Camera 1 clicks that
					// entry; any other value clicks the entry right after it.
					for (i = 0; i < camera_container.transform.childCount; i++)
					{
						UnityEngine.GameObject camera_child = camera_container.transform.GetChild(i).gameObject;
						if (
							(
								(storyController)(
									((UnityEngine.Component)(
										(
											(clickCameraCollider)(
												camera_child.GetComponent(typeof(clickCameraCollider))
											)
										).getSceneRef().transform.parent)).GetComponent(
										typeof(storyController)
									))).getStoryId() == sc.getStoryId()
						)
						{
							if (RuntimeServices.EqualityOperator(event_["cam"], "1") || RuntimeServices.EqualityOperator(event_["cam"], 1))
							{
								(
									(clickCameraCollider)(
										camera_child.GetComponent(typeof(clickCameraCollider))
									)
								).clicked();
							}
							else
							{
								camera_child = camera_container.transform.GetChild(i + 1).gameObject;
								(
									(clickCameraCollider)(
										camera_child.GetComponent(typeof(clickCameraCollider))
									)
								).clicked();
							}
							break;
						}
					}
				}
				// Night mode is only switched on, never off, because click toggles it.
				if (RuntimeServices.ToBool(event_["nightMode"]))
				{
					if (!
						((nightCameraBtn)(main.getObject("MonitorRightMenuNight").GetComponent(
							typeof(nightCameraBtn)
						))).nightModeEnabled()
					)
					{
						UnityEngine.Debug.Log("Pongo modo nocturno");
						((nightCameraBtn)(main.getObject("MonitorRightMenuNight").GetComponent(
						typeof(nightCameraBtn)
					))).click();
					}
				}

			}
			if (eventType == "changeScene")
			{
				// A present "force" flag is passed on; otherwise the one-argument changeScene
				// overload is used.
				if (RuntimeServices.ToBool(event_["force"]))
				{
					bool force = (bool)(event_["force"]);
					sc.changeScene((string)(event_["scene"]), force);
				}
				else
				{
					sc.changeScene((string)(event_["scene"]));
				}
			}
			if (eventType == "disableNolopaine")
			{
				((BrowserController)(main.getObject("Browser").GetComponent(
					typeof(BrowserController)
				))).disableNolopaine();
			}
			if (eventType == "neighbourPayment")
			{
				(
					(NeighbourController)(
						(
							main.getObject("NeighbourController")
						).GetComponent(typeof(NeighbourController))
					)
				).neighbourCount++;
				// Counts neighbour payments in empty_neighbourPayment. From the third payment
				// empty_preFinalVecino is set. The fourth payment grants the ayudaAmigo karma
				// once, guarded by empty_finalVecino, and marks the ending.
				int count = RuntimeServices.UnboxInt32(main.@object.getVar("empty_neighbourPayment"));
				if (count == 0)
					count = 0;
				count++;
				main.@object.setVar("empty_neighbourPayment", count);
				if (count >= 3)
				{
					main.@object.setVar("empty_preFinalVecino", true);
				}
				if (count >= 4)
				{
					if (!RuntimeServices.ToBool(main.@object.getVar("empty_finalVecino")))
						((KarmaController)(
							main.getObject("karmaContainer")
						).GetComponent(typeof(KarmaController))).modifyKarma(
							float.Parse(TextController.replaceText("{%ayudaAmigo}"))
						);
					main.@object.setVar("empty_finalVecino", true);
					main.@object.setVar("empty_ayudaVecino", true);
				}
			}
			if (eventType == "changeSceneYouBetYourLife")
			{
				// The last email response is read as "HHMM", for example "1430", which schedules a
				// changeScene for tomorrow at 14.5 through the youBetYourLife story.
				string lr = (
					(EmailController)(
						(
							main.getObject("Email")
						).GetComponent(typeof(EmailController))
					)
				).getLastResponse();
				int hour = int.Parse(lr.Substring(0, 2));
				float tthour = hour + (float.Parse(lr.Substring(2, 2)) / 60.0f);
				UnityScript.Lang.Array eventsArray = new UnityScript.Lang.Array();
				Hashtable event__ = new Hashtable();
				event__["type"] = "changeScene";
				event__["scene"] = event_["scene"];
				event__["when"] = "future";
				event__["hour"] = tthour.ToString();
				event__["day"] = "+1";
				eventsArray.push(event__);
				this.processEvents(eventsArray, main.@object.getStory("youBetYourLife"));
			}
			if (eventType == "changeSceneDiogenes")
			{
				string lr = (
					(EmailController)(
						(
							main.getObject("Email")
						).GetComponent(typeof(EmailController))
					)
				).getLastResponse();
				int hour = int.Parse(lr.Substring(0, 2));
				float minutes = float.Parse(lr.Substring(2, 2));
				// The chosen time is snapped into allowed slots, checked in this order: 14:30 to
				// 14:59 becomes 15:00, and 16:00 to 16:30 becomes 15:50. Then 10:00 to 14:30
				// becomes 14:50, and 19:00 to 23:30 becomes 23:40. For example "1215" becomes
				// 14:50 and "2010" becomes 23:40. The first rule runs first, so 14:30 ends up at
				// 15:00.
				if (hour == 14 && minutes >= 30)
				{
					hour = 15;
					minutes = 0;
				}
				if (hour == 16 && minutes <= 30)
				{
					hour = 15;
					minutes = 50;
				}
				if (hour >= 10 && hour <= 14 && minutes <= 30)
				{
					hour = 14;
					minutes = 50;
				}
				if (hour >= 19 && hour <= 23 && minutes <= 30)
				{
					hour = 23;
					minutes = 40;
				}
				float total_hour = hour + (minutes / 60.0f);
				UnityEngine.Debug.Log(lr + "->" + total_hour);
				UnityScript.Lang.Array eventsArray = new UnityScript.Lang.Array();
				Hashtable event__ = new Hashtable();
				event__["type"] = "changeScene";
				event__["scene"] = event_["scene"];
				event__["when"] = "future";
				event__["hour"] = total_hour.ToString();
				event__["day"] = "+1";
				eventsArray.push(event__);
				this.processEvents(eventsArray, main.@object.getStory("diogenesWinnipeg"));
			}
			if (eventType == "phoneCall")
			{
				((phoneInterface)(main.getObject("phoneObjectManager").GetComponent(
					typeof(phoneInterface)))).setCall((string)(event_["id"]), sc, event_);
			}
			if (eventType == "consumeHint")
			{
				(
					(orderButton)(
						(
							main.getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton")
						).GetComponent(typeof(orderButton))
					)
				).consumeHint();
			}
			// Readies every smoke child under "Humo". endSmoke switches them off and moves the
			// container to y = 20000.
			if (eventType == "startSmoke")
			{
				UnityEngine.GameObject humosChildren = main.getObject("Humo");
				int t;
				for (t = 0; t < humosChildren.transform.childCount; t++)
				{
					(
						(HumoController)(
							(
								(UnityEngine.GameObject)(humosChildren.transform.GetChild(t).gameObject)
							).GetComponent(typeof(HumoController))
						)
					).setReady();
				}
			}
			if (eventType == "endSmoke")
			{
				UnityEngine.GameObject humosChildren = main.getObject("Humo");
				int t;
				for (t = 0; t < humosChildren.transform.childCount; t++)
				{
					(
						(HumoController)(
							(
								(UnityEngine.GameObject)(humosChildren.transform.GetChild(t).gameObject)
							).GetComponent(typeof(HumoController))
						)
					).setOff();
				}
				UnityEngine.Vector3 uVecOut = humosChildren.transform.position;
				uVecOut.y = 20000;
				humosChildren.transform.position = uVecOut;
			}
			if (eventType == "addKeyword")
			{
				sc.addKeyword(event_["id"] as string);
			}
			if (eventType == "addPrize")
			{
				((prizeController)(
					((UnityEngine.GameObject)(
						main.getObject("prizeHolder"))
					).GetComponent(typeof(prizeController)))
				).addPrize((string)(event_["id"]), sc);
				((prizeController)(
					(
						(UnityEngine.GameObject)(
							main.getObject("prizeHolder"))
						).GetComponent(typeof(prizeController)))
					).openLastInfo();
			}
			if (eventType == "endFakePrizes")
			{
				this.removeEvent("type", "mailmanFail");
			}
			if (eventType == "removePrize")
			{
				((prizeController)(
					((UnityEngine.GameObject)(
						main.getObject("prizeHolder"))
					).GetComponent(typeof(prizeController)))
				).removePrize((string)(event_["id"]), sc);
			}
			if (eventType == "executeMailmanEvents")
			{
				(
					(doorController)(
						(
							main.getObject("door")
						).GetComponent(typeof(doorController))
					)
				).consumeMailmanEvents();
			}
			if (eventType == "setDizzy")
			{
				main.@object.bedControllerComponent.sleep(RuntimeServices.UnboxSingle(event_["hours"]), true);
			}
			if (eventType == "getFood")
			{
				(
					(orderButton)(
						(
							main.getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton")
						).GetComponent(typeof(orderButton))
					)
				).getFood();
			}
			if (eventType == "emptyFood")
			{
				(
					(orderButton)(
						(
							main.getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton")
						).GetComponent(typeof(orderButton))
					)
				).emptyFood();
			}
			if (eventType == "callTo")
			{
				(
					(PhoneController)(
						(
							main.getObject("Phone")
						).GetComponent(typeof(PhoneController))
					)
				).startConversation(
					(Hashtable)((scd["phoneCalls"] as Hashtable)[event_["id"] as string]),
					sc
				);
			}
			if (eventType == "enableKarma")
			{
				(
					(KarmaController)(
						(
							main.getObject("karmaContainer")
						).GetComponent(typeof(KarmaController))
					)
				).enableKarma();
			}
			if (eventType == "disableKarma")
			{
				(
					(KarmaController)(
						(
							main.getObject("karmaContainer")
						).GetComponent(typeof(KarmaController))
					)
				).disableKarma();
			}
			if (eventType == "hangupPhone")
			{
				(
					(PhoneController)(
						(
							main.getObject("Phone")
						).GetComponent(typeof(PhoneController))
					)
				).hangupPhone();
			}
			if (eventType == "reduceHunger")
			{
				(
					(HungerController)(
						(
							main.getObject("hungerContainer")
						).GetComponent(typeof(HungerController))
					)
				).reduceHunger(RuntimeServices.UnboxSingle(event_["q"]));
			}
			if (eventType == "addHealth")
			{
				(
					(HealthController)(
						(
							main.getObject("healthContainer")
						).GetComponent(typeof(HealthController))
					)
				).modifyHealth(RuntimeServices.UnboxSingle(event_["q"]));
			}
			if (eventType == "peoleEvent")
			{
				(
					(peoleController)(
						(main.getObject("peoleController")).GetComponent(typeof(peoleController))
					)
				).init((UnityScript.Lang.Array)(event_["events"]));
			}
			// Ends the story's diary. Unless automaticEnd is set, one point is added.
			// cancelMission and retainVideoApp control the email and video side effects.
			if (eventType == "endDiary")
			{
				if (RuntimeServices.ToBool(event_["cancelMission"]))
					((EmailController)((main.getObject("Email")).GetComponent(typeof(EmailController)))).cancelMission(
						sc
					);
				bool force = false;
				if (RuntimeServices.ToBool(event_["force"]))
					force = (bool)(event_["force"]);
				sc.setEndDiary(force);
				((diaryController)(
					main.getObject("diaryObject").GetComponent(
						typeof(diaryController)
				))).reload();
				if (!RuntimeServices.ToBool(event_["retainVideoApp"]))
					((VideoplayerController)(
						main.getObject("Videoplayer").GetComponent(
							typeof(VideoplayerController)
					))).checkVideo(sc);
				if (!RuntimeServices.ToBool(event_["automaticEnd"]))
				{
					main.points += 1;
				}
			}
			if (eventType == "cancelDiary")
			{
				if (RuntimeServices.ToBool(event_["cancelMission"]))
					((EmailController)((main.getObject("Email")).GetComponent(typeof(EmailController)))).cancelMission(
						sc
					);
				// Three points are added only when setCancelDiary returns true.
				if (sc.setCancelDiary())
					main.points += 3;
				if (!RuntimeServices.ToBool(event_["retainVideoApp"]))
					((VideoplayerController)(
						main.getObject("Videoplayer").GetComponent(
							typeof(VideoplayerController)
					))).checkVideo(sc);
				((diaryController)(
					main.getObject("diaryObject").GetComponent(
						typeof(diaryController)
				))).reload();
			}
			if (eventType == "pendingDiary")
			{
				if (RuntimeServices.ToBool(event_["cancelMission"]))
					((EmailController)((main.getObject("Email")).GetComponent(typeof(EmailController)))).cancelMission(
						sc
					);
				bool force = false;
				if (RuntimeServices.ToBool(event_["force"]))
					force = (bool)(event_["force"]);
				sc.setPendingDiary(force);
				if (!RuntimeServices.ToBool(event_["retainVideoApp"]))
					((VideoplayerController)(
						main.getObject("Videoplayer").GetComponent(
							typeof(VideoplayerController)
					))).checkVideo(sc);
				((diaryController)(
					main.getObject("diaryObject").GetComponent(
						typeof(diaryController)
				))).reload();
			}
			// While the door is busy, the scars update retries a tenth of an hour later.
			if (eventType == "addScars")
			{
				if (((doorController)(main.getObject("door").GetComponent(typeof(
					doorController
				)))).isBusy())
				{
					event_["when"] = "future";
					event_["hour"] = "+0.1";
					event_["day"] = "";
					this.addFutureEvent(event_);
				}
				else
				{
					(
						(doorController)(
							main.getObject("door").GetComponent(
								typeof(doorController)
						))
					).modScars(main.@object.totalClubWarnings);
				}
			}
			if (eventType == "setFbiKnock")
			{
				((MusicController)(main.getObject("music").GetComponent(
					typeof(MusicController)
				))).setFbiKnock();
			}
			if (eventType == "knockDoor")
			{
				// A knock waits, retrying a tenth of an hour later, while the door is busy or
				// lastKnock is under 5, unless forceAfterEnding is set. If the player is
				// unavailable, the knock is dismissed straight after it is set.
				if ((((doorController)(main.getObject("door").GetComponent(typeof(
					doorController
				)))).isBusy() || (((doorController)(main.getObject("door").GetComponent(typeof(
					doorController
				)))).lastKnock < 5)) && !RuntimeServices.ToBool(event_["forceAfterEnding"]))
				{
					event_["when"] = "future";
					event_["hour"] = "+0.1";
					event_["day"] = "";
					this.addFutureEvent(event_);
				}
				else
				{
					((doorController)(main.getObject("door").GetComponent(
						typeof(doorController)
					))).setKnocking(event_, sc);
					if (!main.@object.playerAvailable())
						((doorController)(main.getObject("door").GetComponent(
							typeof(doorController)
						))).dismissDoor();
				}
			}
			if (eventType == "addNote")
			{
				((doorController)(main.getObject("door").GetComponent(
					typeof(doorController)
				))).addNote(event_);
			}
			if (eventType == "addEnding")
			{
				(
					(EndController)(
						(main.getObject("endingGame")).GetComponent(typeof(EndController))
					)
				).addEnd((string)(event_["id"]), (storyController)(event_["storyController"]));
			}
			if (eventType == "showEndCamera")
			{
				int cam = 0;
				if (RuntimeServices.ToBool(event_["camera"]))
					cam = RuntimeServices.UnboxInt32(event_["camera"]);
				sc.showEndCamera(cam);
			}
			if (eventType == "playSound")
			{
				main.@object.playSound((string)(event_["sound"]));
			}
			// Mail is only delivered between 9 and 19. Earlier requests move to 10–13 today and
			// later ones to 10–13 tomorrow, because the integer Random.Range(1, 5) gives 1 to 4.
			// Returning early here skips the lastEvents record.
			if (eventType == "mailman" || eventType == "mailmanFail")
			{
				if (main.hour < 9 || main.hour > 19)
				{
					if (main.hour < 9)
					{
						event_["hour"] = (9 + UnityEngine.Random.Range(1, 5)).ToString();
						event_["day"] = "";
					}
					else
					{
						if (main.hour > 19)
						{
							event_["hour"] = (9 + UnityEngine.Random.Range(1, 5)).ToString();
							event_["day"] = "+1";
						}
					}
					this.addFutureEvent(event_);
					return;
				}
				storyController scEmpty = main.@object.getStory("empty");
				Hashtable scdEmpty = scEmpty.getStoryData();
				if (((doorController)(main.getObject("door").GetComponent(typeof(
					doorController
				)))).isBusy() || (((doorController)(main.getObject("door").GetComponent(typeof(
					doorController
				)))).lastKnock < 5))
				{
					event_["when"] = "future";
					event_["hour"] = "+0.1";
					event_["day"] = "";
					this.addFutureEvent(event_);
					return;
				}
				// The visit is shown with the "Cartero" image and uses the "mailman" or
				// "mailmanFail" chat from the "empty" story.
				event_["image"] = "Cartero";
				if (eventType == "mailman")
					event_["conversation"] = ((scdEmpty["chats"] as Hashtable)["mailman"] as Hashtable);
				else
					event_["conversation"] = ((scdEmpty["chats"] as Hashtable)["mailmanFail"] as Hashtable);
				(
					(doorController)(
						(main.getObject("door")).GetComponent(typeof(doorController))
					)
				).setKnocking(event_, sc);
			}
			if (eventType == "addFood")
			{
				string shopId = (string)(event_["shopId"]);
				int q = RuntimeServices.UnboxInt32(event_["q"]);
				float price = RuntimeServices.UnboxSingle(event_["price"]);
				main.@object.fridgeControllerComponent.addFood(
					shopId,
					q,
					price
				);
			}
			if (eventType == "removeFood")
			{
				string shopId = (string)(event_["shopId"]);
				int q = RuntimeServices.UnboxInt32(event_["q"]);
				main.@object.fridgeControllerComponent.removeFood(
					shopId,
					q
				);
			}
			if (eventType == "endGame")
			{
				string e = (string)(event_["ending"]);
				// The "money" ending is split according to whether the FBI state was reached.
				if (e == "money")
				{
					if (main.@object.fbi)
						main.@object.endGame("landlordPostFbi");
					else
						main.@object.endGame("landlordPreFbi");
				}
				else
				{
					main.@object.endGame(e);
				}
			}
			if (eventType == "changeSceneUnity")
			{
				string scene = (string)(event_["scene"]);
				UnityEngine.Application.LoadLevel(scene);
			}
			if (eventType == "openWeb")
			{
				UnityEngine.Application.OpenURL(
					"http://www.gamestudio.example/game/"
				);
				UnityEngine.Application.LoadLevel("StartScene");
			}
			if (eventType == "insertActions")
			{
				// Inserts actions into the running script when there is one; otherwise it forces a
				// scene with those actions.
				if ((bool)(sc.getActiveScriptController()))
					((TemplateScriptController)(sc.getActiveScriptController())).insertActions(event_["actions"] as UnityScript.Lang.Array);
				else
					sc.forceScene(event_["actions"] as UnityScript.Lang.Array);
			}
			// name may list several comma-separated variables. Each is stored as
			// "<storyId>_<name>", or with useSC in place of the story id. The value "unset" or
			// "false" stores boolean false, and any other value is stored as the string.
			if (eventType == "setVar")
			{
				string scId = sc.getStoryId();
				if (RuntimeServices.ToBool(event_["useSC"]))
				{
					scId = (string)(event_["useSC"]);
				}
				string name = (string)(event_["name"]);
				string value = (string)(event_["value"]);
				string[] mvars = (event_["name"] as string).Split("," [0]);
				int t;
				for (t = 0; t < mvars.Length; t++)
					if (value == "unset" || value == "false")
					{
						main.@object.setVar(scId + "_" + mvars[t], false);
					}
					else
					{
						main.@object.setVar(scId + "_" + mvars[t], value);
					}
			}
			if (eventType == "addEmail")
			{
				// cancelMissionsMail comes from the "empty" story; other emails come from this
				// story's data. The entry fetched is the story data's own Hashtable, so the keys
				// added below stay on it.
				Hashtable email = null;
				if ((event_["id"] as string) == "cancelMissionsMail")
				{
					email = ((main.@object.getStory("empty").getStoryData()) as Hashtable)["emails"] as Hashtable;
					email = email[event_["id"] as string] as Hashtable;
				}
				else
				{
					email = ((scd["emails"] as Hashtable)[(event_["id"] as string)] as Hashtable);
				}
				if (RuntimeServices.ToBool(event_["replace"]))
					email["replace"] = event_["replace"];
				if (RuntimeServices.ToBool(event_["events"]))
					email["events"] = event_["events"];
				email["storyController"] = sc;
				email["mailId"] = event_["id"] as string;
				if (RuntimeServices.ToBool(event_["reward"]))
					email["reward"] = event_["reward"];
				if (RuntimeServices.ToBool(event_["item"]))
					email["item"] = event_["item"];
				((EmailController)(main.getObject("Email").GetComponent(
					typeof(EmailController)
				))).addMail(email);
			}
			if (eventType == "addNew")
			{
				scd = sc.getStoryData();
				Hashtable newJson = ((scd["news"] as Hashtable)[event_["id"] as string] as Hashtable);
				newJson["storyController"] = sc;
				newJson["id"] = event_["id"] as string;
				((NewspapperController)(main.getObject("Newspapper").GetComponent(
					typeof(NewspapperController)
				))).addNew(newJson);
			}
			if (eventType == "removeNew")
			{
				((NewspapperController)(main.getObject("Newspapper").GetComponent(
					typeof(NewspapperController)
				))).removeNew(sc.getStoryId() + "_" + (event_["id"] as string));
			}
			// Removes only the first queued setChat from this story with the same id.
			if (eventType == "removeChat")
			{
				bool found = false;
				int index = 0;
				Hashtable event__;
				IEnumerator tempEnum_1 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(futureEvents);
				while (tempEnum_1.MoveNext())
				{
					event__ = (Hashtable)(tempEnum_1.Current);
					if (RuntimeServices.EqualityOperator(event__["type"], "setChat") && (event__["storyController"] as storyController).getStoryId() == sc.getStoryId() && RuntimeServices.EqualityOperator(event__["id"], event_["id"]))
					{
						found = true;
						break;
					}
					index++;
				}
				if (found)
					futureEvents.RemoveAt(index);
			}
			// Removes only the first queued addEmail from this story with the same id.
			if (eventType == "removeEmail")
			{
				bool found = false;
				int index = 0;
				Hashtable event__;
				IEnumerator tempEnum_2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(futureEvents);
				while (tempEnum_2.MoveNext())
				{
					event__ = (Hashtable)(tempEnum_2.Current);
					if (RuntimeServices.EqualityOperator(event__["type"], "addEmail") && (event__["storyController"] as storyController).getStoryId() == sc.getStoryId() && RuntimeServices.EqualityOperator(event__["id"], event_["id"]))
					{
						found = true;
						break;
					}
					index++;
				}
				if (found)
					futureEvents.RemoveAt(index);
			}
			// Every event that reaches this point except openWeb goes into the history.
			if (eventType != "openWeb")
				this.addToLastEvents(event_);
		}
	}

	public virtual void Update()
	{
	}
}
