using UnityEngine;

/// <summary>
/// On a camera feed's camera: a thumbnail feed renders every other frame. disableMe() stops the skipping for
/// the enlarged view (selectedCameraInterface), which enables the component again when it closes.
/// </summary>
[System.Serializable]
public class SkipFrame : MonoBehaviour
{
	private Camera cam;
	private bool skip;

	public virtual void Update()
	{
		if (!cam) cam = (Camera)GetComponent(typeof(Camera));
		if (!cam) return;
		skip = !skip;
		cam.enabled = !skip;
	}

	public virtual void disableMe()
	{
		enabled = false;
		if (!cam) cam = (Camera)GetComponent(typeof(Camera));
		if (cam) cam.enabled = true;
	}
}
