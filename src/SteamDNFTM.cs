using UnityEngine;
using Steamworks;

/// <summary>
/// The game's Steam achievements (genericConfig version "2"), on the MainCamera. Achievements are named
/// "L01".."L34"; `state` mirrors whether each is unlocked (index 0 unused) for the debug overlay.
/// </summary>
[System.Serializable]
public class SteamDNFTM : MonoBehaviour
{
	public const int totalAchievements = 34;
	public static bool easyMode;
	public bool[] state = new bool[totalAchievements + 1];
	private static SteamDNFTM instance;
	private static bool initialized;

	public virtual void Awake()
	{
		instance = this;
		initialized = SteamAPI.Init();
		refreshState();
	}

	public static void setAchievement(string id)
	{
		if (!initialized) initialized = SteamAPI.Init();
		if (!initialized) return;
		SteamUserStats.SetAchievement(id);
		SteamUserStats.StoreStats();
		if (instance) instance.refreshState();
	}

	public static void clearAchievement(string id)
	{
		if (!initialized) return;
		SteamUserStats.ClearAchievement(id);
		SteamUserStats.StoreStats();
		if (instance) instance.refreshState();
	}

	public virtual void refreshState()
	{
		for (int i = 1; i < state.Length; i++) {
			bool achieved;
			SteamUserStats.GetAchievement(i < 10 ? "L0" + i : "L" + i, out achieved);
			state[i] = achieved;
		}
	}
}
