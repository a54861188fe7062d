using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// The game's catalog, split by item type. Lookups return null when nothing matches.
/// </summary>
[Serializable]
public class Catalog
{
    public List<CatalogItem> vehicles = new List<CatalogItem>();
    public List<CatalogPrize> prizes = new List<CatalogPrize>();
    public List<CatalogItem> gameModes = new List<CatalogItem>();
    public List<CatalogIAPItem> iapItems = new List<CatalogIAPItem>();

    public bool IsEmpty { get { return vehicles.Count == 0 && prizes.Count == 0 && gameModes.Count == 0 && iapItems.Count == 0; } }

    public CatalogPrize GetPrizeByID(string id)
    {
        return prizes.FirstOrDefault(prize => prize.id == id);
    }

    public CatalogIAPItem GetIAPItemByID(string id)
    {
        return iapItems.FirstOrDefault(iapItem => iapItem.id == id);
    }

    /// <summary>
    /// Vehicle ids are the VehicleType names.
    /// </summary>
    public CatalogItem GetVehicleByType(VehicleType vehicleType)
    {
        return vehicles.FirstOrDefault(vehicle => vehicle.id == vehicleType.ToString());
    }
}
