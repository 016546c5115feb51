/*
 * A diary tab whose sprite depends on its storyController's diaryState and on whether it is the
 * diary's active story. Clicking it either shows the index or makes its story active. "pending"
 * and "end" share the wait sprites, "canceled" uses the close sprites, and any other state uses
 * normal or selected. diaryRef is found in Start, and setNormal calls Start itself when it runs
 * before Unity has started this component.
 */
using UnityEngine;

[System.Serializable]
public class diaryTabBtn : MonoBehaviour
{
    public string type;
    public Sprite selected;
    public Sprite normal;
    public Sprite wait;
    public Sprite waitSelected;
    public Sprite close;
    public Sprite closeSelected;
    public storyController sc;
    public GameObject smallTab;
    /// <summary>
    /// The diaryController on "diaryObject", cached in Start.
    /// </summary>
    private diaryController diaryRef;
    private bool started;

    /// <summary>
    /// Makes the tab clickable and shows it as selected.
    /// </summary>
    public virtual void setAvailable()
    {
        ((BoxCollider)(GetComponent<BoxCollider>())).enabled = true;

        ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = selected;
    }

    /// <summary>
    /// Disabling the collider stops mouse events, so the tab cannot be clicked while it shows the
    /// wait sprite.
    /// </summary>
    public virtual void setUnavailable()
    {
        ((BoxCollider)(GetComponent<BoxCollider>())).enabled = false;
        ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = wait;
    }

    public virtual void setNormal()
    {
        // Makes sure diaryRef exists when this is called before Unity's Start.
        if (!started)
            Start();

        ((BoxCollider)(GetComponent<BoxCollider>())).enabled = true;

        // If this tab has no story or the diary has no active story, the tab is shown as selected.
        if ((sc) && diaryRef.sc)
        {
            if (diaryRef.sc && diaryRef.sc.getStoryId() == sc.getStoryId())
            {
                setSelected();
            }
            else
            {
                ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = normal;

                // A tab that is not active shows close for a canceled story, wait for a pending or
                // ended one, and normal otherwise.
                if (sc.diaryState == "pending")
                    ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = wait;
                else if (sc.diaryState == "canceled")
                    ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = close;
                else if (sc.diaryState == "end")
                    ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = wait;
            }
        }
        else
        {
            ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = selected;
        }
    }

    /// <summary>
    /// Uses the same state mapping as setNormal with the selected sprites; a tab with no story
    /// keeps its current sprite.
    /// </summary>
    public virtual void setSelected()
    {
        if (!sc)
            return;

        if (sc.diaryState == "pending")
            ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = waitSelected;
        else if (sc.diaryState == "canceled")
            ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = closeSelected;
        else if (sc.diaryState == "end")
            ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = waitSelected;
        else
            ((SpriteRenderer)(gameObject.GetComponent<SpriteRenderer>())).sprite = selected;
    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // Unity's integer Random.Range excludes the upper bound, so this always plays
            // "alpha/Pagina1".
            main.playSoundFromResources("alpha/Pagina" + Random.Range(1, 2));

            if (type == "index")
                diaryRef.showIndex();
            else
            {
                // A story tab makes its story active and reports the tab change to the safety net.
                diaryRef.setActiveStory(sc);
                ((safetyNetController)(main.getObject("safetyNet").GetComponent<safetyNetController>())).changeTab();
            }
        }
    }

    public virtual void Start()
    {
        diaryRef = (diaryController)main.getObject("diaryObject").GetComponent<diaryController>() as diaryController;
        started = true;
    }

    public virtual void Update()
    {
    }
}
