/*
 * Keeps the prizes the player has earned from stories, shows the matching child objects under
 * "prizeHolderItems", and runs a popup for viewing or selling a prize. addPrize reads a prize from
 * its story's data, stores it under "<storyId>_<prizeId>" and records it as lastAdded. setData
 * rebuilds the list from saved keys through addPrize. openPrizeInfo or openPrize picks
 * selectedPrize, which sellPrize() and executeEvents then act on. closePopUp shows the last added
 * item and grants achievements based on how many items are visible.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using TMPro;
using UnityEngine;

[Serializable]
public class prizeController : MonoBehaviour
{
	/// <summary>
	/// Maps "&lt;storyId&gt;_&lt;prizeId&gt;" to the prize's data entry. It is created in Start, so
	/// Start must run before setData or addPrize.
	/// </summary>
	public Hashtable prizesList;

	/// <summary>
	/// Set by openPrizeInfo. sellPrize() and executeEvents act on it, and executeEvents does
	/// nothing while it is null.
	/// </summary>
	private Hashtable selectedPrize;

	/// <summary>
	/// Holds the unity id of the most recently added prize, used by openLast, openLastInfo and
	/// closePopUp. sellPrize() clears it.
	/// </summary>
	private string lastAdded;

	public virtual void setData(Hashtable data)
	{
		// Each saved key is split on '_', so "s1_medal" gives story "s1" and prize "medal". Only
		// the saved "unityId" is read from the value; the other prize fields are reloaded from
		// story data by addPrize.
		foreach (string item in data.Keys)
		{
			var s = item.Split("_"[0]);
			var scId = s[0] as string;
			var priceId = s[1] as string;
			storyController story = main.@object.getStory(scId);
			main.getObject("prizeHolderItems/" + (data[item] as Hashtable)["unityId"]).SetActive(value: true);
			// "corazon1" is still registered as a prize, but its item stays hidden, in line with
			// closePopUp skipping it.
			if (priceId == "corazon1")
			{
				main.getObject("prizeHolderItems/" + (data[item] as Hashtable)["unityId"]).SetActive(value: false);
			}
			addPrize(priceId, story);
		}
	}

	public virtual Hashtable collectData()
	{
		return prizesList;
	}

	public virtual void sellPrize()
	{
		// Clearing it makes a later closePopUp return early, so the sold item is not shown again.
		lastAdded = null;
		sellPrize(selectedPrize);
	}

	public virtual void executeEvents()
	{
		if (selectedPrize == null)
		{
			return;
		}
		Hashtable hashtable = selectedPrize;
		if (RuntimeServices.ToBool(hashtable["closeEvents"]))
		{
			main.@object.events.processEvents((UnityScript.Lang.Array)hashtable["closeEvents"], hashtable["storyController"] as storyController, true);
		}
	}

	public virtual void sellPrize(Hashtable prize)
	{
		main.getObject("prizeHolderItems/" + prize["unityId"]).SetActive(value: false);
		Hashtable hashtable = prize;
		string text = null;
		// Finds the list key whose text equals the prize's "hashtableId". Null entries are skipped.
		foreach (string item in prizesList.Keys)
		{
			Hashtable hashtable2 = prizesList[item] as Hashtable;
			if (hashtable2 == null)
			{
				continue;
			}
			if (object.Equals(prize["hashtableId"], item))
			{
				text = item;
				break;
			}
		}
		if (!string.IsNullOrEmpty(text))
		{
			prizesList.Remove(text);
		}
		// Sets the popup's x to 100, replacing the -1.3 that openPrizeInfo set.
		main.getObject("prizeHolderPopup").transform.localPosition = new Vector3(x: 100f, main.getObject("prizeHolderPopup").transform.localPosition.y, main.getObject("prizeHolderPopup").transform.localPosition.z);
		// A prize with events only runs those events; no bank movement is recorded for it.
		if (RuntimeServices.ToBool(hashtable["events"]))
		{
			main.@object.events.processEvents((UnityScript.Lang.Array)hashtable["events"], hashtable["storyController"] as storyController);
			return;
		}
		float num = default(float);
		// A price such as "{%bonus}" is stripped to "bonus" and looked up in main.genericVars. A
		// plain value is converted directly.
		if (!string.IsNullOrEmpty(hashtable["price"] as string) && (hashtable["price"] as string).Contains("%"))
		{
			string text2 = hashtable["price"] as string;
			text2 = text2.Replace("{%", string.Empty);
			text2 = text2.Replace("}", string.Empty);
			num = float.Parse(main.genericVars[text2] as string);
		}
		else
		{
			num = Convert.ToSingle(hashtable["price"]);
		}
		BankController bankController = main.getObject("Bank").GetComponent(typeof(BankController)) as BankController;
		Hashtable hashtable3 = new Hashtable
		{
			{ "concept", hashtable["sellName"] },
			{ "date", main.day },
			{ "quantity", num }
		};
		bankController.addMoneyMovement(hashtable3);
	}

	/// <summary>
	/// Shows the popup in sell mode. The toggles must come after openPrizeInfo, which leaves the
	/// popup in info mode.
	/// </summary>
	public virtual void openPrize(string prize)
	{
		openPrizeInfo(prize);
		main.getObject("prizeHolderPopupSell").SetActive(value: true);
		main.getObject("prizeHolderPopupPrice").SetActive(value: true);
		main.getObject("prizeHolderPopupCloseInfo").SetActive(value: false);
		main.getObject("prizeHolderPopupClose").SetActive(value: true);
	}

	public virtual void openPrizeInfo(string prize)
	{
		(main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI)) as popUpBlockUI).block();
		main.getObject("prizeHolderPopup").SetActive(value: true);
		main.playSoundFromResources("alpha/Suck Pop Message1");
		Hashtable hashtable = null;
		// Matches either the list key or the prize's unityId; openLast passes lastAdded, which is
		// a unityId. The prize string must also name a child of "prizeHolderItems", because the
		// popup background is read from that child.
		foreach (string item in prizesList.Keys)
		{
			hashtable = (prizesList[item] as Hashtable);
			if (item == prize)
			{
				break;
			}
			if (hashtable != null && RuntimeServices.ToBool(hashtable["unityId"]) && object.Equals(hashtable["unityId"], prize))
			{
				break;
			}
		}
		selectedPrize = hashtable;
		(main.getObject("prizeHolderPopupText").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(hashtable["name"] as string);
		string text = null;
		var prizeDescArray = hashtable["description"] as UnityScript.Lang.Array;
		if (prizeDescArray != null)
		{
			// A description array is run through processConditions with the "empty" story, and the
			// first result's "description" is shown.
			text = (((main.@object.processConditions(prizeDescArray, main.@object.getStory("empty"), null) as UnityScript.Lang.Array)[0] as Hashtable)["description"] as string);
		}
		else
		{
			text = hashtable["description"] as string;
		}
		(main.getObject("prizeHolderPopupDescription").GetComponent(typeof(TextMeshPro)) as TextMeshPro).text = main.@object.getString(text);
		string text2 = main.@object.getString("misc", "sell") as string;
		// The localized "sell" text has "{%price}" replaced by the raw price value, even for a
		// "{%...}" price.
		text2 = text2.Replace("{%price}", hashtable["price"].ToString() as string);
		(main.getObject("prizeHolderPopupPrice").GetComponent(typeof(TextController)) as TextController).setText(text2, null);
		(main.getObject("prizeHolderPopup/popUpBg").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = (main.getObject("prizeHolderItems/" + prize).GetComponent(typeof(prizeInterface)) as prizeInterface).popupBackground;
		main.getObject("prizeHolderPopup").transform.localPosition = new Vector3(x: -1.3f, main.getObject("prizeHolderPopup").transform.localPosition.y, main.getObject("prizeHolderPopup").transform.localPosition.z);
		main.getObject("prizeHolderPopupCloseInfo").SetActive(value: true);
		main.getObject("prizeHolderPopupClose").SetActive(value: false);
		main.getObject("prizeHolderPopupSell").SetActive(value: false);
		main.getObject("prizeHolderPopupPrice").SetActive(value: false);
		if (RuntimeServices.ToBool(hashtable["eventsOpen"]))
		{
			main.@object.events.processEvents(hashtable["eventsOpen"] as UnityScript.Lang.Array, main.@object.getStory("empty"));
		}
	}

	public virtual void closePopUp()
	{
		// Returns early after a sale, and for "corazon1", whose item is never shown.
		if (lastAdded == "corazon1" || string.IsNullOrEmpty(lastAdded))
		{
			return;
		}
		main.getObject("prizeHolderItems/" + lastAdded).SetActive(value: true);
		GameObject gameObject = main.getObject("prizeHolderItems");
		int num = 0;
		for (int i = 0; i < gameObject.transform.childCount; ++i)
		{
			GameObject gameObject2 = gameObject.transform.GetChild(i).gameObject;
			if (!gameObject2.transform.name.Contains("cloroformo"))
			{
				if (gameObject2.activeInHierarchy)
				{
					num++;
				}
			}
		}
		// Items whose names contain "cloroformo" are not counted. With 7 other visible items, L32
		// and L33 are set but not L34.
		if (num >= 4)
		{
			main.@object.setAchievement("L32");
		}
		if (num >= 6)
		{
			main.@object.setAchievement("L33");
		}
		if (num >= 8)
		{
			main.@object.setAchievement("L34");
		}
	}
	public virtual object getPrize(string id)
	{
		// Returns null for an unknown id, because a Hashtable returns null for a missing key.
		return prizesList[id];
	}

	public virtual void addPrize(string priceId, storyController sc)
	{
		// priceId must exist in the story's "prizes" table. The entry is tagged with its
		// controller and keys, then stored, replacing any earlier entry under the same key.
		Hashtable storyData = sc.getStoryData();
		Hashtable hashtable = (storyData["prizes"] as Hashtable)[priceId] as Hashtable;
		hashtable["storyController"] = sc;
		hashtable["scName"] = sc.getStoryId();
		hashtable["unityId"] = hashtable["id"];
		hashtable["hashtableId"] = sc.getStoryId() + "_" + priceId;
		prizesList[sc.getStoryId() + "_" + priceId] = hashtable;
		lastAdded = hashtable["id"] as string;
	}

	public virtual void removePrize(string priceId, storyController sc)
	{
		Hashtable storyData = sc.getStoryData();
		Hashtable hashtable = (storyData["prizes"] as Hashtable)[priceId] as Hashtable;
		hashtable["storyController"] = sc;
		// Removes the entry under the "<storyId>_<prizeId>" key that addPrize used.
		prizesList.Remove(sc.getStoryId() + "_" + priceId);
		// Hides the item by the prize's "id", which is the value addPrize stores as unityId.
		main.getObject("prizeHolderItems/" + hashtable["id"]).SetActive(value: false);
	}

	public virtual void openLast()
	{
		openPrize(lastAdded);
	}

	public virtual void openLastInfo()
	{
		openPrizeInfo(lastAdded);
	}

	public virtual void Start()
	{
		// Hides every prize item and resets the list, so items appear only after setData or
		// addPrize and the popups start closed.
		GameObject gameObject = main.getObject("prizeHolderItems");
		for (int i = 0; i < gameObject.transform.childCount; ++i)
		{
			GameObject gameObject2 = gameObject.transform.GetChild(i).gameObject;
			main.getObject("prizeHolderItems/" + gameObject2.name);
			gameObject2.SetActive(value: false);
		}
		prizesList = new Hashtable();
		main.getObject("itemInfoPopup").SetActive(value: false);
		main.getObject("prizeHolderPopup").SetActive(value: false);
	}

	public virtual void Update()
	{
	}
}
