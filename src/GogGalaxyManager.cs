using UnityEngine;
using Galaxy.Api;

/// <summary>The game's GOG Galaxy achievements (genericConfig version "3").</summary>
[System.Serializable]
public class GogGalaxyManager : MonoBehaviour
{
	public static bool easyMode;
	private static GogGalaxyManager instance;

	/// <summary>The manager in the scene, or a new one on its own object when none was placed.</summary>
	public static GogGalaxyManager Instance
	{
		get
		{
			if (!instance) instance = new GameObject("GogGalaxyManager").AddComponent<GogGalaxyManager>();
			return instance;
		}
	}

	public virtual void Awake()
	{
		if (!instance) instance = this;
	}

	public virtual void setAchievement(string id)
	{
		GalaxyInstance.Stats().SetAchievement(id);
		GalaxyInstance.Stats().StoreStatsAndAchievements();
	}
}
