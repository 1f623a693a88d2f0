/*
 * Bundles a ship's four movement settings into one value type: top speed, acceleration, turning
 * speed and turning friction.
 */
using UnityEngine;

public struct MovementsValues {
    public float MaxSpeed, Acceleration, RotationSpeed, RotationFriction;

    public MovementsValues(float MaxSpeed, float Acceleration, float RotationSpeed, float RotationFriction) {
        this.MaxSpeed = MaxSpeed;
        this.Acceleration = Acceleration;
        this.RotationSpeed = RotationSpeed;
        this.RotationFriction = RotationFriction;
    }
}
