/*
 * Drives the buy-one-camera button. setEnabled and setDisabled switch its collider and sprite.
 * OnMouseOver checks available stories, the user camera limit and money before showing a
 * confirmation through showBuyCam, and acceptBuy runs once that is confirmed. acceptBuy checks
 * stories and money again, picks stories through StoriesSort, charges the bank, and registers the
 * stories as temporary and waiting. It reports the outcome through showMessage, which swaps the
 * buy popup's contents for a single feedback line.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using Boo.Lang.Runtime;
using Hash = Boo.Lang.Hash;

[Serializable]
public class okButton : MonoBehaviour
{

	public Sprite enabledSpr;
	public Sprite disabledSpr;

	public virtual void Start ()
	{
	
	}

	public virtual void Update ()
	{
	
	}

	/// <summary>
	/// With the collider disabled, OnMouseOver is not called, so a disabled button receives no
	/// clicks.
	/// </summary>
	public virtual void setEnabled ()
	{
		((Collider)(BoxCollider)GetComponent (typeof(BoxCollider))).enabled = true;
		((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).sprite = enabledSpr;
	}

	public virtual void setDisabled ()
	{
		((Collider)(BoxCollider)GetComponent (typeof(BoxCollider))).enabled = false;
		((SpriteRenderer)GetComponent (typeof(SpriteRenderer))).sprite = disabledSpr;
	}

	/// <summary>
	/// Shows the feedback text and popup, hides the count, price, prompt, ok button and left menu,
	/// then plays a sound.
	/// </summary>
	private void showMessage (string txt)
	{
		((TMP_Text)(TextMeshPro)main.getObject ("camsRecordingsBuyCamerasFeedback").GetComponent (typeof(TextMeshPro))).text = txt;
		main.getObject ("camsRecordingsBuyCamerasFeedback").SetActive (true);
		main.getObject ("camsRecordingsBuyCamerasPopup").SetActive (true);
		main.getObject ("camsRecordingsBuyCamerasTotalCameras").SetActive (false);
		main.getObject ("camsRecordingsBuyCamerasTextAsk").SetActive (false);
		main.getObject ("camsRecordingsBuyCamerasTotalCamerasTotal").SetActive (false);
		main.getObject ("camsRecordingsBuyCamerasPrice").SetActive (false);
		main.getObject ("MonitorRightMenuOkButton").SetActive (false);
		main.getObject ("camsRecordingsBuyCamerasText1").SetActive (false);
		main.getObject ("MonitorLeftMenuPopup").SetActive (false);
		main.playSoundFromResources ("alpha/Choose Dragon 5", 0.7f);
	}

	public virtual void acceptBuy ()
	{
		float oneCameraPrice = RuntimeServices.UnboxSingle (main.genericConfig ["cameraPrice"]);
	    // The count is fixed at one and then capped by the number of available stories.
	    int newCameras=1;
		int maxStories = StoriesSort.getAvailableStoriesNumber ();

		// With no story available, the buyMaxLimit message is shown and nothing is charged.
		if (maxStories == 0) {
		showMessage ((string)((object)main.@object.getString ("monitor", "buyMaxLimit")));

			return;
		}
		
		if ((int) newCameras > maxStories)
			newCameras = maxStories;
		
		if ((int) newCameras == 0) {
			showMessage ((string)((object)main.@object.getString ("monitor", "buyZeroCams")));
			return;
		}


		
		// The cost is price times count, so a price of 500 for one camera needs at least 500 in
		// money.
		if (main.money < oneCameraPrice * (int) newCameras) {
			showMessage ((string)((object)main.@object.getString ("monitor", "buyNotMoney")));
			return;
		}
		
		UnityScript.Lang.Array selected = StoriesSort.getStories ((int) newCameras);
		
		// A null selection ends the purchase before any popup closes or any money moves.
		if (selected == null)
			return;
		
		((selectedCameraInterface)main.getObject ("camsSelectedCam").gameObject.GetComponent (typeof(selectedCameraInterface))).close ();

		// recItems and lockCamBuy are hidden only when getObject finds them.
		if(main.getObject ("recItems") )
			main.getObject ("recItems").SetActive (false);

	if(main.getObject ("lockCamBuy") )
			main.getObject ("lockCamBuy").SetActive (false);

		BankController bank = (BankController)((BankController)main.getObject ("Bank").GetComponent (typeof(BankController)));
		
		Hash hash = new Hash ();
		hash.Add ("concept", "misc2_bankNewCamera~");
		hash.Add ("date", main.day);
		hash.Add ("quantity", -((int) newCameras * oneCameraPrice));
		bank.addMoneyMovement (hash);
		
		// The chosen stories are added through addStoryTmp, and then each one is looked up by its
		// string and set to wait.
		main.@object.addStoryTmp ((UnityScript.Lang.Array) selected);
		
		for( int i=0; i<selected.length; i++){
			main.@object.getStory( (string)selected[i] ).setInWait(true);
		}
		
		showMessage ((string)((object)main.@object.getString ("monitor", "camerasBuyFeedback")));
		
		((secondarySelectedCameraInterface)main.getObject ("camsSecondarySelectedCam").gameObject.GetComponent (typeof(secondarySelectedCameraInterface))).close ();
		
		
	}

	public virtual void OnMouseOver ()
	{
		if (Input.GetMouseButtonUp (0)) {
			
			main.playSoundFromResources ("Click");
			
			
			float oneCameraPrice = RuntimeServices.UnboxSingle (main.genericConfig ["cameraPrice"]);
			
			int newCameras = 1;
			
			int maxStories = StoriesSort.getAvailableStoriesNumber ();
			
			if ( maxStories == 0) {
				showMessage ((string)((object)main.@object.getString ("monitor", "buyMaxLimit")));
				return;
			}
			
			if ((int) newCameras > maxStories)
				newCameras = maxStories;
			
			if ((int) newCameras == 0) {
				showMessage ((string)((object)main.@object.getString ("monitor", "buyZeroCams")));
				return;
			}
			
			
			// The limit is checked before money, so a full matrix shows fullMatrix even when funds
			// are also short. The popup title key depends on whether a first camera was already
			// bought.
			if(main.totalCameras + (int)newCameras  > main.@object.userMaxCams){
				if(main.@object.firstCameraBought)
					((MonitorCamerasController) main.getObject ("MonitorCameras").GetComponent (typeof(MonitorCamerasController))).showBuyCam("misc2_confirmCamera~",oneCameraPrice,false,null,"misc2_fullMatrix~");
				else
					((MonitorCamerasController) main.getObject ("MonitorCameras").GetComponent (typeof(MonitorCamerasController))).showBuyCam("misc3_newcamera~",oneCameraPrice,false,null,"misc2_fullMatrix~");

				return;
			}
			
			if (main.money < oneCameraPrice * (int) newCameras) {
				((MonitorCamerasController) main.getObject ("MonitorCameras").GetComponent (typeof(MonitorCamerasController))).showBuyCam("monitor_buyNotMoney~",oneCameraPrice*(int)newCameras,false,null,"misc2_noMoney~");
				return;

			}




			// Only this path passes acceptBuy as the callback with the confirm flag true; the
			// error popups above pass null.
			if(main.@object.firstCameraBought)
				((MonitorCamerasController) main.getObject ("MonitorCameras").GetComponent (typeof(MonitorCamerasController))).showBuyCam("misc2_confirmCamera~",oneCameraPrice*(int)newCameras,true,(()=>acceptBuy()),"");
			else
				((MonitorCamerasController) main.getObject ("MonitorCameras").GetComponent (typeof(MonitorCamerasController))).showBuyCam("misc3_newcamera~",oneCameraPrice*(int)newCameras,true,(()=>acceptBuy()),"");

			return;
		
		}
	}

}
