/*
 * Runs one lane of traffic by picking one of 55 sibling vehicles, placing it at a lane-specific
 * depth and sliding it from startPoint to endPoint. Update calls checkMove to pick and prepare a
 * vehicle while isActive is false, then calls move each frame until arrival clears isActive. The
 * pause set on arrival is spent after the next vehicle is picked, before it starts moving. The
 * picks of four other lane controllers are read so that lanes do not choose the same vehicle.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

[Serializable()]
public class CarController : MonoBehaviour
{
	public CarController otherCar1;
	public CarController otherCar2;
	public CarController otherCar3;
	public CarController otherCar4;
	private GameObject[] cars = new GameObject[55];
	public int selectedCar = -1;
	private GameObject selectedCarGo;
	private SpriteRenderer selectedLight;
	public GameObject startPoint;
	public GameObject endPoint;
	private bool isActive;
	private float moveTime;
	private float speed;
	private bool ownStart;
	private float waitTime;
	private void checkMove()
	{
		// Redraws until the index differs from the current pick of all four other lanes, so all
		// four otherCar fields must be assigned.
		while (true)
		{
			selectedCar = Random.Range(0, 55);
			if (selectedCar != otherCar1.selectedCar && selectedCar != otherCar2.selectedCar && selectedCar != otherCar3.selectedCar && selectedCar != otherCar4.selectedCar)
			{
				break;
			}
		}
		// move uses speed as the trip duration in seconds, so each trip lasts between 1.2 and 1.8.
		speed = Random.Range(1.2f, 1.8f);
		selectedCarGo = cars[selectedCar];
		selectedLight = (SpriteRenderer)((Component)selectedCarGo.transform.GetChild
						(0).GetChild(1)).gameObject.GetComponent(typeof(SpriteRenderer));
		int num = 0;
		if (((UnityEngine.Object)this).name == "carril1")
		{
			num = 5;
		}
		else if (((UnityEngine.Object)this).name == "carril2")
		{
			num = 4;
		}
		else if (((UnityEngine.Object)this).name == "carril3")
		{
			num = 3;
		}
		else if (((UnityEngine.Object)this).name == "carril4")
		{
			num = 2;
		}
		else if (((UnityEngine.Object)this).name == "carril5")
		{
			num = 1;
		}
		// Lights are off from hour 8 to 16 and on from hour 20 on. From 0 to 7 and from 17 to 19
		// they are on for rolls of 51 to 99, which is 49 chances in 100.
		if (main.hour >= 17 || main.hour < 8)
		{
			if (main.hour <= 19)
			{
				if (Random.Range(0, 100) > 50)
				{
					((Renderer)selectedLight).enabled = true;
				}
				else
				{
					((Renderer)selectedLight).enabled = false;
				}
			}
			else
			{
				((Renderer)selectedLight).enabled = true;
			}
		}
		else
		{
			((Renderer)selectedLight).enabled = false;
		}
		// Lane carril1 gets z of -25, down to carril5 at -21; any other name keeps z at -20.
		int num2 = -20 - num;
		Vector3 position = selectedCarGo.transform.position;
		position.z = num2;
		selectedCarGo.transform.position = position;
		moveTime = 0;
		isActive = true;
	}

	private void move()
	{
		float t = moveTime / speed;
		float num = Mathf.Lerp(startPoint.transform.position.x, endPoint.transform.position.x, t);
		Vector3 position = selectedCarGo.transform.position;
		position.x = num;
		selectedCarGo.transform.position = position;
		float num2 = Mathf.Lerp(startPoint.transform.position.y, endPoint.transform.position.y, t);
		Vector3 position3 = selectedCarGo.transform.position;
		position3.y = num2;
		selectedCarGo.transform.position = position3;
		moveTime += myTime.deltaTime;
		// t is computed before moveTime grows and Lerp clamps to endPoint, so arrival is seen on
		// the frame after t passes 1. The pause then follows main.hour: hour 15 gives 0.14 and
		// hour 3 gives 0.6.
		if (!(t <= 1))
		{
			if (main.hour >= 7 && main.hour < 9)
			{
				waitTime = 0.01f;
			}
			else if (main.hour >= 9 && main.hour < 15)
			{
				waitTime = 0.2f;
			}
			else if (main.hour >= 14 && main.hour < 16)
			{
				waitTime = 0.14f;
			}
			else if (main.hour >= 16 && main.hour < 18)
			{
				waitTime = 0.2f;
			}
			else if (main.hour >= 18 && main.hour < 19)
			{
				waitTime = 0.14f;
			}
			else if (main.hour >= 19 && main.hour <= 23)
			{
				waitTime = 0.42f;
			}
			else
			{
				waitTime = 0.6f;
			}
			isActive = false;
		}
	}

	public virtual void Update()
	{
		CarController carController = this;
		if (!ownStart)
		{
			// Outside storiesContainer the component disables itself, but this first Update still
			// runs to the end.
			if (((UnityEngine.Object)transform.parent.parent.parent).name != "storiesContainer")
			{
				((Behaviour)this).enabled = false;
			}
			for (int i = 0; i < 55; i++)
			{
				cars[i] = transform.parent.Find(RuntimeServices.op_Addition("vehiculo", (i + 1).ToString())).gameObject;
			}
			ownStart = true;
		}
		if (isActive)
		{
			waitTime -= Time.deltaTime;
			if (!(waitTime > 0))
			{
				carController.move();
			}
		}
		else
		{
			carController.checkMove();
		}
	}
}
