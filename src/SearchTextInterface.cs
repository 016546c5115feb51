/// <summary>
/// On left-click release over this object, opens the diary through the diaryCollider on the
/// registered "diary" object.
/// </summary>
[System.Serializable]
public class SearchTextInterface : UnityEngine.MonoBehaviour
{
    public SearchTextInterface() {}
    public virtual void OnMouseOver()
    {
        if (UnityEngine.Input.GetMouseButtonUp(0))
            ((diaryCollider) main.getObject("diary").GetComponent(typeof (diaryCollider))).openDiary();
    }

    public virtual void Main() {}
}
