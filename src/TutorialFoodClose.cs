/// <summary>
/// On a left-button release over this object, hides its parent, plays the "alpha/Suck Pop Message2"
/// sound with 0.85, and calls unblock on the popUpBlock UI.
/// </summary>
[System.Serializable]
public class TutorialFoodClose : UnityEngine.MonoBehaviour
{
    public void Start()
    {
    }

    public void Update()
    {
    }

    public void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(((int)0)))
        {
            this.gameObject.transform.parent.gameObject.SetActive(((bool)false));
            main.playSoundFromResources(((string)"alpha/Suck Pop Message2"), 0.85f);
            ((popUpBlockUI)main.getObject(((string)"popUpBlock")).GetComponent(((System.Type)(typeof(popUpBlockUI))))).unblock();
        }
    }

    public void Main()
    {
    }
}
