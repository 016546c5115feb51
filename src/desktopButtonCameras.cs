/*
 * Plays a short intro for a desktop button and then hands control to the player. At start the
 * button is hidden; after one second it appears with a sound, grows wider for a tenth of a second,
 * then shrinks and snaps back to scale 100. The stage lives in the status string ("first",
 * "second", "third") and waitTime, which adds myTime.deltaTime each frame and is reset to zero at
 * each stage change. Update checks the stages in the order third, second, first, so a stage set by
 * a later block first runs on the next frame.
 */
using UnityEngine;

[System.Serializable]
public class desktopButtonCameras : MonoBehaviour
{
    public desktopButtonCameras()
    {
        status = "first";
    }

    public virtual void Start()
    {
        // Start hides the sprite and the first two children; the "first" stage shows all three
        // again after one second.
        this.transform.GetComponent<SpriteRenderer>().enabled = false;

        this.transform.GetChild(0).gameObject.SetActive(false);
        this.transform.GetChild(1).gameObject.SetActive(false);
    }

    private bool appInstalled;
    private float waitTime;
    private string status;

    public virtual void Update()
    {
        waitTime += myTime.deltaTime;

        if (status == "third")
        {
            // Shrinks from 130 at 170 units per second: at waitTime 0.05 the x scale is 130 - 8.5
            // = 121.5.
            float newScaleX = 130 - waitTime * 170;

            Vector3 tempScale = this.transform.localScale;
            tempScale.x = newScaleX;
            this.transform.localScale = tempScale;

            // y is taken from the world-space x scale, so the local y equals local x only while
            // the parent's scale is one.
            float yScale = this.transform.lossyScale.x;
            tempScale = this.transform.localScale;
            tempScale.y = yScale;
            this.transform.localScale = tempScale;

            if (this.waitTime > 0.1f)
            {
                // Disabling this component stops Update, so the finishing block runs only once.
                this.GetComponent<desktopButtonCameras>().enabled = false;

                main.getObject("mouse").SetActive(true);
                Debug.Log("Cursor.lockState=CursorLockMode.None");

                Cursor.lockState = CursorLockMode.None;

                main.gameStart = true;

                // Set scale to the original size
                int newScaleXx = 100;

                // Put x back to 100, then match y to it the same way as above.
                Vector3 tempScaley = this.transform.localScale;
                tempScaley.x = newScaleXx;
                this.transform.localScale = tempScaley;

                float yScaleX = this.transform.lossyScale.x;
                tempScaley = this.transform.localScale;
                tempScaley.y = yScaleX;
                this.transform.localScale = tempScaley;
            }
        }

        // Second
        if (status == "second")
        {
            // Grows from 100 at 170 units per second: at waitTime 0.05 the x scale is 108.5.
            float newScaleX = 100 + waitTime * 170;

            Vector3 tempScale = this.transform.localScale;
            tempScale.x = newScaleX;
            this.transform.localScale = tempScale;

            float yScale = this.transform.lossyScale.x;
            tempScale = this.transform.localScale;
            tempScale.y = yScale;
            this.transform.localScale = tempScale;

            // After a tenth of a second the timer restarts so the shrink stage counts from zero.
            if (this.waitTime > 0.1f)
            {
                status = "third";
                this.waitTime = 0;
            }
        }

        // First
        if (status == "first")
        {
            // The button waits one second before it appears.
            if (this.waitTime > 1)
            {
                // Show the object

                this.transform.GetComponent<SpriteRenderer>().enabled = true;
                this.transform.GetChild(0).gameObject.SetActive(true);
                this.transform.GetChild(1).gameObject.SetActive(true);

                status = "second";
                this.waitTime = 0;

                main.playSoundFromResources("Comida y trabajo", 0.7f);
            }
        }
    }
}
