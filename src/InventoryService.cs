/*
 * Reads, spends and buys the player's PlayFab inventory items and maps them to the game's Item
 * model, with each call returning an RSG promise settled in the SDK callbacks. GetInventory
 * converts the whole list through InventoryFromPlayFabInventory, and PurchaseItem converts the
 * single granted instance. Both rely on ItemFromPlayFabItem for the per-instance mapping.
 * ConsumeItem only reports success or failure. PlayFab failures reject with PlayFab's own message,
 * and conversion errors reject with the thrown exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RSG;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Handles fetching the inventory from the playfab backend.
/// </summary>
public static class InventoryService {

    private const string INVENTORY_ERROR_MESSAGE = "There's been and error loading the player's inventory!";
    private const string CONSUME_ITEM_ERROR_MESSAGE = "There's been and error consuming this catalog item!";
    private const string PURCHASE_ITEM_ERROR_MESSAGE = "There's been and error purchasing this catalog item!";

    public static Promise<Inventory> GetInventory() {
        var promise = new Promise<Inventory>();

        GetUserInventoryRequest getUserInventoryRequest = new GetUserInventoryRequest();

        PlayFabClientAPI.GetUserInventory(getUserInventoryRequest, (result) => {
            try {
                Inventory inventory = InventoryFromPlayFabInventory(result.Inventory);
                // Unlike the catalog, an empty inventory resolves normally with an empty
                // Inventory.
                promise.Resolve(inventory);
            } catch (Exception e) {
                promise.Reject(e);
            }
        }, (error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Promise ConsumeItem(string instanceID, int count = 1) {
        var promise = new Promise();

        // With the default count of 1, one use of the instance named by instanceID is spent unless
        // more are requested.
        ConsumeItemRequest consumeItemRequest = new ConsumeItemRequest {
            ItemInstanceId = instanceID,
            ConsumeCount = count
        };

        PlayFabClientAPI.ConsumeItem(consumeItemRequest, (result) => {
            if (result != null) {
                promise.Resolve();
            } else {
                promise.Reject(new Exception(CONSUME_ITEM_ERROR_MESSAGE));
            }
        }, (error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Promise<Item> PurchaseItem(string itemID, CurrencyCode currencyCode, int price) {
        var promise = new Promise<Item>();

        // currencyCode.ToString() sends the enum member name, so CurrencyCode.CO becomes "CO".
        PurchaseItemRequest purchaseRequest = new PurchaseItemRequest() {
            ItemId = itemID,
            Price = price,
            VirtualCurrency = currencyCode.ToString()
        };

        PlayFabClientAPI.PurchaseItem(purchaseRequest, (result) => {
            try {
                // Only the first granted instance is mapped. If Items is empty, the index throws
                // and the catch rejects the promise.
                Item item = ItemFromPlayFabItem(result.Items[0]);
                promise.Resolve(item);
            } catch (Exception e) {
                promise.Reject(e);
            }
        }, (error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    #region Catalog Items to Model Objects Utilities
    public static Inventory InventoryFromPlayFabInventory(List<ItemInstance> playFabInventory) {

        Inventory inventory = new Inventory();

        foreach (var instance in playFabInventory) {
            // Instances without an ItemClass are skipped. Types with no case below, such as
            // IAPItem or None, are left out of the inventory.
            if (!string.IsNullOrEmpty(instance.ItemClass)) {
                var item = ItemFromPlayFabItem(instance);
                switch (item.type) {
                    case ItemType.Vehicle:
                        inventory.vehicles.Add(item);
                        break;
                    case ItemType.Prize:
                        inventory.prizes.Add(item);
                        break;
                    case ItemType.GameMode:
                        inventory.gameModes.Add(item);
                        break;
                }
            }
        }

        return inventory;
    }

    public static Item ItemFromPlayFabItem(ItemInstance playFabItem) {

        // As with catalog items, a non-empty ItemClass must name an ItemType member exactly, or
        // Enum.Parse throws.
        var itemType = string.IsNullOrEmpty(playFabItem.ItemClass) ? ItemType.None : (ItemType)Enum.Parse(typeof(ItemType), playFabItem.ItemClass);
        // Instances that PlayFab reports without a use count are treated as having one use.
        var remainingUses = playFabItem.RemainingUses.HasValue ? playFabItem.RemainingUses.Value : 1;

        return new Item(playFabItem.ItemId, playFabItem.ItemInstanceId, itemType, playFabItem.DisplayName, remainingUses);
    }
    #endregion
}
