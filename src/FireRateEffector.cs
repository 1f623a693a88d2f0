/*
 * A timed booster effect that cuts a ship's cannon reload time and restores it afterwards.
 * TriggerEffector stores the current override in rangeMemento before scaling it, so it must run
 * before RevertBoostState. The timer starts at BoostTimeEffect.
 */
using UnityEngine;

public class FireRateEffector : BoosterEffector {

    CannonRateValue rangeMemento;
    CannonController cannonController;

    public FireRateEffector(CannonController cannonController) {
        timeCounter = BoostTimeEffect;
        this.cannonController = cannonController; 
    }

    public override string GetBoosterCode() {
        return "RangeBooster";
    }

    public override string GetBoosterMessage() {
        return "Barrage Fire";
    }

    public override void RevertBoostState() {
        cannonController.CannonSlotFireRateOvverride = rangeMemento.FireRate;
    }

    public override void RestartBoosterEffect() {
        base.RestartBoosterEffect();
    }

    public override void TriggerEffector() {
        rangeMemento = new CannonRateValue(cannonController.CannonSlotFireRateOvverride);
        // Example: an override of 2 becomes 0.2. An override of 0 stays 0, because the setter
        // rejects non-positive values.
        cannonController.CannonSlotFireRateOvverride *= 0.1f;
    }
}
