using System;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using Boo.Lang.Runtime;

[Serializable]
public class changeQButton : MonoBehaviour
{

	public string type;

	public virtual void Start ()
	{
	
	}

	public virtual void Update ()
	{
	
	}

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0) )
		{

			if (type == "showBuyInterface")
				((MonitorCamerasController)transform.parent.parent.GetComponent (typeof(MonitorCamerasController))).showBuyInterface ();
			else {
				// The count shown on screen is the only store of the chosen quantity; it must
				// always hold an integer or int.Parse throws.
				int val = int.Parse (((TMP_Text)(TextMeshPro)main.getObject ("camsRecordingsBuyCamerasNum").GetComponent (typeof(TextMeshPro))).text);
			
				if (type == "more")
					val++;
				if (type == "less")
					val--;
				
				// Clamped to the range 0 to 25 minus cameras owned; with 20 owned, a display of 7
				// becomes 5.
				if (val < 0)
					val = 0;
			
				// This cap of 25 is looser than the user's camera limit checked below (9, 16 or
				// 25 by level), so a count the display accepts can still be refused with an error.
				if (main.totalCameras + val > 25)
					val = 25 - main.totalCameras;
				

			
				((TMP_Text)(TextMeshPro)main.getObject ("camsRecordingsBuyCamerasNum").GetComponent (typeof(TextMeshPro))).text = val.ToString ();

				float oneCameraPrice = RuntimeServices.UnboxSingle (main.genericConfig ["cameraPrice"]);
				int newCameras = int.Parse (((TMP_Text)(TextMeshPro)main.getObject ("camsRecordingsBuyCamerasNum").GetComponent (typeof(TextMeshPro))).text);
				float totalPrice = RuntimeServices.UnboxSingle (main.genericConfig ["cameraPrice"]);

			
				main.playSoundFromResources ("alpha/Perfect Clean App Button Click");

			
			
				// The ok button is enabled only when the count is nonzero, the total stays within
				// the user's camera limit and the bank covers price times count.
				if (val == 0) {
					((okButton)main.getObject ("MonitorRightMenuOkButton").GetComponent (typeof(okButton))).setDisabled ();
					((TMP_Text)(TextMeshPro)main.getObject ("camsRecordingsBuyCamerasError").GetComponent (typeof(TextMeshPro))).text = string.Empty;
				}
				 else if (main.totalCameras + (int)newCameras > main.@object.userMaxCams) {
					((TMP_Text)(TextMeshPro)main.getObject ("camsRecordingsBuyCamerasError").GetComponent (typeof(TextMeshPro))).text = "Demasiadas cámaras";
					((okButton)main.getObject ("MonitorRightMenuOkButton").GetComponent (typeof(okButton))).setDisabled ();
				}
				 else if (main.money < (float)oneCameraPrice * (int)newCameras ) {
					((TMP_Text)(TextMeshPro)main.getObject ("camsRecordingsBuyCamerasError").GetComponent (typeof(TextMeshPro))).text = "Sin fondos";
					((okButton)main.getObject ("MonitorRightMenuOkButton").GetComponent (typeof(okButton))).setDisabled ();
				}
				else {
					((TMP_Text)(TextMeshPro)main.getObject ("camsRecordingsBuyCamerasError").GetComponent (typeof(TextMeshPro))).text = string.Empty;
					((okButton)main.getObject ("MonitorRightMenuOkButton").GetComponent (typeof(okButton))).setEnabled ();
					
				}
			}
		
		}
	}

}
