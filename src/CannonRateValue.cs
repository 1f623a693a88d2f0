/*
 * Holds one fire-rate value so a booster can restore it later.
 */
using UnityEngine;

public struct CannonRateValue {
    public float FireRate;

    public CannonRateValue(float FireRate) {
        this.FireRate = FireRate;
    }
}
