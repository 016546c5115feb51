/*
 * Clickable camera tile on the monitor: a left release shows it in the main camera view and a
 * right release shows it in the secondary view. clicked asks the story controller on sceneRef's
 * parent whether it is waiting, marks the record and night menu buttons unavailable or available
 * to match, then selects the LED. close restores the x and y of the scale and position that init
 * captured, so init must run first. The id joins numberCamera with the selected camera letter.
 */
using System;
using UnityEngine;

[Serializable]
public class clickCameraCollider : MonoBehaviour
{
	public string status;

	private string statusNext;

	private float timeStart;

	private float isMovingToX;

	private float isMovingToY;

	private Vector3 defaultPosition;

	private Vector3 defaultScale;

	private bool inited;

	public int numberCamera;

	public string selectedCamera;

	public ledInterface led;

	private GameObject sceneRef;

	/// <summary>
	/// Starts small on camera A, so getState gives "smallA" until either changes.
	/// </summary>
	public clickCameraCollider()
	{
		status = "small";
		statusNext = string.Empty;
		selectedCamera = "A";
	}

	public virtual GameObject getSceneRef()
	{
		return sceneRef;
	}

	public virtual void setSceneRef(GameObject sr)
	{
		sceneRef = sr;
	}

	/// <summary>
	/// Int plus string concatenates: 3 and "B" give "3B".
	/// </summary>
	public virtual string getCameraId()
	{
		return numberCamera + selectedCamera;
	}

	public virtual string getSelectedCamera()
	{
		return selectedCamera;
	}

	/// <summary>
	/// Resets the night button to normal mode before storing the new letter.
	/// </summary>
	public virtual void setCamera(string c)
	{
		((nightCameraBtn)main.getObject("MonitorRightMenuNight").GetComponent(typeof(nightCameraBtn))).setNormalMode();
		selectedCamera = c;
	}

	public virtual string getState()
	{
		return string.Format("{0}{1}", status, selectedCamera);
	}

	public virtual void buttons(bool show)
	{
		// Looks up an object named after this one plus "Buttons", e.g. "Cam1Buttons" for a tile
		// named Cam1; if none exists, nothing is toggled.
		GameObject gameObject = (GameObject)main.getObject(string.Format("{0}{1}", ((UnityEngine.Object)this.gameObject).name, "Buttons"));
		if (!gameObject)
		{
			return;
		}
		((GameObject)main.getObject(string.Format("{0}{1}", ((UnityEngine.Object)this.gameObject).name, "Buttons"))).SetActive(show);
	}

	public virtual void init()
	{
		defaultPosition = transform.localPosition;
		defaultScale = transform.localScale;
		inited = true;
	}

	/// <summary>
	/// Only x and y are restored and z of scale and position is kept; without init the defaults are
	/// zero vectors.
	/// </summary>
	public virtual void close()
	{
		led.deselect();
		buttons(false);
		main.clearText();
		isMovingToX = 0;
		float x = defaultScale.x;
		Vector3 localScale = transform.localScale;
		float num = x;
		localScale.x = num;
		transform.localScale = localScale;
		float y = defaultScale.y;
		Vector3 localScale2 = transform.localScale;
		float y2 = y;
		localScale2.y = y2;
		transform.localScale = localScale2;
		float x2 = defaultPosition.x;
		Vector3 localPosition = transform.localPosition;
		float x3 = x2;
		localPosition.x = x3;
		transform.localPosition = localPosition;
		float y3 = defaultPosition.y;
		Vector3 localPosition2 = transform.localPosition;
		float y4 = y3;
		localPosition2.y = y4;
		transform.localPosition = localPosition2;
	}

	public virtual void clicked()
	{
		selectedCameraInterface selectedCameraInterface2 = (selectedCameraInterface)main.getObject("camsSelectedCam").GetComponent(typeof(selectedCameraInterface));
		selectedCameraInterface2.show(this);
		// Requires sceneRef to be set and its parent to carry a storyController.
		if (((storyController)sceneRef.transform.parent.GetComponent(typeof(storyController))).checkWaiting())
		{
			if ((bool)main.getObject("MonitorRightMenuRec"))
			{
				((monkeyAppButtonInterface)main.getObject("MonitorRightMenuRec").GetComponent(typeof(monkeyAppButtonInterface))).setUnavailable();
			}
			if ((bool)main.getObject("MonitorRightMenuNight"))
			{
				((monkeyAppButtonInterface)main.getObject("MonitorRightMenuNight").GetComponent(typeof(monkeyAppButtonInterface))).setUnavailable();
			}
		}
		else
		{
			if ((bool)main.getObject("MonitorRightMenuRec"))
			{
				((monkeyAppButtonInterface)main.getObject("MonitorRightMenuRec").GetComponent(typeof(monkeyAppButtonInterface))).setAvailable();
			}
			if ((bool)main.getObject("MonitorRightMenuNight"))
			{
				((monkeyAppButtonInterface)main.getObject("MonitorRightMenuNight").GetComponent(typeof(monkeyAppButtonInterface))).setAvailable();
			}
		}
		led.select();
		// Passes false, while closeButton passes true when closing from the monitor bar.
		main.@object.disableCameras(false);
	}

	public virtual void clickedSecundary()
	{
		main.@object.playSound("clickSound");
		secondarySelectedCameraInterface secondarySelectedCameraInterface = (secondarySelectedCameraInterface)main.getObject("camsSecondarySelectedCam").GetComponent(typeof(secondarySelectedCameraInterface));
		secondarySelectedCameraInterface.show(this);
		// Counts secondary clicks in the shared main.monitorLeftClick; the variable is set on the
		// step where the count equals 5.
		main.monitorLeftClick++;
		if (main.monitorLeftClick == 5)
		{
			main.@object.setVar("empty_MonitorRightClick", true);
		}
		// Cameras are enabled only when the main view reports no story controller.
		if (!((selectedCameraInterface)main.getObject("camsSelectedCam").GetComponent(typeof(selectedCameraInterface))).getStoryController())
		{
			main.@object.enableCameras();
		}
		else
		{
			main.@object.disableCameras(false);
		}
	}

	public virtual void OnMouseOver()
	{
		// Left and right releases are checked separately, so both handlers can run in the same
		// frame.
		if (Input.GetMouseButtonUp(0))
		{
			if (((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).getShowWords() == "mission")
			{
				((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
			}
			clicked();
		}
		if (Input.GetMouseButtonUp(1))
		{
			clickedSecundary();
		}
	}

	public virtual void closeOthers()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
