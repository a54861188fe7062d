/*
 * Drains a vehicle's boost over time while boost remains and either the shared input or the
 * keyboard holds boost.
 */
using UnityEngine;

public class BoostConsumptionSystem
{
	public static bool CanApply(Stat boost)
	{
		return boost.HasAny 
			&& (Singleton<InputSystem>.Instance.boost != 0 || Singleton<InputSystem>.Instance.keyboardInputData.boost != 0);
	}

	public static void Apply(Vehicle vehicle)
	{
		vehicle.boost.value -= vehicle.boost.consumptionRate * Time.deltaTime;
	}
}
