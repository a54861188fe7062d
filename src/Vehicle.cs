/*
 * Per-level vehicle state: collected coins and the boost stat. The Init overloads chain into each
 * other. Init(rulesData, coins) builds the boost from RulesData, zeroes the current coins, then
 * swaps in the given coins object.
 */
using System;
using UnityEngine;

[Serializable]
public class Vehicle
{
    public Currency         coins = new Currency(CurrencyCode.CO);
    public Stat             boost = new Stat(StatType.Boost);

    public Vehicle() { }

    public void Init(Stat boost)
    {
        this.boost = boost;
		// Zeroes the current coins object in place. In the two-argument Init this object is
		// replaced right afterwards, so the Currency passed in keeps its own value.
		this.coins.value = 0;   
	}

    public void Init(RulesData rulesData, Currency coins)
    {
        Init(rulesData);
        this.coins = coins;
    }

    public void Init(RulesData rulesData)
    {
		var boost = new Stat(StatType.Boost, rulesData.boostConsumption, rulesData.initialBoost);
        Init(boost);
    }
}
