/*
 * Checks that a vehicle is affordable and not already owned, then buys it at its catalog price and
 * resolves with the purchased item.
 */
using RSG;

public class VehiclePurchasingSystem {
    
    public static bool CanApply(Currency coins, CatalogItem vehicle, Inventory playerInventory)
    {
        // An equal balance is enough: 500 coins against a price of 500 passes, but 499 does not.
        return coins.value >= vehicle.price.value && !playerInventory.HasVehicle(vehicle.id);
    }
    
    public static Promise<Item> Apply(Player player, CatalogItem vehicle)
    {
        var promise = new Promise<Item>();
        
        InventoryService.PurchaseItem(vehicle.id, vehicle.price.code, vehicle.price.value)
                .Then(item => {
                    promise.Resolve(item);
                })
                .Catch(error => {
                    promise.Reject(error);
                });
                
        return promise;
    }
}
