/*
 * Player ship controller and base class of the AI controllers. While the ship is Live, each Update
 * advances movement and cannon cooldown and then reads turn, throttle and fire input; in the Died
 * or Destroyed state the whole update is skipped. InitializeController stores the part references
 * and points the animation controller back at this ship. DestroyShip, called by Health on the
 * killing hit, plays the explosion, marks the ship Died and gives the death animation a callback
 * that raises OnPlayerDestroyed when the fade ends.
 */
using UnityEngine;

public class ShipMainController : MonoBehaviour {
    public delegate void PlayerDestroyed();
    public static event PlayerDestroyed OnPlayerDestroyed;

    protected enum State {
        Live, Died, Destroyed
    }

    [SerializeField] protected ShipMovementController MovementController;
    [SerializeField] protected CannonController CannonManagertController;
    [SerializeField] protected ShipAnimationController AnimationController;
    protected State CurrentState;


    public void InitializeController(ShipMovementController moveController, CannonController cannonController, ShipAnimationController animationController) {
        MovementController = moveController;
        CannonManagertController = cannonController;
        AnimationController = animationController;
        AnimationController.ShipMainController = this;
    }

    protected virtual void OnEnable() {
        CurrentState = State.Live;
    }        

    protected virtual void Update() {
        if (!CurrentState.Equals(State.Live)) {
            return;
        }

        FrameUpdate();
        MovementInputs();
        CannonFireInput();
    }

    protected virtual void FrameUpdate() {
        MovementController.FrameMoveCall();
        CannonManagertController.ProcessCooldown();        
    }

    protected virtual void MovementInputs() {
        // Turning takes priority: the ship accelerates and recovers its rotation only when neither
        // turn input is held.
        if (InputHandler.TurnLeftInput()) {
            MovementController.RotateToSide(false);
        } else if (InputHandler.TurnRightInput()) {
            MovementController.RotateToSide(true);
        } else {
            MovementController.AccelerateShip();
            MovementController.RevertRotation();
        }
   }

    protected virtual void CannonFireInput() {
        if (InputHandler.FireInput()) {
            // The animation depends only on the current slot being ready, while Fire also checks
            // the shared gap, so the animation can play without a shot.
            if (CannonManagertController.IsCurrentBulletReadyToFire()) {
                AnimationController.Attack();
            }
            CannonManagertController.Fire();
        }
    }

    public virtual void DestroyShip() {
        CameraShake.Instance.Shake(transform);
        SoundManager.Instance.CallSound(SoundsEnum.ShipExplode, transform.position);

        var go = ObjectFactory.Instance.RequestObjectFromPoolCode("ShipExplosion");
        go.transform.position = transform.position;

        // The state must be Died before Die is called, because Die returns early unless
        // IsShipDying is true.
        CurrentState = State.Died;
        AnimationController.Die(CallAIDestroyedCallback);
    }

    protected virtual void CallAIDestroyedCallback() {
        // This fires for every ship using this class or a subclass that does not override it, not
        // only the player's.
        if (OnPlayerDestroyed != null) {
            OnPlayerDestroyed();
        }
    }

    public bool IsShipDying() {
        return CurrentState.Equals(State.Died) || CurrentState.Equals(State.Destroyed);
    }
}
