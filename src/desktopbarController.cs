using UnityEngine;

public class desktopbarController : MonoBehaviour {

	private GameObject listRef;

	/// <summary>
	/// Slide-in progress from 0 to 1.
	/// </summary>
	private bool mustShowMenu = false;
	private float mustShowMenuTime = 0;
	
	/// <summary>
	/// Seconds left before an automatic hide starts.
	/// </summary>
	private bool mustHideMenu = false;
	private float mustHideTime = 0;
	/// <summary>
	/// Slide-out progress from 0 to 1.
	/// </summary>
	private float mustHideTimeAnim = 0;

	private GameObject menuRef;

	/// <summary>
	/// Acts only while the menu is sliding in or waiting to hide. It skips the wait and starts the
	/// slide-out from progress 0.
	/// </summary>
	public void closeMenu() {
		if(mustShowMenu || mustHideTime > 0) {
			mustShowMenu = false;
			mustHideTime = 0;
			mustHideTimeAnim = 0;
			mustHideMenu = true;
		}
	}
		
	public void showMenu() {
		// Fetched lazily; closeMenu only acts after showMenu has run, so menuRef is set before
		// Update uses it.
		if(!menuRef) menuRef = main.getObject("desktopInfo");

		if(mustShowMenu || mustHideTime > 0) {
			mustShowMenu = false;
			mustHideTime = 0;
			mustHideMenu = true;
		} else {
			mustShowMenu = true;
			mustShowMenuTime = 0;
		}
	}

	// Update is called once per frame
	public new void Update () {
		if(mustHideMenu) {
			// Waiting phase: the countdown runs and the progress stays at 0, so the slide starts
			// from the shown position.
			if(mustHideTime > 0) {
				mustHideTime -= main.@object.getUnscaledDelta();

				mustHideTimeAnim = 0;
			} else {
				// Slides out from -1.35 to -2.6 over about 0.5 s.
				float menuPos = Mathfx.Lerp(-1.35F, -2.6F, mustHideTimeAnim);
				
				var menuPosition = menuRef.transform.localPosition;

				menuPosition.x = menuPos;
				
				menuRef.transform.localPosition = menuPosition;
				
				mustHideTimeAnim += main.@object.getUnscaledDelta()*2;
				
				if(mustHideTimeAnim >= 1) mustHideMenu = false;
			}
		}
		
		if(mustShowMenu) {
			mustShowMenuTime += main.@object.getUnscaledDelta()*2;

			// Eases in from -2.6 to -1.35 over about 0.5 s.
			var menuPos = Mathfx.Berp(-2.6F, -1.35F, mustShowMenuTime);
			
			var menuPosition = menuRef.transform.localPosition;

			menuPosition.x = menuPos;

			menuRef.transform.localPosition = menuPosition;
			
			// Once fully shown, schedules an automatic hide 4 s later.
			if(mustShowMenuTime >= 1) {
				mustShowMenu = false;

				mustHideTime = 4;
				mustHideMenu = true;

			}

		}

	}

	// Use this for initialization
	public new void Start () {
		listRef = main.getObject("desktopBarIconList");

		// Registers the info menu with the monitor mask's maskedObjects list.
		var maskSprite = (SpriteMask) main.getObject("MonitorMask").GetComponent(typeof(SpriteMask));
		
		maskSprite.maskedObjects.Add(main.getObject("desktopInfo").transform);
		
	}

	/// <summary>
	/// Deactivates only the first icon whose type matches.
	/// </summary>
	public void setInactiveIcon(string type) {
		for(var lnc = 0; lnc < listRef.transform.childCount; lnc++) {
			var dbIterator = listRef.transform.GetChild(lnc).gameObject;
			
			var dbIconIterator = (bariconInterface) dbIterator.GetComponent(typeof(bariconInterface));

			if(dbIconIterator.type == type) {
				dbIconIterator.setInactive();

				break;

			}

		}

	}

	/// <summary>
	/// Makes the matching type the only active icon; every child must carry a bariconInterface.
	/// </summary>
	public void setActiveIcon(string type) {
		for(var lnc = 0; lnc < listRef.transform.childCount; lnc++) {
			var dbIterator = listRef.transform.GetChild(lnc).gameObject;
			
			var dbIconIterator = (bariconInterface) dbIterator.GetComponent(typeof(bariconInterface));

			if(dbIconIterator.type == type) {
				dbIconIterator.setActive();

			} else {
				dbIconIterator.setInactive();

			}

		}

	}

	/// <summary>
	/// Destroy is deferred, so the removed child still counts in childCount during this call. The
	/// break leaves lnc on its index, and the second loop shifts each later child one slot left. If
	/// no match is found, lnc equals childCount and nothing moves.
	/// </summary>
	public void removeBarButton(string type) {
		var lnc = 0;

		for(; lnc < listRef.transform.childCount; lnc++) {
			var dbIterator = listRef.transform.GetChild(lnc).gameObject;
			
			var dbIconIterator = (bariconInterface) dbIterator.GetComponent(typeof(bariconInterface));

			if(dbIconIterator.type == type) {
				Destroy(dbIterator);

				break;

			}

		}

		for(; lnc < listRef.transform.childCount; lnc++) {
			var dbIterator = listRef.transform.GetChild(lnc).gameObject;

			// Removing index 1 of 3 moves the child at index 2 to x 0.14.
			var posNext = (lnc - 1)*0.14F;
			
			var posObjectIterator = dbIterator.transform.localPosition;
			
			posObjectIterator.x = posNext;

			dbIterator.transform.localPosition = posObjectIterator;
		}
	}

	/// <summary>
	/// Does nothing if an icon of this type already exists. Otherwise it builds one at the end of
	/// the row with its sprites, type and a collider.
	/// </summary>
	public void addBarButton(string type, Sprite spr, Sprite sprPush) {
		for(var lnc = 0; lnc < listRef.transform.childCount; lnc++) {
			var dbIterator = listRef.transform.GetChild(lnc).gameObject;
			
			var dbIconIterator = (bariconInterface) dbIterator.GetComponent(typeof(bariconInterface));

			if(dbIconIterator.type == type) return;

		}

		var sObject = new GameObject("baricon");
		
		// Reparenting keeps the world position, so the local position and scale are reset
		// afterwards.
		sObject.transform.parent = listRef.transform;

		var posObject = 0;
		var posObjectIterator = sObject.transform.localPosition;

		posObjectIterator.y = posObject;

		sObject.transform.localPosition = posObjectIterator;
		
		var posObject2 = 0;
		var posObjectIterator2 = sObject.transform.localPosition;

		posObjectIterator2.z = posObject2;

		sObject.transform.localPosition = posObjectIterator2;

		// childCount already includes the new icon, so the third icon lands at x 0.28.
		var posObject3 = (listRef.transform.childCount-1)*0.14F;
		var posObjectIterator3 = sObject.transform.localPosition;

		posObjectIterator3.x = posObject3;

		sObject.transform.localPosition = posObjectIterator3;

		sObject.transform.localScale = new Vector3(1, 1, 1);

		var srObject = (SpriteRenderer) sObject.AddComponent(typeof(SpriteRenderer));
		srObject.sprite = spr;

		var bObject = (bariconInterface) sObject.AddComponent(typeof(bariconInterface));

		bObject.spr = spr;
		bObject.sprPushed = sprPush;
		bObject.type = type;
		
		// Mouse callbacks need a collider to hit the icon.
		sObject.AddComponent(typeof(BoxCollider));
		
	}

}
