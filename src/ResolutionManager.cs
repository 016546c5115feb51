/*
 * On first launch on macOS, switches to the middle entry of the supported resolution list in
 * fullscreen, falling back to 1024x768 when that height is under 600. It then applies vSync from
 * preferences, hides the cursor and loads the Video scene.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ResolutionManager : MonoBehaviour
{
	public virtual void Start()
	{
		if (Application.platform == RuntimePlatform.OSXPlayer && PlayerPrefs.GetInt("resChanged", 0) == 0)
		{
			PlayerPrefs.SetInt("resChanged", 1);
			int index = (int)Mathf.Floor((float)(Screen.resolutions.Length / 2));
			int width = Screen.resolutions[index].width;
			int height = Screen.resolutions[index].height;
			if (height < 600)
			{
				width = 1024;
				height = 768;
			}
			Screen.SetResolution(width, height, true);
		}
		if (PlayerPrefs.GetInt("vSync", 0) == 0)
		{
			QualitySettings.vSyncCount = 0;
		}
		else
		{
			QualitySettings.vSyncCount = 1;
		}
		Cursor.visible = false;
		Application.LoadLevel("Video");
	}

	public virtual void Update()
	{
	}
}
