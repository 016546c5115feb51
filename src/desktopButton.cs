/*
 * Desktop app icon that opens on a single click and can be dragged and snapped to a grid.
 * OnMouseOver records the press; on release it snaps the icon and arms a 0.3-second timer. Update
 * then either opens the app when the timer runs out or cancels the click if a drag moved the
 * cursor. Update also drives the drag while the button is held, limited to the rectangle between
 * the monitor corner objects. When the app is not yet installed, openApp starts the install and
 * the app opens once it finishes.
 */
using System;
using UnityEngine;

[Serializable]
public class desktopButton : MonoBehaviour
{
	public string type;

	public string param;

	public Sprite barImage;

	public Sprite barImagePushed;

	private Vector2 mouseDiff;

	/// <summary>
	/// World position at press time; every rejected drag or snap puts the icon back here.
	/// </summary>
	private Vector3 startPositionIcon;

	/// <summary>
	/// Screen-space cursor position at press, used for the 3-pixel drag threshold and to cancel a
	/// pending click after a drag.
	/// </summary>
	private Vector3 startPosition;

	/// <summary>
	/// Icon position minus the cursor's world point at press; adding it while dragging keeps the
	/// grabbed spot under the cursor.
	/// </summary>
	private Vector3 startPositionDiff;

	/// <summary>
	/// True from a press on the icon until the drag or click resolves; it gates dragging and blocks
	/// recording a new press.
	/// </summary>
	private bool clickInit;

	/// <summary>
	/// Set on release; Update opens the app once 0.3 s of myTime have passed since clickedStart.
	/// </summary>
	private bool clicked;

	private float clickedStart;

	private bool startedMove;

	/// <summary>
	/// Set when openApp had to start an install; Update polls appInstalled and then opens the app.
	/// </summary>
	private bool openOnInstall;

	private bool ownStart;

	private GameObject tlMonitor;

	private GameObject brMonitor;

	/// <summary>
	/// Bounds for snapped positions taken from the first and last icon slots: x must lie within
	/// maxLeft..maxRight and y within maxBottom..maxTop.
	/// </summary>
	private float maxLeft;

	private float maxRight;

	private float maxTop;

	private float maxBottom;

	public virtual void Update()
	{
		// Looks up the bounds once, on the first Update.
		if (!ownStart)
		{
			tlMonitor = main.getObject("monitorTopLeft");
			brMonitor = main.getObject("monitorBottonRight");
			maxLeft = main.getObject("iconPositionsFirst").transform.position.x;
			maxRight = main.getObject("iconPositionsLast").transform.position.x;
			maxTop = main.getObject("iconPositionsFirst").transform.position.y;
			// Lowered by one unit, so a row that rounds to just below the last slot's y still
			// passes the iconY >= maxBottom check.
			maxBottom = main.getObject("iconPositionsLast").transform.position.y - 1f;
			ownStart = true;
		}
		// Returns every frame until the install finishes, so click and drag handling pauses
		// meanwhile.
		if (openOnInstall)
		{
			if (!((installAppInterface)GetComponent(typeof(installAppInterface))).appInstalled)
			{
				return;
			}
			openOnInstall = false;
			openApp();
		}
		if (clicked)
		{
			// A release after a drag also sets clicked; the moved cursor plus startedMove cancel
			// it, so a drag never opens the app.
			if (startPosition != Input.mousePosition && startedMove)
			{
				clicked = false;
				clickInit = false;
				startedMove = false;
			}
			// A plain click opens the app 0.3 s after release; a second release inside that window
			// does nothing because clicked is already set.
			if (myTime.time - clickedStart > 0.3f)
			{
				openApp();
				clicked = false;
				clickInit = false;
				startedMove = false;
			}
		}
		if (Input.GetMouseButton(0) && clickInit)
		{
			if (!startedMove)
			{
				// A move of 4 pixels on either axis starts the drag; 3 or fewer keeps it a click.
				if (Mathf.Abs((startPosition - Input.mousePosition).x) > 3f || Mathf.Abs((startPosition - Input.mousePosition).y) > 3f)
				{
					startedMove = true;
					setMain();
				}
			}
			else
			{
				Vector3 vector = main.@object.mainCamera.ScreenToWorldPoint(Input.mousePosition);
				vector += startPositionDiff;
				float x = vector.x;
				Vector3 position = transform.position;
				float num = x;
				position.x = num;
				transform.position = position;
				float y = vector.y;
				Vector3 position2 = transform.position;
				float y2 = y;
				position2.y = y2;
				transform.position = position2;
				// Leaving the rectangle between monitorTopLeft (min x, max y) and
				// monitorBottonRight (max x, min y) puts the icon back at local z -1 and clears
				// clickInit, which ends the drag until the next press.
				if (!(transform.position.x >= tlMonitor.transform.position.x))
				{
					float x2 = startPositionIcon.x;
					Vector3 position3 = transform.position;
					float x3 = x2;
					position3.x = x3;
					transform.position = position3;
					float y3 = startPositionIcon.y;
					Vector3 position4 = transform.position;
					float y4 = y3;
					position4.y = y4;
					transform.position = position4;
					int num2 = -1;
					Vector3 localPosition = transform.localPosition;
					float z = num2;
					localPosition.z = z;
					transform.localPosition = localPosition;
					clickInit = false;
				}
				if (!(transform.position.x <= brMonitor.transform.position.x))
				{
					float x4 = startPositionIcon.x;
					Vector3 position5 = transform.position;
					float x5 = x4;
					position5.x = x5;
					transform.position = position5;
					float y5 = startPositionIcon.y;
					Vector3 position6 = transform.position;
					float y6 = y5;
					position6.y = y6;
					transform.position = position6;
					int num3 = -1;
					Vector3 localPosition2 = transform.localPosition;
					float z2 = num3;
					localPosition2.z = z2;
					transform.localPosition = localPosition2;
					clickInit = false;
				}
				if (!(transform.position.y <= tlMonitor.transform.position.y))
				{
					float x6 = startPositionIcon.x;
					Vector3 position7 = transform.position;
					float x7 = x6;
					position7.x = x7;
					transform.position = position7;
					float y7 = startPositionIcon.y;
					Vector3 position8 = transform.position;
					float y8 = y7;
					position8.y = y8;
					transform.position = position8;
					int num4 = -1;
					Vector3 localPosition3 = transform.localPosition;
					float z3 = num4;
					localPosition3.z = z3;
					transform.localPosition = localPosition3;
					clickInit = false;
				}
				if (!(transform.position.y >= brMonitor.transform.position.y))
				{
					float x8 = startPositionIcon.x;
					Vector3 position9 = transform.position;
					float x9 = x8;
					position9.x = x9;
					transform.position = position9;
					float y9 = startPositionIcon.y;
					Vector3 position10 = transform.position;
					float y10 = y9;
					position10.y = y10;
					transform.position = position10;
					int num5 = -1;
					Vector3 localPosition4 = transform.localPosition;
					float z4 = num5;
					localPosition4.z = z4;
					transform.localPosition = localPosition4;
					clickInit = false;
				}
			}
		}
	}

