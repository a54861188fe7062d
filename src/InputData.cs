/*
 * Snapshot of vehicle control axes. The five-argument constructor leaves pitch at 0.
 */
using System;
using UnityEngine;

[Serializable]
public class InputData
{
    public float gas;
    public float brake;
    public float steer;
    public float boost;
    public float handbrake;
    public float pitch;

    public InputData(float gas, float brake, float steer, float boost, float handbrake)
    {
        this.gas = gas;
        this.brake = brake;
        this.steer = steer;
        this.boost = boost;
        this.handbrake = handbrake;
    }

    public InputData(float gas, float brake, float steer, float boost, float pitch, float handbrake) : this(gas, brake, steer, boost, handbrake)
    {
        this.pitch = pitch;
    }

    /// <summary>
    /// True when any axis, pitch included, is non-zero. The comparison is exact, so a small
    /// leftover such as 0.0001 still counts as in use.
    /// </summary>
    public bool IsInUse { get { return this.steer != 0.0f || this.brake != 0.0f || this.gas != 0.0f || this.boost != 0.0f || this.handbrake != 0.0f || this.pitch != 0.0f; } }
}
