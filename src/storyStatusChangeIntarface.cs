/*
 * Animates a story status stamp. After init, and once the player is available, a background sprite
 * and its text grow in, hold, then shrink away, and the notifications container is told to end.
 * Update runs this as a state machine on status, going from empty (idle) through 1, 2 and 3, and
 * resets time between phases.
 */
using UnityEngine;

[System.Serializable]
public class storyStatusChangeIntarface : MonoBehaviour {
	private string status;
	private bool mustStart;
	private float time;
	private bool soundPlayed;

	private Transform spr;
	private TMPro.TextMeshPro text;

	public storyStatusChangeIntarface () {
		// An empty status keeps Update idle until init is called.
		status = "";
	}

	public void init(){
		mustStart = true;
	}

	public void Start () {
		text = (TMPro.TextMeshPro)transform.Find("tplStoryStatusChangeText").GetComponent(typeof(TMPro.TextMeshPro));
		spr = transform.Find("tplStoryStatusChangeBg").transform;
		Vector3 scale = spr.localScale;
		scale.x = 0;
		spr.localScale = scale;
		scale = spr.localScale;
		scale.y = 0;
		spr.localScale = scale;
		// Zero scale and font size keep the stamp invisible until phase 1 grows it.
		text.fontSize = 0;
	}

	public void Update () {
		if(mustStart && main.@object.playerAvailable()){
			mustStart = false;
			status = "1";
		}

		if(status == ""){
			return;
		}

		// Doubling unscaled time makes each animated phase last 0.5 s. The phase 2 hold ends at
		// time 6, so it lasts 3 s. Neither depends on the time scale.
		time+=myTime.unscaledDeltaTime*2;
		float mytmp;
		Vector3 scale;
		if(status == "3"){

			mytmp = Mathfx.Berp(100,0,time);
			scale = spr.localScale;
			scale.x = mytmp;
			spr.localScale = scale;
			mytmp = spr.localScale.x;
			scale = spr.localScale;
			scale.y = mytmp;
			spr.localScale = scale;
			text.fontSize = Mathfx.Berp(70,0,time);

			if(time >= 1){
				((StoryNotificationesContainerController)main.getObject("storyNotificationesContainer").GetComponent(typeof(StoryNotificationesContainerController))).end();
				time = 0;
				status = "";
			}
		}else if(status == "2"){
			if(time >= 6){
				status = "3";
				time = 0;
			}
		}else if(status == "1"){

			mytmp = Mathfx.Berp(0,100,time);
			scale = spr.localScale;
			scale.x = mytmp;
			spr.localScale = scale;
			mytmp = spr.localScale.x;
			scale = spr.localScale;
			scale.y = mytmp;
			spr.localScale = scale;
			text.fontSize = Mathfx.Berp(0,70,time);
			if(!soundPlayed){
				soundPlayed = true;
				main.playSoundFromResources("alpha/Sello cuaderno");
			}
			if(time >= 1){
				time = 0;
				status = "2";
			}
		}
	}
}
