[System.Serializable]
public class scrollControllerInterface : UnityEngine.MonoBehaviour
{
    public Direction direction;
    public UnityEngine.Transform textContainer;
    public UnityEngine.Transform slideContainer;
    public UnityEngine.Transform moreText;
    public AppController controller;
    /// <summary>
    /// Fetched in Start only when no controller is set; the paging branch of move depends on it.
    /// </summary>
    private TMPro.TextMeshPro textContainerObject;
    private float step;
    public UnityEngine.Transform toUp;
    public UnityEngine.Transform toDown;
    public scrollControllerInterface() {}
    public virtual void Start()
    {
        // Unity object truth test: a missing or destroyed controller counts as false.
        if (!this.controller)
            this.textContainerObject = (TMPro.TextMeshPro) this.textContainer.GetComponent(typeof (TMPro.TextMeshPro));
    }

    private void bar()
    {
        // A mouse position below the knob in world y scrolls down, otherwise up. Both arrows need
        // their own scrollControllerInterface.
        if (((UnityEngine.Camera) main.getObject("MainCamera").GetComponent(typeof (UnityEngine.Camera))).ScreenToWorldPoint(UnityEngine.Input.mousePosition).y < this.slideContainer.position.y)
            ((scrollControllerInterface) this.toDown.GetComponent(typeof (scrollControllerInterface))).move();
        else
            ((scrollControllerInterface) this.toUp.GetComponent(typeof (scrollControllerInterface))).move();
    }

    public virtual void move()
    {
        if (this.direction == Direction.Bar)
        {
            this.bar();
            return;
        }
        if (this.controller)
        {
            if (this.direction == Direction.Up)
                this.controller.moveScroll("up");
            // Up has already been forwarded above; only Down continues past this point.
            if (this.direction != Direction.Down)
                return;
            this.controller.moveScroll("down");
        }
        else
        {
            // The 49 units of knob travel are split evenly over the page gaps, so 8 pages give a
            // step of 7. With a single page the step is infinite, but both branches then return
            // before using it.
            this.step = UnityEngine.Mathf.Abs(49f) / (float) (this.textContainerObject.textInfo.pageCount - 1);
            main.playSoundFromResources("Click");
            if (this.direction == Direction.Up)
            {
                // Page numbers start at 1, so Up stops on the first page.
                if (this.textContainerObject.pageToDisplay == 1)
                    return;
                if (this.textContainerObject.pageToDisplay - 1 < 1)
                    return;
                this.textContainerObject.pageToDisplay = this.textContainerObject.pageToDisplay - 1;
                ((TextController) this.textContainerObject.gameObject.GetComponent(typeof (TextController))).setPage(this.textContainerObject.pageToDisplay);
                // The knob sits at 17.5 on page 1 and drops one step per page. With 8 pages, page
                // 3 sits at 17.5 - 14 = 3.5.
                float slideY = 17.5f - this.step * (float) (this.textContainerObject.pageToDisplay - 1);
                UnityEngine.Vector3 slidePosition = this.slideContainer.localPosition;
                slidePosition.y = slideY;
                this.slideContainer.localPosition = slidePosition;
                // After moving up a later page always exists, so the hint is shown.
                this.moreText.gameObject.SetActive(true);
            }
            if (this.direction == Direction.Down)
            {
                // Down stops on the last page reported by textInfo.pageCount.
                if (this.textContainerObject.pageToDisplay + 1 > this.textContainerObject.textInfo.pageCount)
                    return;
                this.textContainerObject.pageToDisplay = this.textContainerObject.pageToDisplay + 1;
                ((TextController) this.textContainerObject.gameObject.GetComponent(typeof (TextController))).setPage(this.textContainerObject.pageToDisplay);
                float slideY = 17.5f - this.step * (float) (this.textContainerObject.pageToDisplay - 1);
                UnityEngine.Vector3 slidePosition = this.slideContainer.localPosition;
                slidePosition.y = slideY;
                this.slideContainer.localPosition = slidePosition;
                // The hint hides only on the last page.
                if (this.textContainerObject.pageToDisplay == this.textContainerObject.textInfo.pageCount)
                    this.moreText.gameObject.SetActive(false);
                else
                    this.moreText.gameObject.SetActive(true);
            }
        }
    }

    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
            this.move();
    }

    public virtual void Update() {}

    public virtual void Main() {}
}
