/*
 * Runs the job offers shown in the works list. Start loads every job definition from works.json,
 * and autocomplete and addWork fill the list with entries drawn from them. setWork opens a detail
 * popup for one job and decides which buttons it offers. acceptWork settles the outcome at once
 * and starts a timed blackout. Update waits until the game clock passes endWorking, then shows the
 * feedback popup and stores the outcome's events for closeFeedbackWork to run. getWorkingData and
 * setWorkFromSave save and resume a job that is still running, and removeWorks clears the list for
 * the next day, keeping only story jobs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;
[System.Serializable]
public class WorksController : MonoBehaviour
{
	/// <summary>
	/// Ids of the jobs now in the list, in the order addWork pushed them; autocomplete and
	/// removeWorks look each id up in worksData.
	/// </summary>
	private UnityScript.Lang.Array works;

	/// <summary>
	/// Job definitions keyed by id, taken from the "works" object of works.json in Start; it is
	/// null until Start has run, so every id lookup depends on Start running first.
	/// </summary>
	private System.Collections.Hashtable worksData;

	private bool wordDay2Added;

	private bool wordDay4Added;

	/// <summary>
	/// True from acceptWork or setWorkFromSave until the Update frame in which main.time reaches
	/// endWorking.
	/// </summary>
	public bool isWorking;

	/// <summary>
	/// Value of main.time at which the running job ends.
	/// </summary>
	private float endWorking;

	/// <summary>
	/// Events picked by Update for the job's outcome; closeFeedbackWork runs them once and sets
	/// this back to null.
	/// </summary>
	private UnityScript.Lang.Array events;

	/// <summary>
	/// Definition of the job last opened by setWork; acceptWork and Update read its keys, so
	/// setWork must come first.
	/// </summary>
	private System.Collections.Hashtable selectedWork;

	/// <summary>
	/// Ids flagged by removeWorkById; setWork shows these jobs as fired whatever the hour.
	/// </summary>
	public System.Collections.Hashtable removedWorks;

	/// <summary>
	/// Holds "success", "fail" or "alternative" as decided by acceptWork; Update picks text, image
	/// and events by it.
	/// </summary>
	private System.String workResult;

	private workInterface wi;

	/// <summary>
	/// Ids passed to addWork since the last removeWorks; autocomplete uses it to skip jobs whose
	/// "ifNotWork" id is already listed.
	/// </summary>
	private System.Collections.Hashtable availabesWorks;

	/// <summary>
	/// Count of story-only entries placed in the current list; addWork uses it as the x slot of the
	/// next one.
	/// </summary>
	private int totalFromStories;

	/// <summary>
	/// Count of standard entries placed in the current list, used the same way for the first row.
	/// </summary>
	private int totalFromStandard;

	public string[] orderedWorks;

	public int orderedWorksPointer;

	/// <summary>
	/// Creates the collections empty so works.length and the table lookups are valid before
	/// anything is added.
	/// </summary>
	public WorksController()
	{
		works = new UnityScript.Lang.Array();
		removedWorks = new System.Collections.Hashtable();
		workResult = System.String.Empty;
		availabesWorks = new System.Collections.Hashtable();
	}

	/// <summary>
	/// Keys match what setWorkFromSave reads back; selectedWork goes in as the same Hashtable
	/// reference.
	/// </summary>
	public virtual System.Collections.Hashtable getWorkingData()
	{
		return new System.Collections.Hashtable {{
													 "endWorking", endWorking
												 }, {
													 "workResult", workResult
												 }, {
													 "selectedWork", selectedWork
												 }};
	}

	/// <summary>
	/// Unblocks the background and hides both the detail popup and the feedback popup.
	/// </summary>
	public virtual void hidePopUp()
	{
		((popUpBlockUI) main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI)))
		.unblock();
		main.getObject("workInfo").SetActive(false);
		main.getObject("workFeedback").SetActive(false);
	}

	/// <summary>
	/// Returns the live works array of listed ids, so a change made by the caller changes this list
	/// too.
	/// </summary>
	public virtual UnityScript.Lang.Array collectData()
	{
		return works;
	}

	/// <summary>
	/// Resumes a saved job. It repeats acceptWork's audio fade and blackout and also starts
	/// timeSound playing. The saved workResult is used as it is, with no conditions checked again,
	/// and Update then finishes the countdown as usual.
	/// </summary>
	public virtual void setWorkFromSave(System.Collections.Hashtable data)
	{
		UnityEngine.Debug.Log("setWorkFromSave");
		((MusicController) main.getObject("music").GetComponent(typeof(MusicController)))
		.fadeOut();
		((AudioController) main.getObject("fondo1Sound").GetComponent(typeof(AudioController)))
		.addModify("fullDown");
		((AudioController) main.getObject("sounds").GetComponent(typeof(AudioController)))
		.addModify("fullDown");
		((AudioController) main.getObject("neveraSound").GetComponent(typeof(AudioController)))
		.addModify("fullDown");
		((AudioController) main.getObject("fondo2Sound").GetComponent(typeof(AudioController)))
		.addModify("fullDown");
		((UnityEngine.AudioSource) main.getObject("timeSound").GetComponent(typeof(UnityEngine.AudioSource))).Play();
		((AudioController) main.getObject("timeSound").GetComponent(typeof(AudioController)))
		.addModify("up");
		((blackScreenInterface) main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface)))
		.toBlack("work");
		// transform.position returns a Vector3 copy, so each axis is changed on the copy and
		// written back; the screen ends at x=0, y=0 with its z kept.
		UnityEngine.Vector3 blackPosition = main.getObject("blackScreen").transform.position;
		blackPosition.y = 0;
		main.getObject("blackScreen").transform.position = blackPosition;
		blackPosition = main.getObject("blackScreen").transform.position;
		blackPosition.x = 0;
		main.getObject("blackScreen").transform.position = blackPosition;
		isWorking = true;
		UnityEngine.Cursor.lockState = UnityEngine.CursorLockMode.Locked;
		this.workResult = ((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(data["workResult"], typeof(System.String)));
		endWorking = System.Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(data["endWorking"]));
		selectedWork = ((System.Collections.Hashtable) Boo.Lang.Runtime.RuntimeServices.Coerce(data["selectedWork"], typeof(System.Collections.Hashtable)));
		main mainComponent = (main) UnityEngine.GameObject.Find("MainCamera").GetComponent(typeof(main));
		mainComponent.moveBackground("right");
	}

	/// <summary>
	/// Settles the job's outcome before any time passes, checking fail conditions first and
	/// alternative conditions only when the job has not failed. It then starts the timed blackout
	/// and hides the job's entry in the list.
	/// </summary>
	public virtual void acceptWork()
	{
		hidePopUp();
		// Conditions are checked against the "empty" story.
		storyController currentStory = main.@object.getStory("empty");
		bool failed = false;
		bool alternative = false;
		UnityScript.Lang.Array subFail = null;
		UnityScript.Lang.Array condition;
		// failCondition is either a flat array of conditions or an array of groups; a group list
		// is detected by its first element being an Array itself.
		if(Boo.Lang.Runtime.RuntimeServices.ToBool(selectedWork["failCondition"]))
		{
			if((selectedWork["failCondition"] as UnityScript.Lang.Array)[0] is UnityScript.Lang.Array)
			{
				// Group form: the job fails as soon as one group comes back from processConditions
				// with every entry kept, meaning its returned length equals the group's length.
				for(int i = 0; (i < (selectedWork["failCondition"] as UnityScript.Lang.Array).length); i++)
				{
					condition = (selectedWork["failCondition"] as UnityScript.Lang.Array)[i] as UnityScript.Lang.Array;
					subFail = main.@object.processConditions(condition, currentStory, null);
					if(subFail.length != condition.length)
					{
						continue;
					}
					failed = true;
					break;
				}
			}
			else
			{
				// Flat form: the job fails when the returned length differs from the input, e.g.
				// three conditions with two kept gives 2 ≠ 3, so it fails.
				subFail = main.@object.processConditions(selectedWork["failCondition"] as UnityScript.Lang.Array, currentStory, null);
				if(subFail.length != (selectedWork["failCondition"] as UnityScript.Lang.Array).length)
				{
					UnityEngine.Debug.Log("Es fail");
					failed = true;
				}
			}
		}

		// Skipped once failed is set, so both flags are never true together.
		if(!failed && Boo.Lang.Runtime.RuntimeServices.ToBool(selectedWork["alternativeCondition"]))
		{
			if((selectedWork["alternativeCondition"] as UnityScript.Lang.Array)[0] is UnityScript.Lang.Array)
			{
				for(int i = 0; (i < (selectedWork["alternativeCondition"] as UnityScript.Lang.Array).length); i++)
				{
					condition = (selectedWork["alternativeCondition"] as UnityScript.Lang.Array)[i] as UnityScript.Lang.Array;
					subFail = main.@object.processConditions(condition, currentStory, null);
					if(subFail.length != condition.length)
					{
						continue;
					}
					alternative = true;
					break;
				}
			}
			else
			{
				// Flat form here needs every condition kept, e.g. 3 of 3 gives alternative.
				subFail = main.@object.processConditions(selectedWork["alternativeCondition"] as UnityScript.Lang.Array, currentStory, null);
				if(subFail.length == (selectedWork["alternativeCondition"] as UnityScript.Lang.Array).length)
				{
					alternative = true;
				}
			}
		}

		// Default outcome; at most one of the two overrides below can apply.
		workResult = "success";
		if(failed)
		{
			workResult = "fail";
		}

		if(alternative)
		{
			workResult = "alternative";
		}

		isWorking = true;
		int wHour = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(selectedWork["workingHours"]);
		// Example: workingHours 4 makes the job end 4 × hourConstant after the current main.time.
		endWorking = main.time + (wHour * 1f * main.hourConstant);
		// Mouse object and cursor stay off for the whole job; Update turns them back on.
		main.getObject("mouse").SetActive(false);
		UnityEngine.Cursor.lockState = UnityEngine.CursorLockMode.Locked;
		((MusicController) main.getObject("music").GetComponent(typeof(MusicController)))
		.fadeOut();
		((AudioController) main.getObject("neveraSound").GetComponent(typeof(AudioController)))
		.addModify("fullDown");
		((AudioController) main.getObject("sounds").GetComponent(typeof(AudioController)))
		.addModify("fullDown");
		((AudioController) main.getObject("fondo1Sound").GetComponent(typeof(AudioController)))
		.addModify("fullDown");
		((AudioController) main.getObject("fondo2Sound").GetComponent(typeof(AudioController)))
		.addModify("fullDown");
		((blackScreenInterface) main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface)))
		.toBlack("work");
		UnityEngine.Vector3 blackPosition = main.getObject("blackScreen").transform.position;
		blackPosition.y = 0;
		main.getObject("blackScreen").transform.position = blackPosition;
		blackPosition = main.getObject("blackScreen").transform.position;
		blackPosition.x = 0;
		main.getObject("blackScreen").transform.position = blackPosition;
		// Hides only the first list entry whose getWorkId equals the selected id.
		UnityEngine.GameObject worksList = main.getObject("worksList");
		for(int i = 0; (i < worksList.transform.childCount); i++)
		{
			UnityEngine.GameObject trans = worksList.transform.GetChild(i).gameObject;
			workInterface p = (workInterface) trans.GetComponent(typeof(workInterface));
			if(!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(selectedWork["id"], p.getWorkId()))
			{
				continue;
			}

			trans.SetActive(false);
			break;
		}

	}

	/// <summary>
	/// Opens the detail popup for job w. It chooses between the accept/close buttons and the
	/// closeFired button, colours the hour red when the job can't be taken, fills in the texts, and
	/// blocks the background. Later checks can hide the accept button again after an earlier one
	/// has shown it.
	/// </summary>
	public virtual void setWork(System.Collections.Hashtable w, workInterface _wi)
	{
		wi = _wi;
		main.getObject("workInfo").SetActive(true);
		// On day 0 with no "tutorialPlayer" pref, an opening hour before 12 is raised to 13. The
		// value is written into w itself, so the change stays in that Hashtable.
		int timeFrom = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(w["timeFrom"]);
		if(main.day == 0 && timeFrom < 12 && System.String.IsNullOrEmpty(UnityEngine.PlayerPrefs.GetString("tutorialPlayer")))
		{
			w["timeFrom"] = 13;
		}

		selectedWork = w;
		// Accept is shown by default; the branches below may hide it.
		main.getObject("workInfoAccept").SetActive(true);
		int h1 = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(selectedWork["timeFrom"]);
		int h2 = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(selectedWork["timeTo"]);
		// An end hour below the start hour means the window wraps past midnight, e.g. 22 to 6 is
		// open when hour ≥ 22 or hour < 6, so at hour 10 it is closed.
		if(h2 < h1)
		{
			if(main.hour >= h1 || main.hour < h2)
			{
				main.getObject("workInfoAccept").SetActive(true);
				main.getObject("workInfoClose").SetActive(true);
				main.getObject("workInfoCloseFired").SetActive(false);
				((TMPro.TextMeshPro) main.getObject("workInfoHour").GetComponent(typeof(TMPro.TextMeshPro)))
				.color = UnityEngine.Color.white;
			}
			else
			{
				main.getObject("workInfoAccept").SetActive(false);
				main.getObject("workInfoCloseFired").SetActive(true);
				main.getObject("workInfoClose").SetActive(false);
				((TMPro.TextMeshPro) main.getObject("workInfoHour").GetComponent(typeof(TMPro.TextMeshPro)))
				.color = UnityEngine.Color.red;
			}

		}
		else
		{
			// A normal window, e.g. 9 to 17, is open when 9 ≤ hour < 17.
			if(main.hour >= h1 && main.hour < h2)
			{
				main.getObject("workInfoAccept").SetActive(true);
				main.getObject("workInfoCloseFired").SetActive(false);
				main.getObject("workInfoClose").SetActive(true);
				((TMPro.TextMeshPro) main.getObject("workInfoHour").GetComponent(typeof(TMPro.TextMeshPro)))
				.color = UnityEngine.Color.white;
			}
			else
			{
				// Equal hours, such as 0 and 0 (shown below as all day), are always open.
				if(h2 == h1)
				{
					main.getObject("workInfoAccept").SetActive(true);
					main.getObject("workInfoCloseFired").SetActive(false);
					main.getObject("workInfoClose").SetActive(true);
					((TMPro.TextMeshPro) main.getObject("workInfoHour").GetComponent(typeof(TMPro.TextMeshPro)))
					.color = UnityEngine.Color.white;
				}
				else
				{
					main.getObject("workInfoAccept").SetActive(false);
					main.getObject("workInfoClose").SetActive(false);
					main.getObject("workInfoCloseFired").SetActive(true);
					((TMPro.TextMeshPro) main.getObject("workInfoHour").GetComponent(typeof(TMPro.TextMeshPro)))
					.color = UnityEngine.Color.red;
				}

			}

		}

		// A removed job is shown as fired even when its hours are open.
		if(Boo.Lang.Runtime.RuntimeServices.ToBool(removedWorks[w["id"]]))
		{
			main.getObject("workInfoAccept").SetActive(false);
			main.getObject("workInfoCloseFired").SetActive(true);
			main.getObject("workInfoClose").SetActive(false);
			main.getObject("workInfoFired").SetActive(true);
		}
		else
		{
			main.getObject("workInfoFired").SetActive(false);
		}

		System.String addText = System.String.Empty;
		((TMPro.TextMeshPro) main.getObject("workInfoCondition").GetComponent(typeof(TMPro.TextMeshPro))).text = System.String.Empty;
		// When a conditionText exists it is appended to the description. If processConditions
		// keeps nothing from availableCondition, the text turns red and the job can't be accepted.
		if(Boo.Lang.Runtime.RuntimeServices.ToBool(w["conditionText"]))
		{
			addText = " " + main.@object.getString(w["conditionText"] as System.String);
			UnityScript.Lang.Array processCondition = main.@object.processConditions(w["availableCondition"] as UnityScript.Lang.Array, main.@object.getStory("empty"), System.String.Empty);
			if(processCondition.length == 0)
			{
				addText = "<color=\"red\">" + addText + "</color>";
				main.getObject("workInfoAccept").SetActive(false);
				main.getObject("workInfoClose").SetActive(false);
				main.getObject("workInfoCloseFired").SetActive(true);
			}

		}

		// payment can be a string with "%" placeholders, resolved by TextController.replaceText
		// and then parsed; a plain numeric string; or a boxed int, which is what is left when "as
		// String" yields null. Int32.Parse throws on text that isn't numeric.
		int payment = 0;
		if(!System.String.IsNullOrEmpty(selectedWork["payment"] as System.String) && (selectedWork["payment"] as System.String).Contains("%"))
		{
			payment = System.Int32.Parse(TextController.replaceText(((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["payment"], typeof(System.String))), null, null));
		}
		else
		{
			if(!System.String.IsNullOrEmpty(selectedWork["payment"] as System.String))
			{
				payment = System.Int32.Parse(((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["payment"], typeof(System.String))));
			}
			else
			{
				payment = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(selectedWork["payment"]);
			}

		}

		((TMPro.TextMeshPro) main.getObject("workInfoTitle").GetComponent(typeof(TMPro.TextMeshPro))).text =
		main.@object.getString(((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["name"], typeof(System.String))));
		((TMPro.TextMeshPro) main.getObject("workInfoMoney").GetComponent(typeof(TMPro.TextMeshPro))).text =
		main.@object.getString("work", "payment") + " <b>" + payment + "$</b>";
		System.String workData;
		// When both hours are 0 an all-day label is shown; otherwise the hours are zero-padded,
		// e.g. 9 and 17 give "09:00-17:00".
		if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(selectedWork["timeFrom"], 0) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(selectedWork["timeTo"], 0))
		{
			workData = main.@object.getString("misc2_allDay~");
		}
		else
		{
			System.String fromText = selectedWork["timeFrom"].ToString();
			System.String toText = selectedWork["timeTo"].ToString();
			if(fromText.Length < 2)
			{
				fromText = "0" + fromText;
			}

			if(toText.Length < 2)
			{
				toText = "0" + toText;
			}

			workData = fromText + ":00-" + toText + ":00";
		}

		workData = "<b>" + workData + "</b>";
		((TMPro.TextMeshPro) main.getObject("workInfoHour").GetComponent(typeof(TMPro.TextMeshPro))).text = main.@object.getString("work", "time") + " " + workData;
		((TMPro.TextMeshPro) main.getObject("workInfoDescription").GetComponent(typeof(TMPro.TextMeshPro))).text =
		main.@object.getString(((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["description"], typeof(System.String)))) + addText;
		// Exactly 1 hour uses the singular label.
		if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(selectedWork["workingHours"], 1))
		{
			((TMPro.TextMeshPro) main.getObject("workInfoTime").GetComponent(typeof(TMPro.TextMeshPro))).text =
			main.@object.getString("work", "duration") + " <b>" + selectedWork["workingHours"].ToString() + " " + main.@object.getString("work", "hour") + "</b>";
		}
		else
		{
			((TMPro.TextMeshPro) main.getObject("workInfoTime").GetComponent(typeof(TMPro.TextMeshPro))).text =
			main.@object.getString("work", "duration") + " <b>" + selectedWork["workingHours"].ToString() + " " + main.@object.getString("work", "hours") + "</b>";
		}

		((popUpBlockUI) main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI)))
		.block();
	}

	/// <summary>
	/// Needs Start to have loaded worksData before it is called.
	/// </summary>
	public virtual void addWorkById(System.String id)
	{
		addWork(((System.Collections.Hashtable) Boo.Lang.Runtime.RuntimeServices.Coerce(worksData[id], typeof(System.Collections.Hashtable))));
	}

	/// <summary>
	/// The job stays in the list; its id is only flagged, and setWork then shows it as fired.
	/// </summary>
	public virtual void removeWorkById(System.String id)
	{
		if(removedWorks == null)
		{
			removedWorks = new System.Collections.Hashtable();
		}

		removedWorks[id] = true;
	}

	/// <summary>
	/// Tops up the list with random standard jobs. The limit is 3 plus one for each story-only job
	/// already listed, so story jobs don't take the three standard slots: with one story job listed
	/// the limit is 4, and 3 standard jobs are added.
	/// </summary>
	public virtual void autocomplete()
	{
		int limit = 3;
		int q;
		System.Collections.Hashtable subData = null;
		for(q = 0; (q < works.length); q++)
		{
			subData = ((System.Collections.Hashtable) Boo.Lang.Runtime.RuntimeServices.Coerce(worksData[works[q]], typeof(System.Collections.Hashtable)));
			if(Boo.Lang.Runtime.RuntimeServices.ToBool(subData["onlyAddByStory"]))
			{
				limit += 1;
			}

		}

		UnityScript.Lang.Array work = new UnityScript.Lang.Array();
		System.String wd;
		// Gathers every definition, then keeps only those that processConditions passes.
		foreach (object key in worksData.Keys)
		{
			wd = ((string) Boo.Lang.Runtime.RuntimeServices.Coerce(key, typeof(System.String)));
			work.push(worksData[wd]);
		}

		work = main.@object.processConditions(work, main.@object.getStory("empty"), System.String.Empty);
		// Each pass draws one candidate at random (the int Range excludes work.length). It skips
		// the candidate if its ifNotWork job is listed, if it is story-only, if it loses the
		// probability roll, or if it is already listed.
		while (works.length < limit)
		{
			subData = ((System.Collections.Hashtable) Boo.Lang.Runtime.RuntimeServices.Coerce(work[UnityEngine.Random.Range(0, work.length)], typeof(System.Collections.Hashtable)));
			if(Boo.Lang.Runtime.RuntimeServices.ToBool(subData["ifNotWork"]) && Boo.Lang.Runtime.RuntimeServices.ToBool(availabesWorks[subData["ifNotWork"] as System.String]))
			{
				continue;
			}

			if(Boo.Lang.Runtime.RuntimeServices.ToBool(subData["onlyAddByStory"]))
			{
				continue;
			}

			float probability = 100;
			if(Boo.Lang.Runtime.RuntimeServices.ToBool(subData["probabilityJob"]))
			{
				probability = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(subData["probabilityJob"]);
			}

			// The int Range(0, 99) gives 0 to 98, and a roll above probability rejects the job:
			// probabilityJob 30 accepts rolls 0 to 30, 31 of 99, while the default 100 always
			// accepts.
			if(UnityEngine.Random.Range(0, 99) > probability)
			{
				continue;
			}

			bool alreadyAdded = false;
			System.String currentName;
			foreach (object entry in works)
			{
				currentName = ((string) Boo.Lang.Runtime.RuntimeServices.Coerce(entry, typeof(System.String)));
				if(!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(currentName, subData["id"]))
				{
					continue;
				}

				alreadyAdded = true;
				break;
			}

			if(alreadyAdded)
			{
				continue;
			}

			addWorkById(((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(subData["id"], typeof(System.String))));
		}

	}

	/// <summary>
	/// Clears the list for a new day. Each entry is moved under toRemove, its main reference
	/// dropped and its name suffixed. The list is then rebuilt from the story-only jobs it held,
	/// unless the next day is 16 or preEnding is set.
	/// </summary>
	public virtual void removeWorks()
	{
		// Reset first so the entries added again below are laid out from slot 0.
		availabesWorks = new System.Collections.Hashtable();
		totalFromStories = 0;
		totalFromStandard = 0;
		UnityEngine.GameObject toRemove = main.getObject("toRemove");
		UnityEngine.GameObject workObj = main.getObject("worksList");
		int i;
		UnityEngine.GameObject trans;
		if(workObj.transform.childCount > 0)
		{
			i = workObj.transform.childCount;
			// Runs from the last child down because moving a child away shortens childCount, so
			// GetChild(i - 1) stays in range.
			for(; i > 0; i--)
			{
				trans = workObj.transform.GetChild(i - 1).gameObject;
				trans.transform.parent = toRemove.transform;
				main.removeReference(trans.name);
				trans.name += "REMOVE";
			}

		}

		// Returns with no entries left in worksList; works itself is left as it was.
		if(main.day + 1 == 16 || main.@object.preEnding)
		{
			return;
		}

		UnityScript.Lang.Array newWork = new UnityScript.Lang.Array();
		System.Collections.Hashtable current = null;
		for(int q = 0; (q < works.length); q++)
		{
			current = ((System.Collections.Hashtable) Boo.Lang.Runtime.RuntimeServices.Coerce(worksData[works[q]], typeof(System.Collections.Hashtable)));
			if(!Boo.Lang.Runtime.RuntimeServices.ToBool(current["onlyAddByStory"]))
			{
				continue;
			}

			newWork.push(current);
		}

		// works is emptied here because addWork pushes each kept id again.
		works = new UnityScript.Lang.Array();
		for(int q = 0; (q < newWork.length); q++)
		{
			addWork(((System.Collections.Hashtable) Boo.Lang.Runtime.RuntimeServices.Coerce(newWork[q], typeof(System.Collections.Hashtable))));
		}

	}

	/// <summary>
	/// The local works shadows the field; only worksData is set here, and the listed ids are left
	/// alone.
	/// </summary>
	public virtual void Start()
	{
		main.getObject("closeAll").SetActive(false);
		hidePopUp();
		System.Collections.Hashtable works = JSONUtils.ParseJSON(main.getResourceFile("works.json"));
		worksData = ((System.Collections.Hashtable) Boo.Lang.Runtime.RuntimeServices.Coerce(works["works"], typeof(System.Collections.Hashtable)));
		main.getObject("workInfo").SetActive(false);
	}

	/// <summary>
	/// Adds one job. It first runs the job's "events" against the "empty" story, then records the
	/// id and creates a list entry from the tplworksListEntry template. The entry gets a random
	/// variant, 0 or 1 because the int Range excludes 2, and is placed in a row by type.
	/// </summary>
	public virtual void addWork(System.Collections.Hashtable data)
	{
		storyController sc;
		if(Boo.Lang.Runtime.RuntimeServices.ToBool(data["events"]))
		{
			sc = main.@object.getStory("empty");
			main.@object.events.processEvents(data["events"] as UnityScript.Lang.Array, sc);
		}

		int timeF;
		// On day 0 an opening hour before 12 is clamped to 12 inside data itself.
		if(main.day == 0)
		{
			timeF = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(data["timeFrom"]);
			if(timeF < 12)
			{
				data["timeFrom"] = 12;
			}

		}

		works.push(data["id"]);
		availabesWorks[data["id"]] = true;
		UnityEngine.GameObject go = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(main.getObject("tplworksListEntry"));
		go.transform.parent = main.getObject("worksList").transform;
		((workInterface) go.GetComponent(typeof(workInterface))).config(data, UnityEngine.Random.Range(0, 2));
		// Setting parent keeps the world position, so the local position is reset to the parent's
		// origin before the offsets are applied.
		go.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
		float offsetPosition;
		float offsetY = 0;
		// Story-only entries sit in a lower row, y -0.185, with x steps of 0.155; standard entries
		// step by 0.25 at y 0, so the third standard entry gets x 0.5.
		if(Boo.Lang.Runtime.RuntimeServices.ToBool(data["onlyAddByStory"]))
		{
			offsetPosition = (totalFromStories * 0.155F);
			offsetY = 0.185F;
		}
		else
		{
			offsetPosition = (totalFromStandard * 0.25F);
		}

		UnityEngine.Vector3 localPosition = go.transform.localPosition;
		localPosition.x = offsetPosition;
		go.transform.localPosition = localPosition;
		localPosition = go.transform.localPosition;
		localPosition.y = -offsetY;
		go.transform.localPosition = localPosition;
		((changeNotifyInterface) go.GetComponent(typeof(changeNotifyInterface))).Start();
		((changeNotifyInterface) go.GetComponent(typeof(changeNotifyInterface))).setLight();
		if(Boo.Lang.Runtime.RuntimeServices.ToBool(data["onlyAddByStory"]))
		{
			totalFromStories += 1;
		}
		else
		{
			totalFromStandard += 1;
		}

	}

	/// <summary>
	/// The null check makes a second call do nothing, since the events are cleared after they run
	/// once.
	/// </summary>
	public virtual void closeFeedbackWork()
	{
		if(events == null)
		{
			return;
		}

		storyController story = main.@object.getStory("empty");
		main.@object.events.processEvents(events, story);
		events = null;
	}

	/// <summary>
	/// Acts only in the one frame where a running job's endWorking is reached; it then resets
	/// ignoreSpeed and fixedDeltaTime, shows the feedback and reverses the blackout.
	/// </summary>
	public virtual void Update()
	{
		if(!isWorking)
		{
			return;
		}

		if(endWorking > main.time)
		{
			return;
		}

		storyController story = main.@object.getStory("empty");
		main.@object.ignoreSpeed = false;
		UnityEngine.Time.fixedDeltaTime = 0.02F;
		// Success text and successImage are the defaults; the fail and alternative branches
		// replace the text, and replace the image only when their own image key is set.
		main.getObject("workFeedback").SetActive(true);
		((TMPro.TextMeshPro) main.getObject("workFeedbackText").GetComponent(typeof(TMPro.TextMeshPro))).text =
		main.@object.getString(((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["successText"], typeof(System.String))));
		string image = ((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["successImage"], typeof(System.String)));
		if(this.workResult == "success")
		{
			events = selectedWork["successEvents"] as UnityScript.Lang.Array;
			((TMPro.TextMeshPro) main.getObject("workFeedbackText").GetComponent(typeof(TMPro.TextMeshPro))).text =
			main.@object.getString(((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["successText"], typeof(System.String))));
		}

		if(this.workResult == "fail")
		{
			events = selectedWork["failEvents"] as UnityScript.Lang.Array;
			if(Boo.Lang.Runtime.RuntimeServices.ToBool(selectedWork["failImage"]))
			{
				image = ((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["failImage"], typeof(System.String)));
			}

			((TMPro.TextMeshPro) main.getObject("workFeedbackText").GetComponent(typeof(TMPro.TextMeshPro))).text =
			main.@object.getString(((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["failText"], typeof(System.String))));
		}

		if(workResult == "alternative")
		{
			events = selectedWork["alternativeEvents"] as UnityScript.Lang.Array;
			if(Boo.Lang.Runtime.RuntimeServices.ToBool(selectedWork["alternativeImage"]))
			{
				image = ((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["alternativeImage"], typeof(System.String)));
			}

			((TMPro.TextMeshPro) main.getObject("workFeedbackText").GetComponent(typeof(TMPro.TextMeshPro))).text =
			main.@object.getString(((System.String) Boo.Lang.Runtime.RuntimeServices.Coerce(selectedWork["alternativeText"], typeof(System.String))));
		}

		UnityEngine.Texture2D text = main.loadImage(image);
		UnityEngine.Rect r = new UnityEngine.Rect(0, 0, text.width, text.height);
		// Sprite covers the whole texture, with its pivot at the top-right corner (1,1) and 1
		// pixel per unit.
		UnityEngine.Sprite sprite = UnityEngine.Sprite.Create(text, r, new UnityEngine.Vector2(1, 1), 1);
		((UnityEngine.SpriteRenderer) main.getObject("workFeedbackImage").GetComponent(typeof(UnityEngine.SpriteRenderer)))
		.sprite = sprite;
		((popUpBlockUI) main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI)))
		.block();
		main.getObject("mouse").SetActive(true);
		UnityEngine.Cursor.lockState = UnityEngine.CursorLockMode.None;
		// Clearing this keeps the block from running again on later frames.
		isWorking = false;
		((doorController) main.getObject("door").GetComponent(typeof(doorController)))
		.dismissDoorWork();
		((MusicController) main.getObject("music").GetComponent(typeof(MusicController)))
		.fadeIn();
		((AudioController) main.getObject("fondo1Sound").GetComponent(typeof(AudioController)))
		.addModify("up");
		((AudioController) main.getObject("fondo2Sound").GetComponent(typeof(AudioController)))
		.addModify("up");
		((AudioController) main.getObject("neveraSound").GetComponent(typeof(AudioController)))
		.addModify("up");
		((AudioController) main.getObject("sounds").GetComponent(typeof(AudioController)))
		.addModify("up");
		((AudioController) main.getObject("timeSound").GetComponent(typeof(AudioController)))
		.addModify("fullDown");
		// When mustEndDay is true, the screen is left black.
		if(!main.@object.mustEndDay())
		{
			((blackScreenInterface) main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface)))
			.toWhite();
		}

	}

}
