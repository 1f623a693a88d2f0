/*
 * A timed booster effect that makes a Health ignore damage when triggered and makes it damageable
 * again on revert. Its timer starts at BoostTimeEffect.
 */
using UnityEngine;

public class InvincibleEffector : BoosterEffector {

    Health health;

    public InvincibleEffector(Health health) {
        timeCounter = BoostTimeEffect;
        this.health = health;
    }

    public override string GetBoosterCode() {
        return "InvBooster";
    }

    public override string GetBoosterMessage() {
        return "Invulnerability";
    }

    public override void RestartBoosterEffect() {
        base.RestartBoosterEffect();
    }

    public override void RevertBoostState() {
        // Revert sets the ship damageable outright instead of restoring a saved state.
        health.MakeShipDamagable();
    }

    public override void TriggerEffector() {
        health.MakeShipInvincible();
    }
}
