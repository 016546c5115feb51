/*
 * A video player button whose role is its type string. Pressing the left button shows the pushed
 * sprite. Releasing it acts through the VideoplayerController found as Videoplayer: send calls
 * askSend, stop stops, play starts playback, pause pauses, and sendYes or sendNo call sendVideo or
 * hideSend.
 */
using UnityEngine;
using System;
[Serializable]
public class videoplayerButtonInterface : MonoBehaviour {
	public string type;
	public storyController sc;
	public Sprite pauseButton;
	public Sprite playButton;
	public Sprite stopButton;
	public Sprite pauseButtonPush;
	public Sprite playButtonPush;
	public Sprite stopButtonPush;
	public Sprite shockNormal;
	public Sprite shockPress;
	private Boolean isPlaying;
	public virtual void Start () {}

	public virtual void Update () {}

	public virtual void send (){
	}

	public virtual void play (){
        GameObject parentMain=main.getObject("videoSceneContainer").transform.GetChild(0).gameObject;	
		VideoplayerController videoplayer=(VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController));
		videoplayer.play();
	}

	public virtual void stop (){
		VideoplayerController videoplayer=(VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController));
		videoplayer.stop();
	}

	public virtual void OnMouseExit () {
		// Leaving the button restores the normal sprite for play, pause and stop; send keeps its
		// pressed sprite until released.
		if(type=="play")((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=playButton;
		if(type=="pause")((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=pauseButton;
		if(type=="stop")((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=stopButton;
	}

	public virtual void OnMouseOver () {
		if (Input.GetMouseButtonDown(0)){
			// sendYes and sendNo have no pushed sprite.
			if(type=="send")((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=shockPress;
			if(type=="play")((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=playButtonPush;
			if(type=="pause")((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=pauseButtonPush;
			if(type=="stop")((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=stopButtonPush;
		}
		// Release is checked after press, so a click whose press and release land in the same
		// frame still ends on the released sprite.
		if (Input.GetMouseButtonUp(0)){
			if(type=="send"){
				if(type=="send")((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=shockNormal;
				VideoplayerController cameraText=(VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController));
				// The send button returns to shockNormal before askSend runs.
				cameraText.askSend();
			}
			else if(type=="stop"){
				((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=stopButton;
				stop();
			}
			else if(type=="play"){
				((SpriteRenderer)this.GetComponent(typeof(SpriteRenderer))).sprite=pauseButton;
				// Playing turns this button into the pause button by rewriting type, so the next
				// release pauses.
				type="pause";
				play();
			}			
			else if(type=="pause"){
				VideoplayerController videoplayer=(VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController));
				videoplayer.pause();
			}
			else{
				if(type=="sendYes")((VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController))).sendVideo();
				if(type=="sendNo")((VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController))).hideSend();
			}
		}		
	}
	
	public virtual void Main (){}

}
