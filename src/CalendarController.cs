using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using TMPro;

[System.Serializable]
public class CalendarController : AppController
{
	private Hashtable calendarEvents;
	private bool ownStart;
	private int offset;
	private int unread;
	/// <summary>
	/// Replaces the event table wholesale; collectData returns the same reference, not a copy.
	/// </summary>
	public override void setData(Hashtable d ){calendarEvents = d;}

	public override Hashtable collectData()
	{
		return calendarEvents;
	}

	public override void addDay()
	{
		offset += 1;
		changeDay();
	}

	public override void removeDay()
	{
		// offset never goes below zero, so the player cannot page back past the starting day.
		if (offset - 1 < 0)
		{
			return ;
		}
		offset -= 1;
		changeDay();
	}

	public override void Update()
	{
	}

	public override void changeDay()
	{
		int day;
		day = main.day;
		// Before hour 9 the first column still shows the previous day. For example, day 12 at hour
		// 7 starts the five columns at day 11.
		if (main.hour < 9)
		{
			day -= 1;
		}
		main.getObject("caldendarCurrentDay").transform.position=new Vector3(20000,20000,0);
		updateDay(day + offset,1);
		updateDay(day + 1 + offset,2);
		updateDay(day + 2 + offset,3);
		updateDay(day + 3 + offset,4);
		updateDay(day + 4 + offset,5);
	}

	/// <summary>
	/// Like the email badge: a zero count hides the desktop circle and blanks the number.
	/// </summary>
	private void updateUnread()
	{
		string txt;
		txt = unread.ToString();
		if (unread == 0)
		{
			txt = string.Empty;
		}
		((SpriteRenderer)main.getObject("desktopCalendarCircle").GetComponent(typeof(SpriteRenderer))).enabled = unread != 0;
		((TextMeshPro)main.getObject("unreadEvents").GetComponent(typeof(TextMeshPro))).text = txt;
	}

