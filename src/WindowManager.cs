/*
 * Keeps a stack of open app windows, where the end of the list is the foreground window, and keeps
 * window depth, focus and desktop-bar icons in step with it. Opening, focusing, hiding and closing
 * all edit appsOpened and then call reorder. reorder gives each window a z depth from its place in
 * the list, sends every window except the last to the background, and marks the last one active on
 * the desktop bar. Update runs ownStart on the first frame, then turns a left-click release on a
 * window body into openApp, which brings that window to the front. collectData and setData turn
 * the stack into a list of hashtables and back.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class WindowManager : MonoBehaviour
{
	/// <summary>
	/// Open windows as AppController entries; index 0 is the back of the stack and the last index
	/// is the foreground window.
	/// </summary>
	private UnityScript.Lang.Array appsOpened;

	/// <summary>
	/// Set by ownStart on the first Update, so its scene lookups run only once.
	/// </summary>
	private bool started;

	/// <summary>
	/// Grid origin and column and row spacing for desktop icons, filled in by ownStart and read by
	/// getAvailableGrid.
	/// </summary>
	private float initPositionX;

	private float initPositionY;

	private float initPositionXdiff;

	private float initPositionYdiff;

	public WindowManager()
	{
	}

	public virtual void Start()
	{
		// The list is created here, so methods that walk appsOpened need Start to have run first.
		appsOpened = new UnityScript.Lang.Array();
	}

	public virtual void setData(UnityScript.Lang.Array data)
	{
		// Each entry reopens its app through the desktop button named "desktop" plus the saved
		// type. When the entry's data value is truthy, that hashtable goes to the AppController
		// under "Game/" with the same type.
		foreach (Hashtable appData in data)
		{
			((desktopButton)main.getObject(Boo.Lang.Runtime.RuntimeServices.op_Addition("desktop", appData["type"])).GetComponent(typeof(desktopButton))).openApp();
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(appData["data"]))
			{
				((AppController)main.getObject(Boo.Lang.Runtime.RuntimeServices.op_Addition("Game/", appData["type"])).GetComponent(typeof(AppController))).internalSetData((Hashtable)appData["data"]);
			}
		}
	}

	/// <summary>
	/// Writes one hashtable per open window in stack order: saved data, type, its index as order (0
	/// is the back), the open and minimized flags, and its local position.
	/// </summary>
	public virtual UnityScript.Lang.Array collectData()
	{
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		int n = 0;
		for (UnityScript.Lang.Array enumerable = appsOpened;
			n < enumerable.length;
			n++)
		{
			AppController appController = enumerable[n] as AppController;
			Hashtable hashtable = new Hashtable();
			hashtable["data"] = appController.internalCollectData();
			hashtable["type"] = appController.type;
			hashtable["order"] = n;
			hashtable["isOpen"] = appController._isOpen;
			hashtable["isMinimized"] = appController.isMinimized;
			hashtable["position"] = new Hashtable();
			Hashtable hashtable2 = hashtable["position"] as Hashtable;
			hashtable2["x"] = appController.transform.localPosition.x;
			Hashtable hashtable3 = hashtable["position"] as Hashtable;
			hashtable3["y"] = appController.transform.localPosition.y;
			Hashtable hashtable4 = hashtable["position"] as Hashtable;
			hashtable4["z"] = appController.transform.localPosition.z;
			array.Add(hashtable);
		}
		return array;
	}

	public virtual void closeApp(string type)
	{
		bool flag = false;
		int num = 0;
		AppController appController = null;
		// Linear search by type, so only the first matching window is closed.
		while (num < appsOpened.length)
		{
			appController = appsOpened[num] as AppController;
			if (appController.type == type)
			{
				flag = true;
				break;
			}
			num++;
		}
		// The bar button is removed and the window is dropped from the stack before close is
		// called. reorder runs even when nothing matched, so focus and icons are refreshed either
		// way.
		if (flag)
		{
			((desktopbarController)main.getObject("desktopBar").GetComponent(typeof(desktopbarController))).removeBarButton(type);
			appsOpened.RemoveAt(num);
			appController.close();
		}
		this.reorder();
	}

	public virtual bool checkIconPosition(int posX, int posY, string check)
	{
		// Desktop icons that can occupy a grid slot. The one named by check is skipped, so an icon
		// being placed does not collide with itself.
		UnityScript.Lang.Array array = new UnityScript.Lang.Array(new object[]
		{
			"desktopEmail",
			"desktopCalendar",
			"desktopChat",
			"desktopMonitorCameras",
			"desktopBrowser",
			"desktopBank",
			"desktopShop"
		});
		foreach (string item in array)
		{
			if (item == check)
			{
				continue;
			}
			GameObject game = main.getObject(item);
			// Only installed icons block a slot.
			if (((installAppInterface)game.GetComponent(typeof(installAppInterface))).appInstalled)
			{
				int num = (int)game.transform.position.x;
				int num2 = (int)game.transform.position.y;
				// A slot is taken when an installed icon's world position lies strictly within 5
				// units of it on both axes. For example, an icon at (100, 50) blocks (104, 46) but
				// not (105, 50).
				if (num - 5 < posX && num + 5 > posX && num2 + 5 > posY && num2 - 5 < posY)
				{
					return false;
				}
			}
		}
		return true;
	}

	public virtual void closeApps()
	{
		int n = 0;
		for (UnityScript.Lang.Array enumerable = appsOpened;
			n < enumerable.length;
			n++)
		{
			AppController appController = enumerable[n] as AppController;
			((desktopbarController)main.getObject("desktopBar").GetComponent(typeof(desktopbarController))).removeBarButton(appController.type);
			appController.close();
		}
		appsOpened = new UnityScript.Lang.Array();
	}

	[Boo.Lang.DuckTypedAttribute]
	public virtual object getAvailableGrid()
	{
		// Scans the 6 by 4 grid one column at a time, with x growing by initPositionXdiff and y
		// shrinking by initPositionYdiff. It returns the first free slot as a Vector3 with z 0, or
		// null when all 24 slots are taken. With origin (-200, 100) and spacings 60 and 40, column
		// 1 row 2 is (-140, 20).
		for (int i = 0; i < 6; i++)
		{
			float num = initPositionX + (float)i * initPositionXdiff;
			for (int j = 0; j < 4; j++)
			{
				float num2 = initPositionY - (float)j * initPositionYdiff;
				if (checkIconPosition((int)num, (int)num2, string.Empty))
				{
					Vector3 result = default(Vector3);
					result.x = num;
					result.y = num2;
					result.z = 0f;
					return result;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// True when no window in the stack is visible, which includes an empty stack.
	/// </summary>
	public virtual bool checkAllHidden()
	{
		int num = 0;
		while (true)
		{
			if (num < appsOpened.length)
			{
				AppController appController = appsOpened[num] as AppController;
				if (appController.isVisible())
				{
					return false;
				}
				num++;
				continue;
			}
			return true;
		}
	}

	public virtual void hideApps()
	{
		int n = 0;
		for (UnityScript.Lang.Array enumerable = appsOpened;
			n < enumerable.length;
			n++)
		{
			AppController appController = enumerable[n] as AppController;
			// Gives each window a z of 15 per place in the stack before hiding it; three windows
			// get 15, 30 and 45.
			float num = (n + 1) * 15;
			Vector3 position = appController.gameObject.transform.position;
			float num2 = (position.z = num);
			Vector3 vector2 = (appController.gameObject.transform.position = position);
			appController.hide();
		}
		this.reorder();
	}

	/// <summary>
	/// Hides the first window of the given type and moves it to index 0, the back of the stack,
	/// shifting the others up by one. For the stack [A, B, C], hiding C gives [C, A, B].
	/// </summary>
	public virtual void hideApp(string type)
	{
		int i = 0;
		AppController appController;
		for (; i < appsOpened.length; i++)
		{
			appController = appsOpened[i] as AppController;
			if (appController.type == type)
			{
				appController.hide();
				break;
			}
		}
		appController = ((appsOpened[i] is AppController) ? appsOpened[i] : Boo.Lang.Runtime.RuntimeServices.Coerce(appsOpened[i], typeof(AppController))) as AppController;
		appsOpened.RemoveAt(i);
		UnityScript.Lang.Array array = new UnityScript.Lang.Array(appsOpened.length + 1);
		array[0] = appController;
		for (i = 0; i < appsOpened.length; i++)
		{
			array[i + 1] = appsOpened[i];
		}
		appsOpened = array;
		this.reorder();
	}

	/// <summary>
	/// Assigns z = (count - index) * 30 - 300, so with three windows, indexes 0, 1 and 2 get -210,
	/// -240 and -270, and the foreground window has the lowest z. Every window except the last goes
	/// to the background, and minimized ones get an inactive bar icon.
	/// </summary>
	private void reorder()
	{
		int length = appsOpened.length;
		int num = -300;
		string text = null;
		int num2 = 0;
		AppController appController = null;
		for (; num2 < appsOpened.length; num2++)
		{
			int num3 = (length - num2) * 30 + num;
			appController = appsOpened[num2] as AppController;
			float num4 = num3;
			Vector3 position = appController.gameObject.transform.position;
			float num5 = (position.z = num4);
			Vector3 vector2 = (appController.gameObject.transform.position = position);
			text = ((Object)appController).name;
			if (num2 < appsOpened.length - 1)
			{
				appController.background();
			}
			if (appController.isMinimized)
			{
				((desktopbarController)main.getObject("desktopBar").GetComponent(typeof(desktopbarController))).setInactiveIcon(text);
			}
		}
		// An empty stack leaves appController null and nothing is focused. Otherwise appController
		// is the last window: if it is not minimized, its icon goes active and openQueue runs; if
		// it is, its icon is set inactive.
		if (!appController)
		{
			return;
		}
		if (!appController.isMinimized)
		{
			((desktopbarController)main.getObject("desktopBar").GetComponent(typeof(desktopbarController))).setActiveIcon(text);
			appController.openQueue();
		}
		else
		{
			((desktopbarController)main.getObject("desktopBar").GetComponent(typeof(desktopbarController))).setInactiveIcon(text);
		}
	}

	public virtual bool openApp(string appName)
	{
		return this.openApp(appName, null);
	}

	/// <summary>
	/// Finds the first pressed icon under desktopBarIconList and opens the app of the next child,
	/// wrapping to the first. With 3 icons and index 2 pressed, index 0 opens. Nothing happens when
	/// no icon is pressed.
	/// </summary>
	public virtual void nextApp()
	{
		GameObject obj = main.getObject("desktopBarIconList");
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			GameObject game = obj.transform.GetChild(i).gameObject;
			if (!((bariconInterface)game.GetComponent(typeof(bariconInterface))).isPressed())
			{
				continue;
			}
			int num = i + 1;
			if (i + 1 >= obj.transform.childCount)
			{
				num = 0;
			}
			this.openApp(((bariconInterface)obj.transform.GetChild(num).gameObject.GetComponent(typeof(bariconInterface))).type);
			break;
		}
	}

	[Boo.Lang.DuckTypedAttribute]
	public virtual object isOpen(string appName)
	{
		// Returns the stacked controller when the named object's AppController is in the stack,
		// and the boolean false otherwise, so callers get an object either way.
		AppController appController = (AppController)(main.getObject(appName) as GameObject).GetComponent(typeof(AppController));
		bool flag = false;
		int num;
		AppController appController2 = default(AppController);
		for (num = 0; num < appsOpened.length; num++)
		{
			appController2 = appsOpened[num] as AppController;
			if ((Object)appController2 == (Object)appController)
			{
				flag = true;
				break;
			}
		}
		return flag ? (object)appController2 : false;
	}

	/// <summary>
	/// Moves the named window to the end of the stack without calling open on it, and returns
	/// whether it was in the stack. reorder runs in both cases.
	/// </summary>
	public virtual bool setForeground(string appName)
	{
		AppController appController = (AppController)(main.getObject(appName) as GameObject).GetComponent(typeof(AppController));
		bool result = false;
		int i = 0;
		AppController appController2 = null;
		for (; i < appsOpened.length; i++)
		{
			appController2 = appsOpened[i] as AppController;
			if ((Object)appController2 == (Object)appController)
			{
				result = true;
				break;
			}
		}
		if (result)
		{
			appsOpened.RemoveAt(i);
			appsOpened.Push(appController2);
		}
		this.reorder();
		return result;
	}

	/// <summary>
	/// Opens the named app, passing param only when it is non-empty, and puts the window at the end
	/// of the stack so reorder makes it foreground. The result is true only when the window was
	/// already in the stack. A new window is pushed before open runs; an existing one is opened
	/// first and then moved.
	/// </summary>
	public virtual bool openApp(string appName, string param)
	{
		AppController appController = (AppController)(main.getObject(appName) as GameObject).GetComponent(typeof(AppController));
		bool result = false;
		int i = 0;
		AppController appController2 = null;
		for (; i < appsOpened.length; i++)
		{
			appController2 = appsOpened[i] as AppController;
			if ((Object)appController2 == (Object)appController)
			{
				result = true;
				break;
			}
		}
		if (result)
		{
			if (!string.IsNullOrEmpty(param))
			{
				appController.open(param);
			}
			else
			{
				appController.open();
			}
			appsOpened.RemoveAt(i);
			appsOpened.Push(appController2);
		}
		else
		{
			appsOpened.Push(appController);
			if (!string.IsNullOrEmpty(param))
			{
				appController.open(param);
			}
			else
			{
				appController.open();
			}
		}
		this.reorder();
		return result;
	}

	[Boo.Lang.DuckTypedAttribute]
	public virtual object getLastOpen()
	{
		// This and getForegroundApp both return the last stacked window, or null when the stack is
		// missing or empty.
		return (appsOpened != null) ? ((appsOpened.length == 0) ? null : appsOpened[appsOpened.length - 1]) : null;
	}

	[Boo.Lang.DuckTypedAttribute]
	public virtual object getForegroundApp()
	{
		return (appsOpened != null) ? ((appsOpened.length == 0) ? null : appsOpened[appsOpened.length - 1]) : null;
	}

	public virtual string getForegroundAppName()
	{
		// Returns string.Empty when there is no window in the stack.
		return (appsOpened != null) ? ((appsOpened.length == 0) ? string.Empty : (appsOpened[appsOpened.length - 1] as AppController).type) : string.Empty;
	}

	public virtual void ownStart()
	{
		started = true;
		// The icon grid starts at the world position of iconPositionsFirst, with columns 60 units
		// apart and rows 40.
		initPositionX = main.getObject("iconPositionsFirst").transform.position.x;
		initPositionY = main.getObject("iconPositionsFirst").transform.position.y;
		initPositionXdiff = 60;
		initPositionYdiff = 40;
		// desktopBlock is switched off here; while it is active, Update ignores clicks.
		main.getObject("desktopBlock").SetActive(false);
	}

	public virtual void Update()
	{
		if (!started)
		{
			this.ownStart();
		}
		if (main.getObject("desktopBlock").activeInHierarchy)
		{
			return;
		}
		if (Input.GetMouseButtonUp(0))
		{
			// The mask 4096 is 1 << 12, so the ray only hits colliders on layer 12, up to 1000
			// units away.
			LayerMask mask = 4096;
			Ray ray = ((Camera)main.getObject("MainCamera").GetComponent(typeof(Camera))).ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo = default(RaycastHit);
			if (Physics.Raycast(ray, out hitInfo, 1000f, mask))
			{
				GameObject hitObject = hitInfo.collider.gameObject;
				// Clicks on objects without an AppController, on close, minimize or window-bar
				// parts, or on desktopClock are ignored here. Only a click on a window body brings
				// it forward.
				if (!(AppController)hitObject.GetComponent(typeof(AppController)) || (closeButton)hitObject.GetComponent(typeof(closeButton)) || (minimizeButton)hitObject.GetComponent(typeof(minimizeButton)) || (windowBar)hitObject.GetComponent(typeof(windowBar)) || hitObject.name == "desktopClock")
				{
					return;
				}
				string type = ((AppController)hitObject.GetComponent(typeof(AppController))).type;
				this.openApp(type);
			}
		}
	}

	public virtual void Main()
	{
	}
}
