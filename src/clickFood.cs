/*
 * A food item in the fridge view that holds a count, currentQ, and draws it. The sprite comes from
 * states by count, an "xN" badge appears once the count passes the last sprite, and the
 * BoxCollider is copied from a child template sized for that count. A click eats one item: it
 * decrements the count, calls FridgeController.eatFood(type), and tracks fast repeated eating
 * through static fields on FridgeController to set achievement "L31". Hovering longer than 0.25
 * seconds fills and places the shared foodPopUp using effects from FridgeController.getFoodEvents.
 * hideInfo moves that popup far off-screen.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class clickFood : MonoBehaviour
{
	/// <summary>
	/// Indexed by count. The last entry is reused for every count beyond it.
	/// </summary>
	public Sprite[] states;

	public int currentQ;

	/// <summary>
	/// Key passed to FridgeController. The value "coffee" changes the sound, skips the collider
	/// resize and uses a single popup anchor.
	/// </summary>
	public string type;

	/// <summary>
	/// Accumulates myTime.deltaTime while hovered and is reset by hideInfo.
	/// </summary>
	private float hoverTime;

	/// <summary>
	/// Stops the popup from being rebuilt every frame while it is already shown.
	/// </summary>
	private bool showinInfo;

	public clickFood()
	{
		type = string.Empty;
	}

	/// <summary>
	/// q may be negative, but callers must keep currentQ at zero or above, because updateImage
	/// indexes states with it.
	/// </summary>
	public virtual void addFood(int q)
	{
		clickFood clickFood = this;
		currentQ += q;
		clickFood.updateImage();
	}

	/// <summary>
	/// Maps reduceHunger, addHealth and modifySleep events to "food", "health" and "sleep" as
	/// strings. A repeated event type keeps its last value. "food" and "health" are always set,
	/// possibly to null. "sleep" is set only when it is non-empty.
	/// </summary>
	private Hashtable getFoodMetadata()
	{
		UnityScript.Lang.Array array = ((FridgeController)main.getObject("fridge").GetComponent(typeof(FridgeController))).getFoodEvents(type);
		string text = null;
		string text2 = null;
		string text3 = null;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(array);
		while (enumerator.MoveNext())
		{
			object obj;
			Hashtable hashtable = (obj = enumerator.Current) as Hashtable ?? (Hashtable)RuntimeServices.Coerce(obj,typeof(Hashtable));
			if (RuntimeServices.EqualityOperator(hashtable["type"], "reduceHunger"))
			{
				text = hashtable["q"].ToString();
				UnityRuntimeServices.Update(enumerator, hashtable);
			}
			if (RuntimeServices.EqualityOperator(hashtable["type"], "addHealth"))
			{
				text2 = hashtable["q"].ToString();
				UnityRuntimeServices.Update(enumerator, hashtable);
			}
			if (RuntimeServices.EqualityOperator(hashtable["type"], "modifySleep"))
			{
				text3 = hashtable["q"].ToString();
				UnityRuntimeServices.Update(enumerator, hashtable);
			}
		}
		Hashtable hashtable2 = new Hashtable();
		hashtable2["health"] = text2;
		hashtable2["food"] = text;
		if (!string.IsNullOrEmpty(text3))
		{
			hashtable2["sleep"] = text3;
		}
		return hashtable2;
	}

	public virtual void eatFood()
	{
		clickFood clickFood = this;
		// With nothing left, the coffeeMaker plays the invalid-click sound. Any other item clicks
		// the fridge door instead.
		if (currentQ - 1 < 0)
		{
			if (name == "coffeeMaker")
			{
				main.playSoundFromResources("ClickInvalido");
			}
			else
			{
				((fridgeDoorClick)main.getObject("fridgeDoorOpen").GetComponent(typeof(fridgeDoorClick))).click();
			}
			return;
		}
		if (type == "coffee")
		{
			main.playSoundFromResources("alpha/Beber1");
		}
		else
		{
			main.playSoundFromResources("alpha/Comida1");
		}
		currentQ--;
		clickFood.updateImage();
		((FridgeController)main.getObject("fridge").GetComponent(typeof(FridgeController))).eatFood(type);
		// The popup is hidden at zero so it does not keep showing a count that is gone.
		if (currentQ == 0)
		{
			clickFood.hideInfo();
		}
		// Counts a streak of eats, each within 2 time units of the previous one. For example, eats
		// at t=0,1,…,9 reach 10, which passes the "> 9" check. Every further eat in the streak
		// sets the achievement again.
		if (myTime.time - FridgeController.ultimaVez > 2)
		{
			FridgeController.vecesComido = 0;
		}
		FridgeController.vecesComido++;
		FridgeController.ultimaVez = myTime.time;
		if (FridgeController.vecesComido > 9)
		{
			main.@object.setAchievement("L31");
		}
	}

	private void updateImage()
	{
		int num = currentQ;
		// Example: with 5 states and currentQ 7, the badge reads "x7" and states[4] is drawn.
		if (num > states.Length - 1)
		{
			transform.Find("fridgeContentBg").gameObject.SetActive(true);
			((TMPro.TMP_Text)transform.Find("fridgeContentTotal").GetComponent(typeof(TMPro.TextMeshPro))).text = RuntimeServices.op_Addition("x", num);
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
				.sprite = states[states.Length - 1];
		}
		else
		{
			transform.Find("fridgeContentBg").gameObject.SetActive(false);
			((TMPro.TMP_Text)transform.Find("fridgeContentTotal").GetComponent(typeof(TMPro.TextMeshPro))).text = string.Empty;
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))
				.sprite = states[num];
		}
		// Collider resizing is skipped for an empty count and for coffee.
		if (num <= 0 || !(type != "coffee"))
		{
			return;
		}
		// Counts above 4 share the fourth template, so currentQ 6 copies the collider from the
		// child named name + "Collider4".
		if (num > 4)
		{
			num = 4;
		}
		BoxCollider boxCollider = (transform.Find(RuntimeServices.op_Addition(RuntimeServices.op_Addition(name, "Collider"), num)).GetComponent(typeof(BoxCollider)) as BoxCollider);
		(GetComponent(typeof(BoxCollider)) as BoxCollider).center = boxCollider.center;
		(GetComponent(typeof(BoxCollider)) as BoxCollider).size = boxCollider.size;
	}

	public virtual void setQ(int q)
	{
		clickFood clickFood = this;
		currentQ = q;
		clickFood.updateImage();
	}

	public virtual void OnMouseExit()
	{
		hideInfo();
	}

	public virtual void hideInfo()
	{
		hoverTime = 0f;
		showinInfo = false;
		// The popup is parked at (20000, 20000, 0) instead of being deactivated, so its objects
		// stay active.
		main.getObject("foodPopUp").transform.position = new Vector3(20000, 20000, 0);
	}

	public virtual void showInfo()
	{
		clickFood clickFood = this;
		if (showinInfo)
		{
			return;
		}
		showinInfo = true;
		Hashtable foodMetadata = clickFood.getFoodMetadata();
		int num = default(int);
		int num2 = default(int);
		int num3 = default(int);
		string text = null;
		string text2 = null;
		string text3 = null;
		// A "sleep" key selects the three-line foodPopUpBg3 layout. Otherwise the two-line
		// foodPopUpBg2 is used. foodPopUpBg1 is always deactivated.
		if (RuntimeServices.ToBool(foodMetadata["sleep"]))
		{
			main.getObject("foodPopUpBg1").SetActive(false);
			main.getObject("foodPopUpBg2").SetActive(false);
			main.getObject("foodPopUpBg3").SetActive(true);
			object obj = foodMetadata["food"];
			string text4 = (obj is string) ? ((string)obj) : ((string)RuntimeServices.Coerce(obj, typeof(string)));
			// int.Parse needs integer text, so every food type must have both reduceHunger and
			// addHealth events. A missing one leaves null and the parse throws.
			num = int.Parse(text4);
			obj = foodMetadata["health"];
			text4 = ((!(obj is string)) ? ((string)RuntimeServices.Coerce(obj, typeof(string))) : ((string)obj));
			num2 = int.Parse(text4);
			obj = foodMetadata["sleep"];
			text4 = ((!(obj is string)) ? ((string)RuntimeServices.Coerce(obj, typeof(string))) : ((string)obj));
			num3 = int.Parse(text4);
			obj = foodMetadata["food"];
			text = ((!(obj is string)) ? ((string)RuntimeServices.Coerce(obj, typeof(string))) : ((string)obj));
			obj = foodMetadata["health"];
			text2 = ((!(obj is string)) ? ((string)RuntimeServices.Coerce(obj, typeof(string))) : ((string)obj));
			obj = foodMetadata["sleep"];
			text3 = ((!(obj is string)) ? ((string)RuntimeServices.Coerce(obj, typeof(string))) : ((string)obj));
			// Positive values gain a "+": "5" becomes "+5". Negative values keep their own "-",
			// and zero shows as "0".
			if (num > 0)
			{
				text = RuntimeServices.op_Addition("+", text);
			}
			if (num2 > 0)
			{
				text2 = RuntimeServices.op_Addition("+", text2);
			}
			if (num3 > 0)
			{
				text3 = RuntimeServices.op_Addition("+", text3);
			}
			((TMPro.TMP_Text)main.getObject("foodPopUpBg3/foodPopUpText1").GetComponent(typeof(TMPro.TextMeshPro))).text = text;
			((TMPro.TMP_Text)main.getObject("foodPopUpBg3/foodPopUpText2").GetComponent(typeof(TMPro.TextMeshPro))).text = text2;
			((TMPro.TMP_Text)main.getObject("foodPopUpBg3/foodPopUpText3").GetComponent(typeof(TMPro.TextMeshPro))).text = text3;
		}
		else
		{
			main.getObject("foodPopUpBg1").SetActive(false);
			main.getObject("foodPopUpBg2").SetActive(true);
			main.getObject("foodPopUpBg3").SetActive(false);
			object obj2 = foodMetadata["food"];
			string text5 = (obj2 is string) ? ((string)obj2) : ((string)RuntimeServices.Coerce(obj2, typeof(string)));
			num = int.Parse(text5);
			obj2 = foodMetadata["health"];
			text5 = ((!(obj2 is string)) ? ((string)RuntimeServices.Coerce(obj2, typeof(string))) : ((string)obj2));
			num2 = int.Parse(text5);
			obj2 = foodMetadata["food"];
			text = ((!(obj2 is string)) ? ((string)RuntimeServices.Coerce(obj2, typeof(string))) : ((string)obj2));
			obj2 = foodMetadata["health"];
			text2 = ((!(obj2 is string)) ? ((string)RuntimeServices.Coerce(obj2, typeof(string))) : ((string)obj2));
			if (num > 0)
			{
				text = RuntimeServices.op_Addition("+", text);
			}
			if (num2 > 0)
			{
				text2 = RuntimeServices.op_Addition("+", text2);
			}
			((TMPro.TMP_Text)main.getObject("foodPopUpBg2/foodPopUpText1").GetComponent(typeof(TMPro.TextMeshPro))).text = text;
			((TMPro.TMP_Text)main.getObject("foodPopUpBg2/foodPopUpText2").GetComponent(typeof(TMPro.TextMeshPro))).text = text2;
		}
		// At count zero the texts are filled but the popup stays parked, and showinInfo stays true
		// until hideInfo runs.
		if (currentQ <= 0)
		{
			return;
		}
		UnityEngine.GameObject gameObject = main.getObject("foodPopUp");
		// Coffee uses the single popupPosition anchor. Other items use popupPosition1 to
		// popupPosition4, chosen by count and capped at 4.
		if (type == "coffee")
		{
			gameObject.transform.position = transform.Find("popupPosition").position;
		}
		else if (currentQ > 4)
		{
			gameObject.transform.position = transform.Find("popupPosition4").position;
		}
		else
		{
			gameObject.transform.position = transform.Find(RuntimeServices.op_Addition("popupPosition", currentQ)).position;
		}
		Vector3 position = gameObject.transform.position;
		position.x = gameObject.transform.position.x;
		gameObject.transform.position = position;
		position = gameObject.transform.position;
		position.y = gameObject.transform.position.y;
		gameObject.transform.position = position;
		position = main.getObject("foodPopUp").transform.position;
		// Setting z to -900 puts the popup in front of the scene along the z axis.
		position.z = -900;
		main.getObject("foodPopUp").transform.position = position;
	}

	public virtual void OnMouseOver()
	{
		if (Input.GetMouseButtonUp(0))
		{
			eatFood();
		}
		// Hover time only builds while there is food, or on the coffeeMaker.
		if (currentQ > 0 || name == "coffeeMaker")
		{
			hoverTime += myTime.deltaTime;
			if (!(hoverTime <= 0.25f))
			{
				showInfo();
			}
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}
