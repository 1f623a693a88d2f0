/*
 * One cannon slot. It fires a ball along its local up axis toward a point DistanceShot ahead,
 * scattered by InaccuracyValue, and then waits ReloadTime before it can fire again. LateUpdate
 * grows a reload timer, IsCannonReady reports whether the timer has passed ReloadTime, and a shot
 * resets it to zero. CannonController writes range, reload and spread through the setter-only
 * properties.
 */
using UnityEngine;

public class CannonShooter : MonoBehaviour {
    [SerializeField] private string SmokeCodeCall = "SmokePool", FireCodeCall = "AttackFirePool";

    [SerializeField] private float DistanceShot, ReloadTime, InaccuracyValue;
    [SerializeField] private bool dontOverrideCannon;
    private float currentReloadChecker;

    public float CannonDistanceShot {
        set { DistanceShot = value; }
    }

    public float CannonReloadTime {
        set { ReloadTime = value; }
    }

    public float CannonInaccuracyValue {
        set { InaccuracyValue = value; }
    }

    public bool DontOverrideCannon {
        get { return dontOverrideCannon; }
    }

    private void OnEnable() {
        // A newly enabled cannon cannot fire until a full ReloadTime has passed.
        currentReloadChecker = 0;
    }

    /// <summary>
    /// The reload timer stops growing once it passes ReloadTime and is reset only when a shot
    /// fires.
    /// </summary>
    private void LateUpdate() {
        if (currentReloadChecker <= ReloadTime) {
            currentReloadChecker += Time.deltaTime;
        }
    }

    public float GetCanonRange() {
        return DistanceShot;
    }

    public void Shoot(CannonBallBehaviour CannonBall) {

        if (!IsCannonReady()) {
            return;
        }

        // A null ball does nothing and leaves the reload timer unchanged.
        if(CannonBall != null) {
            ProcessShootDirection(CannonBall);
            AnimateShoot();
        }
    }

    private void ProcessShootDirection(CannonBallBehaviour CannonBall) {
        CannonBall.transform.position = transform.position + transform.up * 0.8f;

        // Example: range 10 and inaccuracy 1 give a point within 1 unit of the spot 10 units
        // ahead. FireBallTo takes a Vector2, so the sphere's z part is dropped.
        Vector3 explosion = (transform.position + transform.up * DistanceShot + Random.insideUnitSphere * InaccuracyValue);
        CannonBall.FireBallTo(explosion);

        currentReloadChecker = 0;
    }

    private void AnimateShoot() {
        GameObject AtaqueFire = ObjectFactory.Instance.RequestObjectFromPoolCode(FireCodeCall);
        AtaqueFire.transform.position = transform.position;
        // The muzzle flash takes the cannon's z rotation so it points along the shot.
        AtaqueFire.transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);

        GameObject Smoke = ObjectFactory.Instance.RequestObjectFromPoolCode(SmokeCodeCall);
        Smoke.transform.position = transform.position;
    }

    public bool IsCannonReady() {
        // The comparison is strictly greater, so the timer must pass ReloadTime, not just reach
        // it.
        return currentReloadChecker > ReloadTime;
    }
}
