/// <summary>
/// Shows a shared status tooltip while the mouse is over this object. On enter, it moves the
/// "statusInfo" object to statusPosition's x and y and writes one rounded value out of 100, chosen
/// by this object's name. On exit, it moves the tooltip away along x.
/// </summary>
[System.Serializable]
public class StatusInterface : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform statusPosition;

    private UnityEngine.GameObject statusInfoGO;

    public void Start()
    {
        this.statusInfoGO = main.getObject(((string)"statusInfo"));
    }

    public void Update()
    {
    }

    public void OnMouseExit()
    {
        // Moves the tooltip to x=5000 instead of disabling it; y and z stay as they were.
        int num = 5000;
        var vector3 = this.statusInfoGO.transform.position;
        float x2;
        var x = x2 = unchecked(((float)num));
        vector3.x = x2;
        var to = vector3;
        this.statusInfoGO.transform.position = to;
    }

    public void OnMouseEnter()
    {
        float num = this.statusPosition.transform.position.x;
        var vector3 = this.statusInfoGO.transform.position;
        vector3.x = num;
        var to = vector3;
        this.statusInfoGO.transform.position = to;
        float num2 = this.statusPosition.transform.position.y;
        var vector33 = this.statusInfoGO.transform.position;
        vector33.y = num2;
        var to2 = vector33;
        this.statusInfoGO.transform.position = to2;
        // For example, sleep at 72.6 on "statusInfo1" shows "73/100". A name matching none of the
        // three leaves just "/100".
        var str = ((string)"/100");
        if (this.name == "statusInfo1")
        {
            str = Boo.Lang.Runtime.RuntimeServices.op_Addition(((object)UnityEngine.Mathf.Round(SleepController.sleep)), ((string)str));
        }
        if (this.name == "statusInfo2")
        {
            str = Boo.Lang.Runtime.RuntimeServices.op_Addition(((object)UnityEngine.Mathf.Round(HungerController.hunger)), ((string)str));
        }
        if (this.name == "statusInfo3")
        {
            str = Boo.Lang.Runtime.RuntimeServices.op_Addition(((object)UnityEngine.Mathf.Round(HealthController.health)), ((string)str));
        }
        ((TMPro.TMP_Text)main.getObject(((string)"statusInfoText")).GetComponent(((System.Type)(typeof(TMPro.TextMeshPro))))).text = ((string)str);
    }

    public void Main()
    {
    }
}
