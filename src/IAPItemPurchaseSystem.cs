/*
 * Buys a catalog item at its listed price and consumes one unit. It then fetches the CO currency
 * and resolves with it, so callers get the balance after the purchase.
 */
using RSG;
using UnityEngine;

public class IAPItemPurchaseSystem {

    public static Promise<Currency> Apply(CatalogItem iapItem)
    {
        Promise<Currency> promise = new Promise<Currency>();
        
        InventoryService.PurchaseItem(iapItem.id, iapItem.price.code, iapItem.price.value)
            .Then(item => {
                return InventoryService.ConsumeItem(item.instanceID, 1);
            })
            .Then(item => {
                return CurrencyService.GetCurrency(CurrencyCode.CO)
                    .Then(promise.Resolve)
                    .Catch(promise.Reject);
            })
            .Catch(promise.Reject);
            

        return promise;
    }
    
}
