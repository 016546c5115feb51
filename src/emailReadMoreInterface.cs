/*
 * A left-button release calls move on the scroll controller of "emailRemoveScrollDown".
 */
using UnityEngine;

[System.Serializable]
public class emailReadMoreInterface : MonoBehaviour
{
    public virtual void OnMouseOver()
    {
        if (Input.GetMouseButtonUp(0))
            ((scrollControllerInterface)(main.getObject("emailRemoveScrollDown").GetComponent<scrollControllerInterface>())).move();
    }
}
