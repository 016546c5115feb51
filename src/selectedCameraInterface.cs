/*
 * Drives the enlarged view of one story camera. show points the enlarged mesh at the camera's
 * 1008x696 render texture, links the diary, id labels and mirrored text to the camera's story, and
 * sets the lock for buying a second camera. close reverses this: it gives the camera a 252x174
 * point-filtered texture on its small monitor mesh, moves the view off-screen and clears the
 * selection. OnMouseOver picks colliders under the cursor on the camera's layer to show hover text
 * or, on clicks, add keywords, swap with the secondary view or close.
 */
using UnityEngine;
using System;
using TMPro;

[Serializable]
public class selectedCameraInterface : MonoBehaviour
{
	/// <summary>
	/// Set by show and cleared by close; getScene and getStoryController return null while it is
	/// unset.
	/// </summary>
	private clickCameraCollider selectedCamera;

	public virtual clickCameraCollider getCurrentCamera()
	{
		return selectedCamera;
	}

	/// <summary>
	/// Captured from the transform in Start and reapplied each time show runs.
	/// </summary>
	private Vector3 endScale;
	private Vector3 startScale;
	private Vector3 endPosition;
	private Vector3 startPosition;
	private float startTime;
	private Camera cameraRef;
	private string status;

	public virtual bool isMaximizing()
	{
		return status != "stop";
	}

	public selectedCameraInterface()
	{
		// Local position that show moves the view to; close moves it away by setting world x to
		// -20000.
		this.endPosition = new Vector3(-61, 3.75f, -25);
		status = "stop";
	}

