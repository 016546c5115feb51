/*
 * Shows context help on the camera monitor. Each frame, Update casts a ray from the main camera
 * through the mouse position against layer 18 only. When it hits while time is running,
 * MonitorCameras is the foreground app and the newspaper view is closed, it writes the localized
 * "monitor" string for the hit object's name into its TextMeshPro. Otherwise it clears the text.
 * Start must run first to resolve the camera and the text component.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class monitorTooltipInterface : MonoBehaviour
{
	private int _mask = 0;
	private RaycastHit hit;
	private Ray ray;
	Camera cam;
	TextMeshPro tm;

	public monitorTooltipInterface(){
	}

	public void Start(){
		_mask = 262144; // Layer 18 = 1<<18;
		cam = ((Camera)main.getObject ("MainCamera").GetComponent (typeof(Camera)));
		tm = (TextMeshPro)GetComponent (typeof(TextMeshPro));
	}

	public void Update(){
		ray = cam.ScreenPointToRay(Input.mousePosition);
		bool found = Physics.Raycast (ray, out hit, Mathf.Infinity , _mask);

		if (found && Time.timeScale > 0 && main.winManager.getForegroundAppName() == "MonitorCameras" && !((newspapperColliderController)main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController))).isOpen) {
			string mouseOver = hit.collider.gameObject.name;

			// When the hit object's name matches none of the branches below, the previous text
			// stays in place.
			if (mouseOver == "tooltipsobreLeds") {
				tm.text = (string)main.@object.getString ("monitor", "help1");
			} else if (mouseOver == "tooltipsobreRec") {
				tm.text = (string)main.@object.getString ("monitor", "help2");
			} else if (mouseOver == "tooltipsobreLuz") {
				tm.text = (string)main.@object.getString ("monitor", "help3");
			} else if (mouseOver == "tooltipsobreFlecha") {
				tm.text = (string)main.@object.getString ("monitor", "help4");
			} else if (mouseOver == "tooltipsobrePrecio") {
				tm.text = (string)main.@object.getString ("monitor", "help5");
			} else if (mouseOver == "tooltipsobrePantallas") {
				// The screens tooltip depends on whether a camera is selected: help7 with one,
				// help8 without.
				if (main.selectedCamera) {
					tm.text = (string)main.@object.getString ("monitor", "help7");
				} else {
					tm.text = (string)main.@object.getString ("monitor", "help8");
				}
			} else if (mouseOver == "tooltipsobrePestaña1") {
				tm.text = (string)main.@object.getString ("monitor", "help9");
			} else if (mouseOver == "tooltipsobrePestaña2") {
				tm.text = (string)main.@object.getString ("monitor", "help10");
			} else if (mouseOver == "tooltipsobrePestaña3") {
				tm.text = (string)main.@object.getString ("monitor", "help11");
			}

		} else {
			tm.text = string.Empty;
		}
	}

	public virtual void Main (){
	}

}
