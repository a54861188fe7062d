/*
 * Serializable player state grouping stored data, inventory, coins, named statistics and the user
 * profile. Statistics are kept unique by name. SetStatistic replaces an entry that has the same
 * name or appends a new one. GetStatistic returns null when the name is absent.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class Player
{
    public PlayerData playerData = new PlayerData();
    public Inventory inventory = new Inventory();
    public Currency coins = new Currency(CurrencyCode.CO);
    public List<Statistic> statistics = new List<Statistic>();
    public User user = new User();

    //--------------------------------------
    // SET
    //--------------------------------------   

    public void SetCoins(Currency coins)
    {
        // Stores the given reference rather than a copy, so later changes to that Currency object
        // show up in the player's coins.
        this.coins = coins;
    }

    public Statistic GetStatistic(string name)
    {
        return this.statistics.FirstOrDefault(statistic => statistic.name == name);
    }

    public void SetStatistic(Statistic statistic)
    {
        Statistic foundStatistic = this.statistics.FirstOrDefault(stat => stat.name == statistic.name);
        if (foundStatistic == null)
        {
            this.statistics.Add(statistic);
        }
        else
        {
            // Replacing at the same index keeps the list order, instead of moving the statistic to
            // the end.
            int index = this.statistics.IndexOf(foundStatistic);
            this.statistics[index] = statistic;
        }
    }
}
