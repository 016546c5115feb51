using UnityEngine;
using TMPro;

/// <summary>Small helpers the scripts call as methods of engine types.</summary>
public static class GameExtensions
{
	public static Vector3 SetX(this Vector3 v, float x)
	{
		v.x = x;
		return v;
	}

	public static Vector3 SetY(this Vector3 v, float y)
	{
		v.y = y;
		return v;
	}

	/// <summary>The name of the text's font asset, the key of the per-language font lookups.</summary>
	public static string getFontName(this TMP_Text text)
	{
		return text.font ? text.font.name : "";
	}
}
