/*
 * An amount of one currency code, with methods to set, raise and lower the value.
 */
using System;
using UnityEngine;

[Serializable]
public class Currency
{
    public CurrencyCode code;
    public int value;

    public Currency(CurrencyCode code, int value = 0)
    {
        this.code = code;
        this.value = value;
    }

    public void SetValue(int value)
    {
        this.value = value;
    }

    public void DecreaseValue(int amount = 1)
    {
        // Subtracts only while the value is above zero, so 0 stays 0. The amount is not capped,
        // though: a value of 3 decreased by 5 gives -2.
        this.value = (this.value > 0) ? this.value - amount : 0;
    }

    public void IncreaseValue(int amount)
    {
        this.value += amount;
    }
}
