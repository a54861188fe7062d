/*
 * Catalog entry for a prize that grants a number of coins. Its price stays null, as left by the
 * base constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class CatalogPrize : CatalogItem
{
    public int bundledCoins;

    public CatalogPrize(ItemType type, string id, string displayName, string description, int bundledCoins) : base(type, id, displayName, description)
    {
        this.bundledCoins = bundledCoins;
    }
}
