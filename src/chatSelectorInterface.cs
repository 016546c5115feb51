using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class chatSelectorInterface : MonoBehaviour
{
	public GameObject chatGameObject;

	public KeywordActionInterface actionClick;

	public UnityScript.Lang.Array availability;

	private bool isAvailable;

	public storyController sc;

	public Sprite available;

	public Sprite unavailable;

	public Sprite bocadilloAvailable;

	public Sprite bocadilloUnavailable;

	private GameObject unavailableObject;

	public chatSelectorInterface()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// With no conditions Update returns early, so isAvailable keeps its default false and
		// startChat only plays the invalid-click sound.
		if (availability == null)
		{
			return;
		}
		if (!(bool)unavailableObject)
		{
			unavailableObject = chatGameObject.transform.Find("chatTextUnavailable").gameObject;
		}
		// Defaults to available, so an empty result from processConditions leaves the entry
		// available.
		bool flag = true;
		if (((ChatConversation)chatGameObject.GetComponent(typeof(ChatConversation))).checkActive())
		{
			flag = true;
		}
		else if (!(sc.diaryState == string.Empty))
		{
			flag = false;
		}
		else if (sc.getStoryId() == "empty")
		{
			flag = false;
		}
		else if (!(sc.diaryState == string.Empty))
		{
			flag = false;
		}
		else
		{
			// Only the first returned Hashtable's "availability" value is used.
			UnityScript.Lang.Array array = main.@object.processConditions(availability, sc, null);
			if (array.length > 0)
			{
				flag = RuntimeServices.UnboxBoolean((array[0] as Hashtable)["availability"]);
			}
		}
		isAvailable = flag;
		if (flag)
		{
			((ChatConversation)chatGameObject.GetComponent(typeof(ChatConversation)))
				.showAvailable();
			((SpriteRenderer)transform.Find("tplchatSelectorStatus").GetComponent(typeof(SpriteRenderer)))
				.sprite = available;
			((SpriteRenderer)transform.Find("tplchatSelectorChatIcon").GetComponent(typeof(SpriteRenderer)))
				.sprite = bocadilloAvailable;
			((SpriteRenderer)transform.Find("tplchatSelectorChatIconTalking").GetComponent(typeof(SpriteRenderer)))
				.enabled = false;
			unavailableObject.gameObject.SetActive(false);
		}
		else
		{
			((SpriteRenderer)transform.Find("tplchatSelectorStatus").GetComponent(typeof(SpriteRenderer)))
				.sprite = unavailable;
			((SpriteRenderer)transform.Find("tplchatSelectorChatIcon").GetComponent(typeof(SpriteRenderer)))
				.sprite = bocadilloUnavailable;
			unavailableObject.gameObject.SetActive(true);
		}
	}

	public virtual void startChat()
	{
		if (!isAvailable)
		{
			main.playSoundFromResources("ClickInvalido");
		}
		else
		{
			// When the entry is available but actionClick is unset, the start request is ignored
			// silently.
			if (!actionClick)
			{
				return;
			}
			actionClick.click();
		}
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			((ChatController)transform.parent.parent.GetComponent(typeof(ChatController))).showChat(chatGameObject);
		}
	}
}
