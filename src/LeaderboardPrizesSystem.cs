/*
 * Redeems a prize already held in the player's inventory. It removes the prize and credits its
 * bundled coins locally, then consumes one unit of that item instance on the server.
 */
using RSG;

public class LeaderboardPrizesSystem {

    public static bool CanApply(Player player) {
        return player.inventory.HasPrizes;
    }
    
    public static Promise Apply(Player player, CatalogPrize catalogPrize) {

        var promise = new Promise();
        
        Item item = player.inventory.GetPrizeById(catalogPrize.id);
        player.inventory.ConsumePrize(item);
        player.coins.IncreaseValue(catalogPrize.bundledCoins);
        
        InventoryService.ConsumeItem(item.instanceID, 1).Then(promise.Resolve).Catch(promise.Reject);

        return promise;
    }
}
