/*
 * Flies a pooled cannonball in a straight line from its firing point to a target point and
 * resolves what it hits. FireBallTo sets the start, the end and the travel time and resets
 * counter. Update places the ball by counter, and LateUpdate advances counter and the shadow and
 * ends the flight once counter passes 1. FixedUpdate checks each physics step for a damageable
 * collider. A hit damages the ship, rewards the player's shots and tells any AI controller who
 * fired; either ending spawns a pooled effect and deactivates the ball.
 */
using UnityEngine;
using UnityEngine.U2D;

public class CannonBallBehaviour : MonoBehaviour {
    public delegate void UpdateScoreCoin();
    /// <summary>
    /// Raised after any hit on a collider that has a ShipBuilder, whether or not the shooter was
    /// the player.
    /// </summary>
    public static event UpdateScoreCoin OnScoreCoinUpdated;


    [SerializeField] private float CannonBallSpeed;
    [SerializeField] private float CannonDamage;
    [SerializeField] private string DamageCodeCall = "DamagePool";
    [SerializeField] private string RippleCodeCall = "RipplePool";
    [SerializeField] private string SandRippleCall = "SandRipple";
    [SerializeField] private Transform cannonImage;
    [SerializeField] private TransformPositioner CannonShadow;
    [SerializeField] private LayerMask DamagableMask, LandMask;
    [SerializeField] private string PlayerTag;
    private Vector3 startPos, toPos;
    /// <summary>
    /// counter is flight progress, 0 at launch and 1 at the target; timeNeededToTravel is in
    /// seconds.
    /// </summary>
    private float timeNeededToTravel, counter;
    /// <summary>
    /// Set by SetShooterTag before launch and compared with PlayerTag to decide whether a hit earns
    /// rewards.
    /// </summary>
    private string shootedTag;

    private void FixedUpdate() {
        CheckForCannonCollision();
    }

    private void Update() {
        MoveCannonBall();
    }

    private void LateUpdate() {
        ProcessCannonBallPosition();
        CheckCannonLifeTime();
    }

    private void MoveCannonBall() {
        // Vector3.Lerp clamps its factor to 0..1, so once counter passes 1 the ball rests on toPos
        // until LateUpdate retires it.
        transform.position = Vector3.Lerp(startPos, toPos, counter);
    }

    private void ProcessCannonBallPosition() {
        // The shadow value falls from 1.2 at launch to 0.2 on landing; at counter 0.5 it is 0.7.
        CannonShadow.SetShadowPercentage(1 - counter + 0.2f);
        // Example: a 2 second flight with a 0.02 second frame adds 0.01 per frame, so it lands
        // after about 100 frames.
        counter += Time.deltaTime / timeNeededToTravel;
    }

    private void CheckCannonLifeTime() {
        // The flight ends in the first LateUpdate after counter exceeds 1, unless a FixedUpdate
        // hit has already deactivated the ball.
        if (counter > 1) {
            // A land collider at the landing point selects the sand ripple; otherwise the water
            // ripple and splash sound are used.
            Collider2D LandDetecting = Physics2D.OverlapCircle(transform.position, 0.1f, LandMask);

            if(LandDetecting) {
                var Ripple = ObjectFactory.Instance.RequestObjectFromPoolCode(SandRippleCall);
                Ripple.transform.position = transform.position;
            } else {
                var Ripple = ObjectFactory.Instance.RequestObjectFromPoolCode(RippleCodeCall);
                Ripple.transform.position = transform.position;
                SoundManager.Instance.CallSound(SoundsEnum.CannonSplash, transform.position);
            }

            gameObject.SetActive(false);
        }
    }

    private void CheckForCannonCollision() {
        // This runs every physics step of the flight, so the ball can hit anything along its path,
        // not only at the target.
        Collider2D col = Physics2D.OverlapCircle(transform.position, 0.1f, DamagableMask);
        if(col) {
            MakeDamageToCollider(col);
            DamageEffect();
            gameObject.SetActive(false);
        }
    }

    private void MakeDamageToCollider(Collider2D col) {
        ShipBuilder colShip = col.gameObject.GetComponent<ShipBuilder>();
        if (colShip != null) {
            // ApplyDamage runs first, so the damage always lands; the player tag only decides the
            // rewards. It returns true only on the hit that sinks the ship.
            if (colShip.HP.ApplyDamage(CannonDamage) && PlayerTag.Equals(shootedTag)) {
                if(Globals.sscManager != null) {
                    Globals.sscManager.AddCoin(10);
                }

                SoundManager.Instance.CallSound(SoundsEnum.ShipSank, Camera.main.transform.position);
                var go_cs = ObjectFactory.Instance.RequestObjectFromPoolCode("Coin Explosion");
                go_cs.transform.position = transform.position;

                SessionScoreCoin.sessionInst.AddSkunk(1);

                // The score bonus depends on the pooled clone's object name; any other name gives
                // no bonus.
                switch (col.name) {
                    case "Galleon(Clone)":
                        SessionScoreCoin.sessionInst.AddScore(10);
                        break;
                    case "Carrack(Clone)":
                        SessionScoreCoin.sessionInst.AddScore(20);
                        break;
                    case "ManWar(Clone)":
                        SessionScoreCoin.sessionInst.AddScore(30);
                        break;
                }
            } else if (PlayerTag.Equals(shootedTag)) {                
                var go_anim = ObjectFactory.Instance.RequestObjectFromPoolCode("CoinGain");
                CoinAnimation anim = go_anim.GetComponent<CoinAnimation>();
                anim.PositionCoin(transform.position);
                SoundManager.Instance.CallSound(SoundsEnum.ShipHit, transform.position);

                if(Globals.sscManager != null) {
                    Globals.sscManager.AddCoin(1);
                }

                SessionScoreCoin.sessionInst.AddScore(1);
                SessionScoreCoin.sessionInst.AddHit(1);
            }

            if(OnScoreCoinUpdated != null) {
                OnScoreCoinUpdated();
            }
        }

        // This also runs for colliders without a ShipBuilder.
        AbstractAIController aiController = col.gameObject.GetComponent<AbstractAIController>();
        if (aiController!= null) {
            aiController.HitTag(shootedTag);
        }
    }



    private void DamageEffect() {
        GameObject CannonDamage = ObjectFactory.Instance.RequestObjectFromPoolCode(DamageCodeCall);
        CannonDamage.transform.position = transform.position;
    }

    /// <summary>
    /// The caller must place the ball first, because startPos is taken from the current position.
    /// Zero distance gives a zero travel time, so counter becomes infinite and the ball ends on the
    /// next LateUpdate.
    /// </summary>
    public void FireBallTo(Vector2 explosionPos) {
        SoundManager.Instance.CallSound(SoundsEnum.CannonFire, transform.position);

        startPos = transform.position;
        toPos = explosionPos;
        counter = 0;
        timeNeededToTravel = Vector2.Distance(startPos, toPos) / CannonBallSpeed;
    }

    public void SetShooterTag(string tag) {
        shootedTag = tag;
    }
}
