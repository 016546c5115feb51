/*
 * Drives one desktop notification entry for an incoming chat or email. init must run after type,
 * position and, for chats, expand are set: it reads the wait for this type from genericConfig,
 * resets the alpha values, starts a slide-in and picks the sound, and for chats it loads the
 * speaker image from the story data. Each Update rings chats, blinks emails, slides the entry in
 * and dismisses chats once their wait has passed. Accept and dismiss both free the position slot
 * in desktopNotification and destroy the entry.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
[Serializable]
public class notificationInterface : MonoBehaviour {
	public string type;
	public int position;
	public Hashtable expand;
	public AudioClip emailSound;
	public AudioClip chatSound;
	public SpriteRenderer image1;
	public SpriteRenderer image2;
	public SpriteRenderer image3;
	public SpriteRenderer image4;
	public SpriteRenderer image5;
	public TextMeshPro imageText;
	bool startMoving;
	float startMovingTime;
	bool configured;
	Hashtable cfg;
	float dismissTime;
	GameObject noiseGO;
	float lastRing;
	float initTime;
	float timeFade;
	float fadeCount;
	bool fadeStatusUp;
	public notificationInterface(){
		type=string.Empty;
		timeFade=1;
	}
	/// <summary>
	/// A count of 1 hides the badge and its background; any other value shows both, for example 3
	/// shows "3".
	/// </summary>
	public virtual void updateNumber(int currentInt){
		if(currentInt==1){
			transform.Find("desktopNotificationEntryNumber").gameObject.SetActive(false);
			transform.Find("desktopNotificationEntryNumberBg").gameObject.SetActive(false);
		}
		else{
			transform.Find("desktopNotificationEntryNumber").gameObject.SetActive(true);
			((TextMeshPro)transform.Find("desktopNotificationEntryNumber").GetComponent(typeof(TextMeshPro))).text=currentInt.ToString();
			transform.Find("desktopNotificationEntryNumberBg").gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Rings at most once every 4 seconds of myTime, and only while the AudioSource is idle and the
	/// player is available.
	/// </summary>
	public virtual void ring(){
		if(main.endingGame)return;
		if(noiseGO==null)noiseGO=main.getObject("chatNotificationNoise");
		if(myTime.time-lastRing>4 && !((AudioSource)GetComponent(typeof(AudioSource))).isPlaying && main.@object.playerAvailable()){
			GameObject go=main.getObject("chatNotificationNoiseRight");
			if(main.@object.getDirection()=="right"){
				((AudioSource)GetComponent(typeof(AudioSource))).Play();
				// Facing right, the sound starts and the noise marker moves to the
				// chatNotificationNoiseRight anchor; otherwise the marker sits 30 units left of
				// and 10 units above this entry.
				noiseGO.transform.position=noiseGO.transform.position.SetX((go.transform.position.x));
				noiseGO.transform.position=noiseGO.transform.position.SetY((go.transform.position.y));
			}
			else{
				noiseGO.transform.position=noiseGO.transform.position.SetX((transform.position.x-30));
				noiseGO.transform.position=noiseGO.transform.position.SetY((transform.position.y+10));
			}
			// Apart from the direction test, the sound also plays whenever no chat window is
			// active.
			if(((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).actives==0)((AudioSource)GetComponent(typeof(AudioSource))).Play();
			((Animator)noiseGO.GetComponent(typeof(Animator))).Play("suena",-1,0);
			// The noise animation restarts from frame 0 on each ring, and lastRing starts the next
			// 4-second gap.
			lastRing=myTime.time;
		}
	}
	public virtual void accept(){
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
		if(type=="email"){
			((desktopButton)main.getObject("desktopEmail").GetComponent(typeof(desktopButton))).openApp();
			((EmailController)main.getObject("Email").GetComponent(typeof(EmailController))).showIncoming();
		}
		if(type=="chat"){
			((desktopButton)main.getObject("desktopChat").GetComponent(typeof(desktopButton))).openApp();
			((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).startChat(expand["id"] as string,expand["sc"] as storyController);
		}
		((desktopNotificationInterface)main.getObject("desktopNotification").GetComponent(typeof(desktopNotificationInterface))).dismiss(position);
		// The position slot is freed before the entry is destroyed.
		Destroy(gameObject);
	}
	/// <summary>
	/// Blinks the email images and text after initTime, set to 100 by init, counts down below 0.
	/// timeFade falls 4 per second, so each half of a blink lasts 0.25 s: alpha goes 1 to 0, then 0
	/// to 1. After the second fade-in fadeCount is 2 and initTime goes back to 100. fadeCount is
	/// never reset, so each later pause ends with a single blink.
	/// </summary>
	void updateEMailStatus(){
		initTime-=myTime.deltaTime;
		if(initTime<0){
			float alpha=timeFade;
			if(fadeStatusUp)alpha=(1-timeFade);
			Color c1=image1.color;
			c1.a=alpha;
			image1.color=c1;
			Color c2=image2.color;
			c2.a=alpha;
			image2.color=c2;
			Color c3=image3.color;
			c3.a=alpha;
			image3.color=c3;
			Color c4=image4.color;
			c4.a=alpha;
			image4.color=c4;
			Color c5=image5.color;
			c5.a=alpha;
			image5.color=c5;
			Color c6=imageText.color;
			c6.a=alpha;
			imageText.color=c6;
			timeFade-=(myTime.deltaTime*4);
			if(timeFade<0){
				if(fadeStatusUp){
					fadeCount+=1;
					fadeStatusUp=false;
					if(fadeCount>1)initTime=100;
				}
				else fadeStatusUp=true;
				timeFade=1;
			}
		}
	}
	public virtual void Update(){
		if(type=="chat" && !main.endingGame)ring();
		if(type=="email")updateEMailStatus();
		// startMovingTime keeps running after the slide ends, so it also serves as the entry's age
		// for the chat timeout.
		if(configured)if(startMovingTime>dismissTime && type=="chat")dismiss();
		// When paused, unscaled time is used so the slide and the timeout keep going.
		if(Time.timeScale==0)startMovingTime+=main.@object.getUnscaledDelta();
		else startMovingTime+=myTime.deltaTime;
		if(!startMoving)return;
		// The slide lasts 0.5 s and eases x from 0.8 to 0. At 0.25 s the percentage is 0.5, and
		// past 1 the entry snaps to x 0 and stops moving.
		float percentage=(startMovingTime/0.5f);
		float pos=Mathfx.Berp(.8f,0,percentage);
		transform.localPosition=transform.localPosition.SetX(pos);
		if(percentage>1){
			transform.localPosition=transform.localPosition.SetX(0);
			startMoving=false;
		}
	}
	public virtual void init(){
		// The key is looked up exactly as spelled here; cfg must hold a numeric entry for each
		// type used.
		cfg=main.genericConfig["notificactionWait"] as Hashtable;
		initTime=100;
		Color c1=image1.color;
		c1.a=1;
		image1.color=c1;
		Color c2=image2.color;
		c2.a=1;
		image2.color=c2;
		Color c3=image3.color;
		c3.a=1;
		image3.color=c3;
		Color c4=image4.color;
		c4.a=1;
		image4.color=c4;
		Color c5=image5.color;
		c5.a=1;
		image5.color=c5;
		Color c6=imageText.color;
		c6.a=1;
		imageText.color=c6;
		startMoving=true;
		startMovingTime=0;
		configured=true;
		dismissTime=Boo.Lang.Runtime.RuntimeServices.UnboxSingle(cfg[type]);
		// An email plays its sound once here and returns, skipping the image setup; a chat leaves
		// playback to ring.
		if(type=="chat")((AudioSource)GetComponent(typeof(AudioSource))).clip=chatSound;
		else{
			((AudioSource)GetComponent(typeof(AudioSource))).clip=emailSound;
			((AudioSource)GetComponent(typeof(AudioSource))).Play();
			return;
		}
		storyController sc=(storyController)expand["sc"];
		// The speaker image comes from the config name of chat entry "1", looked up in the story's
		// chatConfig table.
		Hashtable current=(Hashtable)((Hashtable)sc.getStoryData()["chats"])[expand["id"]];
		Hashtable f1=(Hashtable)current["1"];
		string chatConfig=f1["config"] as string;
		Hashtable go1=sc.getStoryData();
		string imageSrcFirst=((Hashtable)((Hashtable)go1["chatConfig"])[chatConfig])["image"] as string;
		Texture2D texCode=main.loadImage(imageSrcFirst);
		Rect rec=new Rect(0,0,texCode.width,texCode.height);
		// The sprite uses a centred pivot and 100 pixels per unit.
		Sprite conversatorImage=Sprite.Create(texCode,rec,new Vector2(0.5f,0.5f),100);
		((SpriteRenderer)transform.Find("desktopNotificationEntryImage").GetComponent(typeof(SpriteRenderer))).sprite=conversatorImage;
		// Chats start with the count background hidden; updateNumber can show it later.
		transform.Find("desktopNotificationEntryNumberBg").gameObject.SetActive(false);
	}
	public virtual void clickDismiss(){
		// With notRepeatOnCancel set, canceled is written into the shared expand table before
		// dismiss passes it to dismissChat.
		if(expand!=null && Boo.Lang.Runtime.RuntimeServices.ToBool(expand["notRepeatOnCancel"]))expand["canceled"]=true;
		dismiss();
	}
	public virtual void dismiss(){
		((desktopNotificationInterface)main.getObject("desktopNotification").GetComponent(typeof(desktopNotificationInterface))).dismiss(position);
		// Dismissing an email calls install on desktopEmail, and dismissing a chat hands the entry
		// to ChatController.dismissChat.
		if(type=="email")((installAppInterface)main.getObject("desktopEmail").GetComponent(typeof(installAppInterface))).install();
		if(type=="chat")((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).dismissChat(expand,expand["sc"] as storyController);
		Destroy(gameObject);
	}
	public virtual void Main(){
	}
}
