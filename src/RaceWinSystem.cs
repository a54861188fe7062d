/*
 * Checks the race's final-checkpoint flag and grants CO currency through a promise that follows
 * the service call's outcome.
 */
using UnityEngine;

using RSG;

public class RaceWinSystem
{	
	public static bool CanApply(Race race)
	{
		return race.GetFinalCheckpointPickedValue();
	}

	public static Promise<Currency> Apply(int totalCoins)
	{
		Promise<Currency> promise = new Promise<Currency>();

		// Grants double the given coins: 150 becomes 300.
		CurrencyService.AddCurrency(CurrencyCode.CO, totalCoins * 2)
			.Then(promise.Resolve)
		.Catch(exception =>
		{
			Debug.LogException(exception);
			promise.Reject(exception);
		});

		return promise;
	}
}
