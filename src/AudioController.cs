/*
 * Sets an AudioSource's volume each frame to a base level, taken from maxVolume or from a curve
 * evaluated at main.rawHour, then multiplies it by a fade factor, mod. addModify, addModifyDown,
 * max, Pause and UnPause choose a mode in modTo and reset modTime. Update advances modTime and
 * interpolates mod; when the fade ends it may stop or pause the source, then clears modTo.
 */
using UnityEngine;


[System.Serializable]
public class AudioController : MonoBehaviour {
	AudioSource audioS;

	public string modTo = "";
	float modTime;
	float mod = 1;
	float volumeTo = 0.3F;

	bool lastPauseState;

	public bool applyCurve;
	public AnimationCurve volume;

	public float maxVolume = 0.3F;
	public float minVolume;
	
	public float upTween = 1;
	public float downTween = 1;

	float diff;
	bool ownStart = false;

	public float delayTime = 1;
	public virtual float getVolume( ) {
		return audioS.volume;
	}

	// Use this for initialization
	public virtual void Start () {
		audioS = (AudioSource)GetComponent(typeof(AudioSource));
	}

	/// <summary>
	/// Stores the range used by the curve; until this runs, a curve-driven controller leaves the
	/// base volume unchanged.
	/// </summary>
	public virtual void  setValues ( float min ,   float max  ){
		minVolume = min;
		maxVolume = max;

		diff = max - min;
		ownStart = true;
	}

	public virtual void  addModifyDown ( float to  ){
		modTo = "down";
		modTime = 0;

		volumeTo = to;
	}

	public virtual void  addModify ( string dir  ){
		// Ignores a second Down request while one is running; a silent, idle source gets no fade,
		// and fullDownStopMusic just stops it at once.
		if(dir.Contains("Down") && modTo.Contains("Down")) return;

		if(dir.Contains("Down") && ((AudioSource)GetComponent(typeof(AudioSource))).volume == 0 && (modTo == "")) {
			if(dir == "fullDownStopMusic") {
				((AudioSource)GetComponent(typeof(AudioSource))).Stop();
			}
			return;
		}

		if(dir == modTo) return;

		modTo = dir;
		modTime = 0;
		volumeTo = 0;
		if(dir == "fullDown" || dir == "fullDownStop"  || dir == "fullDownPause" || dir == "fullDownStopMusic") {
			volumeTo = 0;
		}
	}

	public virtual void max() {
		modTo = "up";
		// A modTime of 5 gives real = 5 / downTween, so with downTween 1 the fade finishes on the
		// next running frame with mod at 1.
		modTime = 5 ;
		volumeTo = maxVolume;
	}
	void  updateRealVolume (){
		if(applyCurve == false) {
			((AudioSource)GetComponent(typeof(AudioSource))).volume = maxVolume;
			return ;
		}
		if(ownStart == false) return ;
		
		float rr = volume.Evaluate((float)main.rawHour);
		((AudioSource)GetComponent(typeof(AudioSource))).volume = rr * diff + minVolume;

	}

	public virtual void  Pause (){
		if(((AudioSource)GetComponent(typeof(AudioSource))).isPlaying == false) return ;
		addModify("fullDownPause");
		lastPauseState = true;
	}

	public virtual void  UnPause (){
		if(lastPauseState) {
			((AudioSource)GetComponent(typeof(AudioSource))).UnPause();
			addModify("up");
			// mod then rises from 0 to 1 over downTween seconds, fading the resumed sound in.
			volumeTo = 0;
		}
		lastPauseState = false;
	}

	// Update is called once per frame
	public virtual void  Update (){
		if(delayTime > 0) {
			delayTime-= Time.unscaledDeltaTime;
			return ; 
		}

		updateRealVolume();

		if(modTo == "")	{
			((AudioSource)GetComponent(typeof(AudioSource))).volume *= mod;
			return ;
		}
		
		modTime += myTime.unscaledDeltaTime;


		// Both directions use downTween, and Mathf.Lerp clamps real to 1; a down fade to 0 with
		// downTween 2 gives mod 0.5 after one second.
		float real = modTime / downTween;

		if(modTo == "up") mod = Mathf.Lerp(volumeTo, 1, real);
		else if(modTo == "down" || modTo == "fullDown" || modTo == "fullDownStop" || modTo == "fullDownPause" || modTo == "fullDownStopMusic") mod = Mathf.Lerp(1, volumeTo, real);

		if(real >= 1) { 
			if(modTo == "fullDownStop"){ 
				((AudioSource)GetComponent(typeof(AudioSource))).Stop();
			}
			if(modTo == "fullDownPause"){ 
				((AudioSource)GetComponent(typeof(AudioSource))).Pause();
			}
			if(modTo == "fullDownStopMusic"){ 
				((AudioSource)GetComponent(typeof(AudioSource))).Stop();

				mod = 1;
			}
			
			modTo = "";  
		}    
		
		((AudioSource)GetComponent(typeof(AudioSource))).volume *= mod;
	}

	void  Main (){}
}
