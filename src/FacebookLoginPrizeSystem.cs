/*
 * Grants a catalog prize by buying it at zero cost, consuming one unit on the server, then
 * mirroring that consumption and the bundled coins on the local player.
 */
using System.IO.IsolatedStorage;
using RSG;
using UnityEngine;

public class FacebookLoginPrizeSystem {
    
    /// <summary>
    /// Compra, consume y entrega la recompensa al usuario
    /// </summary>
    public  static Promise Apply(Player player, CatalogPrize catalogPrize) {

        var promise = new Promise();
        
        InventoryService.PurchaseItem(catalogPrize.id, CurrencyCode.CO, 0).Then(prize => {
            // Returning the consume promise chains it, so a consume failure also reaches the final
            // Catch, and the local state changes only after the server has consumed the item.
            return InventoryService.ConsumeItem(prize.instanceID, 1).Then(() => {
                Item item = player.inventory.GetPrizeById(catalogPrize.id);
                player.inventory.ConsumePrize(item);
                player.coins.IncreaseValue(catalogPrize.bundledCoins);
                promise.Resolve();
            });
        }).Catch(promise.Reject);

        return promise;

    }
}
