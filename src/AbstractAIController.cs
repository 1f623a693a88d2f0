using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the AI ships. A look around finds the objects worth tracking, AIMovementControl sets
/// the goal, and the ship steers to it as the player's input would. It fires only through
/// AttackTarget.
/// </summary>
public abstract class AbstractAIController : ShipMainController {
    public delegate void AIDestroyed(int instanceId);
    public static event AIDestroyed OnAIDestroyed;

    protected List<string> TagToCompare;
    protected List<GameObject> inserted = new List<GameObject>();
    protected Vector2 randomChoosePos;

    private float lookRadius;

    /// <summary>
    /// The radius is how far the ship looks for objects whose tag is in tags.
    /// </summary>
    public void InitializeAI(float radius, List<string> tags) {
        TagToCompare = tags;
        lookRadius = radius;
    }

    protected abstract void AIMovementControl();

    protected abstract void ChooseTarget();

    protected virtual bool IsObjectTrackable(Collider2D other) {
        return TagToCompare.Contains(other.tag) && other.gameObject != gameObject;
    }

    /// <summary>
    /// Called with the shooter's tag when a cannonball hits this ship.
    /// </summary>
    public virtual void HitTag(string tag) {
    }

    /// <summary>
    /// Each live frame the trackable objects within the radius are looked up; ChooseTarget runs
    /// when they change.
    /// </summary>
    protected override void FrameUpdate() {
        base.FrameUpdate();
        List<GameObject> seen = new List<GameObject>();
        foreach (Collider2D other in Physics2D.OverlapCircleAll(transform.position, lookRadius)) {
            if (IsObjectTrackable(other) && !seen.Contains(other.gameObject)) {
                seen.Add(other.gameObject);
            }
        }
        if (seen.Count != inserted.Count || !seen.TrueForAll(inserted.Contains)) {
            inserted = seen;
            ChooseTarget();
        }
    }

    /// <summary>
    /// RotateToSide(true) adds the ship's right vector to its heading, so it turns right (clockwise);
    /// the player's left-half touch calls RotateToSide(false) and turns left. Within 10 degrees
    /// of the goal, or within 1 unit of it, the ship goes straight, so it passes over the goal
    /// instead of spinning on it.
    /// </summary>
    protected override void MovementInputs() {
        AIMovementControl();

        Vector2 toGoal = randomChoosePos - (Vector2) transform.position;
        if (toGoal.magnitude <= 1f || Vector3.Angle(transform.up, toGoal) <= 10f) {
            MovementController.AccelerateShip();
            MovementController.RevertRotation();
        } else {
            MovementController.RotateToSide(Vector3.Angle(transform.right, toGoal) < 90f);
        }
    }

    /// <summary>
    /// The AI never reads the player's fire input.
    /// </summary>
    protected override void CannonFireInput() {
    }

    /// <summary>
    /// Fires as the player's input does, but only when the goal is within cannon range.
    /// </summary>
    protected void AttackTarget() {
        if (Vector2.Distance(transform.position, randomChoosePos) <= CannonManagertController.CannonSlotRangeOvverride) {
            if (CannonManagertController.IsCurrentBulletReadyToFire()) {
                AnimationController.Attack();
            }
            CannonManagertController.Fire();
        }
    }

    /// <summary>
    /// Runs when the sinking animation ends. An AI reports its own instance id and never the
    /// player's OnPlayerDestroyed.
    /// </summary>
    protected override void CallAIDestroyedCallback() {
        if (OnAIDestroyed != null) {
            OnAIDestroyed(gameObject.GetInstanceID());
        }
    }
}
