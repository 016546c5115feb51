/*
 * Handles one main-menu text entry whose role comes from type. newGame loads the Loading scene,
 * exit quits, and en or es saves the language under the "lang" preference and relabels the menu.
 * Other types turn yellow on hover and white on leaving, while language entries keep the yellow
 * that marks the chosen language. Every hover plays the videoSoundOption sound.
 */
using System;
using UnityEngine;

[Serializable()]
public class textCollider : MonoBehaviour
{
	public string type;
	private TMPro.TextMeshPro txt;
	public Sprite over;
	private Sprite original;
	public virtual void Start()
	{
		txt = (TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro));
		// A missing or empty preference counts as English. Each language entry highlights a label
		// only when its own type matches, so only the matching label turns yellow.
		string text = PlayerPrefs.GetString("lang");
		if (string.IsNullOrEmpty(text))
		{
			text = "en";
		}
		if (type == "es" && text == "es")
		{
			((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("esText").GetComponent(typeof(TMPro.TextMeshPro))).color = Color.yellow;
		}
		if (type == "en" && text == "en")
		{
			((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("enText").GetComponent(typeof(TMPro.TextMeshPro))).color = Color.yellow;
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseExit()
	{
		if (type != "en" && type != "es")
		{
			((TMPro.TMP_Text)(TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).color = Color.white;
		}
	}

	public virtual void OnMouseEnter()
	{
		((AudioSource)main.getObject("videoSoundOption").GetComponent(typeof(AudioSource))).Play();
		if (type != "en" && type != "es")
		{
			((TMPro.TMP_Text)(TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro))).color = Color.yellow;
		}
	}

	public virtual void OnMouseOver()
	{
		// GetMouseButtonUp is true only in the frame the left button is released, so one click
		// acts once.
		if (Input.GetMouseButtonUp(0))
		{
			if (type == "newGame")
			{
				Application.LoadLevel("Loading");
			}
			if (type == "exit")
			{
				Application.Quit();
			}
			// Each language sets all three labels and moves the yellow highlight between esText
			// and enText, so the stored preference and the visible menu agree right away.
			if (type == "en" || type == "es")
			{
				PlayerPrefs.SetString("lang", type);
				if (type == "en")
				{
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("newGameText").GetComponent(typeof(TMPro.TextMeshPro))).text = "NEW GAME";
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("exitText").GetComponent(typeof(TMPro.TextMeshPro))).text = "EXIT";
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("exitTipText").GetComponent(typeof(TMPro.TextMeshPro))).text = "Press \"Q\" for exit";
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("esText").GetComponent(typeof(TMPro.TextMeshPro))).color = Color.white;
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("enText").GetComponent(typeof(TMPro.TextMeshPro))).color = Color.yellow;
				}
				if (type == "es")
				{
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("newGameText").GetComponent(typeof(TMPro.TextMeshPro))).text = "NUEVA PARTIDA";
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("exitText").GetComponent(typeof(TMPro.TextMeshPro))).text = "SALIR";
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("exitTipText").GetComponent(typeof(TMPro.TextMeshPro))).text = "Pulsa \"Q\" para salir del juego";
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("esText").GetComponent(typeof(TMPro.TextMeshPro))).color = Color.yellow;
					((TMPro.TMP_Text)(TMPro.TextMeshPro)main.getObject("enText").GetComponent(typeof(TMPro.TextMeshPro))).color = Color.white;
				}
			}
		}
	}
}
