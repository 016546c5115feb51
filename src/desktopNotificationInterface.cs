/*
 * Shows desktop notifications as copies of a template entry parented under the
 * "desktopNotification" object. A ten-slot Hashtable with keys "0" to "9" records which vertical
 * positions are taken: notify claims the lowest free slot and dismiss frees one. Only one email
 * entry is kept, so a later email notification refreshes that entry's unread count instead of
 * adding a second one. The email sound is skipped while loading from a save or while the game is
 * ending; otherwise it plays if the player is available or sound is forced. Start must run before
 * notify, because it creates the queue.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class desktopNotificationInterface : MonoBehaviour
{
    public Sprite mailSprite;
    public Sprite chatSprite;
    private SpriteRenderer rendRef;
    private bool isRunning;
    private float isRunningTime;
    private string notifyType;
    private float stepTime;
    /// <summary>
    /// Maps a slot index, stored as a string, to true when that slot is taken.
    /// </summary>
    private Hashtable queue;

    public desktopNotificationInterface()
    {
        stepTime = 1;
    }

    public virtual void Start()
    {
        rendRef = (SpriteRenderer)(GetComponent<SpriteRenderer>());

        queue = new Hashtable();

        // Every slot starts free.
        for (int i = 0; i < 10; i++)
            queue[i.ToString()] = false;
    }

    /// <summary>
    /// Returns true if any current entry has type "chat"; every child must carry a
    /// notificationInterface.
    /// </summary>
    public virtual bool checkIfChat()
    {
        GameObject nc = main.getObject("desktopNotification");

        int i;
        for (i = 0; i < nc.transform.childCount; i++)
        {
            if (((notificationInterface)(nc.transform.GetChild(i).gameObject.GetComponent<notificationInterface>())).type == "chat")
                return true;
        }

        return false;
    }

    public virtual void notify(string type)
    {
        this.notify(type, null, false);
    }

    /// <summary>
    /// Frees the slot so the next notify can reuse its position; the entry object itself is not
    /// touched here.
    /// </summary>
    public virtual void dismiss(int position)
    {
        queue[position.ToString()] = false;
    }

    public virtual void hideAllNotification()
    {
        GameObject toRemoveObject = main.getObject("toRemove");

        // Desactive each notification
        GameObject desktopNotification = main.getObject("desktopNotification");

        // Moves every entry under "toRemove" instead of destroying it. Counting down from the last
        // child keeps the indexes valid while children leave.
        for (int i = desktopNotification.transform.childCount - 1; i >= 0; i--)
        {
            desktopNotification.transform.GetChild(i).transform.parent = toRemoveObject.transform;
        }
    }

    public virtual void hideEmailNotification()
    {
        GameObject nc = main.getObject("desktopNotification");
        for (int i = 0; i < nc.transform.childCount; i++)
        {
            // Only the first email entry found is dismissed.
            if (((notificationInterface)(nc.transform.GetChild(i).gameObject.GetComponent<notificationInterface>())).type != "email")
                continue;

            ((notificationInterface)(nc.transform.GetChild(i).gameObject.GetComponent<notificationInterface>())).dismiss();
            break;
        }
    }

    private void updateUnreadMails(notificationInterface ni)
    {
        // Displays EmailController's unread count on the given entry.
        int unread = ((EmailController)main.getObject("Email").GetComponent<EmailController>()).getUnread();
        ni.updateNumber(unread);
    }

    public virtual void notify(string type, Hashtable expand)
    {
        this.notify(type, expand, false);
    }

    public virtual void notify(string type, bool sound)
    {
        this.notify(type, null, sound);
    }

    /// <summary>
    /// The other notify overloads forward here, passing a null expand and/or a false forceSound.
    /// </summary>
    public virtual void notify(string type, Hashtable expand, bool forceSound)
    {
        desktopNotificationInterface _self_ = this;
        GameObject nc = main.getObject("desktopNotification");

        // If an email entry already exists, it may play the sound and refreshes its count, then
        // returns without claiming a slot.
        if (type == "email")
        {
            for (int i = 0; i < nc.transform.childCount; i++)
            {
                if (((notificationInterface)(nc.transform.GetChild(i).gameObject.GetComponent<notificationInterface>())).type != "email")
                    continue;

                if (!main.isInitFromSaving && !main.endingGame) {
                    if (main.@object.playerAvailable())
                        ((AudioSource)(main.getObject("emailNotificationNoise").GetComponent<AudioSource>())).Play();
                    else if(forceSound)
                        ((AudioSource)(main.getObject("emailNotificationNoise").GetComponent<AudioSource>())).Play();
                }

                _self_.updateUnreadMails(((notificationInterface)(nc.transform.GetChild(i).gameObject.GetComponent<notificationInterface>())));
                return;
            }
        }

        int p;
        // Finds the lowest free slot. If all ten are taken, p ends at 10, a key outside the
        // initial set, and the entry is placed below slot 9.
        for (p = 0; p < 10; p++)
            if (!System.Convert.ToBoolean(queue[p.ToString()]))
                break;

        queue[p.ToString()] = true;

        notifyType = type;

        if (notifyType == "email" && !main.isInitFromSaving && !main.endingGame) {
            if (main.@object.playerAvailable())
                ((AudioSource)(main.getObject("emailNotificationNoise").GetComponent<AudioSource>())).Play();
            else if(forceSound)
                ((AudioSource)(main.getObject("emailNotificationNoise").GetComponent<AudioSource>())).Play();
        }

        GameObject tpl = GameObject.Instantiate(main.getObject("tpldesktopNotificationEntry"));
        tpl.transform.parent = main.getObject("desktopNotification").transform;

        // Each slot sits 0.55 units lower than the one before, so slot 2 is at y = -1.1. x is
        // fixed at -100 and the template's z is kept.
        tpl.transform.localPosition = new Vector3 { x = -100, y = -(p * 0.55f), z = tpl.transform.localPosition.z };

        ((notificationInterface)(tpl.GetComponent<notificationInterface>())).type = type;
        ((notificationInterface)(tpl.GetComponent<notificationInterface>())).expand = expand;
        ((notificationInterface)(tpl.GetComponent<notificationInterface>())).position = p;
        // Ini the notification
        ((notificationInterface)(tpl.GetComponent<notificationInterface>())).init();

        // The new entry is added to the monitor's SpriteMask and the mask is refreshed, so the
        // entry is clipped to the screen area.
        SpriteMask mask = (SpriteMask)main.getObject("MonitorMask").GetComponent<SpriteMask>();
        mask.maskedObjects.Add(tpl.transform);
        mask.updateMaskingComponents();

        // A new email entry gets its unread count after init has run.
        if (notifyType == "email")
            _self_.updateUnreadMails(((notificationInterface)(tpl.gameObject.GetComponent<notificationInterface>())));
    }
}
