using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a ship's boosts, one per code, each reverted when its time is up. All revert when the ship
/// is disabled, so a pooled ship comes back plain.
/// </summary>
public class BoosterChecker : MonoBehaviour {
    private List<BoosterEffector> boosters = new List<BoosterEffector>();

    /// <summary>
    /// A boost with the same code already running gets its full time back, and the new one is
    /// dropped.
    /// </summary>
    public void AddBooster(BoosterEffector effector) {
        foreach (BoosterEffector running in boosters) {
            if (running.GetBoosterCode().Equals(effector.GetBoosterCode())) {
                running.RestartBoosterEffect();
                return;
            }
        }
        effector.TriggerEffector();
        boosters.Add(effector);
    }

    private void Update() {
        for (int i = boosters.Count - 1; i >= 0; i--) {
            if (boosters[i].CountDown(Time.deltaTime)) {
                boosters[i].RevertBoostState();
                boosters.RemoveAt(i);
            }
        }
    }

    private void OnDisable() {
        foreach (BoosterEffector running in boosters) {
            running.RevertBoostState();
        }
        boosters.Clear();
    }
}
