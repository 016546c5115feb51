/*
 * Sets a status stamp's text and colour to pending, no signal or closed. Each setter passes a text
 * key to the TextController on pendingText. It then paints both the text and the pendingContainer
 * sprite with the matching colour.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
[Serializable]
public class pendingInterface : MonoBehaviour {
	/// <summary>
	/// Each colour is applied to both the text and its container, so the two always match.
	/// </summary>
	public Color32 pendingColor;
	public Color32 noSignalColor;
	public Color32 closedColor;
	public virtual void Start(){
	}
	public virtual void Update(){
	}
	void hideAll(){
	}
	public virtual void setPending(){
		((TextController)transform.Find("pendingText").GetComponent(typeof(TextController))).setText("stamp_pending~",null);
		((TextMeshPro)transform.Find("pendingText").GetComponent(typeof(TextMeshPro))).color=pendingColor;
		((SpriteRenderer)transform.Find("pendingContainer").GetComponent(typeof(SpriteRenderer))).color=pendingColor;
	}
	/// <summary>
	/// The canceled state shows the no-signal key with noSignalColor.
	/// </summary>
	public virtual void setCanceled(){
		((TextController)transform.Find("pendingText").GetComponent(typeof(TextController))).setText("stamp_nosignal~",null);
		((TextMeshPro)transform.Find("pendingText").GetComponent(typeof(TextMeshPro))).color=noSignalColor;
		((SpriteRenderer)transform.Find("pendingContainer").GetComponent(typeof(SpriteRenderer))).color=noSignalColor;
	}
	/// <summary>
	/// The closed state uses closedColor for both the text and the container.
	/// </summary>
	public virtual void setEnd(){
		((TextController)transform.Find("pendingText").GetComponent(typeof(TextController))).setText("stamp_closed~",null);
		((TextMeshPro)transform.Find("pendingText").GetComponent(typeof(TextMeshPro))).color=closedColor;
		((SpriteRenderer)transform.Find("pendingContainer").GetComponent(typeof(SpriteRenderer))).color=closedColor;
	}
	public virtual void Main(){
	}
}
