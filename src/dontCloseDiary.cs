/// <summary>
/// Empty component that holds no data and runs no code.
/// </summary>
[System.Serializable]
public class dontCloseDiary : UnityEngine.MonoBehaviour
{
    public void Main()
    {
    }
}
