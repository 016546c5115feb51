/*
 * Covers the screen while an action runs. toBlack picks two animation frames and a caption for the
 * action type and zeroes the overlay alphas. Update then fades the background in, plays door
 * sounds for work and buy, fades animation and caption in, and swaps the frames every second.
 * toWhite fades everything out and parks the object.
 */
using UnityEngine;
using TMPro;
using System;


[Serializable]
public class blackScreenInterface : MonoBehaviour {
	/// <summary>
	/// States handled by Update: black, waitSoundExit1, waitSoundExit2, showAnimation, animation,
	/// white, and String.Empty for idle.
	/// </summary>
	private string mode;
	private SpriteRenderer childSprite;
	public Sprite buyFrame1;
	public Sprite buyFrame2;
	public Sprite sickFrame1;
	public Sprite sickFrame2;
	public Sprite sleepFrame1;
	public Sprite sleepFrame2;
	public Sprite workFrame1;
	public Sprite workFrame2;
	public SpriteRenderer peole1;
	public SpriteRenderer peole2;
	/// <summary>
	/// Seconds since the last frame swap; toBlack sets it to 10 so the first frame appears on the
	/// next Update.
	/// </summary>
	public float lastFrame;
	private Sprite frame1;
	private Sprite frame2;
	private int frameCount;
	private TextMeshPro textContainer;
	private string actionType;
	private AudioSource audioSource;
	private SpriteRenderer mySprite;
	/// <summary>
	/// Clears only the background and animation sprites, leaving the caption and people sprites as
	/// they are.
	/// </summary>
	public virtual void setTransparent (){
		int a=0;
		Color color;
		color=mySprite.color;
		color.a=a;
		mySprite.color=color;
		a=0;
		color=childSprite.color;
		color.a=a;
		childSprite.color=color;
	}
	public virtual float getAlphaState(){
		return childSprite.color.a;
	}
	public virtual float getBgAlphaState(){
		return mySprite.color.a;
	}
	public virtual String getMode (){
		return mode;
	}
	public virtual void toBlack(String type){
		mode="black";
		actionType=type;
		// An unmatched type keeps the previous frames and caption.
		if(type=="work"){
			frame1=workFrame1;
			frame2=workFrame2;
			textContainer.text=(String)main.@object.getString("interface","working");
		}
		if(type=="sleep"){
			frame1=sleepFrame1;
			frame2=sleepFrame2;
			textContainer.text=(String)main.@object.getString("interface","sleeping");
		}
		if(type=="buy"){
			frame1=buyFrame1;
			frame2=buyFrame2;
			textContainer.text=(String)main.@object.getString("interface","buying");
		}
		if(type=="sick"){
			frame1=sickFrame1;
			frame2=sickFrame2;
			textContainer.text=(String)main.@object.getString("interface","resting");
		}
		if(type=="peole"){
			frame1=null;
			frame2=null;
			textContainer.text="?????";
		}
		if(type==String.Empty){
			frame1=null;
			frame2=null;
			textContainer.text=String.Empty;
		}
		// The overlays start invisible so showAnimation can fade them in, while the background
		// keeps its current alpha and rises from there.
		int a=0;
		Color color;
		color=textContainer.color;
		color.a=a;
		textContainer.color=color;
		a=0;
		color=childSprite.color;
		color.a=a;
		childSprite.color=color;
		a=0;
		color=peole1.color;
		color.a=a;
		peole1.color=color;
		a=0;
		color=peole2.color;
		color.a=a;
		peole2.color=color;
		lastFrame=10;
	}

	public virtual void toWhite(){
		// For work and buy the door controller gets changeWaitToClose(2) and clickWork before
		// actionType is cleared.
		if(actionType=="work" || actionType=="buy"){
			((doorController)main.getObject("door").GetComponent(typeof(doorController))).changeWaitToClose(2);
			((doorController)main.getObject("door").GetComponent(typeof(doorController))).clickWork();
		}
		actionType=String.Empty;
		mode="white";
	}
	
