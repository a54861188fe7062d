/*
 * Serializable record of whether a rival is active and which vehicle type it uses.
 */
using System;

[Serializable]
public class Rival
{
    public bool             isActive;
	public VehicleType      vehicleType;
}
