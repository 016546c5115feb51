// Stand-in for the GOG Galaxy platform SDK (Galaxy.Api: GalaxyInstance.Stats()) that the game's achievement
// wrapper calls. Plain: no Galaxy client and no sign-in; achievements are recorded in memory, with the time of
// unlocking, for the life of the process.
using System;
using System.Collections.Generic;

namespace Galaxy.Api
{
    public static class GalaxyInstance
    {
        static readonly IStats stats = new IStats();

        /// <summary>The stats and achievements interface.</summary>
        public static IStats Stats() => stats;
    }

    public sealed class IStats
    {
        // Unlock time (seconds since 1970, UTC) of each unlocked achievement.
        readonly Dictionary<string, uint> unlocked = new Dictionary<string, uint>();
        readonly object gate = new object();

        internal IStats() { }

        /// <summary>Unlocks an achievement (keeping the first unlock time).</summary>
        public void SetAchievement(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("An achievement needs a name.", nameof(name));
            lock (gate)
                if (!unlocked.ContainsKey(name)) unlocked[name] = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>Locks an achievement again.</summary>
        public void ClearAchievement(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("An achievement needs a name.", nameof(name));
            lock (gate) unlocked.Remove(name);
        }

        /// <summary>Whether an achievement is unlocked, and when (0 when it is not).</summary>
        public void GetAchievement(string name, ref bool unlocked, ref uint unlockTime)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("An achievement needs a name.", nameof(name));
            lock (gate)
            {
                unlocked = this.unlocked.TryGetValue(name, out uint time);
                unlockTime = unlocked ? time : 0u;
            }
        }

        /// <summary>Sends the stats and achievements to the (absent) server: they are already kept.</summary>
        public void StoreStatsAndAchievements() { }
    }
}
