/*
 * A left-button release plays a close sound and has the window manager hide the app named by the
 * type field.
 */
using UnityEngine;

[System.Serializable]
public class minimizeButton : MonoBehaviour
{
	public string type;

	public minimizeButton(){
	}

	public virtual void OnMouseOver(){
		if (Input.GetMouseButtonUp (0)) {
			main.playSoundFromResources ("Click cerrar");
			main.winManager.hideApp (type);
		}
	}

	public virtual void Main (){
	}

}
