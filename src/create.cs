/*
 * Builds one text line per five-minute step of a day, 24 times 12 giving 288 lines, and logs them
 * prefixed by "***". Each line maps a key such as "0905" to {"text":"09:05"}.
 */
using Boo.Lang.Runtime;

using System;

[Serializable]
public class create : UnityEngine.MonoBehaviour
{
	public create()
	{
	}

	public virtual void Start()
	{
		string text = string.Empty;
		for (int i = 0; i < 24; i++)
		{
			string text2 = i.ToString();
			if (i < 10)
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition("0", text2);
			}
			for (int j = 0; j < 12; j++)
			{
				string text3 = (j * 5).ToString();
				// Only the steps 0 and 5 have one digit, so they become "00" and "05". From j 2
				// on, the values 10 to 55 already have two digits.
				if (j < 2)
				{
					text3 = Boo.Lang.Runtime.RuntimeServices.op_Addition("0", text3);
				}
				string text4 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, text3);
				text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(text, "\""), text4), "\":{\"text\":\""), text2), ":"), text3), "\"},\n");
			}
		}
		UnityEngine.Debug.Log((object)Boo.Lang.Runtime.RuntimeServices.op_Addition("***", text));
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
