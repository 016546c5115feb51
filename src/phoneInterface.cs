/*
 * Drives an incoming phone call. setCall loads a call from the story's phoneCalls data, starts the
 * ring sound and animations and lights the phone base, and Update times the ring. If the player
 * clicks before the timer passes 30, OnMouseOver clears the ringing state and hands the call to
 * the phone controller. Otherwise callEnd counts the missed call, then either runs the call's
 * missing-call events or requeues the full event. The call field is the shared state: non-null
 * means ringing, and callEnd, stop and a click all set it back to null.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class phoneInterface : MonoBehaviour
{
	private Animator animatorController;
	private Hashtable call;
	private float callStartTime;
	/// <summary>
	/// Missed-call counts keyed by story id, underscore and call id; they last for the lifetime of
	/// this component, across many calls.
	/// </summary>
	private Hashtable missingCalls = new Hashtable();
	private Hashtable fullEvent;
	public AudioSource telefonoRingSound;
	/// <summary>
	/// Ring volume read in Start, so Update can restore it after muting it during a pause.
	/// </summary>
	private float originalVolume;

	public virtual void Start()
	{
		animatorController = GetComponent(typeof(Animator)) as Animator;
		originalVolume = telefonoRingSound.volume;
	}

	public virtual void setCall(string id, storyController sc, Hashtable _fullEvent)
	{
		fullEvent = _fullEvent;
		// A missing or falsy hourThreshold gets the default range 10-18; the caller's event table
		// is changed in place, since only its reference is kept.
		if (!RuntimeServices.ToBool(fullEvent["hourThreshold"]))
		{
			fullEvent["hourThreshold"] = "10-18";
		}
		// Only the sound depends on the player being available; the animations and light below
		// start in every case.
		if (main.@object.playerAvailable())
		{
			telefonoRingSound.Play();
		}
		call = (sc.getStoryData()["phoneCalls"] as Hashtable)[id] as Hashtable;
		// The call table from story data is stamped with its id and story controller so callEnd
		// and the phone controller can reach them later.
		call["callId"] = id;
		call["storyController"] = sc;
		animatorController.Play("ring");
		(main.getObject("phoneObjectNormal").GetComponent(typeof(Animator)) as Animator).Play("suena");
		(main.getObject("phoneRingAnimation").GetComponent(typeof(Animator)) as Animator).Play("ring");
		// Restarts the ring timer that Update advances; once it passes 30 the call ends as missed.
		callStartTime = 0;
		(main.getObject("phoneObjectBase").GetComponent(typeof(changeNotifyInterface)) as changeNotifyInterface).setLight();
	}

	public virtual void callEnd()
	{
		telefonoRingSound.Stop();
		(main.getObject("phoneObjectBase").GetComponent(typeof(changeNotifyInterface)) as changeNotifyInterface).setFullUnlight();
		animatorController.Play("default");
		(main.getObject("phoneObjectNormal").GetComponent(typeof(Animator)) as Animator).Play("quieto");
		(main.getObject("phoneRingAnimation").GetComponent(typeof(Animator)) as Animator).Play("none");
		// Example: story id s1 and call id c2 give the key s1_c2.
		string storyId = (call["storyController"] as storyController).getStoryId() + "_" + call["callId"];
		// The first miss finds no entry, so the count starts at 0 before being incremented.
		if (!RuntimeServices.ToBool(missingCalls[storyId]))
		{
			missingCalls[storyId] = 0;
		}
		missingCalls[storyId] = (int)missingCalls[storyId] + 1;
		// From the third miss on, and unless step 1 sets ignoreMissingFlow, step 1's onMissingCall
		// events run if present. With ignoreMissingFlow they run on every miss. Otherwise, as on
		// misses one and two, the full event is requeued with when set to future, and with
		// whenHome set unless the story id is empty, so the call comes again.
		if ((int)missingCalls[storyId] >= 3 && !RuntimeServices.ToBool((call["1"] as Hashtable)["ignoreMissingFlow"]))
		{
			Debug.Log("Entro 1");
			if (RuntimeServices.ToBool((call["1"] as Hashtable)["onMissingCall"]))
			{
				main.@object.events.processEvents((call["1"] as Hashtable)["onMissingCall"] as UnityScript.Lang.Array, call["storyController"] as storyController);
			}
		}
		else if (RuntimeServices.ToBool((call["1"] as Hashtable)["ignoreMissingFlow"]))
		{
			Debug.Log("Entro 2a");
			if (RuntimeServices.ToBool((call["1"] as Hashtable)["onMissingCall"]))
			{
				Debug.Log("Tengo eventos");
				main.@object.events.processEvents((call["1"] as Hashtable)["onMissingCall"] as UnityScript.Lang.Array, call["storyController"] as storyController);
			}
		}
		else
		{
			Debug.Log("Entro 3");
			if ((call["storyController"] as storyController).getStoryId() != "empty")
			{
				fullEvent["whenHome"] = true;
			}
			fullEvent["when"] = "future";
			UnityScript.Lang.Array events = new UnityScript.Lang.Array();
			events.push(fullEvent);
			main.@object.events.processEvents(events, call["storyController"] as storyController);
		}
		// Clearing call makes isBusy false and stops Update from timing this call again.
		call = null;
	}

	public virtual bool isBusy()
	{
		return call != null;
	}

	public virtual void Update()
	{
		if (call == null)
		{
			return;
		}
		callStartTime = callStartTime + myTime.deltaTime;
		// The ring is muted while Time.timeScale is zero and set back to its original volume
		// otherwise.
		if (Time.timeScale == 0)
		{
			telefonoRingSound.volume = 0;
		}
		else
		{
			telefonoRingSound.volume = originalVolume;
		}
		if (callStartTime > 30)
		{
			callEnd();
		}
	}

	/// <summary>
	/// Silences and resets the ring without counting a miss or running any events; it does nothing
	/// when no call is pending.
	/// </summary>
	public virtual void stop()
	{
		if (call == null)
		{
			return;
		}
		animatorController.Play("default");
		(main.getObject("phoneObjectNormal").GetComponent(typeof(Animator)) as Animator).Play("default");
		(main.getObject("phoneRingAnimation").GetComponent(typeof(Animator)) as Animator).Play("none");
		(main.getObject("telefonoRingSound").GetComponent(typeof(AudioSource)) as AudioSource).Stop();
		(main.getObject("phoneObjectBase").GetComponent(typeof(changeNotifyInterface)) as changeNotifyInterface).setFullUnlight();
		call = null;
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			// A click while no call is ringing does nothing.
			if (call == null)
			{
				return;
			}
			main.@object.stopSound("cuadernoEscribirSound");
			animatorController.Play("default");
			(main.getObject("phoneObjectNormal").GetComponent(typeof(Animator)) as Animator).Play("default");
			(main.getObject("phoneRingAnimation").GetComponent(typeof(Animator)) as Animator).Play("none");
			(main.getObject("telefonoRingSound").GetComponent(typeof(AudioSource)) as AudioSource).Stop();
			(main.getObject("phoneObjectBase").GetComponent(typeof(changeNotifyInterface)) as changeNotifyInterface).setFullUnlight();
			(main.getObject("Phone").GetComponent(typeof(PhoneController)) as PhoneController).startConversation(call, call["storyController"] as storyController, "other");
			// Clearing call after the handover keeps Update from later timing this answered call
			// out as missed.
			call = null;
		}
	}
}
