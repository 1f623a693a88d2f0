/*
 * A booster pickup. If the touching object has both a CannonController and a BoosterChecker, it
 * registers a FireRateEffector on it and announces it; otherwise it does nothing.
 */
using UnityEngine;

public class IncreaseRangeBooster : Booster {

    public IncreaseRangeBooster() : base() {
    }

    public override void Boost(Transform tr) {
        CannonController cannonController = tr.GetComponent<CannonController>();
        BoosterChecker boosterChecker = tr.GetComponent<BoosterChecker>();

        if (cannonController != null && boosterChecker != null) {
            FireRateEffector rate = new FireRateEffector(cannonController);
            boosterChecker.AddBooster(rate);
            SendBoosterEvent(rate, tr);
        }
    }
}
