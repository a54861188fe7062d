/*
 * Turns the PlayFab catalog for Config.catalogVersion into the game's own catalog model, either
 * whole or as a single item, and hands it back through an RSG promise. Both request methods call
 * GetCatalogItems and settle the promise inside the SDK callbacks, so callers receive results
 * asynchronously. CatalogFromPlayFabCatalog sorts converted items into per-type lists, and
 * CatalogItemFromPlayFabCatalogItem builds each item. The two private helpers read only the CO
 * coin amounts for bundles and prices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RSG;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Handles fetching the catalog from the playfab backend.
/// </summary>
public static class CatalogService {

    private const string CATALOG_ERROR_MESSAGE = "There's been and error loading the game catalog!";
    private const string CATALOG_ITEM_ERROR_MESSAGE = "There's been and error loading this game catalog item!";

    public static Promise<Catalog> GetCatalog() {
        var promise = new Promise<Catalog>();

        GetCatalogItemsRequest getCatalogRequest = new GetCatalogItemsRequest {
            CatalogVersion = Config.catalogVersion
        };

        PlayFabClientAPI.GetCatalogItems(getCatalogRequest, (result) => {
            // Any exception thrown while converting, such as one from an unknown ItemClass, is
            // caught here and turned into a rejection instead of escaping the SDK callback.
            try {
                Catalog catalog = CatalogFromPlayFabCatalog(result.Catalog);
                // A catalog in which no items were sorted into lists also counts as a failure, so
                // callers never receive an empty catalog.
                if (catalog != null && !catalog.IsEmpty) {
                    promise.Resolve(catalog);
                } else {
                    promise.Reject(new Exception(CATALOG_ERROR_MESSAGE));
                }
            } catch (Exception e) {
                promise.Reject(e);
            }
        }, (error) => {
            // Transport or server failures reject with PlayFab's own error text.
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Promise<CatalogItem> GetCatalogItem(string id) {
        var promise = new Promise<CatalogItem>();

        GetCatalogItemsRequest getCatalogRequest = new GetCatalogItemsRequest {
            CatalogVersion = Config.catalogVersion
        };

        PlayFabClientAPI.GetCatalogItems(getCatalogRequest, (result) => {
            try {
                // The full catalog is downloaded and filtered locally, and the first match wins if
                // ItemIds repeat. Unlike GetCatalog, an item with an empty ItemClass is still
                // returned here, typed ItemType.None.
                var playFabCatalogItem = result.Catalog.FirstOrDefault((item) => item.ItemId == id);
                if (playFabCatalogItem != null) {
                    promise.Resolve(CatalogItemFromPlayFabCatalogItem(playFabCatalogItem));
                } else {
                    promise.Reject(new Exception(CATALOG_ITEM_ERROR_MESSAGE));
                }
            } catch (Exception e) {
                promise.Reject(e);
            }
        }, (error) => {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Catalog CatalogFromPlayFabCatalog(List<PlayFab.ClientModels.CatalogItem> catalogItems) {
        Catalog catalog = new Catalog();

        catalogItems.ForEach((catalogItem) => {

            // Items with no ItemClass are skipped before parsing. Items whose type has no case
            // below, such as ItemType.None, are converted but then dropped.
            if (!string.IsNullOrEmpty(catalogItem.ItemClass)) {
                var item = CatalogItemFromPlayFabCatalogItem(catalogItem);
                switch (item.type) {
                    case ItemType.Vehicle:
                        catalog.vehicles.Add(item);
                        break;
                    case ItemType.Prize:
                        // This cast holds because CatalogItemFromPlayFabCatalogItem builds a
                        // CatalogPrize for every Prize item and a CatalogIAPItem for every IAPItem
                        // item.
                        catalog.prizes.Add((CatalogPrize)item);
                        break;
                    case ItemType.GameMode:
                        catalog.gameModes.Add(item);
                        break;
                    case ItemType.IAPItem:
                        catalog.iapItems.Add((CatalogIAPItem)item);
                        break;
                }
            } 
           
        });

        return catalog;
    }

    public static CatalogItem CatalogItemFromPlayFabCatalogItem(PlayFab.ClientModels.CatalogItem catalogItem) {

        // ItemClass must match an ItemType member name exactly, because Enum.Parse here is
        // case-sensitive and throws otherwise; the catalog requests reject with that exception.
        var itemType = string.IsNullOrEmpty(catalogItem.ItemClass) ? ItemType.None : (ItemType)Enum.Parse(typeof(ItemType), catalogItem.ItemClass);

        CatalogItem item;

        // IAP and prize items also carry their bundled coin count, while every other type becomes
        // a plain CatalogItem.
        switch (itemType) {
            case ItemType.IAPItem:
                item = new CatalogIAPItem(itemType, catalogItem.ItemId, catalogItem.DisplayName, catalogItem.Description, GetPrizeBundledCoins(catalogItem));
                break;
            case ItemType.Prize:
                item = new CatalogPrize(itemType, catalogItem.ItemId, catalogItem.DisplayName, catalogItem.Description, GetPrizeBundledCoins(catalogItem));
                break;
            default:
                item = new CatalogItem(itemType, catalogItem.ItemId, catalogItem.DisplayName, catalogItem.Description);
                break;
        }

        // Without a price list, the item keeps whatever price the CatalogItem constructor leaves
        // it with.
        if (catalogItem.VirtualCurrencyPrices != null) {
            item.price = GetItemPrice(catalogItem);
        }

        return item;
    }

    /// <summary>
    /// Only coins (CO) are read. A bundle without a CO entry yields 0, because TryGetValue leaves
    /// the out value at its default; so does an item with no bundle or no bundled currencies.
    /// </summary>
    private static int GetPrizeBundledCoins(PlayFab.ClientModels.CatalogItem catalogItem) {
        uint coins;
        if (catalogItem.Bundle == null || catalogItem.Bundle.BundledVirtualCurrencies == null) return 0;
        catalogItem.Bundle.BundledVirtualCurrencies.TryGetValue(CurrencyCode.CO.ToString(), out coins);
        return (int)coins;
    }

    private static Currency GetItemPrice(PlayFab.ClientModels.CatalogItem catalogItem)
    {
        uint cost;
        // Only the CO price is read, so an item priced only in another currency gets a CO price of
        // 0. For example, a price list holding just one non-CO entry yields Currency(CO, 0).
        catalogItem.VirtualCurrencyPrices.TryGetValue(CurrencyCode.CO.ToString(), out cost);
        return new Currency(CurrencyCode.CO, (int)cost);
    }
}
