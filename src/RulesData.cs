/*
 * Tunable game rules, with defaults for boost, checkpoint time, respawn time and the prize
 * multiplier, plus the leaderboard configurations.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class RulesData
{
    public float                initialBoost = 100.0f;
    public float                boostConsumption = 25.0f;
    public float                checkpointReachedValue = 10.0f;
    public float                respawnTimerValue = 20.0f;
    public int					checkpointPrizeMultiplier = 10;
	public List<LeaderboardData>    leaderboardsData;

    public LeaderboardData GetLeaderboardData(string leaderboardName)
    {
        // Requires an exact, case-sensitive match on raceType plus statisticType. Returns null
        // when nothing matches, and throws if leaderboardsData was never assigned.
        return this.leaderboardsData.FirstOrDefault(leaderboardData => leaderboardData.LeaderboardName == leaderboardName);
    }
}
