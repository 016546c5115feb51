/*
 * Shows one job offer as a sprite, yellow when open and gray when not, with story-only jobs taking
 * their sprites from the static arrays. config must run first: it caches the WorksController, the
 * hour window and any availability conditions from the shared job table. Update recolors only when
 * the hour changes, activate applies the conditions inside the window, and a click hands the job
 * and this instance to the WorksController.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class workInterface : MonoBehaviour {
	/// <summary>
	/// Each of these four arrays is indexed by the spriteInt given to config, so every one needs an
	/// entry at that index.
	/// </summary>
	public Sprite[] yellow;
	public Sprite[] gray;

	public Sprite[] yellowStatic;
	public Sprite[] grayStatic;

	public Hashtable workData;
	//IMAGEN
	private int spriteInt;
	private int from;
	private int to;

	private bool imDisable;

	private UnityScript.Lang.Array availableCondition;
	/// <summary>
	/// Starts at 0, so if the first Update runs at hour 0 the check is skipped and the sprite set
	/// by config stays until the hour changes.
	/// </summary>
	private int lastCheck;
	private WorksController wc;

	public object getWorkId () {
		return workData["id"];
	}

	public void config(Hashtable w,int spr){	
		wc = (WorksController)transform.parent.parent.GetComponent(typeof(WorksController));

		int tl = RuntimeServices.UnboxInt32(w["timeFrom"]);

		// On day 0 without a finished tutorial, jobs starting before 12 are pushed to 13; this
		// writes into the shared table.
		if(main.day == 0 && tl < 12 && string.IsNullOrEmpty(PlayerPrefs.GetString("tutorialPlayer"))){
			w["timeFrom"] = 13;
		}

		workData = w;
		spriteInt = spr;
		if(RuntimeServices.ToBool(workData["onlyAddByStory"])){
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = yellowStatic[spriteInt];
		}else{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = yellow[spriteInt];
		}

		// Read after the day-0 override, so a job listed from 9 gets from 13.
		from = RuntimeServices.UnboxInt32(workData["timeFrom"]);
		to = RuntimeServices.UnboxInt32(workData["timeTo"]);

		if(RuntimeServices.ToBool(workData["availableCondition"])){
			availableCondition = (UnityScript.Lang.Array)RuntimeServices.Coerce(workData["availableCondition"], typeof(UnityScript.Lang.Array));
		}
	}

	public void Start () {
	}

	public void activate(){
		if(availableCondition != null){
			// An empty result from the conditions means unmet, so the offer stays gray inside its
			// hours.
			if(main.@object.processConditions(availableCondition,main.@object.getStory("empty"),"").length == 0){
				if(RuntimeServices.ToBool(workData["onlyAddByStory"])){
					((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = grayStatic[spriteInt];
				}else{
					((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = gray[spriteInt];
				}
				return;
			}
		}

		if(workData == null)return;
		if(RuntimeServices.ToBool(workData["onlyAddByStory"])){
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = yellowStatic[spriteInt];
		}else{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = yellow[spriteInt];
		}
	}
	
	public void Update () {
		if(imDisable)return;
		// A removed work is grayed once and never checked again.
		if(wc && wc.removedWorks != null && RuntimeServices.ToBool(wc.removedWorks[workData["id"]])){
			imDisable = true;
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = gray[spriteInt];
			return;
		}
		// Rechecks only when the hour changes.
		if(lastCheck == main.hour)return;

		// from greater than to wraps past midnight, e.g. 22 to 4 is open at 23 and at 2.
		if(to < from){
			if(main.hour >= from || main.hour < to){
				activate();
			}else{
				if(RuntimeServices.ToBool(workData["onlyAddByStory"])){
					((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = grayStatic[spriteInt];
				}else{
					((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = gray[spriteInt];
				}
			}
		}else{
			// The window includes from but not to, e.g. 9 to 17 is open at 9 and closed at 17.
			if(main.hour >= from && main.hour < to){
				activate();
			}else if(to == from){
				activate();
			}else{
				if(RuntimeServices.ToBool(workData["onlyAddByStory"])){
					((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = grayStatic[spriteInt];
				}else{
					((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = gray[spriteInt];
				}
			}
		}
		// Stored after the window check so the same hour is not rechecked on later frames.
		lastCheck = main.hour;
	}

	public void OnMouseOver () {
		if(Input.GetMouseButtonUp(0)){
			main.playSoundFromResources("alpha/Suck Pop Message1");
			wc.setWork(workData,this);
		}
	}
}
