/// <summary>
/// Holds one public Hashtable field, runs in edit mode too, and contains no code.
/// </summary>
[System.Serializable, UnityEngine.ExecuteInEditMode()]
public class exportDiary : UnityEngine.MonoBehaviour
{
    public System.Collections.Hashtable toExport;

    public void Main()
    {
    }
}
