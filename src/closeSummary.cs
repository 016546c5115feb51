using System;
using UnityEngine;

[Serializable]
public class closeSummary : MonoBehaviour
{
	private int waitToClose;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (waitToClose <= 0)
		{
			return;
		}
		// waitToClose counts from 1 to 5, so the close runs on the fourth Update after the click;
		// it then clears dayEnded, moves this and blackScreen, and hides Summary.
		waitToClose++;
		if (waitToClose <= 4)
		{
			return;
		}
		waitToClose = 0;
		main.@object.dayEnded = false;
		int num = 2000;
		Vector3 vector = transform.position;
		float num2 = num;
		vector.y = num2;
		transform.position = vector;
		if (main.getObject("workFeedback").activeInHierarchy)
		{
			main.playSoundFromResources("alpha/Cerrarcasa", 0.7f);
		}
		int num3 = 20000;
		Vector3 vector3 = main.getObject("blackScreen").transform.position;
		float num4 = num3;
		vector3.y = num4;
		main.getObject("blackScreen").transform.position = vector3;
		((blackScreenInterface)main.getObject("blackScreen").GetComponent(typeof(blackScreenInterface))).setTransparent();
		main.getObject("Summary").SetActive(false);
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0) && !main.@object.endingDay)
		{
			waitToClose = 1;
			main.@object.dayEnded = true;
			main.status = "playing";
			main.computerVisible = true;
			main.getObject("mouse").SetActive(true);
		}
	}

	public virtual void Main()
	{
	}
}
