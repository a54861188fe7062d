/*
 * Serializable owned item holding a catalog id, an instance id, a type, a name and a count.
 */
using UnityEngine;
using System;

[Serializable]
public class Item
{
    public string id;
	public string instanceID;
    public ItemType type;
    public string name;
    public int amount;

    public Item(string id, string instanceID, ItemType type, string name, int amount)
    {
        this.id = id;
		this.instanceID = instanceID;
        this.type = type;
        this.name = name;
        this.amount = amount;
    }

    public void DecreaseAmount(int amount = 1)
    {
        // There is no lower bound: an amount of 1 decreased by 2 becomes -1.
        this.amount -= amount;
    }
}
