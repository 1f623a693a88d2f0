/*
 * Drives an AI ship that wanders when it has no target and circles the nearest tracked ship when
 * it has one. Every 5 seconds, or once it is within 2 units of randomChoosePos, it picks a new
 * destination. While navigating that is a random point within 10 units of itself; while attacking
 * it is a new random offset around the target. ChooseTarget sets Target from inserted and switches
 * the state. In the Attack state, each movement step aims the destination at the target's current
 * position plus that offset and then attacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipAIController : AbstractAIController {
    private enum AIState {
        Navigation, Attack
    }

    [SerializeField] private AIState CurrentAIState;
    private float counterMove;
    private Vector2 randomChoosed;
    private GameObject Target;

    protected override void AIMovementControl() {
        counterMove += Time.deltaTime;

        if(counterMove > 5 || Vector3.Distance(transform.position, randomChoosePos) <= 2) {
            if (CurrentAIState.Equals(AIState.Navigation)) {
                randomChoosePos = (Vector2) transform.position + Random.insideUnitCircle * 10f;
            } else {
                ChoosePosNearEnemy();
            }
            counterMove = 0;
        }

        AttackProcess();
    }

    private void ChoosePosNearEnemy() {
        randomChoosed = Random.insideUnitCircle * 10f;
    }

    private void AttackProcess() {
        if (CurrentAIState.Equals(AIState.Attack)) {
            // The destination is recomputed every step, so it follows a moving target.
            randomChoosePos = (Vector2) Target.transform.position + randomChoosed;
            AttackTarget();
        }
    }

    /// <summary>
    /// Drops destroyed or inactive entries from inserted, then picks the nearest one left as the
    /// target and attacks. With none left it goes back to navigating.
    /// </summary>
    protected override void ChooseTarget() {
        inserted.RemoveAll(ship => ship == null || !ship.activeInHierarchy);
        if (inserted.Count > 0) {
            Target = inserted[0];
            CurrentAIState = AIState.Attack;
        } else {
            CurrentAIState = AIState.Navigation;
        }

        if (inserted.Count > 1) {
            // Each remaining entry is compared with the current Target and the closer one is kept.
            // Example: distances 8, 3 and 5 leave the ship at distance 3 as Target.
            for (int i = 1; i < inserted.Count; i++) {
                if (inserted[i] == null || !inserted[i].gameObject.activeInHierarchy) {
                    inserted.Remove(inserted[i]);
                    if (i >= inserted.Count) {
                        break;
                    }
                }

                if(Vector3.Distance(Target.transform.position, transform.position) > Vector3.Distance(inserted[i].transform.position, transform.position)) {
                    Target = inserted[i];
                }
            }
            // A new offset is drawn only when there was more than one candidate.
            ChoosePosNearEnemy();
        }
    }
}
