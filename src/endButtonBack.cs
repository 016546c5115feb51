/*
 * Clicking returns to StartScene after the end music fades. It hides the mouse object, locks the
 * cursor and asks the AudioController on "endMusic" to bring its volume down to 0. Update then
 * waits until the volume is zero or below, loads the scene and disables itself, so the scene is
 * loaded only once.
 */
using UnityEngine;

[System.Serializable]
public class endButtonBack : MonoBehaviour
{
    private bool endEnabled;
    private AudioController ac;

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
            this.click();
    }

    public virtual void click()
    {
        main.getObject("mouse").SetActive(false);

        main.playSoundFromResources("Click");

        Cursor.lockState = CursorLockMode.Locked;
        endEnabled = true;
        ac = (AudioController)(main.getObject("endMusic").GetComponent<AudioController>());
        // The target of 0 matches the check in Update that triggers the scene load.
        ac.addModifyDown(0);
    }

    public virtual void Update()
    {
        if (!endEnabled)
            return;

        if (!(ac.getVolume() <= 0))
            return;

        UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
        this.enabled = false;
    }
}
