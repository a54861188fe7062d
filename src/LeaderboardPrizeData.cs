/*
 * One prize tier of a leaderboard: a number of positions and the amount awarded to them.
 */
using System;

[Serializable]
public class LeaderboardPrizeData
{
	public int 												positions;
	public int 												amount;

	public LeaderboardPrizeData() { }

	public LeaderboardPrizeData(int positions, int amount)
	{
		this.positions = positions;
		this.amount = amount;
	}
}
