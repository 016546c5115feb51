/*
 * Holds only a type string set in the scene, and all of its Unity methods are empty.
 */
using UnityEngine;

[System.Serializable]
public class MonitorCamerasRightOptionInterface : MonoBehaviour
{
	public string type;

	public virtual void Start (){}
	
	public virtual void Update (){}
	public virtual void Main () { }
}
