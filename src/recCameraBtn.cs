/*
 * Handles the monitor's record button. While the padlock is shown it opens the add-on purchase. A
 * running recording or an unclickable button blocks the press. With a camera selected, it closes
 * any open video player and finds the camera's index among its siblings. If the story has no
 * recordings it shows an error text. Otherwise it snapshots the camera, stores the snapshot as the
 * recording for that index and switches the monitor buttons into recording mode.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class recCameraBtn : MonoBehaviour
{
	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			if (main.getObject("MonitorRightMenuRecPadlock").activeSelf)
			{
				main.playSoundFromResources("Click");
				(main.getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController)) as MonitorCamerasController).showAddonBuy(main.getObject("MonitorRightMenuRecPadlock"));
			}
			else
			{
				// recItems is set active when a recording starts, so a press while it is shown
				// only plays the invalid sound.
				if (main.getObject("recItems").activeInHierarchy)
				{
					main.playSoundFromResources("ClickInvalido");
				}
				else
				{
					if (!(GetComponent(typeof(monkeyAppButtonInterface)) as monkeyAppButtonInterface).clickable)
					{
						return;
					}
					main.playSoundFromResources("Click");
					// The click sound plays before this check, so a press with no camera selected
					// still clicks.
					if (!main.selectedCamera)
					{
						return;
					}
					if (RuntimeServices.ToBool(main.winManager.isOpen("Videoplayer")))
					{
						main.winManager.closeApp("Videoplayer");
					}
					GameObject container = main.selectedCamera.transform.parent.gameObject;
					// The first sibling with the selected camera's name wins. Example: if it is
					// the third child, cameraNumber is 2.
					int i = 0;
					while (i < container.transform.childCount)
					{
						GameObject innerObject = container.transform.GetChild(i).gameObject;
						if (innerObject.name == main.selectedCamera.name)
						{
							break;
						}
						i++;
					}
					int cameraNumber = i;
					storyController storyController = main.selectedCamera.transform.parent.gameObject.GetComponent(typeof(storyController)) as storyController;
					Hashtable data = storyController.getStoryData();
					// A missing or empty recordings table means this story has nothing to record.
					if (!RuntimeServices.ToBool(data["recordings"]) || (data["recordings"] as Hashtable).Count == 0)
					{
						main.playSoundFromResources("ClickInvalido");
						Debug.Log(main.selectedCamera.gameObject);
						string cameraName = main.selectedCamera.transform.name;
						// Cameras whose name ends in A show the error in textContainer, all others
						// in textContainer2.
						if (cameraName.Substring(cameraName.Length - 1) == "A")
						{
							cameraInfoInterface textControl = (main.selectedCamera.transform.parent.gameObject.GetComponent(typeof(storyController)) as storyController).textContainer.GetComponent(typeof(cameraInfoInterface)) as cameraInfoInterface;
							textControl.setText((string)main.@object.getString("monitor", "recordingError"));
						}
						else
						{
							cameraInfoInterface textControl2 = (main.selectedCamera.transform.parent.gameObject.GetComponent(typeof(storyController)) as storyController).textContainer2.GetComponent(typeof(cameraInfoInterface)) as cameraInfoInterface;
							textControl2.setText((string)main.@object.getString("monitor", "recordingError"));
						}
						Debug.Log(main.selectedCamera.transform.parent.name + "/" + main.selectedCamera.transform.name);
					}
					else
					{
						string statusString = storyController.getStatus(cameraNumber);
						Camera camera = (main.selectedCamera.GetComponent(typeof(storyCameraInterface)) as storyCameraInterface).cameraObject;
						// The snapshot comes from the camera object's render camera, with a path
						// built from the persistent data folder and the story id.
						byte[] snapshot = main.@object.getSnapshot(camera, Application.persistentDataPath + "/" + storyController.getStoryId() + ".png");
						Debug.Log(Application.persistentDataPath + "/" + storyController.getStoryId() + ".png");
						storyController.setRecordedVideo(cameraNumber, snapshot);
						(main.getObject("MonitorRightMenuRec").GetComponent(typeof(monkeyAppButtonInterface)) as monkeyAppButtonInterface).setPush();
						main.getObject("recItems").SetActive(true);
						(main.getObject("recElement").gameObject.GetComponent(typeof(Animator)) as Animator).Play("recording");
						(main.getObject("MonitorRightMenuNight").GetComponent(typeof(monkeyAppButtonInterface)) as monkeyAppButtonInterface).setUnavailable();
						(main.getObject("MonitorRightMenuOkButton").GetComponent(typeof(okButton)) as okButton).setDisabled();
						(main.getObject("MonitorEndButton").GetComponent(typeof(MonitorEndGame)) as MonitorEndGame).setInactivable();
					}
				}
			}
		}
	}
}