	public virtual void openApp()
	{
		// When the app is not installed, this starts the install and defers; Update calls back
		// here once appInstalled turns true.
		if (!((installAppInterface)GetComponent(typeof(installAppInterface))).appInstalled)
		{
			((installAppInterface)GetComponent(typeof(installAppInterface))).install();
			openOnInstall = true;
			return;
		}
		clicked = false;
		clickInit = false;
		// No click sound while main.isInitFromSaving is set.
		if (!main.isInitFromSaving)
		{
			main.@object.playSound("clickSound");
		}
		if ((bool)barImage)
		{
			((desktopbarController)main.getObject("desktopBar").GetComponent(typeof(desktopbarController))).addBarButton(type, barImage, barImagePushed);
		}
		// An empty or null param opens the app without an argument.
		if (!string.IsNullOrEmpty(param))
		{
			main.winManager.openApp(type, param);
		}
		else
		{
			main.winManager.openApp(type);
		}
	}

	public virtual void setMain()
	{
		// Sets every child tagged appIcon to local z -1, then moves this icon alone to z -500, so
		// the dragged icon is the only one at a different depth.
		GameObject parentObject = transform.parent.gameObject;
		for (int num = 0; num < parentObject.transform.childCount; num++)
		{
			GameObject child = parentObject.transform.GetChild(num).gameObject;
			if (!child.CompareTag("appIcon"))
			{
				continue;
			}
			Vector3 childPosition = child.transform.localPosition;
			childPosition.z = -1;
			child.transform.localPosition = childPosition;
		}
		Vector3 localPosition = transform.localPosition;
		localPosition.z = -500;
		transform.localPosition = localPosition;
	}

	public virtual void clikc()
	{
	}

	public virtual void OnMouseExit()
	{
	}

