using UnityEngine;
using System.IO;

public class ownLog : MonoBehaviour {

	public static StreamWriter file;
	
	/// <summary>
	/// Does nothing; calls are accepted and the text is dropped.
	/// </summary>
	public static void write (string str) {
	}

	public void OnApplicationQuit () {
	}

	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
}
