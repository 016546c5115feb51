/*
 * Drives an in-game video player that replays a recorded moment of a story and lets the player
 * send it for a scripted reply. loadVideo keeps the recording hashtable, copies a VHS effect onto
 * the player camera and calls stop, which rebuilds the scene through playVideo and then pauses its
 * script controller. play rebuilds the scene and leaves it running. playVideo clones a story
 * template under videoSceneContainer, restores each recorded object's state and runs the recorded
 * script on the clone. sendVideo picks a reply at once, while Update runs the playback clock and,
 * three seconds after a send, shows that reply and runs its events. collectData and setData carry
 * the loaded story and the sent-video log through a save.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections;
using TMPro;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class VideoplayerController : AppController
{
	/// <summary>
	/// Log of sent recordings, keyed by story id, an underscore and the recording key built in
	/// sendVideo, each set to true. It is created lazily in sendVideo or replaced by setData.
	/// </summary>
	Hashtable videosSent;

	/// <summary>
	/// Story id mapped to the main.monkeyDay value of the last send that found a reply entry; the
	/// onlyOneVideo rule compares against it.
	/// </summary>
	Hashtable lastSent;

	storyController sc;

	/// <summary>
	/// The recording's sceneId, set by loadVideo; sendVideo starts its recording key from it.
	/// </summary>
	string scene;

	/// <summary>
	/// Outcome and message decided by sendVideo and shown by Update once the three-second send
	/// delay has passed.
	/// </summary>
	bool sendSuccess;

	string sendText;

	/// <summary>
	/// Events from the chosen reply entry; Update passes them to processEvents only when
	/// sendSuccess is true.
	/// </summary>
	Array sendEvents;

	/// <summary>
	/// True from sendVideo until Update has shown the response; sendInitTime counts the unscaled
	/// seconds since the send.
	/// </summary>
	bool sendInit;

	float sendInitTime;

	int pauseNextFrame;

	/// <summary>
	/// The recording hashtable; its keys read here are sceneId, sceneCam, effectName, nightVision,
	/// isValid, hour, status, script and internalVar to internalVar4.
	/// </summary>
	Hashtable originalReference;

	/// <summary>
	/// Frame counter started at 1 by loadVideo; Update raises it by one per frame and, on reaching
	/// 10, disables the player camera and resets it to 0.
	/// </summary>
	int waitOneFrame;

	Array originalScene;

	Array originalStatus;

	String originalStoryName;

	String originalSceneName;

	/// <summary>
	/// The storyController passed into loadVideo or playVideo; checkVideo compares story ids
	/// against it and addText binds text to it.
	/// </summary>
	storyController originalOriginalSC;

	/// <summary>
	/// True while the replay clock runs; pause toggles it and stop clears it.
	/// </summary>
	bool isPlaying;

	float isPlayingTime;

	public Sprite disabledSpr;

	public Sprite standardSpr;

	public Shader defaultMaterial;

	public Shader nightMaterial;

	/// <summary>
	/// Script controller of the cloned scene, read at the end of playVideo so that pause can toggle
	/// it.
	/// </summary>
	ScriptController activeController;

	/// <summary>
	/// Only lastSent is created here; videosSent stays null until sendVideo or setData fills it.
	/// </summary>
	public VideoplayerController() => lastSent = new Hashtable();

	public override void restart()
	{
		// Resets the shared send counter that sendVideo raises toward the 12-send achievement.
		main.sendVideos = 0;
	}

	/// <summary>
	/// Closes the player through its close button when a video is loaded, the send button is still
	/// enabled (no send pending) and the given story matches the loaded one.
	/// </summary>
	public override void checkVideo(storyController sc)
	{
		// Nothing has been loaded yet, so there is nothing to close.
		if (!(bool)originalOriginalSC)
			return;
		// A disabled send button means a send is in progress; the player stays open.
		if (!((BoxCollider)main.getObject("videoplayerSendButton").GetComponent(typeof(BoxCollider))).enabled)
			return;
		if (originalOriginalSC.getStoryId() != sc.getStoryId())
			return;
		((closeButton)main.getObject("VideoplayerBar/close").GetComponent(typeof(closeButton)))
			.closeMe();
	}

	/// <summary>
	/// Save data holds the cloned scene's story id, if any, and the whole sent-video table.
	/// </summary>
	public override Hashtable collectData()
	{
		Hashtable a = new Hashtable();
		if ((bool)sc)
			a["sc"] = sc.getStoryId();
		a["videosSent"] = videosSent;
		return a;
	}

	/// <summary>
	/// Restores a save: with a story id it looks up the story, reloads its recorded video through
	/// loadVideo and then restores the sent log.
	/// </summary>
	public override void setData(Hashtable data)
	{
		if (data == null)
			return;
		// A missing or empty story id skips reloading the video but still restores videosSent.
		if (RuntimeServices.ToBool(data["sc"]))
		{
			sc = (storyController)main
				.@object
				.getStory((string)RuntimeServices.Coerce(data["sc"], typeof(string)));
			loadVideo(sc.getRecordedVideo(), data["sc"] as string, sc);
		}
		// This replaces any table built in sendVideo, so sends made before the load are forgotten.
		videosSent = (Hashtable)RuntimeServices.Coerce(data["videosSent"], typeof(Hashtable));
		((Camera)main.getObject("videoSceneContainerCam").GetComponent(typeof(Camera)))
			.enabled = true;
	}

	public override void hideSend()
	{
		main.getObject("videoplayerConfirmation").SetActive(false);
	}

	/// <summary>
	/// Hides the result of any earlier send before showing the confirmation prompt.
	/// </summary>
	public override void askSend()
	{
		main.getObject("videplayerSendingResponse").SetActive(false);
		main.getObject("videoplayerSendingGreen").SetActive(false);
		main.getObject("videoplayerSendingRed").SetActive(false);
		main.getObject("videoplayerConfirmation").SetActive(true);
	}

	/// <summary>
	/// Decides the reply to a send right away and stores it in sendSuccess, sendText and
	/// sendEvents; Update shows it after three seconds. The send button stays disabled and the
	/// cursor locked until playVideo and Update undo them.
	/// </summary>
	public override void sendVideo()
	{
		main.getObject("videoplayerConfirmation").SetActive(false);
		((SpriteRenderer)main.getObject("videoplayerSendButton").GetComponent(typeof(SpriteRenderer)))
			.sprite = disabledSpr;
		((BoxCollider)main.getObject("videoplayerSendButton").GetComponent(typeof(BoxCollider)))
			.enabled = false;
		Screen.lockCursor = true;
		((SpriteRenderer)main.getObject("mouse").GetComponent(typeof(SpriteRenderer))).enabled = false;
		main.getObject("videplayerSendingText").SetActive(true);
		main.getObject("videoplayerSendingAnimation").SetActive(true);
		((Animator)main.getObject("videoplayerSendingAnimation").GetComponent(typeof(Animator)))
			.Play("gira");
		((locationText)main.getObject("videplayerSendingText").GetComponent(typeof(locationText)))
			.setText("videoplayer_sending~");
		// Starts the countdown that Update checks; it is set before every early return below, so
		// Update always shows some response.
		sendInit = true;
		sendInitTime = 0;
		Hashtable storyData = sc.getStoryData();
		Array array = null;
		// Builds the recording key. For example a sceneId of "kitchen" with nightVision gives
		// "kitchen_night", and with isValid set and a recordings entry "kitchen_night_isValid" the
		// key becomes that.
		string text = scene;
		if (string.IsNullOrEmpty(text))
			text = "randomGeneratedScene";
		if (text == string.Empty)
			text = "default";
		// A "default" scene seen from camera 2 becomes "default3"; camera 0 stays "default".
		int num = (int)RuntimeServices.UnboxInt32(originalReference["sceneCam"]);
		if (text == "default" && num != 0)
			text += (num + 1).ToString();
		if (RuntimeServices.ToBool(originalReference["nightVision"]))
			text += "_night";
		// A valid recording prefers a key-specific _isValid entry and falls back to a plain
		// isValid entry, which replaces the whole key.
		if (RuntimeServices.ToBool(originalReference["isValid"]) && storyData["recordings"] != null)
		{
			if (RuntimeServices.ToBool(((Hashtable)storyData["recordings"])[text + "_isValid"]))
				text += "_isValid";
			else if (RuntimeServices.ToBool(((Hashtable)storyData["recordings"])["isValid"]))
				text = "isValid";
		}
		Hashtable val = (Hashtable)storyData["recordings"];
		Hashtable reply = null;
		if (videosSent == null)
			videosSent = new Hashtable();
		// Whether this key is logged as sent at the end; it stays true for the first two failure
		// branches and is set false by the onlyOneVideo branch.
		bool flag = true;
		Array array2 = new Array();
		// A story-level defaultVideoResponse is run through processConditions first; if any
		// condition matches it overrides every recording.
		if (RuntimeServices.ToBool(((Hashtable)storyData["metadata"])["defaultVideoResponse"]))
			array2 = main.@object.processConditions(
				(Array)RuntimeServices.Coerce(((Hashtable)storyData["metadata"])["defaultVideoResponse"], typeof(Array)),
				sc,
				string.Empty
			);
		// The checks run in order: forced default response, already-sent key, no recording for the
		// key, one reply per day, then the recording's own reply.
		if (array2.length > 0)
		{
			sendSuccess = false;
			sendText = (string)RuntimeServices.Coerce(((Hashtable)array2[0])["text"], typeof(string));
		}
		else if (RuntimeServices.ToBool(
			   videosSent[
					sc.getStoryId() + "_" + text
				]
			))
		{
			sendSuccess = false;
			sendText = "videoplayer_videoAlreadySent~";
			if (RuntimeServices.ToBool(((Hashtable)storyData["metadata"])["repeatedVideo"]))
			{
				sendText = (string)RuntimeServices.Coerce(
					((Hashtable)storyData["metadata"])["repeatedVideo"],
					typeof(string)
				);
			}
		}
		else if (
			!RuntimeServices.ToBool(storyData["recordings"])
			|| string.IsNullOrEmpty(text)
			|| !RuntimeServices.ToBool(val[text])
		)
		{
			sendSuccess = false;
			sendText = "videoplayer_defaultResponse~";
			// Without an "anything" entry the method returns here, so sendVideos is not raised and
			// nothing is logged as sent.
			if (val == null || !RuntimeServices.ToBool(val["anything"]))
				return;
			Debug.Log("Cogemos video por defecto");
			reply = (Hashtable)val["anything"];
		}
		else if (
			RuntimeServices.ToBool(((Hashtable)storyData["metadata"])["onlyOneVideo"])
			&& RuntimeServices.ToBool(lastSent[sc.getStoryId()])
			&& RuntimeServices.EqualityOperator(lastSent[sc.getStoryId()], main.monkeyDay)
		)
		{
			sendSuccess = false;
			sendText = (string)RuntimeServices.Coerce(
				((Hashtable)storyData["metadata"])["onlyOneVideo"],
				typeof(string)
			);
			flag = false;
		}
		else
			reply = (Hashtable)val[text];
		// The recording's own entry, or the "anything" one, gives the reply.
		if (reply != null)
		{
			Hashtable hashtable = reply;
			array = (Array)RuntimeServices.Coerce(hashtable["events"], typeof(Array));
			// A success value given as an array is run through processConditions and the first
			// result's success flag is used; otherwise the value itself is unboxed.
			if (hashtable["success"] is Array)
			{
				Debug.Log((Array)hashtable["success"]);
				Array array3 = (Array)hashtable["success"];
				Array array4 = main.@object.processConditions(array3, sc, string.Empty);
				sendSuccess = RuntimeServices.UnboxBoolean(((Hashtable)array4[0])["success"]);
			}
			else
				sendSuccess = RuntimeServices.UnboxBoolean(hashtable["success"]);
			// Text follows the same rule as success: an array takes the first matching condition's
			// text.
			if (hashtable["text"] is Array)
			{
				Array array5 = main.@object.processConditions(
					(Array)hashtable["text"],
					sc,
					string.Empty
				);
				sendText = (string)RuntimeServices.Coerce(((Hashtable)array5[0])["text"], typeof(string));
			}
			else
				sendText = (string)RuntimeServices.Coerce(hashtable["text"], typeof(string));
			// Only a reply entry stores the day and the events. Update runs sendEvents only when
			// sendSuccess is true.
			lastSent[sc.getStoryId()] = main.monkeyDay;
			sendEvents = array;
			// A reply entry logs the key only when it succeeds, so a failed reply can be sent
			// again.
			flag = sendSuccess;
		}
		main.sendVideos++;
		// Every send that reaches this point counts, including refused ones; the twelfth sets
		// achievement L24.
		if (main.sendVideos >= 12)
			main.@object.setAchievement("L24");
		// The "default" key is never logged; "default2" and other camera variants are.
		if (flag && text != "default")
			videosSent[
				sc.getStoryId() + "_" + text
			] = true;
	}

	/// <summary>
	/// Rebuilds the scene from the stored recording and starts it running with the clock reset.
	/// </summary>
	public override void play()
	{
		clearText();
		playVideo(originalReference, originalStoryName, originalOriginalSC);
	}

	/// <summary>
	/// Toggles the cloned scene's script pause together with isPlaying, so the clock in Update
	/// stops and resumes with it.
	/// </summary>
	public override void pause()
	{
		((TemplateScriptController)activeController).setPause();
		isPlaying = !isPlaying;
	}

	/// <summary>
	/// Rebuilds the scene so it starts fresh, then pauses it, puts the play button back to its play
	/// state and turns the player camera and VHS frame off.
	/// </summary>
	public override void stop()
	{
		playVideo(originalReference, originalStoryName, originalOriginalSC);
		// playVideo has just placed the new clone under videoSceneContainer; its first child is
		// paused here.
		GameObject gameObject = main.getObject("videoSceneContainer")
			.transform
			.GetChild(0)
			.gameObject;
		((TemplateScriptController)((storyController)gameObject.GetComponent(typeof(storyController))).getActiveScriptController()).setPause();
		((videoplayerButtonInterface)main.getObject("videoplayerPlayButton").GetComponent(typeof(videoplayerButtonInterface)))
			.type = "play";
		((SpriteRenderer)main.getObject("videoplayerPlayButton").GetComponent(typeof(SpriteRenderer)))
			.sprite = ((videoplayerButtonInterface)main.getObject("videoplayerPlayButton").GetComponent(typeof(videoplayerButtonInterface))).playButton;
		isPlaying = false;
		((Camera)GameObject.Find("videoSceneContainerCam").GetComponent(typeof(Camera)))
			.enabled = false;
		// The VHS component is checked for existence before frameDisabled is set.
		if ((bool)(postVHSPro)GameObject.Find("videoSceneContainerCam").GetComponent(typeof(postVHSPro)))
			((postVHSPro)GameObject.Find("videoSceneContainerCam").GetComponent(typeof(postVHSPro)))
				.frameDisabled = true;
		clearText();
	}

	/// <summary>
	/// Copies every postVHSPro setting from currentFX onto vhs, then copies its
	/// ColorCorrectionCurves settings onto the curves component of vhs's object. If currentFX has
	/// no curves component, the VHS effect on vhs's object is turned off instead of being left with
	/// old curves.
	/// </summary>
	public static void enableEffect(postVHSPro vhs, postVHSPro currentFX)
	{
		vhs.bleedOn = currentFX.bleedOn;
		vhs.crtMode = currentFX.crtMode;
		vhs.crtLinesMode = currentFX.crtLinesMode;
		vhs.screenLinesNum = currentFX.screenLinesNum;
		vhs.bleedAmount = currentFX.bleedAmount;
		vhs.bleedDebugOn = currentFX.bleedDebugOn;
		vhs.bleedLength = currentFX.bleedLength;
		vhs.bleedCurveEditModeOn = currentFX.bleedCurveEditModeOn;
		vhs.bleedCurveIQSyncOn = currentFX.bleedCurveIQSyncOn;
		vhs.fisheyeOn = currentFX.fisheyeOn;
		vhs.fisheyeBend = currentFX.fisheyeBend;
		vhs.fisheyeType = currentFX.fisheyeType;
		vhs.fisheyeSize = currentFX.fisheyeSize;
		vhs.cutoffX = currentFX.cutoffX;
		vhs.cutoffY = currentFX.cutoffY;
		vhs.cutoffFadeX = currentFX.cutoffFadeX;
		vhs.cutoffFadeY = currentFX.cutoffFadeY;
		vhs.vignetteOn = currentFX.vignetteOn;
		vhs.vignetteAmount = currentFX.vignetteAmount;
		vhs.vignetteSpeed = currentFX.vignetteSpeed;
		vhs.noiseLinesMode = currentFX.noiseLinesMode;
		vhs.noiseLinesNum = currentFX.noiseLinesNum;
		vhs.noiseQuantizeX = currentFX.noiseQuantizeX;
		vhs.filmgrainOn = currentFX.filmgrainOn;
		vhs.filmGrainAmount = currentFX.filmGrainAmount;
		vhs.signalNoiseOn = currentFX.signalNoiseOn;
		vhs.signalNoiseAmount = currentFX.signalNoiseAmount;
		vhs.signalNoisePower = currentFX.signalNoisePower;
		vhs.tapeNoiseOn = currentFX.tapeNoiseOn;
		vhs.tapeNoiseTH = currentFX.tapeNoiseTH;
		vhs.tapeNoiseAmount = currentFX.tapeNoiseAmount;
		vhs.tapeNoiseSpeed = currentFX.tapeNoiseSpeed;
		vhs.lineNoiseOn = currentFX.lineNoiseOn;
		vhs.lineNoiseAmount = currentFX.lineNoiseAmount;
		vhs.lineNoiseSpeed = currentFX.lineNoiseSpeed;
		vhs.scanLinesOn = currentFX.scanLinesOn;
		vhs.scanLineWidth = currentFX.scanLineWidth;
		vhs.linesFloatOn = currentFX.linesFloatOn;
		vhs.linesFloatSpeed = currentFX.linesFloatSpeed;
		vhs.stretchOn = currentFX.stretchOn;
		vhs.twitchHOn = currentFX.twitchHOn;
		vhs.twitchHFreq = currentFX.twitchHFreq;
		vhs.twitchVOn = currentFX.twitchVOn;
		vhs.twitchVFreq = currentFX.twitchVFreq;
		vhs.jitterHOn = currentFX.jitterHOn;
		vhs.jitterHAmount = currentFX.jitterHAmount;
		vhs.jitterVOn = currentFX.jitterVOn;
		vhs.jitterVAmount = currentFX.jitterVAmount;
		vhs.jitterVSpeed = currentFX.jitterVSpeed;
		vhs.signalTweakOn = currentFX.signalTweakOn;
		vhs.signalAdjustY = currentFX.signalAdjustY;
		vhs.signalAdjustI = currentFX.signalAdjustI;
		vhs.signalAdjustQ = currentFX.signalAdjustQ;
		vhs.signalShiftY = currentFX.signalShiftY;
		vhs.signalShiftI = currentFX.signalShiftI;
		vhs.signalShiftQ = currentFX.signalShiftQ;
		vhs.gammaCorection = currentFX.gammaCorection;
		vhs.feedbackOn = currentFX.feedbackOn;
		vhs.feedbackMode = currentFX.feedbackMode;
		vhs.feedbackThresh = currentFX.feedbackThresh;
		vhs.feedbackAmount = currentFX.feedbackAmount;
		vhs.feedbackFade = currentFX.feedbackFade;
		vhs.feedbackDebugOn = currentFX.feedbackDebugOn;
		// Fetched from vhs's object, which is expected to carry both a ColorCorrectionCurves and a
		// postVHSPro component.
		ColorCorrectionCurves colorCorrectionCurves = (ColorCorrectionCurves)vhs.GetComponent(
			typeof(ColorCorrectionCurves)
		);
		if ((bool)(ColorCorrectionCurves)
			currentFX.GetComponent(typeof(ColorCorrectionCurves)))
		{
			ColorCorrectionCurves colorCorrectionCurves2 = (ColorCorrectionCurves)
				currentFX.GetComponent(typeof(ColorCorrectionCurves));
			colorCorrectionCurves.redChannel = colorCorrectionCurves2.redChannel;
			colorCorrectionCurves.greenChannel = colorCorrectionCurves2.greenChannel;
			colorCorrectionCurves.blueChannel = colorCorrectionCurves2.blueChannel;
			colorCorrectionCurves.useDepthCorrection = colorCorrectionCurves2.useDepthCorrection;
			colorCorrectionCurves.zCurve = colorCorrectionCurves2.zCurve;
			colorCorrectionCurves.depthRedChannel = colorCorrectionCurves2.depthRedChannel;
			colorCorrectionCurves.depthGreenChannel = colorCorrectionCurves2.depthGreenChannel;
			colorCorrectionCurves.depthBlueChannel = colorCorrectionCurves2.depthBlueChannel;
			colorCorrectionCurves.saturation = colorCorrectionCurves2.saturation;
			colorCorrectionCurves.selectiveCc = colorCorrectionCurves2.selectiveCc;
			colorCorrectionCurves.selectiveFromColor = colorCorrectionCurves2.selectiveFromColor;
			colorCorrectionCurves.selectiveToColor = colorCorrectionCurves2.selectiveToColor;
			colorCorrectionCurves.mode = colorCorrectionCurves2.mode;
			colorCorrectionCurves.updateTextures = colorCorrectionCurves2.updateTextures;
			((postVHSPro)colorCorrectionCurves.GetComponent(typeof(postVHSPro))).enabled = true;
		}
		else
			((postVHSPro)colorCorrectionCurves.GetComponent(typeof(postVHSPro))).enabled = false;
	}

	/// <summary>
	/// Loads a recording into the player: it keeps the recording, copies the effect named by
	/// effectName onto the player camera, and calls stop to build a paused scene. It then aims the
	/// camera at the recorded scene camera and lets it render until Update's counter reaches 10.
	/// </summary>
	public override void loadVideo(Hashtable originalRef, string storyName, storyController originalSC)
	{
		waitOneFrame = 1;
		originalReference = originalRef;
		originalOriginalSC = originalSC;
		scene = (string)RuntimeServices.Coerce(originalRef["sceneId"], typeof(string));
		GameObject gameObject = GameObject.Find("videoSceneContainerCam");
		string effectName = (string)RuntimeServices.Coerce(originalRef["effectName"], typeof(string));
		GameObject gameObject2 = main.getObject(effectName);
		enableEffect(
			(postVHSPro)gameObject.GetComponent(typeof(postVHSPro)),
			(postVHSPro)gameObject2.GetComponent(typeof(postVHSPro))
		);
		// stop reads originalStoryName and originalReference through playVideo, so both must be
		// set before it is called.
		originalStoryName = storyName;
		stop();
		// The child at index sceneCam of the new clone is the recorded camera's scene; the player
		// camera takes its x and y and a fixed z of -400.
		GameObject gameObject3 = main.getObject("videoSceneContainer")
			.transform
			.GetChild(0)
			.GetChild((int)RuntimeServices.UnboxInt32(originalRef["sceneCam"]))
			.gameObject;
		gameObject.transform.position = new Vector3(
			x: gameObject3.transform.position.x,
			y: gameObject3.transform.position.y,
			z: -400f
		);
		((Camera)gameObject.GetComponent(typeof(Camera))).enabled = true;
		((postVHSPro)gameObject.GetComponent(typeof(postVHSPro))).frameDisabled = false;
		// Restarts the counter after stop, so Update disables the camera nine frames after this
		// call.
		waitOneFrame = 1;
		((TextMeshPro)main.getObject("videoplayertextCameraTime").GetComponent(typeof(TextMeshPro)))
			.text = "00:00";
	}

	/// <summary>
	/// Rebuilds the recorded moment: it re-enables the send button, clears any send result and
	/// moves the previous clone out. It then clones the story's template, applies each recorded
	/// object state and runs the recorded script on the clone. Everything but the recorded camera's
	/// scene is turned off, and the playback clock is restarted.
	/// </summary>
	public override void playVideo(Hashtable originalRef, string storyName, storyController originalSC)
	{
		originalReference = originalRef;
		originalStoryName = storyName;
		sc = originalSC;
		((Camera)GameObject.Find("videoSceneContainerCam").GetComponent(typeof(Camera)))
			.enabled = true;
		if ((bool)(postVHSPro)GameObject.Find("videoSceneContainerCam").GetComponent(typeof(postVHSPro)))
			((postVHSPro)GameObject.Find("videoSceneContainerCam").GetComponent(typeof(postVHSPro)))
				.frameDisabled = false;
		((SpriteRenderer)main.getObject("videoplayerSendButton").GetComponent(typeof(SpriteRenderer)))
			.sprite = standardSpr;
		((BoxCollider)main.getObject("videoplayerSendButton").GetComponent(typeof(BoxCollider)))
			.enabled = true;
		main.getObject("videplayerSendingText").SetActive(false);
		main.getObject("videoplayerSendingAnimation").SetActive(false);
		main.getObject("videplayerSendingResponse").SetActive(false);
		main.getObject("videoplayerSendingGreen").SetActive(false);
		main.getObject("videoplayerSendingRed").SetActive(false);
		// The old clone is reparented under toRemove rather than destroyed here, so later
		// GetChild(0) lookups on videoSceneContainer reach the new clone when the container held
		// only one child.
		GameObject gameObject = main.getObject("toRemove");
		GameObject gameObject2 = main.getObject("videoSceneContainer");
		if (gameObject2.transform.childCount > 0)
		{
			gameObject2.transform.GetChild(0).parent = gameObject.transform;
		}
		// The story's JSON resource gives the template name, from metadata tmpContainer, and the
		// clone's name, from metadata id.
		string json = main.getResourceFile(
			storyName + ".json"
		);
		Hashtable hashtable = JSONUtils.ParseJSON(json);
		string text = ((Hashtable)hashtable["metadata"])["tmpContainer"] as string;
		string text2 = ((Hashtable)hashtable["metadata"])["id"] as string;
		// The template object "Story" plus tmpContainer is copied, activated and placed at the
		// origin of videoSceneContainer.
		GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(
			main.getObject(
				"Story" + text
			)
		);
		gameObject3.SetActive(true);
		gameObject3.name = text2 + "Container";
		gameObject3.transform.parent = gameObject2.transform;
		gameObject3.transform.localPosition = new Vector3(
			(float)0,
			(float)0,
			(float)0
		);
		((storyController)gameObject3.GetComponent(typeof(storyController)))
			.simCamera = true;
		((storyController)gameObject3.GetComponent(typeof(storyController)))
			.setStory(hashtable, 0, true);
		((storyController)gameObject3.GetComponent(typeof(storyController)))
			.pause();
		// Only objects under the recorded camera's scene are restored; a LightController there
		// takes the recorded hour as its fixed hour.
		GameObject gameObject4 = gameObject3.transform
			.GetChild((int)RuntimeServices.UnboxInt32(originalRef["sceneCam"])).gameObject;
		if ((bool)(LightController)gameObject4.GetComponent(typeof(LightController)))
			((LightController)gameObject4.GetComponent(typeof(LightController)))
				.staticHour = (float)RuntimeServices.UnboxSingle(originalReference["hour"]);
		// Each status entry names a child by id; entries whose object cannot be found are skipped.
		foreach (object item in (Array)originalReference["status"])
		{
			Hashtable hashtable2 = (Hashtable)item;
			Transform transform = gameObject4.transform.Find((string)RuntimeServices.Coerce(hashtable2["id"], typeof(string)));
			if (!(bool)transform)
				continue;
			GameObject gameObject5 = transform.gameObject;
			// Position is written one axis at a time, re-reading the transform between writes;
			// only the y rotation is restored.
			Vector3 localPosition = gameObject5.transform.localPosition;
			localPosition.x = (float)RuntimeServices.UnboxSingle(((Hashtable)hashtable2["position"])["x"]);
			gameObject5.transform.localPosition = localPosition;
			localPosition = gameObject5.transform.localPosition;
			localPosition.y = (float)RuntimeServices.UnboxSingle(((Hashtable)hashtable2["position"])["y"]);
			gameObject5.transform.localPosition = localPosition;
			localPosition = gameObject5.transform.localPosition;
			localPosition.z = (float)RuntimeServices.UnboxSingle(((Hashtable)hashtable2["position"])["z"]);
			gameObject5.transform.localPosition = localPosition;
			Vector3 eulerAngles = gameObject5.transform.eulerAngles;
			eulerAngles.y = (float)RuntimeServices.UnboxSingle(((Hashtable)hashtable2["position"])["rotation"]);
			gameObject5.transform.eulerAngles = eulerAngles;
			if ((bool)(Renderer)gameObject5.GetComponent(typeof(Renderer)))
			{
				((Renderer)gameObject5.GetComponent(typeof(Renderer))).enabled = RuntimeServices.UnboxBoolean(hashtable2["active"]);
			}
			// A VideoHidden object is always hidden in the replay, overriding the active flag set
			// just above.
			if ((bool)(VideoHidden)gameObject5.GetComponent(typeof(VideoHidden)))
			{
				((VideoHidden)gameObject5.GetComponent(typeof(VideoHidden))).isVideo = true;
				((Renderer)gameObject5.GetComponent(typeof(Renderer))).enabled = false;
			}
			// goActive controls the whole GameObject, separately from the renderer flag above.
			gameObject5.SetActive(RuntimeServices.UnboxBoolean(hashtable2["goActive"]));
			// A recorded animation resumes at its saved normalized time with its saved speed.
			if (RuntimeServices.ToBool(hashtable2["animationName"]))
			{
				((Animator)gameObject5.GetComponent(typeof(Animator))).Play(
					hashtable2["animationName"].ToString(),
					-1,
					(float)RuntimeServices.UnboxSingle(hashtable2["animationTime"])
				);
				((Animator)gameObject5.GetComponent(typeof(Animator))).speed = (float)RuntimeServices.UnboxSingle(hashtable2["animationSpeed"]);
			}
			if ((bool)(TextController)gameObject5.GetComponent(typeof(TextController)))
			{
				((TextController)gameObject5.GetComponent(typeof(TextController)))
					.changeStoryController(originalSC);
				((TextController)gameObject5.GetComponent(typeof(TextController)))
					.restart();
			}
			// A locationTextId gets "~" appended and goes to the TextController if there is one,
			// otherwise to a locationText component.
			if (RuntimeServices.ToBool(hashtable2["locationTextId"]))
			{
				if ((bool)(TextController)gameObject5.GetComponent(typeof(TextController)))
				{
					((TextController)gameObject5.GetComponent(typeof(TextController)))
						.setText(
							hashtable2["locationTextId"] + "~",
							originalSC
						);
				}
				else
				{
					((locationText)gameObject5.GetComponent(typeof(locationText)))
						.setText(hashtable2["locationTextId"] + "~");
				}
			}
		}
		// From here sc is the clone's controller; its story number comes from the live story
		// container under storiesContainer.
		sc = (storyController)gameObject3.GetComponent(typeof(storyController));
		originalOriginalSC = originalSC;
		storyController storyController = (storyController)main
			.getObject(
				"storiesContainer/" + storyName + "Container"
			)
			.GetComponent(typeof(storyController));
		sc.setStoryNumber(storyController.getStoryNumber());
		sc.setInternalVar((string)RuntimeServices.Coerce(originalReference["internalVar"], typeof(string)));
		sc.setInternalVar2((string)RuntimeServices.Coerce(originalReference["internalVar2"], typeof(string)));
		sc.setInternalVar3((string)RuntimeServices.Coerce(originalReference["internalVar3"], typeof(string)));
		sc.setInternalVar4((string)RuntimeServices.Coerce(originalReference["internalVar4"], typeof(string)));
		// The recorded script runs on the clone for the recorded camera index, after the internal
		// variables it may read are set.
		sc.executeScript(
			(Array)RuntimeServices.Coerce(originalReference["script"], typeof(Array)),
			(int)RuntimeServices.UnboxInt32(originalRef["sceneCam"])
		);
		sc.disableSecundary();
		// Every child other than the recorded camera's scene is deactivated; that scene gets full
		// light and the night shader when nightVision is set, otherwise the default shader.
		for (int i = 0; i < gameObject3.transform.childCount; i++)
		{
			if (RuntimeServices.EqualityOperator(i, originalRef["sceneCam"]))
			{
				if (RuntimeServices.ToBool(originalReference["nightVision"]))
				{
					GameObject gameObject6 = gameObject3.transform.GetChild(i).gameObject;
					if ((bool)(LightController)gameObject6.GetComponent(typeof(LightController)))
						((LightController)gameObject6.GetComponent(typeof(LightController)))
							.fullLight();
					((Renderer)main.getObject("videoplayerScene").GetComponent(typeof(Renderer)))
						.material.shader = nightMaterial;
				}
				else
					((Renderer)main.getObject("videoplayerScene").GetComponent(typeof(Renderer)))
						.material.shader = defaultMaterial;
			}
			else
				gameObject3.transform.GetChild(i).gameObject.SetActive(false);
		}
		// Starts the clock that Update shows as 00:0N and that ends playback after eight seconds.
		isPlaying = true;
		isPlayingTime = 0;
		GameObject gameObject7 = main.getObject("videoSceneContainer")
			.transform
			.GetChild(0)
			.gameObject;
		activeController = ((storyController)gameObject7.GetComponent(typeof(storyController)))
			.getActiveScriptController();
	}

	/// <summary>
	/// Empties both the caption and its shadow copy.
	/// </summary>
	public override void clearText()
	{
		((TextMeshPro)main.getObject("videoplayertextCamera").GetComponent(typeof(TextMeshPro)))
			.SetText(string.Empty);
		((TextMeshPro)main.getObject("videoplayertextCameraShadow").GetComponent(typeof(TextMeshPro)))
			.SetText(string.Empty);
	}

	/// <summary>
	/// Shows a line of dialogue on the player screen and, for any pivot other than "left", places
	/// it above the speaker's sprite and keeps it inside the screen bounds. The speaker is found by
	/// path as videoSceneContainer, go's parent, go and who. It returns true in every case.
	/// </summary>
	public override bool addText(string text, GameObject go, string who, string pivot)
	{
		if (pivot == "left")
		{
			((TextContainer)main.getObject("videoplayertextCamera").GetComponent(typeof(TextContainer))).anchorPosition = TextContainerAnchors.Left;
			((TextContainer)main.getObject("videoplayertextCameraShadow").GetComponent(typeof(TextContainer))).anchorPosition = TextContainerAnchors.Left;
			((TextMeshPro)main.getObject("videoplayertextCamera").GetComponent(typeof(TextMeshPro))).alignment = TextAlignmentOptions.Left;
			((TextMeshPro)main.getObject("videoplayertextCameraShadow").GetComponent(typeof(TextMeshPro))).alignment = TextAlignmentOptions.Left;
		}
		else
		{
			((TextContainer)main.getObject("videoplayertextCamera").GetComponent(typeof(TextContainer))).anchorPosition = TextContainerAnchors.Middle;
			((TextContainer)main.getObject("videoplayertextCameraShadow").GetComponent(typeof(TextContainer))).anchorPosition = TextContainerAnchors.Middle;
			((TextMeshPro)main.getObject("videoplayertextCamera").GetComponent(typeof(TextMeshPro))).alignment = TextAlignmentOptions.Center;
			((TextMeshPro)main.getObject("videoplayertextCameraShadow").GetComponent(typeof(TextMeshPro))).alignment = TextAlignmentOptions.Center;
		}
		TextController textController = (TextController)main.getObject("videoplayertextCamera").GetComponent(typeof(TextController));
		textController.setText(text, originalOriginalSC);
		string text2 = ((TextMeshPro)main.getObject("videoplayertextCamera").GetComponent(typeof(TextMeshPro))).text;
		((TextController)main.getObject("videoplayertextCameraShadow").GetComponent(typeof(TextController))).setText(text, originalOriginalSC);
		// Corner markers giving the screen's usable area for the caption.
		Vector3 localPosition = main.getObject("videotextCameraTopLeft").transform.localPosition;
		Vector3 localPosition2 = main.getObject("videotextCameraBottomRight").transform.localPosition;
		GameObject gameObject = GameObject.Find(
			"videoSceneContainer/" + go.transform.parent.name + "/" + go.name + "/" + who
		);
		Vector3 localPosition3 = gameObject.transform.localPosition;
		// Each child with a sprite lifts the caption by that sprite's height above its pivot
		// divided by 100; lifts add up across children. A 64-pixel sprite pivoted at its bottom
		// adds 0.64.
		if (gameObject.transform.childCount > 0)
		{
			bool flag = false;
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				GameObject gameObject2 = gameObject.transform.GetChild(i).gameObject;
				if (!(bool)(SpriteRenderer)gameObject2.GetComponent(typeof(SpriteRenderer)))
				{
					continue;
				}
				localPosition3.y = localPosition3.y + (((SpriteRenderer)gameObject2.GetComponent(typeof(SpriteRenderer)))
					.sprite.rect.height - ((SpriteRenderer)(gameObject2.GetComponent(typeof(SpriteRenderer))))
						.sprite.pivot.y) / 100f;
				flag = true;
			}
			// With no sprite children, the speaker's own sprite supplies the lift instead.
			if (!flag && (bool)(SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer)))
			{
				Sprite sprite = ((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite;
				if ((bool)sprite)
					localPosition3.y = localPosition3.y + (sprite.rect.height - sprite.pivot.y) / 100f;
			}
		}
		else if ((bool)(SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer)))
		{
			Sprite sprite2 = ((SpriteRenderer)gameObject.GetComponent(typeof(SpriteRenderer))).sprite;
			if ((bool)sprite2)
				localPosition3.y = localPosition3.y + (sprite2.rect.height - sprite2.pivot.y) / 100f;
		}
		// Left-pivoted captions keep their current position; only centred ones are moved.
		if (pivot != "left")
		{
			// num is a quarter of the text's height in hundredths, so adding twice it raises the
			// caption by half its height over 100. num2 is the same for width and is used for the
			// side clamps.
			float num = ((TextMeshPro)main.getObject("videoplayertextCamera").GetComponent(typeof(TextMeshPro))).bounds.extents.y
			/ 2f / 100f;
			localPosition3.y += num * 2f;
			float num2 = ((TextMeshPro)main.getObject("videoplayertextCamera").GetComponent(typeof(TextMeshPro))).bounds.extents.x
			/ 2f / 100f;
			// Clamps against the left edge, top edge, right edge and the maxTopTextVideo limit, in
			// that order.
			if (!(localPosition3.x - num2 >= localPosition.x))
				localPosition3.x = localPosition.x + num2 * 2;
			Debug.Log("realPosition.y:" + localPosition3.y + " topLeft.y:" + localPosition.y);
			if (!(localPosition3.y <= localPosition.y))
				localPosition3.y = localPosition.y;
			Debug.Log(localPosition3.x + num2 + "/" + localPosition2.x);
			if (!(localPosition3.x + num2 <= localPosition2.x))
				localPosition3.x = localPosition2.x - num2 * 2;
			Debug.Log("textWidth " + localPosition2.x);
			Debug.Log("textWidth " + num2);
			if (!(localPosition3.y <= main.getObject("maxTopTextVideo").transform.localPosition.y))
				localPosition3.y = main.getObject("maxTopTextVideo")
					.transform.localPosition.y;
			// A second pass clamps the left edge with the full width margin and repeats the right
			// and top clamps.
			if (pivot != "left")
			{
				if (!(localPosition3.x - num2 * 2f >= localPosition.x))
					localPosition3.x = localPosition.x + num2 * 2;
				if (!(localPosition3.x + num2 <= localPosition2.x))
					localPosition3.x = localPosition2.x - num2 * 2;
				if (!(localPosition3.y <= main.getObject("maxTopTextVideo").transform.localPosition.y))
					localPosition3.y = main.getObject("maxTopTextVideo")
						.transform.localPosition.y;
			}
			// Scales the clamped position into the caption's own coordinate space.
			localPosition3 *= 0.86f;
			// An active fullPosition child overrides the computed position: it is briefly
			// reparented to the speaker's parent so its local position is read in that space,
			// scaled, and then put back.
			if (
				(bool)gameObject.transform.Find("fullPosition")
				&& gameObject.transform.Find("fullPosition").gameObject.activeInHierarchy
			)
			{
				GameObject gameObject3 = gameObject.transform
					.Find("fullPosition").gameObject;
				Transform parent = gameObject.transform;
				gameObject3.transform.parent = gameObject.transform.parent;
				localPosition3.y = gameObject3.transform.localPosition.y * 0.6437669f;
				localPosition3.x = gameObject3.transform.localPosition.x * 0.6437669f;
				gameObject3.transform.parent = parent;
			}
			// Caption and shadow are moved to the same x and y, keeping their own z.
			Vector3 textPosition = main.getObject("videoplayertextCamera").transform.localPosition;
			textPosition.x = localPosition3.x;
			main.getObject("videoplayertextCamera").transform.localPosition = textPosition;
			textPosition = main.getObject("videoplayertextCamera").transform.localPosition;
			textPosition.y = localPosition3.y;
			main.getObject("videoplayertextCamera").transform.localPosition = textPosition;
			Vector3 shadowPosition = main.getObject("videoplayertextCameraShadow").transform.localPosition;
			shadowPosition.x = localPosition3.x;
			main.getObject("videoplayertextCameraShadow").transform.localPosition = shadowPosition;
			shadowPosition = main.getObject("videoplayertextCameraShadow").transform.localPosition;
			shadowPosition.y = localPosition3.y;
			main.getObject("videoplayertextCameraShadow").transform.localPosition = shadowPosition;
			return true;
		}
		return true;
	}

	public override void Start()
	{
	}

	/// <summary>
	/// Each frame: runs the camera counter started by loadVideo, advances the replay clock, and
	/// finishes a pending send after three seconds.
	/// </summary>
	public override void Update()
	{
		if (waitOneFrame > 0)
		{
			// At 10 the still frame has been rendered long enough, so the camera and VHS frame are
			// turned off.
			if (waitOneFrame == 10)
			{
				waitOneFrame = 0;
				((Camera)GameObject.Find("videoSceneContainerCam").GetComponent(typeof(Camera))).enabled = false;
				((postVHSPro)GameObject.Find("videoSceneContainerCam").GetComponent(typeof(postVHSPro))).frameDisabled = true;
			}
			else
				waitOneFrame++;
		}
		if (isPlaying)
		{
			isPlayingTime += myTime.deltaTime;
			// Shows whole seconds only: 3.42 splits into "3" and ".42"-side parts, giving "00:03".
			Array array = (Array)(System.Array)isPlayingTime.ToString().Split(".".ToCharArray());
			((TextMeshPro)main.getObject("videoplayertextCameraTime").GetComponent(typeof(TextMeshPro)))
				.text = "00:0" + array[0].ToString();
			// After eight seconds playback stops and the scene is rebuilt paused.
			if (!(isPlayingTime <= 8))
				stop();
			// While the clock is under six seconds the send countdown below is not advanced.
			if (!(isPlayingTime >= 6))
				return;
		}
		if (sendInit)
		{
			sendInitTime += main.@object.getUnscaledDelta();
			// Past three seconds the response text is shown with a green or red marker.
			if (!(sendInitTime <= 3f))
			{
				main.getObject("videplayerSendingText").SetActive(false);
				main.getObject("videplayerSendingResponse").SetActive(true);
				((locationText)main.getObject("videplayerSendingResponse").GetComponent(typeof(locationText)))
					.setText(sendText);
				if (sendSuccess)
				{
					main.getObject("videoplayerSendingGreen").SetActive(true);
					// Success runs the reply's events against the live story under
					// storiesContainer, not the clone.
					main.@object.events.processEvents(
						sendEvents,
						main.getObject(
							"storiesContainer/" + sc.getStoryId() + "Container"
						)
							.GetComponent(
								typeof(storyController)
							) as storyController
					);
				}
				else
				{
					main.@object.playSound("shocktvError");
					main.getObject("videoplayerSendingRed").SetActive(true);
				}
				main.getObject("videoplayerSendingAnimation").SetActive(false);
				// Ends the send: the cursor is unlocked and the mouse sprite is shown again,
				// undoing sendVideo.
				sendInit = false;
				Screen.lockCursor = false;
				((SpriteRenderer)main.getObject("mouse").GetComponent(typeof(SpriteRenderer)))
					.enabled = true;
			}
		}
	}

	public override void open()
	{
		// A confirmation prompt left open from an earlier send is hidden whenever the player
		// opens.
		main.getObject("videoplayerConfirmation").SetActive(false);
		base.open();
	}
}
