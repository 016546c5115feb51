/*
 * Runs a video scene with the cursor hidden, then leaves it. The generic config read in Start
 * decides the next scene: DemoScene when demoMode is true, StartScene otherwise.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

[Serializable]
public class VideoController : MonoBehaviour
{
    private VideoPlayer movieTexture;

    private bool hasStarted;

    private Hashtable cfg;

    public virtual void Start()
    {
        movieTexture = (VideoPlayer)GetComponent(typeof(VideoPlayer));
        // The config is parsed once here. Update reads its "demoMode" entry, so that key has to be
        // present and convertible to a boolean.
        string resourceFile = main.getResourceFile("genericConfig.json");
        cfg = JSONUtils.ParseJSON(resourceFile);
        Cursor.visible = false;
    }

    /// <summary>
    /// The scene leaves when the video stops or Escape is pressed. Stopping only counts
    /// once playback has actually started.
    /// </summary>
    public virtual void Update()
    {
        if (movieTexture.isPlaying)
        {
            hasStarted = true;
        }
        if ((hasStarted && !movieTexture.isPlaying) || Input.GetKeyDown(KeyCode.Escape))
        {
            // The same key picks the destination whether the video ended or Escape was pressed.
            if (RuntimeServices.ToBool(cfg["demoMode"]))
            {
                SceneManager.LoadScene("DemoScene");
            }
            else
            {
                SceneManager.LoadScene("StartScene");
            }
        }
    }

    public virtual void Main()
    {
    }
}
