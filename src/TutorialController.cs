/*
 * Drives one-time tutorial popups. Each show method loads a sprite and localized text into shared
 * image and text containers, then calls initTutorial, which puts the panel on screen and starts a
 * two-stage intro animation that Update plays. The trigger methods showCircleContact,
 * showSearchFull, addWords and checkKitchen decide when a tutorial appears, using flags that
 * record whether each tutorial is enabled and whether it has been used. hide moves the panel away
 * and can chain the contacts tutorial after circles. collectData and setData save and restore most
 * of the progress flags.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
[System.Serializable]
public class TutorialController : MonoBehaviour
{
	public Sprite searchTutorial;
	public Sprite searchTutorial2;
	public Sprite wordTutorial;
	public Sprite kitchenTutorial;
	public Sprite circleTutorial;
	public Sprite contactTutorial;
	/// <summary>
	/// Set once Update has looked up the containers, installing and sc; before that those fields
	/// are unassigned.
	/// </summary>
	private bool ownStart;
	private TextMeshPro textContainer;
	private SpriteRenderer imageContainer;
	private SpriteRenderer blackContainer;
	/// <summary>
	/// Set when the words tutorial has been shown; from then on addWords stops counting.
	/// </summary>
	private bool wordWrittenMustShow;
	/// <summary>
	/// Set by clickedWord; while true, addWords never shows the words tutorial.
	/// </summary>
	private bool wordWritten;
	/// <summary>
	/// Running total of the counts passed to addWords; the words tutorial fires when it reaches 3
	/// or more.
	/// </summary>
	private int wordWrittenCount;
	/// <summary>
	/// Set when the kitchen tutorial appears and cleared by the first moveToKitchen; while true,
	/// checkKitchen stops accumulating time.
	/// </summary>
	private bool inKitchenMustShow;
	private bool inKitchen;
	/// <summary>
	/// Counts visits to the kitchen made while landlordFirstTime reads true in sc.
	/// </summary>
	private int timesInKitchenSinceLandlord;
	/// <summary>
	/// Seconds accumulated by checkKitchen after the landlord variable was found; past 80 the
	/// kitchen tutorial shows.
	/// </summary>
	private float inKitchenVarFoundTime;
	private int timesInKitchen;
	private bool inKitchenVarFound;
	private storyController sc;
	private bool circlesShow;
	private bool contactShow;
	/// <summary>
	/// Set by enableCircle and enableContact; the matching Show flags record that each tutorial was
	/// used.
	/// </summary>
	private bool circlesMustShow;
	private bool contactMustShow;
	/// <summary>
	/// Only the value "circles" changes behaviour: hide uses it to chain the contacts tutorial.
	/// </summary>
	private string lastTutorial = "";
	/// <summary>
	/// Intro animation stage: "firstStep", "secondStep" or empty when idle; statusTime counts
	/// seconds within the current stage.
	/// </summary>
	private string statusShow = "";
	private float statusTime;
	private bool search1MustShow=true;
	private bool search1Show;
	private bool search2MustShow=true;
	private bool search2Show;
	/// <summary>
	/// Armed when the first search tutorial is used; Update waits for the panel to leave x 0 and
	/// then offers the second one.
	/// </summary>
	private bool searchWaitToClose;
	private installingAppInterface installing;

	public TutorialController()
	{
		this.lastTutorial = string.Empty;
		this.statusShow = string.Empty;
		this.search1MustShow = true;
		this.search2MustShow = true;
	}
	/// <summary>
	/// Boxes fifteen progress fields under their own names. circlesMustShow, contactMustShow,
	/// lastTutorial and the animation state are not stored, so setData leaves them as they were.
	/// </summary>
	public virtual Hashtable collectData()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["circlesShow"] = this.circlesShow;
		hashtable["contactShow"] = this.contactShow;
		hashtable["inKitchenMustShow"] = this.inKitchenMustShow;
		hashtable["wordWrittenMustShow"] = this.wordWrittenMustShow;
		hashtable["wordWrittenCount"] = this.wordWrittenCount;
		hashtable["inKitchen"] = this.inKitchen;
		hashtable["timesInKitchenSinceLandlord"] = this.timesInKitchenSinceLandlord;
		hashtable["inKitchenVarFoundTime"] = this.inKitchenVarFoundTime;
		hashtable["inKitchenVarFound"] = this.inKitchenVarFound;
		hashtable["timesInKitchen"] = this.timesInKitchen;
		hashtable["wordWritten"] = this.wordWritten;
		hashtable["search1MustShow"] = this.search1MustShow;
		hashtable["search1Show"] = this.search1Show;
		hashtable["search2MustShow"] = this.search2MustShow;
		hashtable["search2Show"] = this.search2Show;
		return hashtable;
	}
	/// <summary>
	/// Reads back the same fifteen keys collectData writes and unboxes each to the type it was
	/// stored as.
	/// </summary>
	public virtual void setData(Hashtable data)
	{
		this.circlesShow = RuntimeServices.UnboxBoolean(data["circlesShow"]);
		this.contactShow = RuntimeServices.UnboxBoolean(data["contactShow"]);
		this.inKitchenMustShow = RuntimeServices.UnboxBoolean(data["inKitchenMustShow"]);
		this.wordWrittenMustShow = RuntimeServices.UnboxBoolean(data["wordWrittenMustShow"]);
		this.wordWrittenCount = RuntimeServices.UnboxInt32(data["wordWrittenCount"]);
		this.inKitchen = RuntimeServices.UnboxBoolean(data["inKitchen"]);
		this.timesInKitchenSinceLandlord = RuntimeServices.UnboxInt32(data["timesInKitchenSinceLandlord"]);
		this.inKitchenVarFoundTime = RuntimeServices.UnboxSingle(data["inKitchenVarFoundTime"]);
		this.inKitchenVarFound = RuntimeServices.UnboxBoolean(data["inKitchenVarFound"]);
		this.timesInKitchen = RuntimeServices.UnboxInt32(data["timesInKitchen"]);
		this.wordWritten = RuntimeServices.UnboxBoolean(data["wordWritten"]);
		this.search1MustShow = RuntimeServices.UnboxBoolean(data["search1MustShow"]);
		this.search1Show = RuntimeServices.UnboxBoolean(data["search1Show"]);
		this.search2MustShow = RuntimeServices.UnboxBoolean(data["search2MustShow"]);
		this.search2Show = RuntimeServices.UnboxBoolean(data["search2Show"]);
	}
	/// <summary>
	/// Shared final step of every show path. It returns early if no player is available or the
	/// tutorialEnabled preference is 0 (a missing preference counts as enabled). Otherwise it moves
	/// the panel to local x 0, makes the backdrop transparent and shrinks the image and text to
	/// zero scale, so Update's animation starts from nothing.
	/// </summary>
	private void initTutorial()
	{
		if (!main.@object.playerAvailable())
		{
			return;
		}
		if (PlayerPrefs.GetInt("tutorialEnabled", 1) == 0)
		{
			return;
		}
		main.playSoundFromResources("alpha/Suck Pop Message1");
		int num = 0;
		Vector3 localPosition = this.transform.localPosition;
		float num2 = num;
		localPosition.x = num2;
		this.transform.localPosition = localPosition;
		int num3 = 0;
		Color color = blackContainer.color;
		float a = num3;
		color.a = a;
		blackContainer.color = color;
		int num4 = 0;
		Vector3 localScale = imageContainer.transform.localScale;
		float num5 = num4;
		localScale.x = num5;
		imageContainer.transform.localScale = localScale;
		int num6 = 0;
		Vector3 localScale2 = imageContainer.transform.localScale;
		float num7 = num6;
		localScale2.y = num7;
		imageContainer.transform.localScale = localScale2;
		int num8 = 0;
		Vector3 localScale3 = textContainer.transform.localScale;
		float num9 = num8;
		localScale3.x = num9;
		textContainer.transform.localScale = localScale3;
		int num10 = 0;
		Vector3 localScale4 = textContainer.transform.localScale;
		float num11 = num10;
		localScale4.y = num11;
		textContainer.transform.localScale = localScale4;
		// Restarting at firstStep replays the fade even if an earlier intro was still animating.
		this.statusTime = 0;
		this.statusShow = "firstStep";
	}
	/// <summary>
	/// Returns before changing any state when tutorials are disabled; it does not set circlesShow,
	/// so the caller keeps the one-time bookkeeping.
	/// </summary>
	public virtual void showCircles()
	{
		if (PlayerPrefs.GetInt("tutorialEnabled", 1) == 0)
		{
			return;
		}
		textContainer.fontSize = 3;
		// Recorded so hide can follow circles with contacts.
		this.lastTutorial = "circles";
		int num = 0;
		Vector3 position = this.transform.position;
		float num2 = num;
		position.x = num2;
		this.transform.position = position;
		float num3 = -2.4f;
		Vector3 localPosition = textContainer.transform.localPosition;
		float num4 = num3;
		localPosition.y = num4;
		textContainer.transform.localPosition = localPosition;
		imageContainer.sprite = circleTutorial;
		TextMeshPro textMeshPro = textContainer;
		// getString may return a non-string object, so it is coerced before being assigned to the
		// text.
		object obj2 = main.@object.getString("tutorial", "circles");
		if (!(obj2 is string))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(string));
		}
		textMeshPro.text = (string)obj2;
		this.initTutorial();
	}
	public virtual void showContact()
	{
		if (PlayerPrefs.GetInt("tutorialEnabled", 1) == 0)
		{
			return;
		}
		// The value "contacts" keeps hide from chaining again after this tutorial.
		this.lastTutorial = "contacts";
		textContainer.fontSize = 3;
		float num = -2.4f;
		Vector3 localPosition = textContainer.transform.localPosition;
		float num2 = num;
		localPosition.y = num2;
		textContainer.transform.localPosition = localPosition;
		int num3 = 0;
		Vector3 position = this.transform.position;
		float num4 = num3;
		position.x = num4;
		this.transform.position = position;
		imageContainer.sprite = contactTutorial;
		TextMeshPro textMeshPro = textContainer;
		object obj2 = main.@object.getString("tutorial", "contacts");
		if (!(obj2 is string))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(string));
		}
		textMeshPro.text = (string)obj2;
		this.initTutorial();
	}
	/// <summary>
	/// Shows at most one pending tutorial per call, circles first; contacts is considered only when
	/// circles is not enabled or already used. The Show flag is set before the preference check, so
	/// with tutorials disabled the tutorial is used up without appearing. Example: with both
	/// enabled and neither shown, the first call shows circles and hide then chains contacts, so a
	/// later call does nothing.
	/// </summary>
	public virtual void showCircleContact()
	{
		if (this.circlesMustShow && !this.circlesShow)
		{
			this.circlesShow = true;
			if (PlayerPrefs.GetInt("tutorialEnabled", 1) == 0)
			{
				return;
			}
			this.showCircles();
		}
		else if (this.contactMustShow && !this.contactShow)
		{
			this.contactShow = true;
			if (PlayerPrefs.GetInt("tutorialEnabled", 1) == 0)
			{
				return;
			}
			this.showContact();
		}
	}
	public virtual void enableContact()
	{
		this.contactMustShow = true;
	}
	public virtual void enableCircle()
	{
		this.circlesMustShow = true;
	}
	public virtual void hide()
	{
		int num = 10000;
		Vector3 position = this.transform.position;
		float num2 = num;
		position.x = num2;
		this.transform.position = position;
		// Closing circles while contacts is pending shows contacts at once. contactShow is set
		// even when the preference makes showContact return early.
		if (this.lastTutorial == "circles" && this.contactMustShow && !this.contactShow)
		{
			this.showContact();
			this.contactShow = true;
		}
		else
		{
			this.lastTutorial = string.Empty;
		}
	}
	/// <summary>
	/// True while the panel sits at local x 0, that is, after initTutorial placed it and before
	/// hide moved it.
	/// </summary>
	public virtual bool status()
	{
		return (this.transform.localPosition.x == 0f);
	}
	/// <summary>
	/// Checks neither the preference nor any flag itself; initTutorial still applies the player and
	/// preference checks.
	/// </summary>
	public virtual void showSearch1()
	{
		int num = 0;
		Vector3 position = this.transform.position;
		float num2 = num;
		position.x = num2;
		this.transform.position = position;
		textContainer.fontSize = 3;
		float num3 = -2.4f;
		Vector3 localPosition = textContainer.transform.localPosition;
		float num4 = num3;
		localPosition.y = num4;
		textContainer.transform.localPosition = localPosition;
		imageContainer.sprite = this.searchTutorial;
		TextMeshPro textMeshPro = textContainer;
		object obj2 = main.@object.getString("tutorial", "search");
		if (!(obj2 is string))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(string));
		}
		textMeshPro.text = (string)obj2;
		this.initTutorial();
	}
	/// <summary>
	/// Same as showSearch1, but with the second search sprite and the "search2" text key.
	/// </summary>
	public virtual void showSearch2()
	{
		int num = 0;
		Vector3 position = this.transform.position;
		float num2 = num;
		position.x = num2;
		this.transform.position = position;
		textContainer.fontSize = 3;
		float num3 = -2.4f;
		Vector3 localPosition = textContainer.transform.localPosition;
		float num4 = num3;
		localPosition.y = num4;
		textContainer.transform.localPosition = localPosition;
		imageContainer.sprite = this.searchTutorial2;
		TextMeshPro textMeshPro = textContainer;
		object obj2 = main.@object.getString("tutorial", "search2");
		if (!(obj2 is string))
		{
			obj2 = RuntimeServices.Coerce(obj2, typeof(string));
		}
		textMeshPro.text = (string)obj2;
		this.initTutorial();
	}
	/// <summary>
	/// Two-stage search tutorial. The first call uses search1 and arms searchWaitToClose; Update
	/// calls this method again once the panel leaves x 0, and that call shows search2. Each Show
	/// flag is set before the preference check, so disabled tutorials are used up silently. Nothing
	/// is used up when no player is available.
	/// </summary>
	public virtual void showSearchFull()
	{
		if (!main.@object.playerAvailable())
		{
			return;
		}
		if (this.search1MustShow && !this.search1Show)
		{
			this.search1Show = true;
			this.searchWaitToClose = true;
			if (PlayerPrefs.GetInt("tutorialEnabled", 1) == 0)
			{
				return;
			}
			this.showSearch1();
		}
		else if (this.search2MustShow && !this.search2Show)
		{
			this.search2Show = true;
			if (PlayerPrefs.GetInt("tutorialEnabled", 1) == 0)
			{
				return;
			}
			this.showSearch2();
		}
	}
	public virtual void clickedWord()
	{
		this.wordWritten = true;
	}
	/// <summary>
	/// Adds i to wordWrittenCount unless the tutorial was already shown, clickedWord was called, or
	/// main reports direction "right"; those calls add nothing. Example: addWords(2, w) then
	/// addWords(1, w) brings the total to 3 and shows the tutorial if w has items. With an empty
	/// array the count stays at 3 or more, and the next call with items shows it.
	/// </summary>
	public virtual void addWords(int i, UnityScript.Lang.Array words)
	{
		if (this.wordWrittenMustShow)
		{
			return;
		}
		if (this.wordWritten)
		{
			return;
		}
		if (main.@object.getDirection() == "right")
		{
			return;
		}
		this.wordWrittenCount += i;
		if (this.wordWrittenCount < 3)
		{
			return;
		}
		if (words.length == 0)
		{
			return;
		}
		// Marked as shown before initTutorial, so a disabled preference still uses it up.
		this.wordWrittenMustShow = true;
		imageContainer.sprite = this.wordTutorial;
		TextMeshPro textMeshPro = textContainer;
		object obj = main.@object.getString("tutorial", "words");
		if (!(obj is string))
		{
			obj = RuntimeServices.Coerce(obj, typeof(string));
		}
		textMeshPro.text = (string)obj;
		float num = -2.4f;
		Vector3 localPosition = textContainer.transform.localPosition;
		float num2 = num;
		localPosition.y = num2;
		textContainer.transform.localPosition = localPosition;
		textContainer.fontSize = 3;
		this.initTutorial();
	}
	/// <summary>
	/// timesInKitchen grows on every call. The first call also sets inKitchen, which stops Update
	/// from calling checkKitchen, so the kitchen tutorial can appear only before the first visit.
	/// </summary>
	public virtual void moveToKitchen()
	{
		this.timesInKitchen++;
		if (RuntimeServices.ToBool(main.@object.getVar("landlordFirstTime", this.sc)))
		{
			this.timesInKitchenSinceLandlord++;
		}
		if (this.inKitchen)
		{
			return;
		}
		this.inKitchen = true;
		this.inKitchenMustShow = false;
	}
	/// <summary>
	/// Works in two phases. Until inKitchenVarFound is set, each call polls empty_landlordFirstTime
	/// and latches the flag once it reads true. After that, time accumulates only while the game is
	/// unpaused and the tired effect, chat, phone, diary and newspaper are all closed; an
	/// interruption pauses the count instead of resetting it. Past 80 seconds the tutorial shows,
	/// and inKitchenMustShow then keeps this branch from running again.
	/// </summary>
	public virtual void checkKitchen()
	{
		if (this.inKitchenVarFound && !this.inKitchenMustShow && !(Time.timeScale <= 0f) && !((TiredEffectManager)main.getObject("parpados").GetComponent(typeof(TiredEffectManager))).activated && ((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).actives == 0 && !((PhoneController)main.getObject("Phone").GetComponent(typeof(PhoneController))).isActive && !((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).diaryOpen && !((newspapperColliderController)main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).isOpen)
		{
			this.inKitchenVarFoundTime += myTime.deltaTime;
			if (!(this.inKitchenVarFoundTime <= 80f))
			{
				imageContainer.sprite = this.kitchenTutorial;
				textContainer.fontSize = 3;
				float num = -2.4f;
				Vector3 localPosition = textContainer.transform.localPosition;
				float num2 = num;
				localPosition.y = num2;
				textContainer.transform.localPosition = localPosition;
				TextMeshPro textMeshPro = textContainer;
				object obj = main.@object.getString("tutorial", "kitchen");
				if (!(obj is string))
				{
					obj = RuntimeServices.Coerce(obj, typeof(string));
				}
				textMeshPro.text = (string)obj;
				this.inKitchenMustShow = true;
				this.initTutorial();
			}
		}
		else if (RuntimeServices.ToBool(main.@object.getVar("empty_landlordFirstTime")))
		{
			this.inKitchenVarFound = true;
		}
	}
	public virtual void Update()
	{
		if (!this.ownStart)
		{
			// The show methods use these containers, so they rely on this first Update having run.
			this.installing = (installingAppInterface)main.getObject("installingApp").GetComponent(typeof(installingAppInterface));
			this.textContainer = (TextMeshPro)main.getObject("tutorialControllerText").GetComponent(typeof(TextMeshPro));
			this.imageContainer = (SpriteRenderer)main.getObject("tutorialControllerImage").GetComponent(typeof(SpriteRenderer));
			this.blackContainer = (SpriteRenderer)main.getObject("tutorialControllerBg").GetComponent(typeof(SpriteRenderer));
			this.sc = main.@object.getStory("empty");
			this.ownStart = true;
		}
		// While main reports movement, kitchen timing, the search hand-off and the intro animation
		// all pause.
		if (main.@object.isMoving)
		{
			return;
		}
		if (!this.inKitchen)
		{
			this.checkKitchen();
		}
		if (this.searchWaitToClose)
		{
			// The panel leaving x 0 after hide is taken to mean the first search tutorial was
			// closed.
			if (this.transform.position.x != 0)
			{
				this.searchWaitToClose = false;
				this.showSearchFull();
			}
		}
		// The backdrop fades in first ("firstStep", the block below), then the image and text pop
		// in ("secondStep"). Each block finishes once statusTime > 0.5.
		if (this.statusShow == "secondStep")
		{
			this.statusTime += myTime.unscaledDeltaTime;
			// Mathfx.Berp eases the image and text scale from 0 to 1 as statusTime grows; the
			// stage ends once statusTime passes 0.5.
			float num = Mathfx.Berp(0, 1, this.statusTime);
			Vector3 localScale = imageContainer.transform.localScale;
			float num2 = num;
			localScale.x = num2;
			imageContainer.transform.localScale = localScale;
			float num3 = Mathfx.Berp(0, 1, this.statusTime);
			Vector3 localScale2 = imageContainer.transform.localScale;
			float num4 = num3;
			localScale2.y = num4;
			imageContainer.transform.localScale = localScale2;
			float num5 = Mathfx.Berp(0, 1, this.statusTime);
			Vector3 localScale3 = textContainer.transform.localScale;
			float num6 = num5;
			localScale3.x = num6;
			textContainer.transform.localScale = localScale3;
			float num7 = Mathfx.Berp(0, 1, this.statusTime);
			Vector3 localScale4 = textContainer.transform.localScale;
			float num8 = num7;
			localScale4.y = num8;
			textContainer.transform.localScale = localScale4;
			if (!(this.statusTime * 2f <= 1f))
			{
				this.statusTime = 0;
				this.statusShow = "";
			}
		}
		// secondStep is tested above, so the switch made here starts on the next frame and each
		// frame advances at most one stage.
		if (this.statusShow == "firstStep")
		{
			this.statusTime += myTime.unscaledDeltaTime;
			// Alpha rises linearly to 0.82 over 0.5 s. For example, statusTime 0.25 gives t 0.5
			// and alpha 0.41; Lerp clamps t, so overshoot stays at 0.82.
			float num9 = Mathf.Lerp(0, 0.82f, this.statusTime * 2f);
			Color color = blackContainer.color;
			float num10 = num9;
			color.a = num10;
			blackContainer.color = color;
			if (!(this.statusTime * 2f <= 1f))
			{
				this.statusTime = 0;
				this.statusShow = "secondStep";
			}
		}
	}
}
