/*
 * Starts the parent selector's chat only while ChatController reports no active chats; otherwise
 * plays the invalid-click sound. click() forwards straight to action without that check.
 */
using System;

[Serializable]
public class initChatInterface : UnityEngine.MonoBehaviour
{
	public KeywordActionInterface action;

	public initChatInterface()
	{
	}

	public virtual void click()
	{
		action.click();
	}

	public virtual void OnMouseOver()
	{
		if (!UnityEngine.Input.GetMouseButtonUp(0))
		{
			return;
		}
		if (((ChatController)main.getObject("Chat").GetComponent(typeof(ChatController))).actives > 0)
		{
			main.playSoundFromResources("ClickInvalido");
		}
		else
		{
			((chatSelectorInterface)transform.parent.gameObject.GetComponent(typeof(chatSelectorInterface))).startChat();
		}
	}
}
