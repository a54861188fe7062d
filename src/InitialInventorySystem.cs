/*
 * Seeds an empty inventory by acquiring the Travis vehicle at zero CO cost, then fetches the
 * server's full inventory and resolves with it.
 */
using RSG;
using UnityEngine;

public class InitialInventorySystem {

    public static bool CanApply(Inventory inventory) {
        return inventory.IsEmpty;
    }

    public static Promise<Inventory> Apply(Player player) {
        var promise = new Promise<Inventory>();

        InventoryService.PurchaseItem(VehicleType.Travis.ToString(), CurrencyCode.CO, 0)
                        .Then(item => {
                            // The purchase result is discarded; reading the whole inventory
                            // afterwards gives the caller the full state, including the new
                            // vehicle.
                            return InventoryService.GetInventory();
                        })
                        .Then(inventory => {
                            promise.Resolve(inventory);
                        })
                        .Catch(error => {
                            promise.Reject(error);
                        });
        
        return promise;
    }
}
