using UnityEngine;

/// <summary>
/// Goes for the nearest coin or booster first. With none in sight it attacks the nearest ship or
/// player as ShipAIController does, and wanders when nothing is near.
/// </summary>
public class RichieAIController : AbstractAIController {
    private enum AIState {
        Navigation, Collect, Attack
    }

    [SerializeField] private AIState CurrentAIState;
    private float counterMove;
    private Vector2 randomChoosed;
    private GameObject Target;

    protected override void AIMovementControl() {
        counterMove += Time.deltaTime;

        // Every 5 seconds, or within 2 units of a wander point, a new point or attack offset is
        // picked.
        if (counterMove > 5 || (CurrentAIState.Equals(AIState.Navigation) && Vector2.Distance(transform.position, randomChoosePos) <= 2)) {
            randomChoosed = Random.insideUnitCircle * 10f;
            if (CurrentAIState.Equals(AIState.Navigation)) {
                randomChoosePos = (Vector2) transform.position + randomChoosed;
            }
            counterMove = 0;
        }

        if (CurrentAIState.Equals(AIState.Collect)) {
            randomChoosePos = Target.transform.position;
        } else if (CurrentAIState.Equals(AIState.Attack)) {
            randomChoosePos = (Vector2) Target.transform.position + randomChoosed;
            AttackTarget();
        }
    }

    protected override void ChooseTarget() {
        Target = Nearest("Coin", "Booster");
        CurrentAIState = AIState.Collect;
        if (!Target) {
            Target = Nearest("Ship", "Player");
            CurrentAIState = AIState.Attack;
        }
        if (!Target) {
            CurrentAIState = AIState.Navigation;
        }
    }

    /// <summary>
    /// The nearest active entry in inserted with either tag, or null.
    /// </summary>
    private GameObject Nearest(string tag, string otherTag) {
        GameObject nearest = null;
        foreach (var i in inserted) {
            if (!i || !i.activeInHierarchy || !(i.CompareTag(tag) || i.CompareTag(otherTag))) {
                continue;
            }
            if (!nearest || Vector3.Distance(i.transform.position, transform.position) < Vector3.Distance(nearest.transform.position, transform.position)) {
                nearest = i;
            }
        }
        return nearest;
    }
}