	private void updateDay(int day,int position)
	{
		UnityScript.Lang.Array evs;
		int i;
		TextMeshPro text;
		bool isNew;
		int k;
		string posString = position.ToString();
		// Slot 1 never gets its day number written here, while slots 2 to 5 show day + 1.
		if (posString != "1")
		{
			((TMP_Text)((GameObject) main.getObject("calendarDay" + posString + "text")).GetComponent(typeof(TMPro.TextMeshPro))).text=(day+1).ToString();
		}
		if (day == main.day)
		{
			main.getObject("caldendarCurrentDay").transform.position=((GameObject) main.getObject("calendarDay" + posString + "position")).transform.position;
		}
		i = 1;
		while (i < 6)
		{
			((TMP_Text)((TextMeshPro) ((GameObject) main.getObject("calendarDay" + posString + "_" + i.ToString())).GetComponent(typeof(TMPro.TextMeshPro)))).text=string.Empty;
			i += 1;
		}
		// k runs across morning, afternoon and night together, so entries fill slots 1..5 in that
		// order. A sixth entry for one day would look up a "_6" slot object.
		k = 1;
		// A day with no entry ends here, after the five slots were already blanked, so the column
		// shows empty.
		if (!RuntimeServices.ToBool(calendarEvents[day.ToString()]))
		{
			return ;
		}
		if (RuntimeServices.ToBool((calendarEvents[day.ToString()] as Hashtable)["morning"]))
		{
			evs = ( ((UnityScript.Lang.Array)((calendarEvents[day.ToString()] as Hashtable)["morning"])) );
			i = 0;
			while (i < evs.length)
			{
				// Reading "new" and then clearing it below means bold is shown only on the first
				// render after an event is added; any later redraw shows it in normal style.
				isNew = RuntimeServices.UnboxBoolean((((calendarEvents[day.ToString()] as Hashtable)["morning"] as UnityScript.Lang.Array)[i] as Hashtable)["new"]);
				text = (TextMeshPro) ((GameObject) main.getObject("calendarDay" + posString + "_" + k.ToString())).GetComponent(typeof(TMPro.TextMeshPro));
				((TMP_Text)((TextMeshPro) text)).text=main.@object.getString((string) (( (evs[i] as Hashtable) )["text"])) + "\n(" + main.@object.getString("misc2","calendarMorning") + ")";
				if (isNew)
				{
					((TMP_Text)((GameObject) main.getObject("calendarDay" + posString + "_" + k.ToString())).GetComponent(typeof(TMPro.TextMeshPro))).fontStyle = TMPro.FontStyles.Bold;
					(((calendarEvents[day.ToString()] as Hashtable)["morning"] as UnityScript.Lang.Array)[i] as Hashtable)["new"]=false;
				}
				else
				{
					((TMP_Text)((GameObject) main.getObject("calendarDay" + posString + "_" + k.ToString())).GetComponent(typeof(TMPro.TextMeshPro))).fontStyle = TMPro.FontStyles.Normal;
				}
				k += 1;
				i += 1;
			}
		}
		if (RuntimeServices.ToBool((calendarEvents[day.ToString()] as Hashtable)["afternoon"]))
		{
			evs = ( ((UnityScript.Lang.Array)((calendarEvents[day.ToString()] as Hashtable)["afternoon"])) );
			i = 0;
			while (i < evs.length)
			{
				isNew = RuntimeServices.UnboxBoolean((((calendarEvents[day.ToString()] as Hashtable)["afternoon"] as UnityScript.Lang.Array)[i] as Hashtable)["new"]);
				text = (TextMeshPro) ((GameObject) main.getObject("calendarDay" + posString + "_" + k.ToString())).GetComponent(typeof(TMPro.TextMeshPro));
				((TMP_Text)((TextMeshPro) text)).text=main.@object.getString((string) (( (evs[i] as Hashtable) )["text"])) + "\n(" + main.@object.getString("misc2","calendarEvening") + ")";
				if (isNew)
				{
					((TMP_Text)((GameObject) main.getObject("calendarDay" + posString + "_" + k.ToString())).GetComponent(typeof(TMPro.TextMeshPro))).fontStyle = TMPro.FontStyles.Bold;
					(((calendarEvents[day.ToString()] as Hashtable)["afternoon"] as UnityScript.Lang.Array)[i] as Hashtable)["new"]=false;
				}
				else
				{
					((TMP_Text)((GameObject) main.getObject("calendarDay" + posString + "_" + k.ToString())).GetComponent(typeof(TMPro.TextMeshPro))).fontStyle = TMPro.FontStyles.Normal;
				}
				k += 1;
				i += 1;
			}
		}
		if (RuntimeServices.ToBool((calendarEvents[day.ToString()] as Hashtable)["night"]))
		{
			evs = ( ((UnityScript.Lang.Array)((calendarEvents[day.ToString()] as Hashtable)["night"])) );
			i = 0;
			while (i < evs.length)
			{
				isNew = RuntimeServices.UnboxBoolean((((calendarEvents[day.ToString()] as Hashtable)["night"] as UnityScript.Lang.Array)[i] as Hashtable)["new"]);
				text = (TextMeshPro) ((GameObject) main.getObject("calendarDay" + posString + "_" + k.ToString())).GetComponent(typeof(TMPro.TextMeshPro));
				((TMP_Text)((TextMeshPro) text)).text=main.@object.getString((string) (( (evs[i] as Hashtable) )["text"])) + "\n(" + main.@object.getString("misc2","calendarNight") + ")";
				if (isNew)
				{
					((TMP_Text)((GameObject) main.getObject("calendarDay" + posString + "_" + k.ToString())).GetComponent(typeof(TMPro.TextMeshPro))).fontStyle = TMPro.FontStyles.Bold;
					(((calendarEvents[day.ToString()] as Hashtable)["night"] as UnityScript.Lang.Array)[i] as Hashtable)["new"]=false;
				}
				else
				{
					((TMP_Text)((GameObject) main.getObject("calendarDay" + posString + "_" + k.ToString())).GetComponent(typeof(TMPro.TextMeshPro))).fontStyle = TMPro.FontStyles.Normal;
				}
				k += 1;
				i += 1;
			}
		}
	}

	/// <summary>
	/// Short form: the alert counts as unread and the event has a null id, so removeEvent cannot
	/// match it by a non-null id.
	/// </summary>
	public override void addEvent(int day,string text,string hour)
	{
		addEvent(day,text,hour,true, null);
	}