	public virtual void show(clickCameraCollider cc)
	{
		main.getObject("camsSelectedCamClose").SetActive(true);
		main.getObject("lockCamBuy").SetActive(false);
		main.speed = 1;
		((TextController)main.getObject("textCamera").GetComponent(typeof(TextController))).clearText();
		((TextController)main.getObject("textCameraShadow").GetComponent(typeof(TextController))).clearText();
		// main.selectedCamera holds the camera's scene GameObject, not cc itself; that scene's
		// parent carries the storyController used for the diary and text.
		main.selectedCamera = (cc.getSceneRef() as GameObject).transform.gameObject;
		((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).setActiveStory((storyController)((storyController)(cc.getSceneRef() as GameObject).transform.parent.GetComponent(typeof(storyController))));
		Camera actualCamera = ((storyCameraInterface)main.selectedCamera.GetComponent(typeof(storyCameraInterface))).cameraObject;
		((SkipFrame)actualCamera.GetComponent(typeof(SkipFrame))).disableMe();
		// The previous collider's LED is deselected only when a different camera is shown, so
		// reopening the same camera keeps it lit.
		if (selectedCamera && selectedCamera != cc) selectedCamera.led.deselect();
		selectedCamera = cc;
		this.transform.localScale = endScale;
		this.transform.localPosition = endPosition;
		// Reuses an existing 1008x696 target texture and otherwise creates one with a 24-bit depth
		// buffer; close destroys only a texture of exactly this size, so the two sizes must stay
		// the same.
		if (actualCamera.targetTexture == null || actualCamera.targetTexture.width != 1008 || actualCamera.targetTexture.height != 696) actualCamera.targetTexture = new RenderTexture(1008, 696, 24);
		((MeshRenderer)main.getObject("camsSelectedCam").GetComponent(typeof(MeshRenderer))).materials[0].mainTexture = actualCamera.targetTexture;
		((MeshRenderer)main.getObject("camsSelectedCam").GetComponent(typeof(MeshRenderer))).materials[0].shader = Shader.Find("Sprites/Default");
		((Animator)main.getObject("noiseTv").GetComponent(typeof(Animator))).Play("inicio", -1, 0);
		main.playSoundFromResources("Nuevo audio/Cambio cámara", 0.5f);
		storyController sc = (storyController)(cc.getSceneRef() as GameObject).transform.parent.gameObject.GetComponent(typeof(storyController));
		((TextMeshPro)main.getObject("camsSelectedCamId").GetComponent(typeof(TextMeshPro))).text = ((TextMeshPro)cc.transform.GetChild(0).GetComponent(typeof(TextMeshPro))).text;
		((TextMeshPro)main.getObject("camsSelectedCamIdShadow").GetComponent(typeof(TextMeshPro))).text = ((TextMeshPro)cc.transform.GetChild(0).GetComponent(typeof(TextMeshPro))).text;
		// Camera "A" mirrors the story's first text container, and any other letter mirrors the
		// second.
		if (cc.selectedCamera == "A")((synchronizeTextInterface)main.getObject("camsSelectedCamText").GetComponent(typeof(synchronizeTextInterface))).setOriginal(sc.textContainer);
		else((synchronizeTextInterface)main.getObject("camsSelectedCamText").GetComponent(typeof(synchronizeTextInterface))).setOriginal(sc.textContainer2);
		GameObject secondaryLock = main.getObject("lockCamBuy");
		// The lock shows only when the story has more than one camera and the secondary camera is
		// not bought; for example, 2 cameras and not bought shows it.
		if (sc.getTotalCameras() > 1 && !sc.secondaryCamBought) secondaryLock.SetActive(true);
		else secondaryLock.SetActive(false);

		// With nothing in the secondary view there is nothing to compare, so show ends here.
		if (!((secondarySelectedCameraInterface)main.getObject("camsSecondarySelectedCam").GetComponent(typeof(secondarySelectedCameraInterface))).getScene()) return;
		// If both views now show scenes with the same name, the secondary view is closed so that
		// one scene is not shown twice.
		if (((secondarySelectedCameraInterface)main.getObject("camsSecondarySelectedCam").GetComponent(typeof(secondarySelectedCameraInterface))).getScene().name == this.getScene().name) ((secondarySelectedCameraClose)main.getObject("camsSecondarySelectedCamClose").GetComponent(typeof(secondarySelectedCameraClose))).close();
	}

	public virtual storyController getStoryController()
	{
		if (selectedCamera) return ((storyController)(selectedCamera.getSceneRef() as GameObject).transform.parent.gameObject.GetComponent(typeof(storyController)));
		else return null;
	}

	public virtual GameObject getScene()
	{
		if (selectedCamera) return (selectedCamera.getSceneRef() as GameObject);
		else return null;
	}

	public virtual void close()
	{
		// Re-enabling SkipFrame undoes show's disableMe before the texture swap below.
		if (main.selectedCamera) ((SkipFrame)((storyCameraInterface)main.selectedCamera.GetComponent(typeof(storyCameraInterface))).cameraObject.GetComponent(typeof(SkipFrame))).enabled = true;
		if (main.getObject("MonitorRightMenuNight"))
		{
			((nightCameraBtn)main.getObject("MonitorRightMenuNight").GetComponent(typeof(nightCameraBtn))).setNormalMode();
			((monkeyAppButtonInterface)main.getObject("MonitorRightMenuNight").GetComponent(typeof(monkeyAppButtonInterface))).setUnavailable();
		}
		if (main.getObject("MonitorRightMenuRec")) ((monkeyAppButtonInterface)main.getObject("MonitorRightMenuRec").GetComponent(typeof(monkeyAppButtonInterface))).setUnavailable();
		if (main.selectedCamera) {
			((ScriptController)main.selectedCamera.GetComponent(typeof(ScriptController))).led.deselect();
			RenderTexture renderTexture = new RenderTexture(252, 174, 24);
			renderTexture.filterMode = FilterMode.Point;
			RenderTexture fullSize = ((storyCameraInterface)main.selectedCamera.GetComponent(typeof(storyCameraInterface))).cameraObject.targetTexture;
			// Only a texture of the size show creates is destroyed; a texture of any other size is
			// left alone.
			if (fullSize != null && fullSize.width == 1008 && fullSize.height == 696) Destroy(fullSize);
			((storyCameraInterface)main.selectedCamera.GetComponent(typeof(storyCameraInterface))).cameraObject.targetTexture = renderTexture;
			GameObject led = ((ScriptController)main.selectedCamera.GetComponent(typeof(ScriptController))).led.getScene();
			// The small monitor mesh name is built from the LED's parent name and the LED's last
			// letter. For example, parent "Story3Container" with an LED ending in "B" gives
			// "meshStory3_2". Any letter other than A or B leaves "meshStory3_".
			string ng = led.transform.parent.name.Replace("Container", string.Empty);
			string lt = led.name.Substring((led.name).Length - 1, 1);
			string text = "mesh" + ng + "_";
			if (lt == "A") text += "1";
			if (lt == "B") text += "2";

			GameObject trgt = main.getObject(text);
			((MeshRenderer)trgt.GetComponent(typeof(MeshRenderer))).materials[0].mainTexture = ((storyCameraInterface)main.selectedCamera.GetComponent(typeof(storyCameraInterface))).cameraObject.targetTexture;
			((MeshRenderer)trgt.GetComponent(typeof(MeshRenderer))).materials[0].shader = Shader.Find("Sprites/Default");
		}
		main.getObject("camsSelectedCamClose").SetActive(false);
		main.speed = 1;
		status = "stop";
		// The view is moved far away along x instead of being deactivated.
		int x = -20000;
		Vector3 courPos = this.transform.position;
		courPos.x = x;
		this.transform.position = courPos;
		((synchronizeTextInterface)main.getObject("camsSelectedCamText").GetComponent(typeof(synchronizeTextInterface))).setOriginal(null);
		main.clearText();
		// Both references are cleared, so getScene and getStoryController return null after
		// closing.
		main.selectedCamera = null;
		this.selectedCamera = null;
		this.cameraRef = null;
		main.@object.enableCameras();
	}

	public virtual void OnMouseExit()
	{
		((TextMeshPro)main.getObject("textCameraItem").GetComponent(typeof(TextMeshPro))).text = string.Empty;
	}

	public virtual void interchange()
	{
		((secondarySelectedCameraInterface)main.getObject("camsSecondarySelectedCam")
			.GetComponent(typeof(secondarySelectedCameraInterface))).changeCameras();
		// changeCameras runs first. If the two views then show scenes with the same name, this
		// view closes through the close button's handler, which also plays its sound and hides
		// recItems and lockCamBuy.
		if (this.getScene())
		{
			if (((secondarySelectedCameraInterface)main.getObject("camsSecondarySelectedCam").GetComponent(typeof(secondarySelectedCameraInterface))).getScene())
			{
				if (((secondarySelectedCameraInterface)main.getObject("camsSecondarySelectedCam").GetComponent(typeof(secondarySelectedCameraInterface))).getScene().name == this.getScene().name) ((selectedCameraInterfaceClose)main.getObject("camsSelectedCamClose").GetComponent(typeof(selectedCameraInterfaceClose))).close();
			}
		}
	}

	public virtual void OnMouseOver()
	{
		// All mouse handling is skipped while the safety net's status is "enabled".
		if (!Equals(((safetyNetController)main.getObject("safetyNet").GetComponent(typeof(safetyNetController))).status(), "enabled"))
		{
			GameObject cam = main.selectedCamera;
			Vector3 mousePosition = ((Camera)main.getObject("MainCamera").GetComponent(typeof(Camera))).ScreenToWorldPoint(Input.mousePosition);
			GameObject topLeft = main.getObject("camsSelectedTopLeft");

			// Maps the cursor into the camera scene's space: it adds the scene's position, shifts
			// x by +64 and y by -34, and subtracts the cameraPan offset when there is one. For
			// example, a cursor at (10, 5) over a scene at (1000, 0) with pan 20 gives x 1054 and
			// y -29.
			Vector3 courPos = mousePosition + main.selectedCamera.transform.position;
			courPos.x = courPos.x + 64;
			courPos.y = courPos.y - 34;
			if (main.selectedCamera.GetComponent(typeof(cameraPan))) courPos.x = courPos.x + -((cameraPan)main.selectedCamera.GetComponent(typeof(cameraPan))).getPan();
			courPos.z = 1000;
			Vector3 origin = courPos;
			Vector3 sourcePosition = origin;
			Vector3 targetPosition = origin;
			// Physics2D casts use only x and y, so both ends lie at the same point and the cast
			// returns colliders at that point.
			sourcePosition.z = 10000;
			targetPosition.z = -2000;
			if (Input.GetMouseButtonUp(1)) interchange();
			if (Input.GetMouseButtonUp(0))
			{
				// The mask keeps only the scene camera's layer; for example, layer 9 gives mask
				// 512.
				var hits = Physics2D.LinecastAll(targetPosition, sourcePosition, 1 << (main.selectedCamera.layer & 31));
				// Nothing is picked while timeScale is 0 or below; the diary is hidden instead.
				if (hits != null && !(Time.timeScale <= 0))
				{
					for (var i = 0; i < hits.Length; i++)
					{
						// Only the first hit that is a story item, a keyword word or a close
						// target is handled. A story item ends the search even when it has no word
						// or lies on another layer.
						if ((StoryItemInterface)((StoryItemInterface)hits[i].collider.gameObject.GetComponent(typeof(StoryItemInterface))))
						{
							if (main.selectedCamera.layer == hits[i].collider.gameObject.transform.parent.gameObject.layer && ((StoryItemInterface)hits[i].collider.gameObject.GetComponent(typeof(StoryItemInterface))).haveWord())
							{
								// When addKeyword returns false, the diary is hidden.
								if (!((StoryItemInterface)hits[i].collider.gameObject.GetComponent(typeof(StoryItemInterface))).addKeyword()) ((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
								return;
							}
							return;

						}
						else if (((TextControllerWordInterface)hits[i].collider.gameObject.GetComponent(typeof(TextControllerWordInterface))))
						{
							((TextControllerWordInterface)hits[i].collider.gameObject.GetComponent(typeof(TextControllerWordInterface))).addKeyword();
							return;
						}
						else if (((selectedCameraInterfaceClose)hits[i].collider.gameObject.GetComponent(typeof(selectedCameraInterfaceClose))))
						{
							close();
							return;
						}
					}
				}
				((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
			}
			else if (main.selectedCamera)
			{
				var hits = Physics2D.LinecastAll(targetPosition, sourcePosition, 1 << (main.selectedCamera.layer & 31));
				if (hits != null)
				{
					for (var i = 0; i < hits.Length; i++)
					{
						// Hovering shows the text of the first story item on the camera's layer
						// that has a word; OnMouseExit clears it.
						if (((StoryItemInterface)hits[i].collider.gameObject.GetComponent(typeof(StoryItemInterface))) &&
							main.selectedCamera.layer == hits[i].collider.gameObject.transform.parent.gameObject.layer && ((StoryItemInterface)hits[i].collider.gameObject.GetComponent(typeof(StoryItemInterface))).haveWord())
						{
							string text = ((StoryItemInterface)hits[i].collider.gameObject.GetComponent(typeof(StoryItemInterface))).getText();
							((TextMeshPro)main.getObject("textCameraItem").GetComponent(typeof(TextMeshPro))).text = text;
							break;
						}
					}

				}
			}
		}
	}

	// Use this for initialization
	public virtual void Start()
	{
		// The scale is read before show first runs, and the close button stays hidden until show
		// activates it.
		this.endScale = this.transform.localScale;
		main.getObject("camsSelectedCamClose").SetActive(false);
	}

	// Update is called once per frame
	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
