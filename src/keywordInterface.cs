/*
 * Drives one keyword shown in a story's diary, either as TextMeshPro text or as a sprite such as
 * the video snapshot. Hover, left click and right click go to the diaryController first, then to
 * the browser search screen, the video player or the DiaryMenu. Text changes go through updateText
 * and updateBounds, which arm a frame counter. Update then sizes the BoxCollider to the rendered
 * text and, once, builds the keyword's action and remove buttons from story data held by the
 * storyController in sc. setDisable and setEnable switch the colours, the collider and any remove
 * button together.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;
using Object = UnityEngine.Object;

[Serializable]
public class keywordInterface : MonoBehaviour
{
	public bool imEnabled = true;
	
	/// <summary>
	/// Text colour that setEnable restores. It is private, so it always comes back to this fixed
	/// value.
	/// </summary>
	Color standardColor = new Color(0.1764706f, 0.30588236f, 0.4509804f);
	
	public Color hoverColor = new Color(0, 0, 1);
	
	public Color disableColor = new Color(0.7f, 0.7f, 0.7f);
	
	/// <summary>
	/// Only read by isAddress, which treats a null table as not an address.
	/// </summary>
	public Hashtable rawData;
	
	public string id;
	
	public string alternativeId;
	
	public string text;
	
	public storyController sc;
	
	public bool isMain;
	
	public bool isImage;
	
	public string textId;
	
	/// <summary>
	/// A non-empty value ties the keyword to a circle: its action click removes the keyword, and a
	/// main keyword also gets a remove button.
	/// </summary>
	public string relatedCircle = string.Empty;
	
	public bool stillLowercase;
	
	public bool haveImage;
	
	bool configured;
	
	/// <summary>
	/// Frame counter for resizing the collider: 0 is idle, 1 is armed by updateBounds, and at 2
	/// Update applies the bounds. This way the bounds are read on the second Update after arming.
	/// </summary>
	int mustUpdateBonuds;
	
	public bool areBoundsUpdated;
	
	/// <summary>
	/// Set after the first bounds pass whether or not an action was built, so action setup runs
	/// once per component.
	/// </summary>
	bool actionConfigured;
	
	/// <summary>
	/// Hover handler on the first child of the play button created by setVideo; it stays null for
	/// text keywords.
	/// </summary>
	redimSprite redimerSprite;
	
	GameObject deletingObject;
	
	GameObject removeImage;
	
	public virtual void Awake()
	{
		// True when a sibling named diaryImage plus id exists. id must already be set when Awake
		// runs.
		haveImage = (Object)transform.parent.Find($"diaryImage{id}") ? true : false;
	}
	
	public virtual void setVideo()
	{
		// The play button is created only on the first call; later calls only refresh the
		// snapshot.
		if (transform.childCount == 0)
		{
			GameObject playButton = (GameObject)Object.Instantiate(main.getObject("tplrecordPlayButton"));
			playButton.transform.parent = transform;
			playButton.transform.localPosition = new Vector3(0, 0, -1);
			playButton.transform.localScale = new Vector3(1, 1, 1);
			redimerSprite = (redimSprite)playButton.transform.GetChild(0).gameObject.AddComponent(typeof(redimSprite));
		}
		Texture2D snapshotTexture = new Texture2D(252, 174);
		byte[] snapshotData = sc.getVideoSnapshot();
		// Without snapshot bytes the current sprite is kept, although the play button already
		// exists.
		if (snapshotData == null)
		{
			return;
		}
		snapshotTexture.LoadImage(snapshotData);
		Rect spriteRect = new Rect(0, 0, 252, 174);
		// 252 by 174 pixels at 480 pixels per unit gives a sprite 0.525 by 0.3625 units, pivoted
		// at its centre.
		Sprite snapshotSprite = Sprite.Create(snapshotTexture, spriteRect, new Vector2(0.5f, 0.5f), 480);
		snapshotSprite.texture.filterMode = FilterMode.Point;
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = snapshotSprite;
	}
	
	public virtual void keywordActionClicked()
	{
		// A circle-linked keyword is removed. Any other keyword runs its story's clickEvents
		// through the EventsManager when that entry is truthy.
		if (!string.IsNullOrEmpty(relatedCircle))
		{
			main.playSoundFromResources("Borrar tag");
			sc.removeKeyword(id);
		}
		else
		{
			Hashtable storyData = sc.getStoryData();
			Hashtable keywords = storyData[(object)"keywords"] as Hashtable;
			Hashtable keywordData = (Hashtable)Boo.Lang.Runtime.RuntimeServices.Coerce(keywords[(object)id],typeof(Hashtable));
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(keywordData[(object)"clickEvents"]))
			{
				EventsManager events = main.@object.events;
				object clickEvents = keywordData[(object)"clickEvents"];
				events.processEvents((Array)Boo.Lang.Runtime.RuntimeServices.Coerce(clickEvents, typeof(Array)), sc);
			}
		}
	}
	
	/// <summary>
	/// Removes the keyword with the delete sound whether or not relatedCircle is set.
	/// </summary>
	public virtual void keywordRemoveClicked()
	{
		Hashtable storyData = sc.getStoryData();
		Hashtable keywords = storyData[(object)"keywords"] as Hashtable;
		Hashtable keywordData = (Hashtable)Boo.Lang.Runtime.RuntimeServices.Coerce(keywords[(object)id],typeof(Hashtable));
		main.playSoundFromResources("Borrar tag");
		sc.removeKeyword(id);
	}
	
	public virtual bool isAddress()
	{
		// True only when id is non-empty, rawData exists and its isAddress entry converts to true.
		return !string.IsNullOrEmpty(id) ? !(rawData == null) ? Boo.Lang.Runtime.RuntimeServices.ToBool(rawData[(object)"isAddress"]) : false : false;
	}
	
	public virtual void Update()
	{
		if (mustUpdateBonuds > 0)
		{
			// updateBounds sets 1, the next Update raises it to 2, and the Update after that
			// applies the bounds. Without a TextMeshProUGUI the count keeps rising and this branch
			// does not run.
			if (mustUpdateBonuds == 2 && (bool) (TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI)))
			{
				Vector3 localPos = transform.localPosition;
				localPos.z = -1;
				transform.localPosition = localPos;
				// Collider extents and centre are copied from the text mesh bounds, so the
				// clickable area matches the rendered word.
				Bounds textBounds = ((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).bounds;
				((BoxCollider)GetComponent(typeof(BoxCollider))).extents = textBounds.extents;
				((BoxCollider)GetComponent(typeof(BoxCollider))).center = textBounds.center;
				mustUpdateBonuds = 0;
				areBoundsUpdated = true;
				Hashtable storyData = sc.getStoryData();
				Hashtable keywords = storyData[(object)"keywords"] as Hashtable;
				Hashtable keywordData = (Hashtable)Boo.Lang.Runtime.RuntimeServices.Coerce(keywords[(object)id],typeof(Hashtable));
				if (!actionConfigured)
				{
					// An action is built only when the story has clickEvents for this id and an
					// object named diary, story id, slash, name, Action exists.
					if ((keywordData != null) && (Boo.Lang.Runtime.RuntimeServices.ToBool(keywordData[(object)"clickEvents"]) && (bool) main.getObject($"diary{sc.getStoryId()}/{name}Action")))
					{
						object clickEventsData = keywordData[(object)"clickEvents"];
						Array clickEvents = Boo.Lang.Runtime.RuntimeServices.Coerce(clickEventsData, typeof(Array)) as Array;
						// A setChat event anywhere in the list selects the chat image; otherwise
						// the phone image is used.
						bool hasChatEvent = false;
						for (int eventIndex = 0; eventIndex < clickEvents.length; eventIndex++)
						{
							Hashtable clickEvent = (Hashtable)Boo.Lang.Runtime.RuntimeServices.Coerce(clickEvents[eventIndex], typeof(Hashtable));
							if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(clickEvent[(object)"type"], "setChat"))
							{
								hasChatEvent = true;
								break;
							}
						}
						GameObject actionObject = main.getObject($"diary{sc.getStoryId()}/{name}Action");
						// The first time, the action is queued on the diaryController and the misc
						// flag action plus name is stored. Later passes then show the action
						// directly.
						if (Boo.Lang.Runtime.RuntimeServices.ToBool(sc.getMiscData($"action{name}")))
						{
							actionObject.SetActive(true);
						}
						else
						{
							((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).addToQueue(sc.getStoryId(), actionObject);
							sc.addMiscData($"action{name}", "true");
						}
						((KeywordActionInterface)actionObject.GetComponent(typeof(KeywordActionInterface))).keyword = this;
						if (hasChatEvent)
						{
							((KeywordActionInterface)actionObject.GetComponent(typeof(KeywordActionInterface))).setImage("chat");
						}
						else
						{
							((KeywordActionInterface)actionObject.GetComponent(typeof(KeywordActionInterface))).setImage("phone");
						}
						Vector3 actionPosition = actionObject.transform.localPosition;
						actionPosition.z = 101;
						actionObject.transform.localPosition = actionPosition;
					}
					actionConfigured = true;
				}
				if (isMain)
				{
					if (relatedCircle != string.Empty)
					{
						// The remove button is created only if none exists under this keyword, so
						// repeated bounds passes don't duplicate it.
						if (!(bool) main.getObject($"diary{sc.getStoryId()}/{name}/{name}Remove"))
						{
							GameObject iconPosition = main.getObject($"diary{sc.getStoryId()}/{relatedCircle}iconPosition");
							// Cloned from tplkeywordRemove and named name plus Remove so the
							// lookup above finds it. Its active and inactive sprites are copied
							// from keywordRemoveInterfaceTpl.
							removeImage = (GameObject)Object.Instantiate(main.getObject("tplkeywordRemove"));
							removeImage.name = $"{name}Remove";
							removeImage.AddComponent(typeof(dontCloseDiary));
							removeImage.transform.parent = transform.parent;
							((keywordRemoveInterface)removeImage.GetComponent(typeof(keywordRemoveInterface))).keyword = this;
							((keywordRemoveInterface)removeImage.GetComponent(typeof(keywordRemoveInterface))).sprActive = ((keywordRemoveInterface)main.getObject("keywordRemoveInterfaceTpl").GetComponent(typeof(keywordRemoveInterface))).sprActive;
							((keywordRemoveInterface)removeImage.GetComponent(typeof(keywordRemoveInterface))).sprInactive = ((keywordRemoveInterface)main.getObject("keywordRemoveInterfaceTpl").GetComponent(typeof(keywordRemoveInterface))).sprInactive;
							removeImage.transform.parent = transform;
							// World x and y come from the circle's iconPosition object; local z
							// -10 then sets its depth relative to the keyword.
							Vector3 removePosition = removeImage.transform.position;
							removePosition.y = iconPosition.transform.position.y;
							removeImage.transform.position = removePosition;
							removePosition = removeImage.transform.position;
							removePosition.x = iconPosition.transform.position.x;
							removeImage.transform.position = removePosition;
							Vector3 removeLocalPosition = removeImage.transform.localPosition;
							removeLocalPosition.z = -10;
							removeImage.transform.localPosition = removeLocalPosition;
						}
					}
				}
			}
			else
			{
				mustUpdateBonuds++;
			}
		}
	}
	
	public virtual void setDisable()
	{
		imEnabled = false;
		// Sprite keywords are dimmed only through the material colour and keep their collider.
		// Text keywords turn grey, lose their collider and disable any remove button.
		if ((bool) (SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
		{
			// The video keyword fades to alpha 0.32, including the two sprites under the play
			// button built by setVideo.
			if (this.name == "diaryWordvideo")
			{
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).material.SetColor("_Color", new Color(1, 1, 1, 0.32f));
				if (transform.childCount > 0)
				{
					((SpriteRenderer)transform.GetChild(0).GetChild(0).GetComponent(typeof(SpriteRenderer))).material.SetColor("_Color", new Color(1, 1, 1, 0.32f));
					((SpriteRenderer)transform.GetChild(0).GetChild(1).GetComponent(typeof(SpriteRenderer))).material.SetColor("_Color", new Color(1, 1, 1, 0.32f));
				}
			}
			else
			{
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).material.SetColor("_Color", Color.gray);
			}
		}
		else
		{
			if ((bool) removeImage)
			{
				((keywordRemoveInterface)removeImage.GetComponent(typeof(keywordRemoveInterface))).setDisable();
			}
			((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).color = disableColor;
			((Collider)GetComponent(typeof(Collider))).enabled = false;
		}
	}
	
	public virtual void setEnable()
	{
		imEnabled = true;
		// Mirrors setDisable: full white for sprites; standardColor, the collider and the remove
		// button come back for text.
		if ((bool) (SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
		{
			if (this.name == "diaryWordvideo")
			{
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).material.SetColor("_Color", new Color(1, 1, 1, 1));
				if (transform.childCount > 0)
				{
					((SpriteRenderer)transform.GetChild(0).GetChild(0).GetComponent(typeof(SpriteRenderer))).material.SetColor("_Color", new Color(1, 1, 1, 1));
					((SpriteRenderer)transform.GetChild(0).GetChild(1).GetComponent(typeof(SpriteRenderer))).material.SetColor("_Color", new Color(1, 1, 1, 1));
				}
			}
			else
			{
				((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).material.SetColor("_Color", Color.white);
			}
		}
		else
		{
			if ((bool) removeImage)
			{
				((keywordRemoveInterface)removeImage.GetComponent(typeof(keywordRemoveInterface))).setEnable();
			}
			((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).color = standardColor;
			((Collider)GetComponent(typeof(Collider))).enabled = true;
		}
	}
	
	public virtual void updateText()
	{
		if ((bool) (TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI)))
		{
			// The time keyword copies the text of the diary's word object for textId, and only
			// when sc is set. Any other keyword reads main's string for textId.
			if (textId == "time" || this.name == "diaryWordtime")
			{
				if ((bool) sc)
				{
					if ((bool) main.getObject($"diary{sc.getStoryId()}/word{textId}"))
					{
						((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).text = ((TextMeshProUGUI)((GameObject)main.getObject($"diary{sc.getStoryId()}/word{textId}")).GetComponent(typeof(TextMeshProUGUI))).text;
					}
				}
			}
			else
			{
				((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).text = main.@object.getString(textId);
			}
			// Re-arms the collider resize for the new text.
			updateBounds();
		}
	}
	
	public virtual void updateBounds()
	{
		if ((bool) (TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI)))
		{
			// Every text keyword whose bounds are updated gets dontCloseDiary.
			if (!(bool) (dontCloseDiary)GetComponent(typeof(dontCloseDiary)))
			{
				gameObject.AddComponent(typeof(dontCloseDiary));
			}
			((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).ForceMeshUpdate();
			// Arms the two-step resize in Update and marks the bounds stale until it runs.
			mustUpdateBonuds = 1;
			areBoundsUpdated = false;
		}
	}
	
	/// <summary>
	/// Opens the video player app, loads the story's recorded video into it and hides the diary.
	/// </summary>
	public virtual void playVideo()
	{
		((desktopButton)main.getObject("desktopVideoplayer").GetComponent(typeof(desktopButton))).openApp();
		((VideoplayerController)main.getObject("Videoplayer").GetComponent(typeof(VideoplayerController))).loadVideo(sc.getRecordedVideo(), sc.getStoryId(), sc);
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
	}
	
	public virtual void setReaded()
	{
		// A main keyword shows in upper case unless stillLowercase is set, and every other keyword
		// shows in normal style. click repeats this rule.
		if (((keywordInterface)GetComponent(typeof(keywordInterface))).isMain)
		{
			if (!((keywordInterface)GetComponent(typeof(keywordInterface))).stillLowercase)
			{
				((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.UpperCase;
			}
			else
			{
				((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.Normal;
			}
		}
		else
		{
			((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.Normal;
		}
	}
	
	public virtual void OnMouseEnter()
	{
		if ((bool) (TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI)))
		{
			setReaded();
		}
		// Hover on the play button is passed on only while enabled, but OnMouseExit always passes
		// the exit on, so a hover begun before disabling still ends.
		if ((bool) redimerSprite)
		{
			if (imEnabled)
			{
				redimerSprite.OnMouseEnter();
			}
		}
	}
	
	public virtual void OnMouseExit()
	{
		if ((bool) redimerSprite)
		{
			redimerSprite.OnMouseExit();
		}
		// A disabled keyword leaves the diary and browser hover state untouched.
		if (!imEnabled)
		{
			return;
		}
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).keywordOver(null);
		((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).searchScreenOver(null);
	}
	
	public virtual void click()
	{
		((safetyNetController)main.getObject("safetyNet").GetComponent(typeof(safetyNetController))).diarySearch();
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).closeOpenQuestion();
		if ((bool) (TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI)))
		{
			if (((keywordInterface)GetComponent(typeof(keywordInterface))).isMain)
			{
				if (!((keywordInterface)GetComponent(typeof(keywordInterface))).stillLowercase)
				{
					((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.UpperCase;
				}
				else
				{
					((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.Normal;
				}
			}
			else
			{
				((TextMeshProUGUI)GetComponent(typeof(TextMeshProUGUI))).fontStyle = FontStyles.Normal;
			}
		}
		// If keywordClick returns true, the diary has handled the click. Only otherwise does an
		// image play its video, or a word other than close open the browser's search screen for
		// itself.
		if (!((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).keywordClick(this))
		{
			if (isImage)
			{
				playVideo();
			}
			else
			{
				if (!(id == "close"))
				{
					Hashtable storyData = sc.getStoryData();
					Hashtable keywords = storyData[(object)"keywords"] as Hashtable;
					Hashtable keywordData = (Hashtable)Boo.Lang.Runtime.RuntimeServices.Coerce(keywords[(object)id],typeof(Hashtable));
					((desktopButton)main.getObject("desktopBrowser").GetComponent(typeof(desktopButton))).openApp();
					((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).openSearchScreen(this);
				}
			}
		}
	}
	
	public virtual void OnMouseOver()
	{
		// A disabled keyword ignores hover and both mouse buttons.
		if (!imEnabled)
		{
			return;
		}
		if ((bool) redimerSprite)
		{
			redimerSprite.OnMouseOver();
		}
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).keywordOver(this);
		// A left release clicks and a right release opens the menu. A plain hover is reported to
		// the browser, except for images and the close word.
		if (Input.GetMouseButtonUp(0))
		{
			click();
		}
		else if (Input.GetMouseButtonUp(1))
		{
			showMenu();
		}
		else
		{
			if (isImage)
			{
				return;
			}
			if (id == "close")
			{
				return;
			}
			((BrowserController)main.getObject("Browser").GetComponent(typeof(BrowserController))).searchScreenOver(this);
		}
	}
	
	/// <summary>
	/// A right click opens the diary menu (DiaryMenu) on the keyword, with a copy of the story's
	/// data for it, the shown text as "word" and the story.
	/// </summary>
	public virtual void showMenu()
	{
		// Entries are copied into a new table, so adding word and storyController leaves the table
		// from getKeywordInfo unchanged. With no info, only these two keys are sent.
		Hashtable info = new Hashtable();
		Hashtable keywordData = sc.getKeywordInfo(id) as Hashtable;
		if (keywordData != null)
		{
			foreach (object key in keywordData.Keys)
			{
				info[key] = keywordData[key];
			}
		}
		info["word"] = text;
		info["storyController"] = sc;
		((DiaryMenuInterface)main.getObject("DiaryMenu").GetComponent(typeof(DiaryMenuInterface))).show(transform.position, info);
	}
	
	public virtual void Main()
	{
	}
	
	public keywordInterface()
	{
		relatedCircle = string.Empty;
	}
}
