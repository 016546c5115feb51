/// <summary>
/// Every frame, also in edit mode, sets realX and realY from the local position; for example, local
/// x 1.5 gives realX 276.
/// </summary>
[System.Serializable, UnityEngine.ExecuteInEditMode()]
public class spritePosition : UnityEngine.MonoBehaviour
{
    public float realX;

    public float realY;

    public void Update()
    {
        this.realX = unchecked(this.transform.localPosition.x * ((float)100) + ((float)126));
        this.realY = unchecked(this.transform.localPosition.y * ((float)100) + ((float)87));
    }

    public void Main()
    {
    }
}
