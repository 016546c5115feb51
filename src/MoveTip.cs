/// <summary>
/// Runs a one-time intro sequence once startMove is called. startMove hides the "mouse" object and
/// locks the cursor; Update then steps through string states on unscaled time, so the sequence
/// ignores the time scale. step1 slides this object along x, step2 waits a second, step3
/// cross-fades two texts, step4 waits three seconds, and step5 starts loading "MainScene" through
/// the MenuController two levels up. timeConsumed is reset to zero on each change of state, so
/// every state measures its own elapsed time.
/// </summary>
[System.Serializable]
public class MoveTip : UnityEngine.MonoBehaviour
{
    public TMPro.TextMeshPro text1;

    public TMPro.TextMeshPro text2;

    /// <summary>
    /// Gates Update. Clearing it when step5 starts the load coroutine keeps that coroutine from
    /// being started again.
    /// </summary>
    private bool moveStart;

    private float timeConsumed;

    private string status;

    public MoveTip()
    {
        this.status = ((string)"step1");
    }

    public void Start()
    {
    }

    public virtual void startMove()
    {
        main.getObject(((string)"mouse")).SetActive(((bool)false));
        UnityEngine.Cursor.lockState = UnityEngine.CursorLockMode.Locked;
        this.moveStart = ((bool)true);
    }

    public void Update()
    {
        if (!this.moveStart)
        {
            return;
        }
        this.timeConsumed += unchecked(UnityEngine.Time.unscaledDeltaTime);
        if ((string)this.status == "step5")
        {
            this.StartCoroutine(((MenuController)this.transform.parent.parent.GetComponent(((System.Type)(typeof(MenuController))))).LoadRoutine(((string)"MainScene")));
            this.moveStart = ((bool)false);
        }
        else if ((string)this.status == "step4")
        {
            if (this.timeConsumed >= ((float)3))
            {
                this.status = ((string)"step5");
                this.timeConsumed = ((float)0);
            }
        }
        else if ((string)this.status == "step3")
        {
            // Over one second, text1's alpha falls from 1 to 0 while text2's rises from 0 to 1; at
            // 0.25 s they are 0.75 and 0.25.
            var b = unchecked(((float)1) - this.timeConsumed);
            var color = this.text1.color;
            float a2;
            var a = a2 = b;
            color.a = a2;
            var to = color;
            this.text1.color = to;
            var a3 = this.timeConsumed;
            var color2 = this.text2.color;
            float a4;
            var a5 = a4 = a3;
            color2.a = a4;
            var to2 = color2;
            this.text2.color = to2;
            if (this.timeConsumed >= ((float)1))
            {
                this.status = ((string)"step4");
                this.timeConsumed = ((float)0);
            }
        }
        else if ((string)this.status == "step2")
        {
            if (this.timeConsumed >= ((float)1))
            {
                this.status = ((string)"step3");
                this.timeConsumed = ((float)0);
                // When the stored flag reads 0, the flag is set to 1 and the fade is skipped,
                // going straight to the three-second wait. When it reads anything else, step3 runs
                // the fade.
                if (UnityEngine.PlayerPrefs.GetInt(((string)"gameGenerated")) == ((int)0))
                {
                    UnityEngine.PlayerPrefs.SetInt(((string)"gameGenerated"), ((int)1));
                    this.status = ((string)"step4");
                }
                else
                {
                    this.status = ((string)"step3");
                }
            }
        }
        else if ((string)this.status == "step1")
        {
            // Eases x from -496 to -240 with Mathfx.Berp, driven by the seconds spent in this
            // step.
            var num = Mathfx.Berp(((float)-496), ((float)-240), this.timeConsumed);
            var vector3 = this.transform.position;
            float x2;
            var x = x2 = unchecked(num);
            vector3.x = x2;
            var to3 = vector3;
            this.transform.position = to3;
            if (this.timeConsumed >= ((float)1))
            {
                this.status = ((string)"step2");
                this.timeConsumed = ((float)0);
            }
        }
    }

    public void Main()
    {
    }
}
