/*
 * A left-button release opens the diary, unless a chat is active or the phone is active, and then
 * tells the safety net controller that the diary was opened. Before showing the diary, openDiary
 * activates "closeAll". If the current story has no keywords and the last opened story has some,
 * it switches back to that story.
 */
using UnityEngine;

[System.Serializable]
public class diaryCollider : MonoBehaviour
{
    public virtual void openDiary()
    {
        GameObject closeAll = main.getObject("closeAll");
        closeAll.SetActive(true);

        GameObject db = main.getObject("diaryObject");
        diaryController dc = (diaryController)(db.GetComponent<diaryController>());

        // The Unity object checks on sc and lastOpenStory skip the story switch when either is
        // missing or destroyed.
        if ((dc.sc) && dc.sc.getKeywords().length == 0 && (dc.lastOpenStory) && dc.lastOpenStory.getKeywords().length > 0)
            dc.setActiveStory(dc.lastOpenStory);

        ((diaryController)(db.GetComponent<diaryController>())).show();
    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (((ChatController)main.getObject("Chat").GetComponent<ChatController>() as ChatController).actives > 0)
                return;

            if (((PhoneController)main.getObject("Phone").GetComponent<PhoneController>() as PhoneController).isActive)
                return;

            this.openDiary();

            // Check to display safety net.
            ((safetyNetController)(main.getObject("safetyNet").GetComponent<safetyNetController>())).diaryOpen();
        }
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
