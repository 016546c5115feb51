/*
 * Runs a monitor screen that shows story camera feeds in a square grid and handles its side menus
 * for buying cameras and add-ons. updateCameraMatrix rebuilds the grid from the stories container:
 * a clickable cell per scene, a render-texture camera and display mesh per new scene, placeholder
 * tiles to fill the square, and one indicator led per slot linked to its cell. Saved state is a
 * Hashtable of main and secondary story ids; internalSetData queues it and Update applies it two
 * frames later through internalSetDataNow, which reads the cells in camsContainerList, so nothing
 * is selected if the grid has no cells yet. Camera purchases run a callback stored by showBuyCam,
 * add-on purchases act on the object stored by showAddonBuy, and buyItem picks between the two.
 * Scene objects are all reached by name through main.getObject.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

[Serializable]
public class MonitorCamerasController : AppController
{
	/// <summary>
	/// Same 252 by 174 size as the render textures and tile spacing written as literals in
	/// updateCameraMatrix.
	/// </summary>
	private float renderCameraWidth = 252.0f;
	private float renderCameraHeight = 174.0f;
	/// <summary>
	/// Layer counter for new feed cameras: it is incremented before use, so the first camera gets
	/// layer "2", and after "16" it wraps to "1", reusing layers.
	/// </summary>
	private int maxLayer = 1;
	/// <summary>
	/// Add-on padlock object chosen in showAddonBuy; null while the popup is for a camera purchase,
	/// which is what buyItem branches on.
	/// </summary>
	private GameObject itemToBuy;
	/// <summary>
	/// Set by showBuyCam, cleared by showAddonBuy, by buyItem when money is short and after each
	/// run.
	/// </summary>
	private buyCallback buyCallback;
	private bool apagadas;

	/// <summary>
	/// Created in Start and returned as is by showBuyPopUp and getRecordings.
	/// </summary>
	public UnityScript.Lang.Array recordings;
	public TextMeshPro tooltip;
	/// <summary>
	/// Pending saved state; non-null only between internalSetData and the frame that applies it.
	/// </summary>
	public Hashtable dataToLoad;
	/// <summary>
	/// Frames left before dataToLoad is applied; Update applies it when this reaches exactly zero.
	/// </summary>
	public int dataToLoadFrame;
	/// <summary>
	/// True once the day-0 initial camera demo has been set up in open; saved and restored with the
	/// rest of the state.
	/// </summary>
	private bool initForced;

	/// <summary>
	/// Runs the stored callback at most once: clearing it afterwards means a second buyItem cannot
	/// repeat the same purchase.
	/// </summary>
	public override void executeBuyCallback()
	{
		if (buyCallback != null)
		{
			buyCallback();
		}
		buyCallback = null;
	}

	/// <summary>
	/// With the count set to 2, the first Update lowers it to 1 and the second to 0 and applies the
	/// data.
	/// </summary>
	public override void Update()
	{
		if (dataToLoad == null)
		{
			return;
		}
		dataToLoadFrame--;
		if (dataToLoadFrame == 0)
		{
			internalSetDataNow();
			// Clearing the data stops the countdown, since the early return above skips every
			// later Update.
			dataToLoad = null;
		}
	}

	public override void setTooltip(string txt)
	{
		TMP_Text tmPText = (TMP_Text)tooltip;
		// txt is a key looked up in the string table, not the text itself.
		tmPText.text = main.@object.getString(txt);
	}

	public override void internalSetData(Hashtable q)
	{
		// Storing only; the data is applied by Update two frames later, not here.
		dataToLoadFrame = 2;
		dataToLoad = q;
	}

	public override void internalSetDataNow()
	{
		// A missing or falsy "main" becomes an empty string; anything else is coerced to a string.
		Hashtable hashtable = dataToLoad;
		object obj;
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(hashtable[(object)"main"]))
		{
			obj = hashtable[(object)"main"];
		}
		else
		{
			string str = string.Empty;
			obj = str;
		}
		if (!(obj is string))
		{
			obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string));
		}
		string mainId = (string)obj;
		// Offset of the selected camera within its story; missing or falsy means 0. It is added to
		// the index of the first cell of that story, e.g. first cell at 4 and position 1 selects
		// cell 5.
		int position = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(!Boo.Lang.Runtime.RuntimeServices.ToBool(hashtable[(object)"mainPosition"]) ? (object)0 : hashtable[(object)"mainPosition"]);
		object obj2;
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(hashtable[(object)"secondary"]))
		{
			obj2 = hashtable[(object)"secondary"];
		}
		else
		{
			string str2 = string.Empty;
			obj2 = str2;
		}
		if (!(obj2 is string))
		{
			obj2 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(string));
		}
		string secondaryId = (string)obj2;
		bool main_done = false;
		bool secondary_done = false;
		// Each cell's clickCameraCollider points to its scene, and the scene's parent carries the
		// storyController whose id is compared.
		GameObject g = main.getObject("camsContainerList");

		for (int i = 0; i < g.transform.childCount; i++)
		{
			GameObject go = ((clickCameraCollider)g.transform.GetChild(i).GetComponent(typeof(clickCameraCollider))).getSceneRef();
			string storyId = ((storyController)go.transform.parent.GetComponent(typeof(storyController))).getStoryId();
			// main_done makes only the first cell of the main story select the camera and unlock
			// the rec and night buttons.
			if (mainId == storyId && !main_done)
			{
				main_done = true;
				((selectedCameraInterface)main.getObject("camsSelectedCam").GetComponent(typeof(selectedCameraInterface))).show((clickCameraCollider)g.transform.GetChild(i + position).GetComponent(typeof(clickCameraCollider)));
				((monkeyAppButtonInterface)main.getObject("MonitorRightMenuRec").GetComponent(typeof(monkeyAppButtonInterface))).setAvailable();
				((monkeyAppButtonInterface)main.getObject("MonitorRightMenuNight").GetComponent(typeof(monkeyAppButtonInterface))).setAvailable();
			}
			// Runs for each cell whose story matches the secondary id.
			if (secondaryId == storyId && !secondary_done)
			{
				((secondarySelectedCameraInterface)main.getObject("camsSecondarySelectedCam").GetComponent(typeof(secondarySelectedCameraInterface))).show((clickCameraCollider)g.transform.GetChild(i).GetComponent(typeof(clickCameraCollider)));
			}
		}
		// Restores the flag written by internalCollectData.
		initForced = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(hashtable[(object)"initForced"]);
	}

	public override Hashtable internalCollectData()
	{
		// main and secondary default to empty strings; mainPosition is written only when a camera
		// is selected, and internalSetDataNow reads its absence as 0.
		Hashtable hashtable = new Hashtable();
		hashtable[(object)"main"] = (object)string.Empty;
		hashtable[(object)"secondary"] = (object)string.Empty;
		hashtable[(object)"initForced"] = (object)initForced;
		if ((UnityEngine.Object)main.selectedCamera != (UnityEngine.Object)null)
		{
			hashtable[(object)"main"] = (object)((storyController)main.selectedCamera.transform.parent.GetComponent(typeof(storyController))).getStoryId();
			// Sibling index of the selected camera inside its story, restored as the mainPosition
			// offset.
			hashtable[(object)"mainPosition"] = (object)main.selectedCamera.transform.GetSiblingIndex();
		}
		// The secondary id is saved only when the secondary view currently has a story.
		if ((UnityEngine.Object)((secondarySelectedCameraInterface)main.getObject("camsSecondarySelectedCam").GetComponent(typeof(secondarySelectedCameraInterface))).getStoryController() != (UnityEngine.Object)null)
		{
			hashtable[(object)"secondary"] = (object)((secondarySelectedCameraInterface)main.getObject("camsSecondarySelectedCam").GetComponent(typeof(secondarySelectedCameraInterface))).getStoryController().getStoryId();
		}
		return hashtable;
	}

	public override void Start()
	{
		// Starts with an empty recordings list and the options panel shown, with the rec items and
		// buy lock hidden.
		recordings = new UnityScript.Lang.Array();
		GameObject @object = main.getObject("MonitorRightMenuOkButton");
		GameObject object2 = main.getObject("MonitorEndButton");
		GameObject object3 = main.getObject("camsRecordingsBuyCamerasTextAsk");
		showOptions();
		GameObject object4 = main.getObject("MonitorRightMenuNight");
		tooltip = (TextMeshPro)GameObject.Find("MonitorTooltip").GetComponent(typeof(TextMeshPro));
		main.getObject("recItems").SetActive(false);
		main.getObject("lockCamBuy").SetActive(false);
		GameObject me = main.getObject("MonitorRightMenuLevel");
		GameObject i4 = main.getObject("MonitorRightMenuLevelImage");
	}

	public override UnityScript.Lang.Array showBuyPopUp()
	{
		return this.recordings;
	}

	public override UnityScript.Lang.Array getRecordings()
	{
		return this.recordings;
	}

	/// <summary>
	/// Clearing itemToBuy makes buyItem take the callback path for this purchase.
	/// </summary>
	public override void showBuyCam(string txt, float price, bool available, buyCallback callback, string errorTxt)
	{
		itemToBuy = null;
		showBuy();
		main.getObject("MonitorLeftMenuPopup").SetActive(true);
		main.getObject("MonitorLeftMenuPopupFeedback").SetActive(false);
		((locationText)main.getObject("MonitorLeftMenuPopupText").GetComponent(typeof(locationText))).setText(txt);
		TMP_Text tmPText = (TMP_Text)(TextMeshPro)main.getObject("MonitorLeftMenuPopupPrice").GetComponent(typeof(TextMeshPro));
		// The price label is filled from the string table entry.
		object obj = main.@object.getString("misc2", "unlockSecondaryCagePrice");
		if (!(obj is string))
		{
			obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string));
		}
		tmPText.text = (string)obj;
		// Unavailable purchases get a disabled button and errorTxt; available ones get an enabled
		// button and an empty error line.
		if (!available)
		{
			((buyItemButtonInterface)main.getObject("MonitorLeftMenuPopupOkButton").GetComponent(typeof(buyItemButtonInterface))).disabled();
			((locationText)main.getObject("MonitorLeftMenuPopupError").GetComponent(typeof(locationText))).setText(errorTxt);
		}
		else
		{
			((buyItemButtonInterface)main.getObject("MonitorLeftMenuPopupOkButton").GetComponent(typeof(buyItemButtonInterface))).enabled();
			TMP_Text tmPText2 = (TMP_Text)(TextMeshPro)main.getObject("MonitorLeftMenuPopupError").GetComponent(typeof(TextMeshPro));
			tmPText2.text = string.Empty;
		}
		// Stored last and run only when buyItem reaches its purchase branch.
		buyCallback = callback;
	}

	public override void updateBuyButtonState()
	{
		// Below 50 money the buy button is disabled and the prompt switches to the no-money text.
		if (main.money < 50)
		{
			((okButton)main.getObject("MonitorRightMenuOkButton").GetComponent(typeof(okButton))).setDisabled();
			((locationText)main.getObject("camsRecordingsBuyCamerasTextAsk").GetComponent(typeof(locationText))).setText("misc2_buyCamerasNoMoney~");
		}
		else
		{
			((locationText)main.getObject("camsRecordingsBuyCamerasTextAsk").GetComponent(typeof(locationText))).setText("misc2_buyCameras~");
			((okButton)main.getObject("MonitorRightMenuOkButton").GetComponent(typeof(okButton))).setEnabled();
		}
	}

	/// <summary>
	/// Hides the popup and feedback, shows price, button and texts, then writes the camera count
	/// line.
	/// </summary>
	public override void showBuyInterface()
	{
		main.getObject("camsRecordingsBuyCamerasFeedback").SetActive(false);
		main.getObject("camsRecordingsBuyCamerasPopup").SetActive(false);
		main.getObject("camsRecordingsBuyCamerasTotalCameras").SetActive(false);
		main.getObject("camsRecordingsBuyCamerasTotalCamerasTotal").SetActive(false);
		main.getObject("camsRecordingsBuyCamerasPrice").SetActive(true);
		main.getObject("MonitorRightMenuOkButton").SetActive(true);
		main.getObject("camsRecordingsBuyCamerasText1").SetActive(true);
		main.getObject("camsRecordingsBuyCamerasTotalCameras").SetActive(true);
		main.getObject("camsRecordingsBuyCamerasTotalCamerasTotal").SetActive(true);
		main.getObject("camsRecordingsBuyCamerasTextAsk").SetActive(true);
		main.getObject("MonitorLeftMenuPopup").SetActive(false);
		// The total depends on user level: e.g. level 2 with 7 cameras gives "7/16"; a level other
		// than 1, 2 or 3 leaves "7/".
		string text = "[totalCameras]/";
		if (main.@object.userLevel == 1)
		{
			text = text + "9";
		}
		if (main.@object.userLevel == 2)
		{
			text = text + "16";
		}
		if (main.@object.userLevel == 3)
		{
			text = text + "25";
		}
		text = text.Replace("[totalCameras]", Convert.ToString(main.totalCameras));
		// Button state and prompt are refreshed every time the buy interface is shown.
		updateBuyButtonState();
		((TextMeshPro)main.getObject("camsRecordingsBuyCamerasTotalCamerasTotal").GetComponent(typeof(TextMeshPro))).text = text;
	}

	/// <summary>
	/// Sets the layer on go and, depth first, on every descendant. Layer names here are numbers
	/// written as strings, as updateCameraMatrix passes them.
	/// </summary>
	public override void changeLayer(GameObject go, string layer)
	{
		go.layer = LayerMask.NameToLayer(layer);
		if (go.transform.childCount > 0)
		{
			for (int i = 0; i < go.transform.childCount; i++)
			{
				changeLayer(go.transform.GetChild(i).gameObject, layer);
			}
		}
	}

	/// <summary>
	/// Returns the first child of storyEffects whose name equals effectName exactly, or null when
	/// none does.
	/// </summary>
	private GameObject checkCameraEffect(string effectName)
	{
		GameObject gameObject = main.getObject("storyEffects");
		if (!apagadas)
		{
			// The flag is set on the first call and stays true.
			apagadas = true;
		}
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject current = gameObject.transform.GetChild(i).gameObject;
			if (current.name == effectName)
			{
				return current;
			}
		}
		return null;
	}

	/// <summary>
	/// Rebuilds the whole camera grid; it can be called again after cameras are bought, since
	/// scenes that already have a cameraID label only get their camera and mesh moved.
	/// </summary>
	public override void updateCameraMatrix()
	{
		// Old cells are not destroyed: each is moved under toRemove, its name reference removed
		// and its name suffixed with REMOVE so later name lookups miss it.
		GameObject toRemove = main.getObject("toRemove");
		GameObject camsList = main.getObject("camsContainerList");
		if (camsList.transform.childCount > 0)
		{
			int i = camsList.transform.childCount;
			// Walks from the last child down, since each reparented child leaves the list and
			// index i - 1 stays valid.
			while (i > 0)
			{
				GameObject oldCell = camsList.transform.GetChild(i - 1).gameObject;
				oldCell.transform.parent = toRemove.transform;
				main.removeReference(oldCell.name);
				oldCell.name = oldCell.name + "REMOVE";
				i--;
			}
		}
		GameObject meshContainer = main.getObject("camerasContainerMesh");
		ArrayList tmpCameras = new ArrayList();
		// Old placeholder tiles are renamed and gathered first and moved out after the loop, so
		// the child list is not changed while it is being indexed.
		for (int j = 0; j < meshContainer.transform.childCount; j++)
		{
			GameObject meshChild = meshContainer.transform.GetChild(j).gameObject;
			if (!meshChild.name.Contains("TmpCamera"))
			{
				continue;
			}
			meshChild.name = "ToRemove";
			tmpCameras.Add(meshChild.transform);
		}
		foreach (Transform item in tmpCameras)
		{
			item.parent = toRemove.transform;
		}
		GameObject storiesContainer = main.getObject("storiesContainer");
		GameObject camsContainer = main.getObject("camsContainerList");
		// Smallest square grid holding every camera: 7 cameras give ceil(2.65) = 3, 9 give 3 and
		// 10 give 4.
		int matrixSize = (int)Mathf.Ceil(Mathf.Sqrt((float)main.totalCameras));
		// Starts at 1, so the first child of storiesContainer never gets cameras.
		for (int k = 1; k < storiesContainer.transform.childCount; k++)
		{
			GameObject storyObject = storiesContainer.transform.GetChild(k).gameObject;
			storyController story = (storyController)storiesContainer.transform.GetChild(k).gameObject.GetComponent(typeof(storyController));
			int childCount = storyObject.transform.childCount;
			int cameraNumber = 0;
			for (int n = 0; n < childCount; n++)
			{
				// Only a story's first child is used unless its secondary camera was bought.
				if (n > 0 && !story.secondaryCamBought)
				{
					continue;
				}
				GameObject sceneObject = storyObject.transform.GetChild(n).gameObject;
				// Children with cameraID in their name are skipped and do not advance
				// cameraNumber.
				if (sceneObject.name.IndexOf("cameraID") != -1)
				{
					Debug.Log("SOY TEXTO");
					continue;
				}
				cameraNumber++;
				// Label such as "3.2" for story 3's second camera.
				string text = story.getStoryNumber().ToString() + "." + cameraNumber.ToString();

				GameObject cell = new GameObject();
				cell.transform.parent = camsContainer.transform;
				// Cell position is the scene position divided by the grid size with z flattened to
				// 0, and the cell is scaled to 1/matrixSize, e.g. one third on a 3 by 3 grid.
				cell.transform.localPosition = sceneObject.transform.localPosition / (float)matrixSize;
				Vector3 cellPosition = cell.transform.localPosition;
				cellPosition.z = 0f;
				cell.transform.localPosition = cellPosition;
				cell.AddComponent(typeof(BoxCollider));
				cell.transform.localScale = new Vector3(1f / (float)matrixSize, 1f / (float)matrixSize, 1f);
				clickCameraCollider cameraCollider = (clickCameraCollider)cell.AddComponent(typeof(clickCameraCollider));
				cell.AddComponent(typeof(dontCloseDiary));
				cameraCollider.setSceneRef(sceneObject);
				cameraCollider.selectedCamera = "A";
				// "A" marks a story's first child and "B" any later one.
				if (n > 0)
				{
					cameraCollider.selectedCamera = "B";
				}
				// The collider keeps fixed extents of 1.26 by 0.87 in cell space.
				BoxCollider boxCollider = (BoxCollider)cell.GetComponent(typeof(BoxCollider));
				Vector3 extents = boxCollider.extents;
				extents.x = 1.26f;
				boxCollider.extents = extents;
				extents = boxCollider.extents;
				extents.y = 0.87f;
				boxCollider.extents = extents;

				GameObject numberText = UnityEngine.Object.Instantiate<GameObject>(main.getObject("cameraNumberText"));
				numberText.transform.SetParent(cell.transform, true);
				Vector3 numberPosition;
				// The number's x offset depends on grid size; sizes other than 2 to 5 keep the
				// template's x.
				if (matrixSize == 5)
				{
					numberPosition = numberText.transform.localPosition;
					numberPosition.x = 0.7f;
					numberText.transform.localPosition = numberPosition;
				}
				if (matrixSize == 4)
				{
					numberPosition = numberText.transform.localPosition;
					numberPosition.x = 0.8f;
					numberText.transform.localPosition = numberPosition;
				}
				if (matrixSize == 3)
				{
					numberPosition = numberText.transform.localPosition;
					numberPosition.x = 0.9f;
					numberText.transform.localPosition = numberPosition;
				}
				if (matrixSize == 2)
				{
					numberPosition = numberText.transform.localPosition;
					numberPosition.x = 1f;
					numberText.transform.localPosition = numberPosition;
				}
				numberPosition = numberText.transform.localPosition;
				numberPosition.y = 0.75f;
				numberText.transform.localPosition = numberPosition;
				numberPosition = numberText.transform.localPosition;
				numberPosition.z = 0f;
				numberText.transform.localPosition = numberPosition;
				// Stories with a single camera show only their story number, without the ".n"
				// suffix.
				if (story.getTotalCameras() > 1)
				{
					((TMP_Text)(TextMeshPro)numberText.GetComponent(typeof(TextMeshPro))).text = text;
				}
				else
				{
					((TMP_Text)(TextMeshPro)numberText.GetComponent(typeof(TextMeshPro))).text = story.getStoryNumber().ToString();
				}

				// Copy of the number text in black, set slightly lower and at z 1, with the same
				// text.
				GameObject shadowText = UnityEngine.Object.Instantiate<GameObject>(main.getObject("cameraNumberText"));
				shadowText.name = shadowText.name + "Shadow";
				shadowText.transform.SetParent(cell.transform, true);
				Vector3 shadowPosition;
				if (matrixSize == 3)
				{
					shadowPosition = shadowText.transform.localPosition;
					shadowPosition.x = 0.91f;
					shadowText.transform.localPosition = shadowPosition;
				}
				if (matrixSize == 2)
				{
					shadowPosition = shadowText.transform.localPosition;
					shadowPosition.x = 1.01f;
					shadowText.transform.localPosition = shadowPosition;
				}
				shadowPosition = shadowText.transform.localPosition;
				shadowPosition.y = 0.695f;
				shadowText.transform.localPosition = shadowPosition;
				shadowPosition = shadowText.transform.localPosition;
				shadowPosition.z = 1f;
				shadowText.transform.localPosition = shadowPosition;
				((TextMeshPro)shadowText.GetComponent(typeof(TextMeshPro))).text = ((TextMeshPro)numberText.GetComponent(typeof(TextMeshPro))).text;
				((TextMeshPro)shadowText.GetComponent(typeof(TextMeshPro))).color = new Color(0f, 0f, 0f);

				GameObject cameraInfo = UnityEngine.Object.Instantiate<GameObject>(main.getObject("tplcameraInfo"));
				cameraInfo.name = "cameraInfo";
				cameraInfo.transform.parent = cell.transform;
				cameraInfo.transform.localPosition = new Vector3(-1.24f, -0.8f, 0f);
				// The first camera's info text is handed to textContainer and any later one to
				// textContainer2.
				if (n == 0)
				{
					story.textContainer = (TextMesh)cameraInfo.GetComponent(typeof(TextMesh));
				}
				else
				{
					story.textContainer2 = (TextMesh)cameraInfo.GetComponent(typeof(TextMesh));
				}
				// The lock goes only on the first cell of a multi-camera story whose secondary
				// camera is unbought.
				if (story.getTotalCameras() > 1 && !story.secondaryCamBought && n == 0)
				{
					GameObject lockCam = UnityEngine.Object.Instantiate<GameObject>(main.getObject("lockCam"));
					((lockContainer)lockCam.GetComponent(typeof(lockContainer))).setMatrix(matrixSize);
					lockCam.name = "lockCam";
					lockCam.transform.parent = cell.transform;
					lockCam.transform.localPosition = new Vector3(1.16f, -0.775f);
					Vector3 lockPosition = lockCam.transform.localPosition;
					lockPosition.z = -1f;
					lockCam.transform.localPosition = lockPosition;
					// The lock's scale is the inverse of the cell's, cancelling the cell's shrink
					// so the lock keeps its own size.
					lockCam.transform.localScale = new Vector3(1f / lockCam.transform.parent.localScale.x, 1f / lockCam.transform.parent.localScale.y, 0f);
				}

				// No cameraID label yet means this scene has never been built: create label, feed
				// camera, render texture and mesh; otherwise only reposition what exists.
				if (main.getObject("cameraID" + text) == null)
				{
					GameObject cameraId = UnityEngine.Object.Instantiate<GameObject>(main.getObject("tplcameraID"));
					cameraId.name = "cameraID" + text;
					cameraId.transform.parent = sceneObject.transform;
					cameraId.transform.localPosition = new Vector3(1.23f, 0.77f, -500f);
					cameraId.transform.parent = sceneObject.transform;
					GameObject camerasContainer = main.getObject("camerasContainer");
					GameObject storyEffects = main.getObject("storyEffects");
					GameObject effect = null;
					// The effect named after the story id is used if storyEffects has one;
					// otherwise a random child, and effectName records which.
					if (checkCameraEffect(story.getStoryId()) != null)
					{
						effect = UnityEngine.Object.Instantiate<GameObject>(checkCameraEffect(story.getStoryId()));
						story.effectName = "storyEffects/" + story.getStoryId();
					}
					else
					{
						GameObject randomEffect = storyEffects.transform.GetChild(UnityEngine.Random.Range(0, storyEffects.transform.childCount)).gameObject;
						effect = UnityEngine.Object.Instantiate<GameObject>(randomEffect);
						story.effectName = randomEffect.name;
					}
					effect.AddComponent(typeof(SkipFrame));
					// The else branch finds these by n + 1, which equals cameraNumber when no
					// skipped cameraID child precedes the scene.
					effect.name = "camera" + story.getStoryId() + "_" + cameraNumber.ToString();
					Camera effectCamera = (Camera)effect.GetComponent(typeof(Camera));
					effectCamera.enabled = true;
					effect.transform.parent = camerasContainer.transform;
					effect.transform.position = sceneObject.transform.position;
					Vector3 effectPosition = effect.transform.localPosition;
					effectPosition.z = 0f;
					effect.transform.localPosition = effectPosition;
					// Each feed camera renders into its own 252 by 174 texture with a 16-bit depth
					// buffer and point filtering.
					effectCamera.targetTexture = new RenderTexture(252, 174, 16);
					effectCamera.targetTexture.filterMode = FilterMode.Point;
					((storyCameraInterface)sceneObject.GetComponent(typeof(storyCameraInterface))).cameraObject = effectCamera;
					// The scene tree is moved to the numbered layer and the camera culls to that
					// layer alone, so each feed shows only its scene until layers are reused after
					// wrapping.
					maxLayer++;
					if (maxLayer > 16)
					{
						maxLayer = 1;
					}
					int layer = maxLayer;
					changeLayer(sceneObject, layer.ToString());
					// Masking with 0x1F keeps the shift within 0 to 31; e.g. if the layer named
					// "5" has index 12 the mask is 1 << 12 = 4096.
					effectCamera.cullingMask = 1 << (LayerMask.NameToLayer(layer.ToString()) & 0x1F);

					GameObject mesh = UnityEngine.Object.Instantiate<GameObject>(main.getObject("camerasContainerMeshTpl"));
					mesh.name = "mesh" + story.getStoryId() + "_" + cameraNumber.ToString();
					((MeshRenderer)mesh.GetComponent(typeof(MeshRenderer))).materials[0].mainTexture = effectCamera.targetTexture;
					((MeshRenderer)mesh.GetComponent(typeof(MeshRenderer))).materials[0].shader = Shader.Find("Sprites/Default");
					mesh.transform.parent = main.getObject("camerasContainerMesh").transform;
					// Meshes use the scene position times 100 at z -1 and a 252 by 174 scale; the
					// whole mesh container is shrunk by 1/matrixSize further down.
					mesh.transform.localPosition = sceneObject.transform.localPosition * 100f;
					Vector3 meshPosition = mesh.transform.localPosition;
					meshPosition.z = -1f;
					mesh.transform.localPosition = meshPosition;
					mesh.transform.localScale = new Vector3(252f, 174f, 0f);
					// A secondary camera checks the secondary flag first; otherwise the primary
					// flag is checked. Each flag is cleared when used, so the marker is added
					// once.
					if (n > 0 && story.recentlySecondaryCamBought)
					{
						story.recentlySecondaryCamBought = false;
						mesh.AddComponent(typeof(recentlyBoughtCamInterface));
					}
					else if (story.recentlyCamBought)
					{
						mesh.AddComponent(typeof(recentlyBoughtCamInterface));
						story.recentlyCamBought = false;
					}
					Hashtable storyData = story.getStoryData();
					Hashtable metadata = storyData[(object)"metadata"] as Hashtable;
					// For panning stories a cameraPan is added with margins from the first child
					// of the story's "Container" object; speed and waits are set only when their
					// values are truthy, so absent ones leave the component's own.
					if (Boo.Lang.Runtime.RuntimeServices.ToBool(metadata[(object)"pan"]))
					{
						GameObject storyContainer = main.getObject(story.getStoryId() + "Container").transform.GetChild(0).gameObject;
						GameObject marginLeft = storyContainer.transform.Find("marginLeft").gameObject;
						GameObject marginRight = storyContainer.transform.Find("marginRight").gameObject;
						cameraPan pan = (cameraPan)sceneObject.AddComponent(typeof(cameraPan));
						pan.setMargins(marginLeft, marginRight);
						if (Boo.Lang.Runtime.RuntimeServices.ToBool(metadata[(object)"panSpeed"]))
						{
							pan.setSpeed(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(metadata[(object)"panSpeed"]));
						}
						if (Boo.Lang.Runtime.RuntimeServices.ToBool(metadata[(object)"panWait"]))
						{
							pan.setWait(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(metadata[(object)"panWait"]));
						}
						if (Boo.Lang.Runtime.RuntimeServices.ToBool(metadata[(object)"panWaitLeft"]))
						{
							pan.setWaitLeft(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(metadata[(object)"panWaitLeft"]));
						}
						if (Boo.Lang.Runtime.RuntimeServices.ToBool(metadata[(object)"panWaitRight"]))
						{
							pan.setWaitRight(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(metadata[(object)"panWaitRight"]));
						}
						// Only the value "right" changes the starting side.
						if (Boo.Lang.Runtime.RuntimeServices.ToBool(metadata[(object)"panInitPosition"]) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(metadata[(object)"panInitPosition"], "right"))
						{
							pan.setInRight();
						}
						if (story.cameraPanStopped)
						{
							pan.stop();
						}
					}
					effect.SetActive(true);
					// A waiting story's secondary feed effect is disabled right after activation.
					if (n > 0 && story.secondaryCamBought && story.isWaiting)
					{
						story.disableEffect(effect);
					}
				}
				else
				{
					// Existing camera and mesh are moved to the scene's current position, with z 0
					// and -1 as when created.
					GameObject existingCamera = main.getObject("camera" + story.getStoryId() + "_" + (n + 1).ToString());
					existingCamera.transform.localPosition = sceneObject.transform.localPosition * 100f;
					Vector3 existingCameraPosition = existingCamera.transform.localPosition;
					existingCameraPosition.z = 0f;
					existingCamera.transform.localPosition = existingCameraPosition;
					GameObject existingMesh = main.getObject("mesh" + story.getStoryId() + "_" + (n + 1).ToString());
					existingMesh.transform.localPosition = sceneObject.transform.localPosition * 100f;
					Vector3 existingMeshPosition = existingMesh.transform.localPosition;
					existingMeshPosition.z = -1f;
					existingMesh.transform.localPosition = existingMeshPosition;
					GameObject storyContainer = main.getObject(story.getStoryId() + "Container").transform.GetChild(0).gameObject;
					// Margins are reapplied to the existing cameraPan only when the story
					// container has a marginLeft child.
					if ((bool)storyContainer.transform.Find("marginLeft"))
					{
						GameObject marginLeft = storyContainer.transform.Find("marginLeft").gameObject;
						GameObject marginRight = storyContainer.transform.Find("marginRight").gameObject;
						cameraPan pan = (cameraPan)sceneObject.GetComponent(typeof(cameraPan));
						pan.setMargins(marginLeft, marginRight);
						Hashtable storyData = story.getStoryData();
						Hashtable metadata = storyData[(object)"metadata"] as Hashtable;
						if (Boo.Lang.Runtime.RuntimeServices.ToBool(metadata[(object)"panInitPosition"]) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(metadata[(object)"panInitPosition"], "right"))
						{
							pan.setInRight();
						}
					}
				}
			}
		}

		// Placeholder start corner by grid size; sizes other than 3, 4 and 5 start at 0,0.
		float startX = 0f;
		float startY = 0f;
		if (matrixSize == 3)
		{
			startX = 252f;
			startY = -174f;
		}
		if (matrixSize == 4)
		{
			startX = 378f;
			startY = -261f;
		}
		if (matrixSize == 5)
		{
			startX = 504f;
			startY = -348f;
		}
		int column = 0;
		int row = 0;
		// Fills the square: e.g. a 3 by 3 grid with 7 meshes adds "7TmpCamera" and "8TmpCamera".
		// column and row start at 0 whatever l is, so the first placeholder sits at startX,
		// startY, then each steps 252 left and each row 174 up.
		for (int l = main.getObject("camerasContainerMesh").transform.childCount; l < matrixSize * matrixSize; l++)
		{
			GameObject emptyCamera = UnityEngine.Object.Instantiate<GameObject>(main.getObject("emptyCamera"));
			emptyCamera.name = l.ToString() + "TmpCamera";
			emptyCamera.transform.parent = main.getObject("camerasContainerMesh").transform;
			Vector3 emptyScale = emptyCamera.transform.localScale;
			emptyScale.x = 100f;
			emptyCamera.transform.localScale = emptyScale;
			emptyScale = emptyCamera.transform.localScale;
			emptyScale.y = 100f;
			emptyCamera.transform.localScale = emptyScale;
			Vector3 emptyPosition = emptyCamera.transform.localPosition;
			emptyPosition.x = startX - 252f * (float)column;
			emptyCamera.transform.localPosition = emptyPosition;
			emptyPosition = emptyCamera.transform.localPosition;
			emptyPosition.y = startY + 174f * (float)row;
			emptyCamera.transform.localPosition = emptyPosition;
			emptyPosition = emptyCamera.transform.localPosition;
			emptyPosition.z = 0f;
			emptyCamera.transform.localPosition = emptyPosition;
			column++;
			if (column == matrixSize)
			{
				column = 0;
				row++;
			}
		}
		// Shrinking the container by 1/matrixSize fits a full row of 252-wide meshes into the same
		// space for every grid size.
		Vector3 containerScale = main.getObject("camerasContainerMesh").transform.localScale;
		containerScale.x = 1f / (float)matrixSize;
		main.getObject("camerasContainerMesh").transform.localScale = containerScale;
		containerScale = main.getObject("camerasContainerMesh").transform.localScale;
		containerScale.y = 1f / (float)matrixSize;
		main.getObject("camerasContainerMesh").transform.localScale = containerScale;

		// Leds are centred on 0 with a step of 0.71 divided by grid size: size 3 gives step 0.237
		// and columns at -0.237, 0 and 0.237; size 4 gives step 0.1775 and -0.266, -0.089, 0.089
		// and 0.266.
		float ledStep = 71f / ((float)matrixSize * 1f) / 100f;
		float ledStart;
		if (matrixSize % 2 == 0)
		{
			ledStart = -(ledStep * ((float)matrixSize / 2f)) + ledStep / 2f;
		}
		else
		{
			ledStart = -(ledStep * Mathf.Floor((float)matrixSize / 2f));
		}
		GameObject ledsContainer = main.getObject("MonitorRightMenuLedsContainer");
		// Old leds are moved out the same way as old cells.
		if (ledsContainer.transform.childCount > 0)
		{
			int i2 = ledsContainer.transform.childCount;
			while (i2 > 0)
			{
				GameObject oldLed = ledsContainer.transform.GetChild(i2 - 1).gameObject;
				oldLed.transform.parent = toRemove.transform;
				main.removeReference(oldLed.name);
				oldLed.name = oldLed.name + "REMOVE";
				i2--;
			}
		}
		GameObject cameraCells = main.getObject("camsContainerList");
		int cellIndex = 0;
		// One led per slot in row order; slot index matches cell order, slots past the last cell
		// are marked as having no camera, and filled ones are linked both ways with their cell.
		for (int ledRow = 0; ledRow < matrixSize; ledRow++)
		{
			for (int ledColumn = 0; ledColumn < matrixSize; ledColumn++)
			{
				GameObject led = UnityEngine.Object.Instantiate<GameObject>(main.getObject("tplMonitorRightMenuLed"));
				led.transform.parent = ledsContainer.transform;
				Vector3 ledPosition = led.transform.localPosition;
				ledPosition.x = ledStart + ledStep * (float)ledColumn;
				led.transform.localPosition = ledPosition;
				ledPosition = led.transform.localPosition;
				ledPosition.y = -ledStart - ledStep * (float)ledRow;
				led.transform.localPosition = ledPosition;
				ledPosition = led.transform.localPosition;
				ledPosition.z = -1f;
				led.transform.localPosition = ledPosition;
				led.transform.localScale = new Vector3(1f, 1f, 0f);
				ledInterface ledComponent = (ledInterface)led.GetComponent(typeof(ledInterface));
				if (cellIndex >= cameraCells.transform.childCount)
				{
					ledComponent.notCamera();
				}
				else
				{
					GameObject cellObject = cameraCells.transform.GetChild(cellIndex).gameObject;
					ledComponent.haveCamera(cellObject);
					clickCameraCollider cellCollider = (clickCameraCollider)cellObject.GetComponent(typeof(clickCameraCollider));
					ledComponent.setSceneRef(cellCollider.getSceneRef());
					cellCollider.led = ledComponent;
				}
				cellIndex++;
			}
		}
	}

	/// <summary>
	/// Each popup is hidden only if its lookup returns an object.
	/// </summary>
	public override void cancelBuyItem()
	{
		if ((bool)main.getObject("MonitorRightMenuPopup"))
		{
			main.getObject("MonitorRightMenuPopup").SetActive(false);
		}
		if ((bool)main.getObject("MonitorLeftMenuPopup"))
		{
			main.getObject("MonitorLeftMenuPopup").SetActive(false);
		}
	}

	/// <summary>
	/// Three cases: a camera purchase without enough money is dropped silently; an add-on with
	/// under 20 money reopens the popup with a disabled button; anything else completes. E.g. price
	/// 50, money 30 on an add-on passes both checks and completes.
	/// </summary>
	public override void buyItem()
	{
		main.getObject("MonitorRightMenuPopup").SetActive(false);
		// Camera price comes from genericConfig; the add-on checks use a fixed 20.
		float num = Convert.ToSingle(main.genericConfig[(object)"cameraPrice"]);
		if (main.money < num && (UnityEngine.Object)itemToBuy == (UnityEngine.Object)null)
		{
			buyCallback = null;
			itemToBuy = null;
		}
		else if (main.money < 20 && (UnityEngine.Object)itemToBuy != (UnityEngine.Object)null)
		{
			main.getObject("MonitorRightMenuPopup").SetActive(true);
			((buyItemButtonInterface)main.getObject("MonitorRightMenuPopupOkButton").GetComponent(typeof(buyItemButtonInterface))).disabled();
			main.getObject("MonitorRightMenuPopupFeedback").SetActive(false);
			itemToBuy.SetActive(false);
			itemToBuy = null;
		}
		else
		{
			// Runs the camera callback; for an add-on the callback was cleared in showAddonBuy, so
			// this does nothing.
			executeBuyCallback();
			if (!((UnityEngine.Object)itemToBuy != (UnityEngine.Object)null))
			{
				return;
			}
			// Each add-on records a -20 bank movement dated with the current day, keyed by the
			// padlock's name.
			if (itemToBuy.name == "MonitorRightMenuRecPadlock")
			{
				BankController bankController = (BankController)main.getObject("Bank").GetComponent(typeof(BankController));
				Hashtable hashtable = new Hashtable();
				hashtable.Add((object)"concept", (object)"misc2_cameraImprovementRec~");
				hashtable.Add((object)"date", (object)main.day);
				hashtable.Add((object)"quantity", (object)-20);
				bankController.addMoneyMovement(hashtable);
			}
			if (itemToBuy.name == "MonitorRightMenuNightPadlock")
			{
				BankController bankController2 = (BankController)main.getObject("Bank").GetComponent(typeof(BankController));
				Hashtable hashtable2 = new Hashtable();
				hashtable2.Add((object)"concept", (object)"misc2_cameraImprovementNight~");
				hashtable2.Add((object)"date", (object)main.day);
				hashtable2.Add((object)"quantity", (object)-20);
				bankController2.addMoneyMovement(hashtable2);
			}
			// The "empty_" flag is set under the padlock's name, the padlock hidden and its parent
			// button asked to update its state.
			main.@object.setVar("empty_" + itemToBuy.name, true);
			itemToBuy.SetActive(false);
			((monkeyAppButtonInterface)itemToBuy.transform.parent.GetComponent(typeof(monkeyAppButtonInterface))).updateState();
			itemToBuy = null;
		}
	}

	/// <summary>
	/// Clears any camera callback and stores item, so buyItem takes the add-on path.
	/// </summary>
	public override void showAddonBuy(GameObject item)
	{
		if ((bool)main.getObject("camsRecordingsBuyCamerasPopup"))
		{
			main.getObject("camsRecordingsBuyCamerasPopup").SetActive(false);
		}
		buyCallback = null;
		main.getObject("MonitorRightMenuPopup").SetActive(true);
		itemToBuy = item;
		main.getObject("MonitorRightMenuPopupText").SetActive(true);
		// The rec padlock shows the video mode text; any other item shows the night mode text.
		if (item.name == "MonitorRightMenuRecPadlock")
		{
			TMP_Text tMP_Text = (TMP_Text)(TextMeshPro)main.getObject("MonitorRightMenuPopupText").GetComponent(typeof(TextMeshPro));
			object obj = main.@object.getString("monitor", "videoMode");
			if (!(obj is string))
			{
				obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string));
			}
			tMP_Text.text = (string)obj;
		}
		else
		{
			TMP_Text tMP_Text2 = (TMP_Text)(TextMeshPro)main.getObject("MonitorRightMenuPopupText").GetComponent(typeof(TextMeshPro));
			object obj2 = main.@object.getString("monitor", "nightMode");
			if (!(obj2 is string))
			{
				obj2 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj2, typeof(string));
			}
			tMP_Text2.text = (string)obj2;
		}
		main.getObject("MonitorRightMenuPopupOkButton").SetActive(true);
		// The night add-on before day 5 without nightVisionAvailable hides the OK button and shows
		// the no-level text instead of a price.
		if (item.name == "MonitorRightMenuNightPadlock" && (main.day < 5 && !Boo.Lang.Runtime.RuntimeServices.ToBool(main.genericConfig[(object)"nightVisionAvailable"])))
		{
			main.getObject("MonitorRightMenuPopup").SetActive(true);
			main.getObject("MonitorRightMenuPopupOkButton").SetActive(false);
			main.getObject("MonitorRightMenuPopupFeedback").SetActive(false);
			TMP_Text tMP_Text3 = (TMP_Text)(TextMeshPro)main.getObject("MonitorRightMenuPopupText").GetComponent(typeof(TextMeshPro));
			object obj3 = main.@object.getString("misc2", "nightNoLevel");
			if (!(obj3 is string))
			{
				obj3 = Boo.Lang.Runtime.RuntimeServices.Coerce(obj3, typeof(string));
			}
			tMP_Text3.text = (string)obj3;
		}
		else if (main.money < 20)
		{
			main.getObject("MonitorRightMenuPopup").SetActive(true);
			((buyItemButtonInterface)main.getObject("MonitorRightMenuPopupOkButton").GetComponent(typeof(buyItemButtonInterface))).disabled();
			main.getObject("MonitorRightMenuPopupFeedback").SetActive(false);
		}
		else
		{
			main.getObject("MonitorRightMenuPopup").SetActive(true);
			((buyItemButtonInterface)main.getObject("MonitorRightMenuPopupOkButton").GetComponent(typeof(buyItemButtonInterface))).enabled();
			main.getObject("MonitorRightMenuPopupFeedback").SetActive(false);
		}
	}

	/// <summary>
	/// Swaps the right menu to the buy panel, then fills it through showBuyInterface.
	/// </summary>
	public override void showBuy()
	{
		main.getObject("MonitorRightMenuOptions").SetActive(false);
		main.getObject("MonitorRightMenuBuy").SetActive(true);
		main.getObject("camsRecordingsBuyCamerasFeedback").SetActive(false);
		main.getObject("camsRecordingsBuyCamerasPopup").SetActive(false);
		main.getObject("MonitorRightMenuEnd").SetActive(false);
		showBuyInterface();
	}

	public override void showOptions()
	{
		main.getObject("MonitorRightMenuOptions").SetActive(true);
		main.getObject("MonitorRightMenuPopup").SetActive(false);
		main.getObject("MonitorRightMenuBuy").SetActive(false);
		main.getObject("MonitorRightMenuEnd").SetActive(false);
	}

	/// <summary>
	/// Opens the end panel with its checkbox reset and end button disabled.
	/// </summary>
	public override void showEnd()
	{
		main.getObject("MonitorRightMenuOptions").SetActive(false);
		main.getObject("MonitorRightMenuPopup").SetActive(false);
		main.getObject("MonitorRightMenuBuy").SetActive(false);
		main.getObject("MonitorRightMenuEnd").SetActive(true);
		((MonitorEndCheckbox)main.getObject("MonitorEndCheckbox").GetComponent(typeof(MonitorEndCheckbox))).setInactive();
		((MonitorEndGame)main.getObject("MonitorEndButton").GetComponent(typeof(MonitorEndGame))).setDisabled();
	}

	/// <summary>
	/// Gives every TextMesh under storiesContainer, inactive ones included, the material of the
	/// tplcameraID template.
	/// </summary>
	public override void fixTexts()
	{
		GameObject gameObject = main.getObject("storiesContainer");
		Component[] componentsInChildren = gameObject.transform.GetComponentsInChildren(typeof(TextMesh), true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			TextMesh textMesh = (TextMesh)componentsInChildren[i];
			((MeshRenderer)textMesh.gameObject.GetComponent(typeof(MeshRenderer))).material = ((MeshRenderer)main.getObject("tplcameraID").GetComponent(typeof(MeshRenderer))).material;
		}
	}

	public override void open()
	{
		fixTexts();
		// Runs once on day 0: the story named by pathChosen's initCam gets forceSceneDemo.
		// initForced is set even when no story is found, so it is not retried.
		if (!initForced && main.day == 0)
		{
			object obj = main.pathChosen[(object)"initCam"];
			if (obj != null && !(obj is string))
			{
				obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(string));
			}
			storyController initStory = obj == null ? null : main.storiesControllers[(object)(string)obj] as storyController;
			if ((bool)initStory)
			{
				initStory.forceSceneDemo = true;
			}
			initForced = true;
		}
		main.@object.enableCameras();
		base.open();
	}

	public override void Main()
	{
	}
}
