/*
 * Boosts one ship's movement controller under the code "MobilityBooster"; TriggerEffector must run
 * before RevertBoostState, because the revert writes back the values that the trigger saved.
 */
using UnityEngine;

/// <summary>
/// Raises top speed, acceleration and turn speed by half (x1.5) while the boost lasts, and restores
/// the saved values when it ends.
/// </summary>
public class MovementEffector : BoosterEffector {

    MovementsValues movementMemento;
    ShipMovementController movementController;

    public MovementEffector(ShipMovementController movementController) {
        // The timer starts full, so a new effector lasts BoostTimeEffect seconds without a
        // restart.
        timeCounter = BoostTimeEffect;
        this.movementController = movementController;
    }

    public override string GetBoosterCode() {
        return "MobilityBooster";
    }

    public override string GetBoosterMessage() {
        return "Full Sails";
    }

    public override void RevertBoostState() {
        movementController.MaxSpeed = movementMemento.MaxSpeed;
        movementController.Acceleration = movementMemento.Acceleration;
        movementController.RotationSpeed = movementMemento.RotationSpeed;
        movementController.RotationFriction = movementMemento.RotationFriction;
    }

    public override void TriggerEffector() {
        movementMemento = new MovementsValues(movementController.MaxSpeed, movementController.Acceleration, movementController.RotationSpeed, movementController.RotationFriction);
        // For example, a MaxSpeed of 4 becomes 6 and is set back to 4. A second pickup with this
        // code only restarts the timer through BoosterChecker, so the speed never compounds to 9.
        movementController.MaxSpeed *= 1.5f;
        movementController.Acceleration *= 1.5f;
        movementController.RotationSpeed *= 1.5f;
    }
}
