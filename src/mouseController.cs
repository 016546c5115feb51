/*
 * Swaps the sprite on this object's SpriteRenderer to show different pointer states, chosen either
 * by a string key through setMouse or by the dedicated setters. The renderer is only fetched in
 * Start, so no setter can work before Start has run. setMonitor and setStandard also reset the
 * scale to 100,100,1, while the others leave the scale as it is.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
[Serializable]
public class mouseController : MonoBehaviour {
	public Sprite overMonitorSprite;
	public Sprite normalSprite;
	public Sprite contactSprite;
	public Sprite subjectSprite;
	public Sprite none;
	public Sprite llamar;
	public Sprite lupa;
	public Sprite lapiz;
	public Sprite lapizInactivo;
	SpriteRenderer render;
	public virtual void setMouse(string t){
		if(t=="standard"){
		}
		// Keys other than the six tested here leave the current sprite unchanged.
		if(t=="none")render.sprite=none;
		if(t=="llamar")render.sprite=llamar;
		if(t=="lupa")render.sprite=lupa;
		if(t=="lapiz")render.sprite=lapiz;
		if(t=="lapizInactivo")render.sprite=lapizInactivo;
		if(t=="standard")render.sprite=normalSprite;
	}
	public virtual void setContact(){
		render.sprite=contactSprite;
	}
	public virtual void setSubject(){
		render.sprite=subjectSprite;
	}
	public virtual void setMonitor(){
		transform.localScale=new Vector3(100,100,1);
		render.sprite=overMonitorSprite;
	}
	public virtual void setStandard(){
		transform.localScale=new Vector3(100,100,1);
		render.sprite=normalSprite;
	}
	public virtual void Start(){
		render=(SpriteRenderer)GetComponent(typeof(SpriteRenderer));
	}
	public virtual void Main(){
	}
}
