using UnityEngine;
using TMPro;

[System.Serializable]
public class ledInterface : MonoBehaviour
{
	public Sprite bigLedEnabled;
	public Sprite bigLedDisabled;
	public Sprite bigLedOff;
	GameObject myCam;
	string state;
	bool blink;
	float blinkStart;
	GameObject sceneRef;

	/* En este script las cámaras principales y las secundarias informan de que tienen activado su parpadeo y el led correspondiente si es el caso  */

	ScriptController script;
	SecondaryScriptController secondaryScript;
	private bool lastStatusBlink;

	bool imSelected = false;


	public ledInterface(){
	}

	public virtual GameObject getCollider(){
		return myCam;
	}

	public virtual GameObject getScene(){
		return sceneRef;
	}
		
	/// <summary>
	/// If the scene carries both controllers, both point their led field at this; several of one
	/// kind leave the last found.
	/// </summary>
	public virtual void setSceneRef (GameObject go){
		Component[] cmps = go.GetComponents(typeof(Component));
		foreach (var component in  cmps)
		{
			if((component as ScriptController)){
				script = component as ScriptController;
			}
			if((component as SecondaryScriptController)){
				secondaryScript = component as SecondaryScriptController;
			}
		}

		// Si la cámara tiene ScriptController este será el que informe
		if (script) {
			script.led = this;
		}

		// Pero si tiene SecondaryScriptController será este el que informe
		if (secondaryScript) {
			secondaryScript.led = this;
		}

        sceneRef = go;
	}

	/// <summary>
	/// Without any controller the LED reports no blinking, whatever lastStatusBlink holds.
	/// </summary>
	public virtual bool isBlinking(){
		if (script || secondaryScript) {
			return lastStatusBlink;
		} else {
			return false;
		}
	}


	/*
	 * Métodos para cambiar el estado del led a:
	 * 	-Dar cámara monitor
	 * 	-Sin cámara
	 * 	-Click en cámara para visionar
	 *  -Cerrar visionado de cámara (el resto usan el visionado)
	 * 	-Parpadear
	 */
	public virtual void notCamera(){
		GetComponent<SpriteRenderer>().sprite = bigLedOff;
		GetComponent<BoxCollider> ().enabled = false;
		GetComponent<Animator> ().Play ("noCamera");
	}

	/// <summary>
	/// The camera object is stored for clicks; the LED becomes clickable with the disabled sprite
	/// until a controller starts blinking.
	/// </summary>
	public virtual void haveCamera(GameObject cam){
		myCam = cam;
		GetComponent<SpriteRenderer>().sprite = bigLedDisabled;
		GetComponent<BoxCollider> ().enabled = true;
	}

	public virtual void deselect(){
		imSelected = false;
		GetComponent<OnMouseOutline> ().off ();
	}

	public virtual void select(){
		imSelected = true;
		GetComponent<OnMouseOutline> ().on ();
	}

	public void Update() {

		// With no ScriptController the "noCamera" animation is replayed every frame.
		if (!script) {
			GetComponent<Animator> ().Play ("noCamera");
		}

		// While the story controller is waiting, blink state is frozen and no animation changes.
		if (script && script.getSC() && script.getSC().checkWaiting ()) {
			return;
		}

		if (script && !secondaryScript) {
			// Animations start only on a change, so "brilloInicio" is not restarted every frame.
			if (lastStatusBlink != script.action) {
				if (script.action) {
					GetComponent<Animator> ().Play ("brilloInicio");
				} else {
					// A static action keeps the LED lit instead of switching to "apagado".
					if (script.actionStatic == false) {
						GetComponent<Animator> ().Play ("apagado");
					}
				}
			}
			lastStatusBlink = script.action;
		}

		if (script && secondaryScript) {
			// Either controller acting blinks the LED; animations start only when that changes.
			bool newStatusBlink = script.action || secondaryScript.action;
			if (lastStatusBlink != newStatusBlink) {
				if (newStatusBlink) {
					GetComponent<Animator> ().Play ("brilloInicio");
				} else {
					if (script.actionStatic == false) {
						GetComponent<Animator> ().Play ("apagado");
					}
				}
			}
			lastStatusBlink = newStatusBlink;
		}
	}

	public virtual void startBlink(){
	}


	public virtual void click(){
	}

	/* El evento OnMouseOver sólo realiza acciones si no está la ventana de advertencia; el click izquierdo además exige que el led no esté ya seleccionado */
	public virtual void OnMouseOver(){
		if (Input.GetMouseButtonUp (0)) {

			// Sólo deja clickar si no hay una advertencia sobre la pantalla
			if (main.getObject ("recSquare") && main.getObject ("recSquare").activeInHierarchy) {
				main.playSoundFromResources ("ClickInvalido");
				return;
			}

			// Left click on an already selected LED does nothing.
			if (imSelected) { 
				return;
			}

			if(((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).getShowWords() == "mission"){
				((diaryController)main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide ();
			}
			startBlink ();

			// Hay una cámara actualmente en pantalla
			((selectedCameraInterface)main.getObject ("camsSelectedCam").GetComponent (typeof(selectedCameraInterface))).close ();

			((OnMouseOutline)GetComponent (typeof(OnMouseOutline))).setSelected ();

			// Pasar a la cámara principal que se ha clickado en su led para mostrarse en pantalla
			((clickCameraCollider)(myCam.GetComponent (typeof(clickCameraCollider)))).clicked ();
		}

		// Click derecho - Se informa a las cámaras secundarias si existen que se ha solicitado el cambio
		if (Input.GetMouseButtonUp (1)) {

			// Sólo deja clickar si no hay una advertencia sobre la pantalla
			if (main.getObject ("recSquare") && main.getObject ("recSquare").activeInHierarchy) {
				main.playSoundFromResources ("ClickInvalido");
				return;
			}

			// Si la última cámara mostrada permite cámara secundaria y la que se está mostrando actualmente (que es de donde han salido) es la solicitada, se cierra la secundaria
			if ( ((secondarySelectedCameraInterface)main.getObject ("camsSecondarySelectedCam").GetComponent (typeof(secondarySelectedCameraInterface))).getStoryController () && ((GameObject)script.gameObject).name == ((secondarySelectedCameraInterface)main.getObject ("camsSecondarySelectedCam").GetComponent (typeof(secondarySelectedCameraInterface))).getScene().name) {
				((secondarySelectedCameraInterface)main.getObject ("camsSecondarySelectedCam").GetComponent (typeof(secondarySelectedCameraInterface))).clicked ();

			} 
			// Si es la cámara principal la que se pide
			else {
                // If this LED's camera is the main one on screen, main and secondary views are
                // swapped.
                if ((bool)main.selectedCamera && ((GameObject)main.selectedCamera).name == ((GameObject)script.gameObject).name ){
					((selectedCameraInterface)main.getObject ("camsSelectedCam").GetComponent (typeof(selectedCameraInterface))).interchange ();
                } // Secundaria
				else {
					((clickCameraCollider)(myCam.GetComponent (typeof(clickCameraCollider)))).clickedSecundary ();
				}
			}
		}
	}


	public virtual void Main (){
	}
}
