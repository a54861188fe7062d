/*
 * Refills boost below maximum while no boost input is held, after three idle seconds counted in
 * one static timer that every vehicle shares.
 */
using UnityEngine;

public class BoostRegenerationSystem
{
	private static float regenerationTime = 0;
	public static bool CanApply(Stat boost)
	{
		if (boost.value < boost.maxValue &&
			Singleton<InputSystem>.Instance.boost == 0 &&
			Singleton<InputSystem>.Instance.keyboardInputData.boost == 0)
		{
			return true;
		}

		regenerationTime = 0;
		return false;
	}

	public static void Apply(Vehicle vehicle)
	{
		if (regenerationTime > 3f)
		{
			// The refill rate is two thirds of the drain rate.
			vehicle.boost.value += vehicle.boost.consumptionRate / 1.5f * Time.deltaTime;
		}
		regenerationTime += Time.deltaTime;
	}
}
