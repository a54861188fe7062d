/*
 * Checks the race's final-checkpoint flag and grants CO currency equal to the collected checkpoint
 * count, passing the service's result or error on through a new promise.
 */
using UnityEngine;

using RSG;

public class CheckpointsReachedPrizeSystem
{	
	public static bool CanApply(Race race)
	{
		return race.GetFinalCheckpointPickedValue();
	}

	public static Promise<Currency> Apply(int checkpointCollectedAmount)
	{
		Promise<Currency> promise = new Promise<Currency>();

        Debug.Log(checkpointCollectedAmount);

        CurrencyService.AddCurrency(CurrencyCode.CO, checkpointCollectedAmount)
			.Then(promise.Resolve)
		.Catch(exception =>
		{
			Debug.LogException(exception);
			promise.Reject(exception);
		});

		return promise;
	}
}
