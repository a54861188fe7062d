/*
 * Base serializable catalog entry holding a type, id, display name and description. The
 * constructor leaves price null unless a subclass sets it, as CatalogIAPItem does.
 */
using System;
using UnityEngine;

[Serializable]
public class CatalogItem
{
    public ItemType type;
    public string   id;
    public string   displayName;
    public string   description;
    public Currency price;

    public CatalogItem(ItemType type, string id, string displayName, string description)
    {
        this.type = type;
        this.displayName = displayName;
        this.id = id;
        this.description = description;
    }
}
