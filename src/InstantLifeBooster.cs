/*
 * A booster pickup that refills the touching object's Health to full and shows a message only if
 * the object has the player tag.
 */
using UnityEngine;

public class InstantLifeBooster : Booster {
    public InstantLifeBooster() : base() { }

    public override void Boost(Transform tr) {
        Health health = tr.GetComponent<Health>();
        if (health != null) {
            health.ResetHP();

            if (tr.CompareTag(PlayerTag)) {
                SetUIMessage("Life Restored");
            }
        }
    }
}
