/*
 * On a left release, plays the click sound and hides the tutorial through the TutorialController
 * on "tutorialController".
 */
using System;
using UnityEngine;

[Serializable]
public class closeTutorialInterface : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			main.@object.playSound("clickSound");
			((TutorialController)main.getObject("tutorialController").GetComponent(typeof(TutorialController))).hide();
		}
	}

	public virtual void Main()
	{
	}
}
