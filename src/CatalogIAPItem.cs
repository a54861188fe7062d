/*
 * Catalog entry for an in-app purchase that bundles coins. The constructor sets its price to zero
 * coins of code CO and leaves storePrice unset.
 */
using System;
using UnityEngine;

[Serializable]
public class CatalogIAPItem : CatalogItem
{
    public int        bundledCoins;
    public Currency   storePrice;

    public CatalogIAPItem(ItemType type, string id, string displayName, string description, int bundledCoins) : base(type, id, displayName, description)
    {
        this.bundledCoins = bundledCoins;
        this.price = new Currency(CurrencyCode.CO);
    }
}