	public virtual void Start () {
		childSprite=(SpriteRenderer)transform.Find("animation").gameObject.GetComponent(typeof(SpriteRenderer));
		textContainer=(TextMeshPro)transform.Find("blackScreenText").gameObject.GetComponent(typeof(TextMeshPro));
		int a=0;
		Color color=textContainer.color;
		color.a=a;
		textContainer.color=color;
		mySprite=(SpriteRenderer)this.GetComponent(typeof(SpriteRenderer));
	}

	public virtual void Update (){
		if(mode!=String.Empty){
			// Runs in every non-idle state, so the frames keep alternating through the fades.
			lastFrame+=main.@object.getUnscaledDelta();
			if(lastFrame>1){
				frameCount++;
				if(frameCount>1)frameCount=0;
				lastFrame=0;
				if(frameCount==0)childSprite.sprite=frame1;
				if(frameCount==1)childSprite.sprite=frame2;
			}
		}
		// The state checks run from later states to earlier ones, so a state set further down is
		// only handled on the next frame and at most one step happens per Update.
		if(mode=="showAnimation"){
			// Alpha rises by the frame delta, so this fade takes about one second. The caption
			// follows the animation and, for peole, both people sprites follow the caption.
			var a=childSprite.color.a+main.@object.getUnscaledDelta();
			Color color=childSprite.color;
			color.a=a;
			childSprite.color=color;
			var a2=childSprite.color.a;
			Color color2=textContainer.color;
			color2.a=a2;
			textContainer.color=color2;
			if(actionType=="peole"){
				var a3=textContainer.color.a;
				Color color3=peole1.color;
				color3.a=a3;
				peole1.color=color3;
				var a4=textContainer.color.a;
				Color color4=peole2.color;
				color4.a=a4;
				peole2.color=color4;
			}
			// The animation state has no branch of its own; it holds until toWhite.
			if(childSprite.color.a>=1)mode="animation";
		}
		if(mode=="waitSoundExit2"){
			// For buy and work the timeSound source plays and gets addModify("up") before the
			// animation shows.
			if(actionType=="buy" || actionType=="work"){
				((AudioSource)main.getObject("timeSound").GetComponent(typeof(AudioSource))).Play();
				((AudioController)main.getObject("timeSound").GetComponent(typeof(AudioController))).addModify("up");
			}
			mode="showAnimation";
		}
		// The second sound starts only once the first one has finished playing.
		if(mode=="waitSoundExit1"&&!audioSource.isPlaying){
			audioSource=main.playSoundFromResources("alpha/Cerrarcasa",0.7f);
			mode="waitSoundExit2";
		}
		if(mode=="black"){
			var a=mySprite.color.a+main.@object.getUnscaledDelta();
			Color color=mySprite.color;
			color.a=a;
			mySprite.color=color;
			if(mySprite.color.a>=1){
				if(actionType=="work"||actionType=="buy"){
					audioSource=main.playSoundFromResources("alpha/Abrircasa",0.9f);
					mode="waitSoundExit1";
				}
				else mode="showAnimation";
			}
		}
		if(mode=="white"){
			var a=mySprite.color.a-main.@object.getUnscaledDelta();
			Color color=mySprite.color;
			color.a=a;
			mySprite.color=color;
			if(actionType=="peole"){
				var a2=mySprite.color.a;
				Color color2=peole1.color;
				color2.a=a2;
				peole1.color=color2;
				var a3=peole1.color.a;
				Color color3=peole2.color;
				color3.a=a3;
				peole2.color=color3;
			}
			var a4=mySprite.color.a;
			Color color4=childSprite.color;
			color4.a=a4;
			childSprite.color=color4;
			var a5=childSprite.color.a;
			Color color5=textContainer.color;
			color5.a=a5;
			textContainer.color=color5;
			if(actionType=="peole"){
				var a6=textContainer.color.a;
				Color color6=peole1.color;
				color6.a=a6;
				peole1.color=color6;
				var a7=textContainer.color.a;
				Color color7=peole2.color;
				color7.a=a7;
				peole2.color=color7;
			}
			// Once the background is fully transparent the screen goes idle and is moved to y
			// 20000.
			if(mySprite.color.a<=0){
				mode=String.Empty;
				int y=20000;
				Vector3 position=this.transform.position;
				position.y=y;
				this.transform.position=position;
			}
		}
	}
	public virtual void Main (){}
}
