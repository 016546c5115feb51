/// <summary>
/// Close control for the secondary camera view. A left-click release or a direct call to close
/// forwards to close on the secondarySelectedCameraInterface of the registered
/// "camsSecondarySelectedCam" object.
/// </summary>
[System.Serializable]
public class secondarySelectedCameraClose : UnityEngine.MonoBehaviour
{
    public secondarySelectedCameraClose() {}
    public virtual void Start() {}

    public virtual void Update() {}

    public virtual void close()
    {
        ((secondarySelectedCameraInterface) main.getObject("camsSecondarySelectedCam").GetComponent(typeof (secondarySelectedCameraInterface))).close();
    }

    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
            this.close();
    }

    public virtual void Main() {}
}
