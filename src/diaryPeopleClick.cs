/*
 * A clickable diary entry. On left-button release it hides the diary and opens the app that
 * matches type: browser search results from dataEntity, an email from data.emails by mailId, or a
 * chat from data.chats by chatId. The ids default to empty strings, and any other type only hides
 * the diary.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class diaryPeopleClick : MonoBehaviour
{
    public System.Collections.Hashtable dataEntity;
    public string type;
    public string phoneId;
    public string mailId;
    public string chatId;

    public diaryPeopleClick()
    {
        this.type = string.Empty;
        this.phoneId = string.Empty;
        this.mailId = string.Empty;
        this.chatId = string.Empty;
    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
        {
            GameObject db = main.getObject("diaryObject");
            ((diaryController)(db.GetComponent<diaryController>())).hide();

            // Search results open only when dataEntity has been set.
            if (type == "searchResults" && dataEntity != null)
            {
                main.winManager.openApp("Browser");
                ((BrowserController)main.getObject("Browser").GetComponent<BrowserController>() as BrowserController).openSearchResults(dataEntity);
            }

            if (type == "email")
            {
                main.winManager.openApp("Email");
                ((desktopButton)main.getObject("desktopEmail").GetComponent<desktopButton>() as desktopButton).openApp();

                EmailController em = (EmailController)main.getObject("Email").GetComponent<EmailController>() as EmailController;
                // A mailId missing from data.emails gives a null Hashtable, because the Hashtable
                // indexer returns null and the as cast keeps it.
                em.sendMail(data.emails[mailId] as System.Collections.Hashtable);
            }

            if (type == "chat")
            {
                Debug.Log("INICIO CHAT");
                ((desktopButton)main.getObject("desktopChat").GetComponent<desktopButton>() as desktopButton).openApp();
                // Unlike the email branch, the chat's desktop button is opened before
                // winManager.openApp, and then the chat is loaded by chatId.
                main.winManager.openApp("Chat");

                ((ChatController)main.getObject("Chat").GetComponent<ChatController>() as ChatController).setChat(data.chats[chatId] as Hashtable);
            }
        }
    }
}
