/*
 * Serializable lists of owned prizes, vehicles and game modes. The lookups by id use LINQ and
 * return null when nothing matches.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class Inventory
{
    public List<Item> prizes = new List<Item>();
    public List<Item> vehicles = new List<Item>();
    public List<Item> gameModes = new List<Item>();

	/// <summary>
	/// Empty only when all three lists are empty.
	/// </summary>
	public bool IsEmpty { get { return this.vehicles.Count == 0 && !this.HasPrizes && this.gameModes.Count == 0; } }
    public bool HasPrizes { get { return this.prizes.Count != 0; } }

    public Item GetPrizeById(string id)
    {
        return this.prizes.FirstOrDefault(prize => prize.id == id);
    }

    public Item GetVehicleByType(VehicleType vehicleType)
    {
        // Matches an item whose id equals the enum value's name as given by ToString().
        return this.vehicles.FirstOrDefault(vehicle => vehicle.id == vehicleType.ToString());
    }

	public bool HasVehicle(string vehicleId)
    {
		return this.vehicles.Any(vehicle => vehicle.id == vehicleId);
    }

    public void ConsumePrize(Item prize)
    {
        // Item does not override Equals, so this removes the first entry that is the same object
        // reference. Removing an item that is not in the list does nothing.
        this.prizes.Remove(prize);
    }
}
