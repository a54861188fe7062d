/*
 * Configuration for one leaderboard: its race type and statistic type, stored as strings, and its
 * prize tiers.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LeaderboardData
{
	public string											raceType;
	public string											statisticType;
	public List<LeaderboardPrizeData>						prizesData;

	public LeaderboardData() { }

	public LeaderboardData(string raceType, string statisticType, List<LeaderboardPrizeData> prizesData)
	{
		this.raceType = raceType;
		this.statisticType = statisticType;
		this.prizesData = prizesData;
	}

	/// <summary>
	/// Joins the two strings with no separator. RulesData.GetLeaderboardData looks boards up by
	/// this name.
	/// </summary>
	public string LeaderboardName { get { return this.raceType + this.statisticType; } }
	/// <summary>
	/// Enum.Parse here ignores case, and throws on a null or unknown name. The same holds for
	/// StatisticType below.
	/// </summary>
	public RaceType RaceType { get { return (RaceType)System.Enum.Parse(typeof(RaceType), this.raceType, true); } }
	public StatisticType StatisticType { get { return (StatisticType)System.Enum.Parse(typeof(StatisticType), this.statisticType, true); } }
}
