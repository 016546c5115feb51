// Stand-in for the Steam platform SDK (Steamworks.NET: SteamAPI, SteamUserStats) that the game's achievement
// wrapper calls. Plain: no Steam client and no sign-in; start-up always succeeds and achievements are recorded
// in memory for the life of the process.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>Starts the SDK; there is nothing to connect to, so it always succeeds.</summary>
        public static bool Init() => true;
    }

    public static class SteamUserStats
    {
        static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        static readonly object gate = new object();

        /// <summary>Unlocks an achievement; false for an empty name.</summary>
        public static bool SetAchievement(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            lock (gate) achievements[name] = true;
            return true;
        }

        /// <summary>Locks an achievement again; false for an empty name.</summary>
        public static bool ClearAchievement(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            lock (gate) achievements[name] = false;
            return true;
        }

        /// <summary>Whether an achievement is unlocked (false for one never set); false for an empty name.</summary>
        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = false;
            if (string.IsNullOrEmpty(name)) return false;
            lock (gate) achievements.TryGetValue(name, out achieved);
            return true;
        }

        /// <summary>Sends the achievements to the (absent) server: they are already kept, so this only succeeds.</summary>
        public static bool StoreStats() => true;
    }
}
