/*
 * Each left-button release over this object toggles an "X" in its TextMeshPro text; selected
 * starts false, so the first click shows the X.
 */
using UnityEngine;

[System.Serializable]
public class emailCheckbox : MonoBehaviour
{
    private bool selected;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (selected)
                ((TMPro.TextMeshPro)(GetComponent<TMPro.TextMeshPro>())).text = string.Empty;
            else
                ((TMPro.TextMeshPro)(GetComponent<TMPro.TextMeshPro>())).text = "X";

            selected = !selected;
        }
    }
}
