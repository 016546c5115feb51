/*
 * Wraps the Animator on the same object. Start caches every clip length of its runtime controller
 * by clip name. The Play overloads start a state only when its name is in that cache and remember
 * the name. The queries read the current state of layer 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[Serializable]
public class animationInterface : MonoBehaviour {
	private String animationName=String.Empty;
	private Boolean started;
	private Dictionary<String,float> clipLengths=new Dictionary<String,float>();
	public virtual String collectData(){
		// Gives the remembered name while the state plays, or after it ends when its clip is 0.1 s
		// or shorter; otherwise it returns empty.
		if(isPlaying()==false && (String.IsNullOrEmpty(animationName) || !(clipLengths.ContainsKey(animationName) && clipLengths[animationName]<=0.1f)))return String.Empty;
		return animationName;
	}
		
	public virtual String getAnimationName(){
		return animationName;
	}

	public virtual void setAnimationSpeed(float s){
		((Animator)GetComponent(typeof(Animator))).speed=s;
	}

	public virtual float getAnimationSpeed(){
		return ((Animator)GetComponent(typeof(Animator))).speed;	
	}
		
	public virtual Boolean isPlayingWaitFinish(){
		float normalized=((Animator)GetComponent(typeof(Animator))).GetCurrentAnimatorStateInfo(0).normalizedTime;
		return normalized>=1?false:true;
	}

	public virtual Boolean isPlaying(){
		float normalized=((Animator)GetComponent(typeof(Animator))).GetCurrentAnimatorStateInfo(0).normalizedTime;
		return (((Animator)GetComponent(typeof(Animator))).GetCurrentAnimatorStateInfo(0).loop==true?true:(normalized>=1?false:true));
	}

	public virtual void Play(String anim){
		// Names not in the cache, including every name before Start fills it, are only logged, and
		// "default" not even that.
		if(!clipLengths.ContainsKey(anim)){
			if(anim!="default")Debug.Log("Animation not found: "+anim+"->"+this.name);
		}
		else{
			animationName=anim;
			float desde=0;
			// Above time scale 32 the state starts at normalized time 1, except for explota.
			if(anim!="explota" && Time.timeScale>32)desde=1;
			((Animator)GetComponent(typeof(Animator))).Play(anim,-1,desde);
		}
	}

	public virtual float Play(String anim,int x, float y){
		animationName=anim;
		float animTime=1;
		if(clipLengths.ContainsKey(anim)){
			animTime=clipLengths[anim];
			float gettime=1;
			// Example: a 2 s clip with y = 3 gives time 1.5, which is passed as the start time,
			// and the method returns the 1 s overshoot. With y = 0.8 time is 0.4, below 0.5, so
			// the state starts from 0 and the method returns 1.
			float time=(y/animTime);
			if(time>1)gettime=(time-1)*animTime;
			if(time<0.5)time=0;
			float desde=time;
			if(anim!="explota" && Time.timeScale>32)desde=1;
			((Animator)GetComponent(typeof(Animator))).Play(anim,x,desde);
			return gettime;
		}			
		else return 0;
	}

	public virtual void Start(){
		if(started)return;
		if(((Animator)GetComponent(typeof(Animator))).runtimeAnimatorController){
			AnimationClip[] animationclips=((Animator)GetComponent(typeof(Animator))).runtimeAnimatorController.animationClips;
			foreach(AnimationClip ua in animationclips){
				// A repeated clip name keeps the length of the last clip listed.
				clipLengths[ua.name]=ua.length;
			}
		}
		started=true;

	}
	public virtual void Update () {}

	public virtual void Main (){}
}
