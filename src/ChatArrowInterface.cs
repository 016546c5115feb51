/*
 * When the left mouse button is released over this object, plays a click and asks the assigned
 * chat controller to scroll in the configured direction string.
 */
using UnityEngine;

[System.Serializable] public class  ChatArrowInterface:MonoBehaviour {
	public ChatController chat;
	public string direction;
    public virtual void OnMouseOver()
	{
		if(Input.GetMouseButtonUp(0))
        {
			main.playSoundFromResources("Click");
            chat.scrollTo(direction);
        }
	}
}