	/// <summary>
	/// Rebuilds the whole table without any event whose "id" equals eventId. Every day and hour key
	/// is kept, even when its list ends up empty, and all matching events are dropped, not just the
	/// first.
	/// </summary>
	public override void removeEvent(string eventId)
	{
		Hashtable newEvents;
		string d;
		Hashtable evs;
		UnityScript.Lang.Array dd;
		string hour;
		Hashtable ev;
		IEnumerator iterator;
		IEnumerator iterator0;
		// The result is built in a fresh table and swapped in at the end, so the Hashtable being
		// enumerated is never modified during the loop.
		newEvents = new Hashtable();
		IEnumerator iterator1 = UnityRuntimeServices.GetEnumerator(calendarEvents.Keys);
		while (iterator1.MoveNext())
		{
			object k = iterator1.Current;
			if (!(k is string)) k = (string) RuntimeServices.Coerce(k, typeof(string));
			d = (string)k;
			{
				newEvents[d] = new Hashtable();
				UnityRuntimeServices.Update(iterator1, d);
				object tmp4 = newEvents[d];
				object evce = tmp4;
				if (!(evce is Hashtable)) evce = (Hashtable) RuntimeServices.Coerce(evce, typeof(Hashtable));

				evs = (evce != null ? (Hashtable) evce : (Hashtable) null);
				UnityRuntimeServices.Update(iterator1, d);
				iterator = UnityRuntimeServices.GetEnumerator((calendarEvents[d] as Hashtable).Keys);
				UnityRuntimeServices.Update(iterator1, d);
				while (iterator.MoveNext())
				{
					object k0 = iterator.Current;
					if (!(k0 is string)) k0 = (string) RuntimeServices.Coerce(k0, typeof(string));
					hour = (string)k0;
					{
						evs[hour] = new UnityScript.Lang.Array();
						UnityRuntimeServices.Update(iterator, hour);
						object evce0 = evs[hour];
						dd = (evce0 != null ? (UnityScript.Lang.Array) evce0 : (UnityScript.Lang.Array) null);
						UnityRuntimeServices.Update(iterator, hour);
						iterator0 = UnityRuntimeServices.GetEnumerator((calendarEvents[d] as Hashtable)[hour.ToString()] as UnityScript.Lang.Array);
						UnityRuntimeServices.Update(iterator1, d);
						UnityRuntimeServices.Update(iterator, hour);
						while (iterator0.MoveNext())
						{
							object ev0 = iterator0.Current;
							if (!(ev0 is Hashtable)) ev0 = (Hashtable) RuntimeServices.Coerce(ev0, typeof(Hashtable));
							ev = (Hashtable)ev0;
							if (RuntimeServices.EqualityOperator(ev["id"], eventId))
							{
							}
							else
							{
								dd.push(ev);
								UnityRuntimeServices.Update(iterator0, ev);
							}
						}
					}
				}
			}
		}
		// The "new" flags are carried over because the same event Hashtables are pushed into the
		// new lists.
		calendarEvents = newEvents;
		updateUnread();
		changeDay();
	}

	public override void addEvent(int day,string text,string hour,bool showAlert, string id)
	{
		// Day and hour buckets are created on first use, so callers may add to any day without
		// setting it up.
		if (!RuntimeServices.ToBool(calendarEvents[day.ToString()]))
		{
			calendarEvents[day.ToString()] = new Hashtable();
		}
		object tmp = calendarEvents[day.ToString()];
		if (!(tmp is Hashtable)) tmp = (Hashtable) RuntimeServices.Coerce(tmp, typeof(Hashtable));
		Hashtable dd = (Hashtable)tmp;
		if (!RuntimeServices.ToBool(dd[hour]))
		{
			dd[hour] = new UnityScript.Lang.Array();
		}
		Hashtable ev;
		ev = new Hashtable();
		ev["text"]=text;
		ev["id"]=id;
		// Marked new so the next redraw shows it in bold once.
		ev["new"]=true;
		(dd[hour] as UnityScript.Lang.Array).push(ev);
		// Only events added with an alert raise the unread count; open() resets it to zero.
		if (showAlert)
		{
			unread += 1;
		}
		updateUnread();
		// Redraw straight away so the new entry and its bold style appear at once.
		changeDay();
	}

	public override void Start()
	{
		// Start begins with an empty table, so any data given through setData before Start runs is
		// replaced.
		calendarEvents = new Hashtable();
	}

	public override void open()
	{
		base.open();
		unread = 0;
		updateUnread();
	}

	public CalendarController() {}
}
