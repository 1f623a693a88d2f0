/*
 * A booster pickup that adds a timed MovementEffector for the touching object's
 * ShipMovementController through its BoosterChecker and announces it, if both components exist.
 */
using UnityEngine;

public class MobilityBooster : Booster{

    public MobilityBooster() : base() { }

    public override void Boost(Transform tr) {
        ShipMovementController shipMobility = tr.GetComponent<ShipMovementController>();
        BoosterChecker boosterChecker = tr.GetComponent<BoosterChecker>();

        if(shipMobility != null && boosterChecker != null) {
            BoosterEffector movementEff = new MovementEffector(shipMobility);
            boosterChecker.AddBooster(movementEff);

            SendBoosterEvent(movementEff, tr);
        }
    }
}
