/*
 * Fires a ship's cannons one slot at a time in round-robin order and pushes shared range, reload
 * and spread overrides onto them. ProcessCooldown must run every frame so the gap between shots
 * can build up. Fire then shoots from the current slot if that shooter has reloaded, and otherwise
 * just moves on. ShootNow takes a ball from the pool, stamps it with this ship's tag and hands it
 * to the shooter.
 */
using UnityEngine;

public class CannonController : MonoBehaviour {
    [SerializeField] private string CodeCall = "CannonPool";
    /// <summary>
    /// This is the minimum gap between any two shots; cooldownTime stops growing once it reaches
    /// it.
    /// </summary>
    [SerializeField] private float CannonShotFireRateOffset;
    [SerializeField] private float OverrideCannonRangeValue, OverrideCannonFireRateValue, OverrideCannonInaccuracyValue;
    [SerializeField] private CannonShooter[] CannonShooters;
    private float cooldownTime;
    private int cannonCounter;

    /// <summary>
    /// Each override setter ignores values of 0 or less and reapplies the overrides to all
    /// shooters.
    /// </summary>
    public float CannonSlotRangeOvverride {
        get { return OverrideCannonRangeValue;  }
        set {
            if(value > 0f) {
                OverrideCannonRangeValue = value;
                SetUpCannons();
            }
        }
    }

    public float CannonSlotFireRateOvverride {
        get { return OverrideCannonFireRateValue; }
        set {
            if (value > 0f) {
                OverrideCannonFireRateValue = value;
                SetUpCannons();
            }
        }
    }

    public float CannonSlotInaccuracyOvverride {
        get { return OverrideCannonInaccuracyValue; }
        set {
            if (value > 0f) {
                OverrideCannonInaccuracyValue = value;
                SetUpCannons();
            }
        }
    }

    private void OnEnable() {
        cannonCounter = 0;
        cooldownTime = 0;
        SetUpCannons();
    }

    public void SetUpCannons() {
        for (int i = 0; i < CannonShooters.Length; i++) {
            // Shooters flagged DontOverrideCannon keep their own inspector values.
            if (!CannonShooters[i].DontOverrideCannon) {
                CannonShooters[i].CannonDistanceShot = CannonSlotRangeOvverride;
                CannonShooters[i].CannonInaccuracyValue = CannonSlotInaccuracyOvverride;
                // The fire-rate override is used directly as the reload time, so a smaller value
                // reloads faster.
                CannonShooters[i].CannonReloadTime = OverrideCannonFireRateValue;
            }
        }
    }

    public void ProcessCooldown() {
        if (cooldownTime < CannonShotFireRateOffset) {
            cooldownTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// This checks the same slot Fire will use next, which lets the caller play the attack
    /// animation only for a real shot.
    /// </summary>
    public bool IsCurrentBulletReadyToFire() {
        return CannonShooters[cannonCounter].IsCannonReady();
    }

    public void Fire() {
        if(cooldownTime >= CannonShotFireRateOffset) {

            if (CannonShooters[cannonCounter].IsCannonReady()) {
                ShootNow();
            }
            
            // The slot advances even when it was not ready, so a reloading slot is skipped.
            // Example: with 3 slots and slot 1 reloading, the next call tries slot 2.
            IncreaseCounter();
        }
    }

    private void ShootNow() {
        // The shared gap restarts only when a ball actually fires.
        cooldownTime = 0;
        CannonBallBehaviour bullet = ObjectFactory.Instance.RequestObjectFromPoolCode(CodeCall).GetComponent<CannonBallBehaviour>();
        bullet.SetShooterTag(transform.tag);
        CannonShooters[cannonCounter].Shoot(bullet);
    }

    private void IncreaseCounter() {
        cannonCounter++;
        if(cannonCounter >= CannonShooters.Length) {
            cannonCounter = 0;
        }
    }
}
