/*
 * Lights one sign per game day. A list of 16 sign names, rotating music, vote and cinema, is built
 * when none exists. On the first Update of each new day at hour 9 or later, every sign child is
 * switched off and the day's sign is switched on. collectData returns the live list, not a copy,
 * and setData replaces it. The sheWolf story outcome, the first time it holds, and day 14 override
 * the list.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Random = UnityEngine.Random;

[Serializable()]
public class marqueeController : MonoBehaviour
{
	private int currentDay = -1;
	private bool sheWolf;
	private bool elections;
	private string lastNews = "cine";
	private Array votaArray = new Array();
	private Array cineArray = new Array();
	private Array musicaArray = new Array();
	private Array messages;
	public virtual void setData(Hashtable data)
	{
		marqueeController marqueeController = this;
		object obj = data["messages"];
		if (!(obj is Array))
		{
			obj = RuntimeServices.Coerce(obj, typeof(Array));
		}
		marqueeController.messages = (Array)obj;
	}

	public virtual Hashtable collectData()
	{
		Hashtable hashtable = new Hashtable();
		hashtable["messages"] = messages;
		return hashtable;
	}

	/// <summary>
	/// Draws from 1 to max until the value is absent from array; if every value from 1 to max is
	/// already present the loop never ends, so array must hold fewer than max distinct values.
	/// </summary>
	public virtual int getValue(Array array, int max)
	{
		bool flag = false;
		int num = default(int);
		while (!flag)
		{
			flag = true;
			num = Random.Range(1, max + 1);
			for (int i = 0; i < array.length; i++)
			{
				if (!RuntimeServices.EqualityOperator(array[i], (object)num))
				{
					continue;
				}
				flag = false;
				break;
			}
		}
		return num;
	}

	public virtual void generarteArray()
	{
		messages = new Array();
		votaArray = new Array();
		cineArray = new Array();
		musicaArray = new Array();
		// lastNews persists between calls. The first list runs music, vote, cinema from index 0,
		// giving 6 music, 5 vote and 5 cinema entries, so all six music boards are used; a later
		// call starts at vote instead.
		for (int i = 0; i < 16; i++)
		{
			int num = default(int);
			if (lastNews == "cine")
			{
				// The numbers are drawn from pools emptied at the start of each list, so no board
				// repeats within a list.
				num = getValue(musicaArray, 6);
				messages.Add(RuntimeServices.op_Addition("musica", (object)num));
				musicaArray.Add((object)num);
				lastNews = "musica";
				continue;
			}
			if (lastNews == "musica")
			{
				num = getValue(votaArray, 7);
				messages.Add(RuntimeServices.op_Addition("vota", (object)num));
				votaArray.Add((object)num);
				num = Random.Range(1, 7);
				lastNews = "vota";
				continue;
			}
			if (lastNews == "vota")
			{
				num = getValue(cineArray, 9);
				messages.Add(RuntimeServices.op_Addition("cine", (object)num));
				cineArray.Add((object)num);
				num = Random.Range(1, 8);
				lastNews = "cine";
			}
		}
	}

	public virtual void Update()
	{
		if (messages == null)
		{
			generarteArray();
		}
		// The hour check comes before currentDay is updated, so a new day's sign is chosen at the
		// first Update from hour 9 on, and until then the previous sign stays lit.
		if (currentDay == main.day)
		{
			return;
		}
		if (main.hour < 9)
		{
			return;
		}
		currentDay = main.day;
		// Every sign, including musica7 and vota8 which generarteArray never produces, is switched
		// off so only one stays lit.
		transform.Find("luminosovota1").gameObject.SetActive(false);
		transform.Find("luminosovota2").gameObject.SetActive(false);
		transform.Find("luminosovota3").gameObject.SetActive(false);
		transform.Find("luminosovota4").gameObject.SetActive(false);
		transform.Find("luminosovota5").gameObject.SetActive(false);
		transform.Find("luminosovota6").gameObject.SetActive(false);
		transform.Find("luminosovota7").gameObject.SetActive(false);
		transform.Find("luminosocine1").gameObject.SetActive(false);
		transform.Find("luminosocine2").gameObject.SetActive(false);
		transform.Find("luminosocine3").gameObject.SetActive(false);
		transform.Find("luminosocine4").gameObject.SetActive(false);
		transform.Find("luminosocine5").gameObject.SetActive(false);
		transform.Find("luminosocine6").gameObject.SetActive(false);
		transform.Find("luminosocine7").gameObject.SetActive(false);
		transform.Find("luminosocine8").gameObject.SetActive(false);
		transform.Find("luminosocine9").gameObject.SetActive(false);
		transform.Find("luminosomusica1").gameObject.SetActive(false);
		transform.Find("luminosomusica2").gameObject.SetActive(false);
		transform.Find("luminosomusica3").gameObject.SetActive(false);
		transform.Find("luminosomusica4").gameObject.SetActive(false);
		transform.Find("luminosomusica5").gameObject.SetActive(false);
		transform.Find("luminosomusica6").gameObject.SetActive(false);
		transform.Find("luminosomusica7").gameObject.SetActive(false);
		transform.Find("luminosovota8").gameObject.SetActive(false);
		// The sheWolf flag lets this branch win only once, and because it is checked first it also
		// beats the day 14 sign.
		if (!sheWolf && (bool)(UnityEngine.Object)main.@object.getStory("sheWolf") && RuntimeServices.ToBool(
			main.@object.getVar("sheWolf_lobaTriunfa")))
		{
			sheWolf = true;
			transform.Find("luminosomusica7").gameObject.SetActive(true);
		}
		else if (main.day == 14)
		{
			transform.Find("luminosovota8").gameObject.SetActive(true);
		}
		else
		{
			// The day indexes the list directly, so entry "cine3" turns on child luminosocine3; a
			// generated list holds indexes 0 to 15.
			string str = ((object)messages[currentDay]).ToString();
			transform.Find(RuntimeServices.op_Addition("luminoso", str)).gameObject
				.SetActive(true);
		}
	}
}
