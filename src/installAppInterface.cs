/*
 * Animates a desktop app icon from hidden to installed. Start hides the sprite, collider and
 * children of an app that is not yet installed. install moves the icon to a free grid cell from
 * winManager, locks the cursor, hides the mouse object and hands the install text to
 * installingAppInterface. Update then runs a string-keyed state machine, "first" to "four", that
 * waits for that installer to leave its "installing" state, reveals the icon, bounces its scale
 * and finally marks the app installed and the game started. forceInstall skips all of this and
 * shows the icon at once.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class installAppInterface : MonoBehaviour
{
	public string installingString;
	public bool appInstalled;
	bool isInstalling;
	float waitTime = 0;
	string status = "first";
	
	public virtual void Start()
	{
		if (!appInstalled)
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).enabled = false;
			((BoxCollider)GetComponent(typeof(BoxCollider))).enabled = false;
			if (this.name == "desktopEmail")
			{
				main.getObject("unreadMails");
			}
			for (int childIndex = 0; childIndex < transform.childCount; childIndex++)
			{
				transform.GetChild(childIndex).gameObject.SetActive(false);
			}
		}
	}
	
	public virtual void forceInstall()
	{
		((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).enabled = true;
		if (transform.childCount > 0)
		{
			transform.GetChild(0).gameObject.SetActive(true);
		}
		if (transform.childCount > 1)
		{
			transform.GetChild(1).gameObject.SetActive(true);
		}
		((BoxCollider)GetComponent(typeof(BoxCollider))).enabled = true;
		appInstalled = true;
	}
	
	public virtual void install()
	{
		// Calls made during or after an install are ignored, so the grid cell and the installer
		// are requested only once.
		if (appInstalled || isInstalling)
		{
			return;
		}
		// Only x and y are taken from the grid cell; the icon keeps its own z.
		Vector3 gridPosition = (Vector3)main.winManager.getAvailableGrid();
		Vector3 position = transform.position;
		position.x = gridPosition.x;
		transform.position = position;
		position = transform.position;
		position.y = gridPosition.y;
		transform.position = position;
		isInstalling = true;
		status = "first";
		main.getObject("mouse").SetActive(false);
		Cursor.lockState = CursorLockMode.Locked;
		((installingAppInterface)main.getObject("installingApp").GetComponent(typeof(installingAppInterface))).startInstall((string)Boo.Lang.Runtime.RuntimeServices.Coerce(main.@object.getString("interface", installingString), typeof(System.String)));
	}
	
	public virtual void Update()
	{
		if (appInstalled)
		{
			return;
		}
		if (!isInstalling)
		{
			return;
		}
		waitTime += myTime.deltaTime;
		if (status == "four")
		{
			// gameStart and appInstalled are set only after a further 0.1 s at the rest scale;
			// once appInstalled is true, Update returns at the top.
			if (waitTime > 0.1f)
			{
				main.gameStart = true;
				appInstalled = true;
				if (this.name == "desktopBrowser")
				{
					((TutorialController)main.getObject("tutorialController").GetComponent(typeof(TutorialController))).showSearchFull();
				}
			}
		}
		else
		{
			if (status == "third")
			{
				Vector3 scale = transform.localScale;
				// Shrinks from 130 over 0.1 s of myTime: at waitTime 0.05 this is 130 - 8.5 =
				// 121.5. Once past 0.1 s it snaps to 100 below.
				scale.x = 130 - waitTime * 170;
				transform.localScale = scale;
				scale = transform.localScale;
				// Y is set from the world-space x scale, read after the new x has been applied.
				scale.y = transform.lossyScale.x;
				transform.localScale = scale;
				if (waitTime > 0.1f)
				{
					scale = transform.localScale;
					scale.x = 100;
					transform.localScale = scale;
					scale = transform.localScale;
					scale.y = transform.lossyScale.x;
					transform.localScale = scale;
					status = "four";
					waitTime = 0;
				}
			}
			else
			{
				if (status == "second")
				{
					Vector3 scale = transform.localScale;
					// Grows over 0.1 s: at waitTime 0.05 x is 100 + 8.5 = 108.5, and it ends near
					// 117.
					scale.x = 100 + waitTime * 170;
					transform.localScale = scale;
					scale = transform.localScale;
					scale.y = transform.lossyScale.x;
					transform.localScale = scale;
					if (waitTime > 0.1f)
					{
						status = "third";
						waitTime = 0;
					}
				}
				else
				{
					if (status == "first")
					{
						// The state holds while the shared installer reports "installing".
						// waitTime keeps growing here but is reset when the state changes.
						if (((installingAppInterface)main.getObject("installingApp").GetComponent(typeof(installingAppInterface))).getState() == "installing")
						{
							return;
						}
						main.getObject("mouse").SetActive(true);
						((BoxCollider)GetComponent(typeof(BoxCollider))).enabled = true;
						Cursor.lockState = CursorLockMode.None;
						((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).enabled = true;
						// Needs at least two children here, whereas forceInstall checks childCount
						// first.
						transform.GetChild(0).gameObject.SetActive(true);
						transform.GetChild(1).gameObject.SetActive(true);
						status = "second";
						waitTime = 0;
						main.playSoundFromResources("Comida y trabajo", 0.7f);
					}
				}
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
