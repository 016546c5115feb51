/// <summary>
/// Plays a looping tutorial animation. The sprite switches between two frames; then a word object
/// moves from its start toward the diary, the diary is lit, and the word is reset and hidden before
/// the loop begins again. ownStart, called from Start, finds the word and diary objects, stores the
/// word's starting local position and creates a helper point. Update advances on the main object's
/// unscaled delta, and each state resets localTime as it hands over to the next.
/// </summary>
[System.Serializable]
public class wordTutorial : UnityEngine.MonoBehaviour
{
    public UnityEngine.Sprite frame1;
    public UnityEngine.Sprite frame2;

    private bool started;

    private string state;

    private float localTime;

    private UnityEngine.GameObject wordGo;

    private UnityEngine.GameObject diary;

    private UnityEngine.GameObject point;

    private UnityEngine.Vector3 wordGoInit;

    public wordTutorial()
    {
        this.state = ((string)"first");
    }

    public void Start()
    {
        this.ownStart();
    }

    public virtual void ownStart()
    {
        this.started = ((bool)true);
        this.wordGo = main.getObject(((string)"tutorialWordGO"));
        this.diary = main.getObject(((string)"diary"));
        this.wordGoInit = main.getObject(((string)"tutorialWordGO")).transform.localPosition;
        // Parenting the point to the diary and zeroing its local position places it on the diary.
        // Re-parenting it under the word's parent keeps that world spot but expresses it in the
        // word's local space, so the two can be interpolated.
        this.point = new UnityEngine.GameObject();
        this.point.transform.parent = this.diary.transform;
        this.point.transform.localPosition = new UnityEngine.Vector3(((float)0), ((float)0), ((float)0));
        this.point.transform.parent = this.wordGo.transform.parent;
    }

    public void Update()
    {
        if (!this.started)
        {
            return;
        }
        this.localTime += unchecked(main.@object.getUnscaledDelta());
        // The states are checked from "fourth" down to "first", so a state set in one block is
        // first run on the next frame.
        if ((string)this.state == "fourth")
        {
            if (this.localTime < ((float)1))
            {
                return;
            }
            ((changeNotifyInterface)main.getObject(((string)"diary")).GetComponent(((System.Type)(typeof(changeNotifyInterface))))).setFullUnlight();
            // One second after the diary is lit, it is set fully unlit, the word returns to its
            // start x and y, its renderer is hidden, and the loop restarts at "first".
            var a = this.wordGoInit.x;
            var localPosition = this.wordGo.transform.localPosition;
            float x2;
            var x = x2 = a;
            localPosition.x = x2;
            var to = localPosition;
            this.wordGo.transform.localPosition = to;
            var a2 = this.wordGoInit.y;
            var localPosition2 = this.wordGo.transform.localPosition;
            float y2;
            var y = y2 = a2;
            localPosition2.y = y2;
            var to2 = localPosition2;
            this.wordGo.transform.localPosition = to2;
            this.localTime = ((float)0);
            ((UnityEngine.Renderer)this.wordGo.GetComponent(((System.Type)(typeof(UnityEngine.Renderer))))).enabled = false;
            this.state = ((string)"first");
        }
        if ((string)this.state == "third")
        {
            // Moves the word linearly from its start toward the point. Mathf.Lerp clamps to 1, so
            // at localTime 0.5 the word is halfway, and from 1 on it sits on the point.
            var num = UnityEngine.Mathf.Lerp(this.wordGoInit.x, this.point.transform.localPosition.x, this.localTime);
            var localPosition3 = this.wordGo.transform.localPosition;
            float z2;
            var z = z2 = num;
            localPosition3.x = z2;
            var to3 = localPosition3;
            this.wordGo.transform.localPosition = to3;
            var num2 = UnityEngine.Mathf.Lerp(this.wordGoInit.y, this.point.transform.localPosition.y, this.localTime);
            var localPosition4 = this.wordGo.transform.localPosition;
            float z3;
            var z4 = z3 = num2;
            localPosition4.y = z3;
            var to4 = localPosition4;
            this.wordGo.transform.localPosition = to4;
            if (this.localTime < ((float)1))
            {
                return;
            }
            // After one second, the word is moved to x=60000 and the diary is lit.
            var num3 = 60000;
            var localPosition5 = this.wordGo.transform.localPosition;
            float x3;
            var x4 = x3 = num3;
            localPosition5.x = x3;
            var to5 = localPosition5;
            this.wordGo.transform.localPosition = to5;
            this.localTime = ((float)0);
            ((changeNotifyInterface)main.getObject(((string)"diary")).GetComponent(((System.Type)(typeof(changeNotifyInterface))))).setLight();
            this.state = ((string)"fourth");
        }
        if ((string)this.state == "second")
        {
            // After half a second on frame2, set in "first", the sprite switches to frame1 and the
            // word becomes visible.
            if (this.localTime < unchecked(((float)0.5f)))
            {
                return;
            }
            this.localTime = ((float)0);
            this.state = ((string)"third");
            this.GetComponent<UnityEngine.SpriteRenderer>().sprite = this.frame1;
            ((UnityEngine.Renderer)this.wordGo.GetComponent(((System.Type)(typeof(UnityEngine.Renderer))))).enabled = ((bool)true);
        }
        if ((string)this.state == "first")
        {
            if (this.localTime < unchecked(((float)0.5f)))
            {
                return;
            }
            this.localTime = ((float)0);
            this.state = ((string)"second");
            this.GetComponent<UnityEngine.SpriteRenderer>().sprite = this.frame2;
        }
    }

    public void Main()
    {
    }
}
