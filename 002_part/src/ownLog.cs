using UnityEngine;
using System.IO;

public class ownLog : MonoBehaviour {

	public static StreamWriter file;
	
	/// <summary>
	/// Writes the line to log.txt in the save folder; the first call of a run creates the file anew.
	/// </summary>
	public static void write (string str) {
		if (file == null) {
			Directory.CreateDirectory(Application.persistentDataPath);
			file = new StreamWriter(Application.persistentDataPath + "/log.txt");
			file.AutoFlush = true;
		}
		file.WriteLine(str);
	}

	public void OnApplicationQuit () {
		if (file == null) return;
		file.Close();
		file = null;
	}

	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
}
