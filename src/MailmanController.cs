/*
 * Schedules five future mailman visits that each deliver a random prize, and keeps the unused
 * prize names for save data and for an extra delivery on demand. init builds the prize list and
 * queues one event per visit through main's event processor. collectData and setData carry the
 * remaining pool between sessions, and force queues one more delivery eight hours ahead.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.CompilerServices;
using AssetBundles;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using Array = UnityScript.Lang.Array;
using Random = UnityEngine.Random;

[Serializable]
public class MailmanController : MonoBehaviour
{
	private Array failPrizes = new Array();

	public virtual void init()
	{
		failPrizes.push("corazon1");
		failPrizes.push("flores1");
		failPrizes.push("flores2");
		failPrizes.push("flores3");
		failPrizes.push("pastel");
		failPrizes.push("ladrillo");
		failPrizes.push("luces");
		failPrizes.push("pierna");
		failPrizes.push("radiografia");
		failPrizes.push("urna");
		failPrizes.push("cloroformoSinRomper");
		Array array = new Array();
		// About a one-in-three chance that coca is among the five prizes; the rest are drawn
		// without repeats, each removed from failPrizes so the pool keeps only unused names.
		int num2 = Random.Range(0, 100);
		if (num2 < 33)
		{
			array.push("coca");
		}
		while (array.length < 5)
		{
			int num4 = Random.Range(0, failPrizes.length);
			object obj = failPrizes[num4];
			if (!(obj is string))
			{
				obj = RuntimeServices.Coerce(obj, typeof(string));
			}
			string text = (string)obj;
			array.push(text);
			failPrizes.RemoveAt(num4);
		}
		int num3 = 1;
		while (num3 < 6)
		{
			int num5 = Random.Range(0, array.length);
			object obj2 = array[num5];
			if (!(obj2 is string))
			{
				obj2 = RuntimeServices.Coerce(obj2, typeof(string));
			}
			string text3 = (string)obj2;
			// Visit n lands on day 3n plus a small random offset, e.g. visit 4 on days 12–14 and
			// visit 5 on days 15–18, since integer Random.Range excludes its upper bound.
			int num6 = num3 * 3 + Random.Range(0, 2);
			if (num3 == 5)
			{
				num6 = num3 * 3 + Random.Range(0, 4);
			}
			else if (num3 == 4)
			{
				num6 = num3 * 3 + Random.Range(0, 3);
			}
			Hashtable hashtable2 = new Hashtable();
			hashtable2["type"] = "mailmanFail";
			hashtable2["image"] = "Cartero";
			hashtable2["when"] = "future";
			hashtable2["day"] = num6.ToString();
			hashtable2["whenHome"] = true;
			hashtable2["repeat"] = false;
			// The hour is a relative string such as +3, and parsedDate joins day and hour with a
			// space, e.g. 7 +3.
			hashtable2["hour"] = RuntimeServices.op_Addition("+", Random.Range(1, 9).ToString());
			hashtable2["parsedDate"] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(hashtable2["day"], " "), hashtable2["hour"]);
			Array array2 = new Array();
			Hashtable hashtable3 = new Hashtable();
			hashtable3["id"] = text3;
			hashtable3["type"] = "addPrize";
			array2.push(hashtable3);
			hashtable2["events"] = array2;
			Array array3 = new Array();
			array3.push(hashtable2);
			main.@object.events.processEvents(array3, main.@object.getStory("empty"));
			// Removing the used prize means each of the five visits delivers a different item.
			array.RemoveAt(num5);
			num3++;
		}
	}

	public virtual void Update()
	{
	}

	public virtual Hashtable collectData()
	{
		Hashtable d = new Hashtable();
		d["failPrizes"] = failPrizes;
		return d;
	}

	public virtual void setData(Hashtable d)
	{
		failPrizes = (Array)d["failPrizes"];
	}

	public virtual void check()
	{
	}

	public virtual void force()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["type"] = "mailmanFail";
		hashtable["image"] = "Cartero";
		hashtable["when"] = "future";
		hashtable["hour"] = "+8";
		Array array = new Array();
		Hashtable hashtable2 = new Hashtable();
		// Draws from the pool left after init without removing the item, so repeated calls can
		// deliver the same prize.
		hashtable2["id"] = failPrizes[Random.Range(0, failPrizes.length - 1)];
		Debug.Log(RuntimeServices.op_Addition("Entrego regalo ", hashtable2["id"]));
		hashtable2["type"] = "addPrize";
		array.push(hashtable2);
		hashtable["events"] = array;
		Array array2 = new Array();
		array2.push(hashtable);
		main.@object.events.processEvents(array2, main.@object.getStory("empty"));
	}
}
