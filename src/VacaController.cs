/*
 * Runs an idle loop on an Animator with two states, dePie and tumbado. A countdown, at first 10 to
 * 59 seconds, triggers a roll from 0 to 100 that picks the next clip. While lying, a roll over 50
 * stands the animal up.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable()]
public class VacaController : MonoBehaviour
{
	private Animator animController;
	private string state;
	private float animTime;
	public VacaController()
	{
		state = "dePie";
	}

	public virtual void Start()
	{
		animController = (Animator)GetComponent(typeof(Animator));
		animTime = Random.Range(10, 60);
	}

	public virtual void Update()
	{
		animTime -= myTime.deltaTime;
		if (!(animTime <= 0))
		{
			return;
		}
		animTime = Random.Range(5f, 20f);
		float num = Random.Range((float)0, (float)100);
		if (state == "tumbado")
		{
			if (!(num <= 50))
			{
				animController.Play("seLevanta");
				state = "dePie";
			}
			return;
		}
		if (!(state == "dePie"))
		{
			return;
		}
		// Standing replaces the timer with 1 to 5 seconds. Rolls under 20 lie down, rolls of
		// exactly 20, 35, 50 or 80 play nothing, and a roll of 42.7 plays cola.
		animTime = Random.Range(1f, 5f);
		if (!(num >= 20))
		{
			animController.Play("seTumba");
			state = "tumbado";
		}
		else if (!(num <= 20) && !(num >= 35))
		{
			animController.Play("respira");
		}
		else if (!(num <= 35) && !(num >= 50))
		{
			animController.Play("cola");
		}
		else if (!(num <= 50) && !(num >= 80))
		{
			animController.Play("dePie");
		}
		else if (!(num <= 80))
		{
			animController.Play("muge");
		}
	}
}
