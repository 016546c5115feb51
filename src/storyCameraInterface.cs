/*
 * Holds a camera reference and an isGreen flag, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class storyCameraInterface : MonoBehaviour {
	public bool isGreen;

	public Camera cameraObject;

	public void Start () {
	}
	
	public void Update () {
	}
}
