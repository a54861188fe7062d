/*
 * A consumable stat. SetInitialValue records the starting value as both current and maximum, and
 * DecreaseValue then lowers the current value.
 */
using System;
using UnityEngine;

[Serializable]
public class Stat
{
    public StatType         type;
    public float            consumptionRate;
    public float            maxValue;
    public float            value;

    public Stat(StatType type)
    {
        this.type = type;
    }

    public Stat(StatType type, float consumptionRate, float value)
    {
        this.type = type;
        this.consumptionRate = consumptionRate;
        SetInitialValue(value);
    }

    /// <summary>
    /// DecreaseValue has no floor, so the value can go below zero, and HasAny is then false.
    /// </summary>
    public bool HasAny { get { return this.value > 0.0f; } }

    public void SetInitialValue(float value)
    {
        this.maxValue = value;
        this.value = value;
    }

    /// <summary>
    /// A value of 100 decreased by 25 gives 75; a further 80 gives -5, with no clamping.
    /// </summary>
    public void DecreaseValue(int amount)
    {
        this.value -= amount;
    }
}
