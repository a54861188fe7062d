/*
 * A named float statistic where 0 means unset and lower values count as better.
 */
using System;
using UnityEngine;

[Serializable]
public class Statistic
{
    public string name;
    public float value;

    public Statistic(string name, float value = 0.0f)
    {
        this.name = name;
        this.value = value;
    }
    /// <summary>
    /// Needs an earlier value to exist. With a stored 12, a new 10 counts as new; with a stored 0
    /// it does not, though IsLowestValue still returns true.
    /// </summary>
    public bool IsNewLowestValue(float value)
    {
        return IsLowestValue(value) && this.value != 0.0f;
    }

    public bool IsLowestValue(float value)
    {
        return value < this.value || this.value == 0.0f;
    }

    public void SetValue(float value)
    {
        this.value = value;
    }
}
