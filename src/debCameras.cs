/*
 * Debug hotkeys, checked each frame, that toggle and log postVHSPro effects on cameras.
 */
using UnityEngine;

[System.Serializable]
public class debCameras : MonoBehaviour
{
	public debCameras()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// J flips postVHSPro on every direct child, each of which must have one, and logs its
		// name, enabled state and fisheyeOn.
		if (Input.GetKeyDown("j"))
		{
			for (int i = 0; i < base.transform.childCount; i++)
			{
				GameObject game = base.transform.GetChild(i).gameObject;
				((postVHSPro)game.GetComponent(typeof(postVHSPro))).enabled = !((postVHSPro)game.GetComponent(typeof(postVHSPro))).enabled;
				Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((Object)game).name, "->"), ((postVHSPro)game.GetComponent(typeof(postVHSPro))).enabled), "->"), ((postVHSPro)game.GetComponent(typeof(postVHSPro))).fisheyeOn));
			}
		}
		// N logs the name of every Camera returned by FindObjectsOfType.
		if (Input.GetKeyDown("n"))
		{
			Camera[] array = (Camera[])Object.FindObjectsOfType(typeof(Camera));
			for (int i = 0; i < array.Length; i++)
			{
				Debug.Log(((Object)(array[i] as Camera)).name);
			}
		}
		// U flips postVHSPro on each found camera that has one and skips the rest. It logs the
		// same values as J, plus fisheyeBend.
		if (Input.GetKeyDown("u"))
		{
			Camera[] array2 = (Camera[])Object.FindObjectsOfType(typeof(Camera));
			for (int i = 0; i < array2.Length; i++)
			{
				GameObject game2 = array2[i].gameObject;
				if (!(postVHSPro)game2.GetComponent(typeof(postVHSPro)))
				{
					continue;
				}
				((postVHSPro)game2.GetComponent(typeof(postVHSPro))).enabled = !((postVHSPro)game2.GetComponent(typeof(postVHSPro))).enabled;
				Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(((Object)game2).name, "->"), ((postVHSPro)game2.GetComponent(typeof(postVHSPro))).enabled), "->"), ((postVHSPro)game2.GetComponent(typeof(postVHSPro))).fisheyeOn), "->"), ((postVHSPro)game2.GetComponent(typeof(postVHSPro))).fisheyeBend));
			}
		}
	}

	public virtual void Main()
	{
	}
}
