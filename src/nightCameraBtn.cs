/*
 * Toggles a night look on the monitor's selected-camera view by swapping the shader of
 * camsSelectedCam's material. It also switches the selected camera's LightController between
 * fullLight and normal. isNormal holds the current state, and click flips it together with the
 * push state of monkeyAppButtonInterface. While the night padlock is shown, a click opens the
 * addon purchase prompt instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
[Serializable]
public class nightCameraBtn : MonoBehaviour {
	bool isNormal;
	public Shader defaultMaterial;
	public Shader nightMaterial;
	public nightCameraBtn(){
		isNormal=true;
	}
	public virtual bool nightModeEnabled(){
		return !isNormal;
	}
	/// <summary>
	/// Walks the hierarchy depth first and sets _Color on every SpriteRenderer found under go, go
	/// included.
	/// </summary>
	void setTint(GameObject go,Color c){
		if(go.GetComponent(typeof(SpriteRenderer))!=null){
			SpriteRenderer s=(SpriteRenderer)go.GetComponent(typeof(SpriteRenderer));
			s.material.SetColor("_Color",c);
		}
		if(go.transform.childCount>0){
			for(int i=0;i<go.transform.childCount;i++)setTint(go.transform.GetChild(i).gameObject,c);
		}
	}
	public virtual void setNightMode(){
		if(main.selectedCamera.GetComponent(typeof(LightController))!=null)((LightController)main.selectedCamera.GetComponent(typeof(LightController))).fullLight();
		// The original shader is captured only on the first switch to night. Until then
		// setNormalMode returns early and leaves isNormal as it is.
		if(defaultMaterial==null)defaultMaterial=((Renderer)main.getObject("camsSelectedCam").GetComponent(typeof(Renderer))).material.shader;
		((Renderer)main.getObject("camsSelectedCam").GetComponent(typeof(Renderer))).material.shader=nightMaterial;
		isNormal=false;
	}
	public virtual void setNormalMode(){
		// The null check lets normal mode be restored even when no camera is selected.
		if(main.selectedCamera!=null && main.selectedCamera.GetComponent(typeof(LightController))!=null)((LightController)main.selectedCamera.GetComponent(typeof(LightController))).normal();
		((monkeyAppButtonInterface)GetComponent(typeof(monkeyAppButtonInterface))).setNotPush();
		if(defaultMaterial==null)return;
		((Renderer)main.getObject("camsSelectedCam").GetComponent(typeof(Renderer))).material.shader=defaultMaterial;
		isNormal=true;
	}
	public virtual void click(){
		if(main.getObject("MonitorRightMenuNightPadlock").activeSelf){
			// Before day 5, and without the nightVisionAvailable config flag, a sound from
			// Resources plays; otherwise the click sound plays.
			if(main.day<5 && !Boo.Lang.Runtime.RuntimeServices.ToBool(main.genericConfig["nightVisionAvailable"]))main.playSoundFromResources("alpha/Uisynth5simpleC x2");
			else main.@object.playSound("clickSound");
			((MonitorCamerasController)main.getObject("MonitorCameras").GetComponent(typeof(MonitorCamerasController))).showAddonBuy(main.getObject("MonitorRightMenuNightPadlock"));
			return;
		}
		if(!((monkeyAppButtonInterface)GetComponent(typeof(monkeyAppButtonInterface))).clickable)return;
		main.@object.playSound("clickSound");
		main.@object.playSound("clickSound");
		// With no camera selected, a click only plays sounds.
		if(main.selectedCamera==null)return;
		if(isNormal){
			((monkeyAppButtonInterface)GetComponent(typeof(monkeyAppButtonInterface))).setPush();
			setNightMode();
		}
		else{
			((monkeyAppButtonInterface)GetComponent(typeof(monkeyAppButtonInterface))).setNotPush();
			setNormalMode();
		}
	}
	public virtual void OnMouseOver(){
		if(Input.GetMouseButtonUp(0))click();
	}
	public virtual void Main(){
	}
}
