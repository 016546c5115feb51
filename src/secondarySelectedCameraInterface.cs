/// <summary>
/// Secondary monitor view for a clicked camera. show moves this view to the camera's spot and
/// copies the camera's render texture and label onto the shared display objects. It also links the
/// story text (textContainer for camera "A", textContainer2 otherwise), then sets the view's fixed
/// local position and scale. close parks the view at x -20000, clears the synced text and
/// re-enables the cameras. Clicking the view swaps it with the main selected camera. Start must run
/// before show, because it records the scale and the render camera that show uses.
/// </summary>
[System.Serializable]
public class secondarySelectedCameraInterface : UnityEngine.MonoBehaviour
{
    private clickCameraCollider selectedCamera;
    private UnityEngine.Vector3 endScale;
    private UnityEngine.Vector3 startScale;
    private UnityEngine.Vector3 endPosition;
    private UnityEngine.Vector3 startPosition;
    private float startTime;
    private UnityEngine.Camera cameraRef;
    private string status;
    public secondarySelectedCameraInterface()
    {
        // Fixed local spot the view moves to in show.
        this.endPosition = new UnityEngine.Vector3(127f, -41f, 0f);
        this.status = "stop";
    }

    public virtual void show(clickCameraCollider cc)
    {
        main.speed = 1;
        this.selectedCamera = cc;
        // Keeps the view's own depth while copying the camera's x and y; the int cast drops any
        // fraction of z.
        int depth = (int) this.transform.position.z;
        this.transform.position = cc.gameObject.transform.position;
        UnityEngine.Vector3 position = this.transform.position;
        position.z = depth;
        this.transform.position = position;
        this.startPosition = this.transform.localPosition;
        // The clicked camera's scene holds a storyCameraInterface whose cameraObject renders into
        // the texture shown here.
        UnityEngine.Camera camera = ((storyCameraInterface) (cc.getSceneRef() as UnityEngine.GameObject).transform.gameObject.GetComponent(typeof (storyCameraInterface))).cameraObject;
        ((UnityEngine.MeshRenderer) main.getObject("camsSecondarySelectedCam").GetComponent(typeof (UnityEngine.MeshRenderer))).materials[0].mainTexture = camera.targetTexture;
        ((UnityEngine.MeshRenderer) main.getObject("camsSecondarySelectedCam").GetComponent(typeof (UnityEngine.MeshRenderer))).materials[0].shader = UnityEngine.Shader.Find("Sprites/Default");
        // endScale is recorded in Start, so a show before Start would scale the view to zero.
        this.transform.localScale = this.endScale;
        this.transform.localPosition = this.endPosition;
        UnityEngine.Vector3 localPosition = this.transform.localPosition;
        localPosition.z = -25f;
        this.transform.localPosition = localPosition;
        ((UnityEngine.Animator) main.getObject("noiseTvSmall").GetComponent(typeof (UnityEngine.Animator))).Play("inicio");
        ((TMPro.TextMeshPro) main.getObject("camsSecondarySelectedCamId").GetComponent(typeof (TMPro.TextMeshPro))).text = ((TMPro.TextMeshPro) cc.transform.GetChild(0).GetComponent(typeof (TMPro.TextMeshPro))).text;
        // Camera "A" follows the story's first text container; any other value follows the second.
        if (cc.selectedCamera == "A")
            ((synchronizeTextInterface) main.getObject("camsSecondarySelectedCamText").GetComponent(typeof (synchronizeTextInterface))).setOriginal(((storyController) (cc.getSceneRef() as UnityEngine.GameObject).transform.parent.gameObject.GetComponent(typeof (storyController))).textContainer);
        else
            ((synchronizeTextInterface) main.getObject("camsSecondarySelectedCamText").GetComponent(typeof (synchronizeTextInterface))).setOriginal(((storyController) (cc.getSceneRef() as UnityEngine.GameObject).transform.parent.gameObject.GetComponent(typeof (storyController))).textContainer2);
        if (this.cameraRef)
            this.cameraRef.enabled = true;
    }

    public virtual UnityEngine.GameObject getScene()
    {
        // Returns null when no camera is selected, as after close.
        return this.selectedCamera ? this.selectedCamera.getSceneRef() as UnityEngine.GameObject : null;
    }

    public virtual storyController getStoryController()
    {
        // The storyController sits on the parent of the camera's scene object.
        return this.selectedCamera ? (storyController) (this.selectedCamera.getSceneRef() as UnityEngine.GameObject).transform.parent.gameObject.GetComponent(typeof (storyController)) : null;
    }

    public virtual void close()
    {
        this.status = "stop";
        UnityEngine.Vector3 position = this.transform.position;
        // Parks the view far off in x; the object stays active.
        position.x = -20000f;
        this.transform.position = position;
        if (main.getObject("camsSecondarySelectedCamText"))
            ((synchronizeTextInterface) main.getObject("camsSecondarySelectedCamText").GetComponent(typeof (synchronizeTextInterface))).setOriginal((UnityEngine.TextMesh) null);
        this.selectedCamera = null;
        main.@object.enableCameras();
        if (this.cameraRef)
            this.cameraRef.enabled = false;
    }

    public virtual void changeCameras()
    {
        // While "recSquare" is active in the hierarchy, the swap is refused with an invalid-click
        // sound.
        if (main.getObject("recSquare") && main.getObject("recSquare").activeInHierarchy)
        {
            main.playSoundFromResources("ClickInvalido");
        }
        else
        {
            ((nightCameraBtn) main.getObject("MonitorRightMenuNight").GetComponent(typeof (nightCameraBtn))).setNormalMode();
            // The main camera is read before the main view closes so it can be reopened as the
            // secondary view below.
            clickCameraCollider driverCamera = ((selectedCameraInterface) main.getObject("camsSelectedCam").GetComponent(typeof (selectedCameraInterface))).getCurrentCamera();
            main.clearText();
            ((selectedCameraInterface) main.getObject("camsSelectedCam").GetComponent(typeof (selectedCameraInterface))).close();
            // The secondary camera moves to the main view and the old main camera moves to the
            // secondary view; each step is skipped when its camera is unset.
            if (this.selectedCamera)
                this.selectedCamera.clicked();
            if (driverCamera)
                driverCamera.clickedSecundary();
        }
    }

    public virtual void clicked()
    {
        this.changeCameras();
        // If the secondary view now shows the same scene as the main view, it is closed, leaving
        // one view of that scene.
        if (this.getScene() && ((selectedCameraInterface) main.getObject("camsSelectedCam").GetComponent(typeof (selectedCameraInterface))).getScene() && ((selectedCameraInterface) main.getObject("camsSelectedCam").GetComponent(typeof (selectedCameraInterface))).getScene().name == this.getScene().name)
            ((secondarySelectedCameraClose) main.getObject("camsSecondarySelectedCamClose").GetComponent(typeof (secondarySelectedCameraClose))).close();
    }

    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(1) || UnityEngine.Input.GetMouseButtonUp(0))
            this.clicked();
    }

    public virtual void Start()
    {
        // Records the scale set on the object, which show reapplies each time.
        this.endScale = this.transform.localScale;
        // This camera's render texture becomes the texture on the view's first material.
        this.cameraRef = (UnityEngine.Camera) main.getObject("secondaryCameraSelectedCam").GetComponent(typeof (UnityEngine.Camera));
        ((UnityEngine.MeshRenderer) this.GetComponent(typeof (UnityEngine.MeshRenderer))).materials[0].mainTexture = this.cameraRef.targetTexture;
    }

    public virtual void Update() {}

    public virtual void Main() {}
}
