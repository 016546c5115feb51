/*
 * A left-button release plays a click sound and asks the EndController on "endingGame" to show the
 * ending text.
 */
using UnityEngine;

[System.Serializable]
public class endButtonShowEndText : MonoBehaviour
{
    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
        {
            main.playSoundFromResources("Click");
            ((EndController)(main.getObject("endingGame").GetComponent<EndController>())).showEndingText();
        }
    }
}
