/*
 * When the left button is released, toggles monitor+cam between a normal and a night view. Night
 * tints the monitor green and hides layer 9 from camera cameraC+cam, while normal restores white
 * and hides layer 10.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
[Serializable]
public class nightVisionBtn : MonoBehaviour {
	public string cam;
	public bool isNight;
	public nightVisionBtn(){
		// The default "1" targets monitor1 and cameraC1.
		cam="1";
	}
	public virtual void OnMouseOver(){
		if(Input.GetMouseButtonUp(0)){
			GameObject g=main.getObject("monitor"+cam);
			Renderer r=(Renderer)g.GetComponent(typeof(Renderer));
			Camera c=(Camera)((Camera)main.getObject("cameraC"+cam).GetComponent(typeof(Camera)));
			if(isNight){
				isNight=false;
				r.material.SetColor("_Color",new Color(1,1,1,1));
				c.cullingMask=~((1<<10));
			}
			else{
				c.cullingMask=~((1<<9));
				r.material.SetColor("_Color",new Color(0,1,0,1));
				isNight=true;
			}
		}
	}
	public virtual void Main(){
	}
}
