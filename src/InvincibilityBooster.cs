/*
 * A booster pickup that registers a timed InvincibleEffector for the touching object's Health
 * through its BoosterChecker and announces it, if both components exist.
 */
using UnityEngine;

public class InvincibilityBooster : Booster {

    public InvincibilityBooster() : base() { }

    public override void Boost(Transform tr) {
        Health health = tr.GetComponent<Health>();
        BoosterChecker boosterChecker = tr.GetComponent<BoosterChecker>();

        if (health != null && boosterChecker != null) {
            BoosterEffector boosterEffe = new InvincibleEffector(health);
            boosterChecker.AddBooster(boosterEffe);
            SendBoosterEvent(boosterEffe, tr);
        }
    }
}
