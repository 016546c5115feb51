/// <summary>
/// Shows an install progress panel. startInstall moves the panel to y=80, sets its text and empties
/// the bar, and Update then walks three states on the game's own time. In "zero" it waits until the
/// main object stops moving, then hides the apps. In "first" it feeds the elapsed seconds into the
/// bar material's _Length for one second. In "second" it waits one more second, then moves the
/// panel to y=10000. getState reports "installing" from startInstall until that final move.
/// </summary>
[System.Serializable]
public class installingAppInterface : UnityEngine.MonoBehaviour
{
    private bool isInstalling;

    private float isInstallingTime;

    private string status;

    /// <summary>
    /// Material of the installingAppBar sprite, fetched in Start, so startInstall relies on Start
    /// having run first.
    /// </summary>
    private UnityEngine.Material mat;

    public void Start()
    {
        this.mat = ((UnityEngine.SpriteRenderer)main.getObject(((string)"installingAppBar")).GetComponent(((System.Type)(typeof(UnityEngine.SpriteRenderer))))).material;
    }

    public void Update()
    {
        if (!this.isInstalling)
        {
            return;
        }
        this.isInstallingTime += unchecked(myTime.deltaTime);
        // The timer is not reset when "zero" ends, so time spent waiting for movement to stop
        // counts toward the bar's first second and can end "first" at once.
        if ((string)this.status == "second")
        {
            if (this.isInstallingTime > unchecked(((float)1)))
            {
                this.isInstalling = ((bool)false);
                int num = 10000;
                var vector3 = this.transform.position;
                float y2;
                var y = y2 = unchecked(((float)num));
                vector3.y = y2;
                var to = vector3;
                this.transform.position = to;
            }
        }
        else if ((string)this.status == "first")
        {
            this.mat.SetFloat(((string)"_Length"), this.isInstallingTime);
            if (this.isInstallingTime > unchecked(((float)1)))
            {
                this.status = ((string)"second");
                this.isInstallingTime = ((float)0);
            }
        }
        else if ((string)this.status == "zero")
        {
            if (main.@object.isMoving)
            {
                return;
            }
            main.winManager.hideApps();
            this.status = ((string)"first");
        }
    }

    public virtual string getState()
    {
        return ((string)(!this.isInstalling ? "idle" : "installing"));
    }

    public virtual void startInstall(string txt)
    {
        this.isInstalling = ((bool)true);
        this.isInstallingTime = ((float)0);
        int num = 80;
        var vector3 = this.transform.position;
        float y2;
        var y = y2 = unchecked(((float)num));
        vector3.y = y2;
        var to = vector3;
        this.transform.position = to;
        this.status = ((string)"zero");
        ((TMPro.TMP_Text)main.getObject(((string)"installingAppText")).GetComponent(((System.Type)(typeof(TMPro.TextMeshPro))))).text = ((string)txt);
        this.mat.SetFloat(((string)"_Length"), ((float)0));
    }

    public void Main()
    {
    }
}