	public virtual void OnMouseOver()
	{
		// Ignores all input while the cursor is locked.
		if (Cursor.lockState != CursorLockMode.None)
		{
			return;
		}
		if (Input.GetMouseButtonUp(0))
		{
			int num = -1;
			Vector3 localPosition = transform.localPosition;
			float z = num;
			localPosition.z = z;
			transform.localPosition = localPosition;
			if (!clicked)
			{
				clicked = true;
				clickedStart = myTime.time;
				int posX = (int)transform.position.x;
				int posY = (int)transform.position.y;
				int iconX = 0;
				int iconY = 0;
				int snapX1;
				int snapX2;
				// Candidates lie on a 60-unit grid, using integer division that truncates toward
				// zero, shifted 26 away from zero; Ceil gets a whole number and changes nothing.
				// E.g. x 100.4 gives posX 100, candidates 86 and 146, and 86 wins; x -100 gives
				// -146 and -86, and -86 wins. Ties go to the second candidate.
				if (posX <= 0)
				{
					snapX1 = (int)Mathf.Ceil((float)((posX - 30) / 60 * 60)) - 26;
					snapX2 = (int)Mathf.Ceil((float)((posX + 30) / 60 * 60)) - 26;
				}
				else
				{
					snapX1 = (int)Mathf.Ceil((float)((posX - 30) / 60 * 60)) + 26;
					snapX2 = (int)Mathf.Ceil((float)((posX + 30) / 60 * 60)) + 26;
				}
				if (Mathf.Abs(snapX1 - transform.position.x) < Mathf.Abs(snapX2 - transform.position.x))
				{
					iconX = snapX1;
				}
				else
				{
					iconX = snapX2;
				}
				// Rows lie on a 40-unit grid plus 14 for either sign: y 50 gives candidates 14 and
				// 54, and 54 is nearer.
				int snapY1 = (int)Mathf.Ceil((float)((posY - 20) / 40 * 40)) + 14;
				int snapY2 = (int)Mathf.Ceil((float)((posY + 20) / 40 * 40)) + 14;
				if (Mathf.Abs(snapY1 - transform.position.y) < Mathf.Abs(snapY2 - transform.position.y))
				{
					iconY = snapY1;
				}
				else
				{
					iconY = snapY2;
				}
				// When winManager rejects the slot, the icon returns to its start position but the
				// click stays armed; slots outside the icon bounds also restore it and return
				// early.
				if (!main.winManager.checkIconPosition(iconX, iconY, ((UnityEngine.Object)this).name))
				{
					float x = startPositionIcon.x;
					Vector3 position = transform.position;
					float num9 = x;
					position.x = num9;
					transform.position = position;
					float y = startPositionIcon.y;
					Vector3 position2 = transform.position;
					float y2 = y;
					position2.y = y2;
					transform.position = position2;
				}
				else if (!((float)iconX >= maxLeft))
				{
					float x2 = startPositionIcon.x;
					Vector3 position3 = transform.position;
					float x3 = x2;
					position3.x = x3;
					transform.position = position3;
					float y3 = startPositionIcon.y;
					Vector3 position4 = transform.position;
					float y4 = y3;
					position4.y = y4;
					transform.position = position4;
					return;
				}
				else if (!((float)iconX <= maxRight))
				{
					float x4 = startPositionIcon.x;
					Vector3 position5 = transform.position;
					float x5 = x4;
					position5.x = x5;
					transform.position = position5;
					float y5 = startPositionIcon.y;
					Vector3 position6 = transform.position;
					float y6 = y5;
					position6.y = y6;
					transform.position = position6;
					return;
				}
				else if (!((float)iconY <= maxTop))
				{
					float x6 = startPositionIcon.x;
					Vector3 position7 = transform.position;
					float x7 = x6;
					position7.x = x7;
					transform.position = position7;
					float y7 = startPositionIcon.y;
					Vector3 position8 = transform.position;
					float y8 = y7;
					position8.y = y8;
					transform.position = position8;
					return;
				}
				else if (!((float)iconY >= maxBottom))
				{
					float x8 = startPositionIcon.x;
					Vector3 position9 = transform.position;
					float x9 = x8;
					position9.x = x9;
					transform.position = position9;
					float y9 = startPositionIcon.y;
					Vector3 position10 = transform.position;
					float y10 = y9;
					position10.y = y10;
					transform.position = position10;
					return;
				}
				else
				{
					// Every check passed, so the icon moves onto the snapped grid point.
					int num10 = iconX;
					Vector3 position11 = transform.position;
					float x10 = num10;
					position11.x = x10;
					transform.position = position11;
					int num11 = iconY;
					Vector3 position12 = transform.position;
					float y11 = num11;
					position12.y = y11;
					transform.position = position12;
				}
			}
		}
		// Records the press state used by both dragging and snapping; it is ignored while an
		// earlier press is still active.
		if (Input.GetMouseButtonDown(0) && !clickInit)
		{
			startPosition = Input.mousePosition;
			Vector3 vector28 = main.@object.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			startPositionDiff = transform.position - vector28;
			startPositionIcon = transform.position;
			clickInit = true;
		}
	}

	public virtual void Main()
	{
	}
}
