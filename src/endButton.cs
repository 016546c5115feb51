/*
 * An ending button that grows into view once started and shows its ending frame when clicked.
 * ownStart arms it. Update then waits until the black overlay given by setBlack is fully
 * transparent, and scales x and y equally along Mathfx.Berp from 0 to 35 over about a third of a
 * second of unscaled time. Once scaleTime passes 0.5, it shows and unlocks the cursor once and
 * starts the button given by setToNotify, so the buttons appear one after another. The sprite is
 * small normally, medium on hover and big once shown.
 */
using UnityEngine;

[System.Serializable]
public class endButton : MonoBehaviour
{

    public Sprite bigImage;
    public Sprite medImage;
    public Sprite smallImage;

    public string id;
    public int position;

    private SpriteRenderer spriteBlack;
    /// <summary>
    /// The next button in the chain; it can be null, in which case nothing is started.
    /// </summary>
    private endButton notify;
    private bool isStarted;
    private bool isNotified;
    private float scaleTime;

    public virtual void setBlack(SpriteRenderer sr)
    {
        spriteBlack = sr;
    }

    public virtual void setToNotify(endButton end)
    {
        notify = end;
    }

    public virtual void ownStart()
    {
        isStarted = true;
    }

    public virtual void Update()
    {
        if (!isStarted)
            return;

        // setBlack must be called before ownStart; the animation waits until the overlay's alpha
        // reaches zero.
        if (!(spriteBlack.color.a <= 0))
            return;

        // Unscaled time keeps the animation running even when timeScale is 0; at 3 per second
        // scaleTime reaches 1 after about 0.33 s.
        scaleTime += UnityEngine.Time.unscaledDeltaTime * 3;

        float newScaleX = Mathfx.Berp(0, 35, scaleTime);

        Vector3 tempScale = this.transform.localScale;
        tempScale.x = newScaleX;
        this.transform.localScale = tempScale;

        // y is copied from the local x scale, so the button grows uniformly.
        float yScale = this.transform.localScale.x;
        tempScale = this.transform.localScale;
        tempScale.y = yScale;
        this.transform.localScale = tempScale;

        if (scaleTime > 1)
        {
            isStarted = false;
        }

        // isNotified limits this to one call, about 0.17 s after the overlay clears.
        if (scaleTime > 0.5f && !isNotified)
        {
            main.getObject("mouse").SetActive(true);
            Cursor.lockState = CursorLockMode.None;

            if (notify)
                notify.ownStart();

            isNotified = true;
        }
    }

    public virtual void disable()
    {
        ((SpriteRenderer)(this.GetComponent<SpriteRenderer>())).sprite = smallImage;
    }

    public virtual void show()
    {
        // The EndController sits two levels up the hierarchy.
        string endSelected = ((EndController)(this.transform.parent.parent.GetComponent<EndController>())).selectedEnd;

        // The three listed endings show "endingBackShowEndText", and any other ending shows
        // "endingBack"; both cases show "endingBackText".
        if (endSelected == "finalMalo" || endSelected == "finalRegular" || endSelected == "finalBueno")
        {
            main.getObject("endingBackShowEndText").SetActive(true);
            main.getObject("endingBackText").SetActive(true);
        }
        else
        {
            main.getObject("endingBack").SetActive(true);
            main.getObject("endingBackText").SetActive(true);
        }

        this._show();
    }

    public virtual void _show()
    {
        ((SpriteRenderer)(this.GetComponent<SpriteRenderer>())).sprite = this.bigImage;

        ((EndController)(this.transform.parent.parent.GetComponent<EndController>())).showFrame(id, position);
    }

    public virtual void OnMouseOver()
    {
        // Once the button is shown with the big image, hovering no longer changes the sprite.
        if ((((SpriteRenderer)(this.GetComponent<SpriteRenderer>())).sprite == this.bigImage))
            return;

        ((SpriteRenderer)(this.GetComponent<SpriteRenderer>())).sprite = medImage;

        if (Input.GetMouseButtonUp(0))
        {
            main.@object.playSound("clickSound");
            this.show();
        }
    }

    public virtual void OnMouseExit()
    {
        // Leaving the button returns it to the small image, unless it is already shown.
        if ((((SpriteRenderer)(this.GetComponent<SpriteRenderer>())).sprite == this.bigImage))
            return;

        ((SpriteRenderer)(this.GetComponent<SpriteRenderer>())).sprite = smallImage;
    }
}
