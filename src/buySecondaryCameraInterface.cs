/*
 * Runs the purchase of a secondary camera for the selected story. A click opens one of three
 * popups through MonitorCamerasController.showBuyCam: matrix full, not enough money, or a
 * confirmable offer. Only the offer case stores the story controller in selectedSC, which
 * buyCallbakc then marks as bought. buyCallbakc raises the camera count, reorders the cameras,
 * hides the lock and the menu, and books the price as a negative bank movement.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using Boo.Lang.Runtime;
using Hash = Boo.Lang.Hash;

[Serializable]
public class buySecondaryCameraInterface : MonoBehaviour
{

	private storyController  selectedSC;

	public virtual void Start ()
	{
	
	}

	public virtual void Update ()
	{
	
	}


	public virtual void buyCallbakc(){
		((selectedCameraInterface)main.getObject ("camsSelectedCam").gameObject.GetComponent (typeof(selectedCameraInterface))).close ();
		// selectedSC is set only in the affordable branch of OnMouseOver, so this callback relies
		// on that click having come first.
		selectedSC.recentlySecondaryCamBought = true;
		selectedSC.secondaryCamBought = true;
		main.totalCameras ++;
		
		main.@object.reorderCams();


		
		main.getObject ("MonitorLeftMenuPopup").SetActive (false);

		main.getObject ("lockCamBuy").SetActive (false);
		main.@object.setVar("empty_multivisionEnabled",true);
		float oneCameraPrice = RuntimeServices.UnboxSingle (main.genericConfig ["cameraPrice"]);
		BankController bank = (BankController)((BankController)main.getObject ("Bank").GetComponent (typeof(BankController)));
		
		Hash hash = new Hash ();
		hash.Add ("concept", "misc2_bankNewCamera~");
		hash.Add ("date", main.day);
		// The price is negated so the bank records it as money going out.
		hash.Add ("quantity", -oneCameraPrice);
		bank.addMoneyMovement (hash);
	}

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0)) {
			
			
			
			main.@object.playSound ("clickSound");
			
			float secondaryCamPrice = RuntimeServices.UnboxSingle(main.genericConfig["cameraPrice"]);
			
			if( (RuntimeServices.ToBool ( main.genericConfig ["maxCameras"] ) ) ){
				
				
				// When the maxCameras config flag is true, the user limit becomes 25 before the
				// limit check below.
				main.@object.userMaxCams = 25;
			}


			
			if (main.totalCameras +  1 > main.@object.userMaxCams) {
				
				((MonitorCamerasController) main.getObject ("MonitorCameras").GetComponent (typeof(MonitorCamerasController))).showBuyCam("misc2_unlockSecondaryCage~",secondaryCamPrice,false,(()=>buyCallbakc()),"misc2_fullMatrix~");
				
				
			} else if (main.money < secondaryCamPrice ) {

				((MonitorCamerasController) main.getObject ("MonitorCameras").GetComponent (typeof(MonitorCamerasController))).showBuyCam("misc2_unlockSecondaryCage~",secondaryCamPrice,false,(()=>buyCallbakc()),"misc2_noMoney~");

				
			} else {
			selectedSC = (storyController)main.selectedCamera.transform.parent.GetComponent (typeof(storyController));
			((MonitorCamerasController) main.getObject ("MonitorCameras").GetComponent (typeof(MonitorCamerasController))).showBuyCam("misc2_unlockSecondaryCage~",secondaryCamPrice,true,(()=>buyCallbakc()),"");
			}
			
		}
	}


}
