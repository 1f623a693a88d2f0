/*
 * Tracks a ship's hit points, the half-health smoke and the HP bar. initialHP is the maximum: it
 * comes from the inspector HP in Awake or from the Life setter, and every reset refills HP to it.
 * ApplyDamage returns true only on the hit that brings HP to zero and starts the ship's death.
 * Damage is ignored while the ship is invincible or already dying.
 */
using UnityEngine;

public class Health : MonoBehaviour {
    [SerializeField] private float HP;
    [SerializeField] private ShipMainController ShipController;
    [SerializeField] private UIMap UiElement;
    public GameObject SmokeDamage;
    private float initialHP;
    private bool isDamagable = true;

    public float Life {
        set {
            if (value > 0f) {
                initialHP = value;
                ResetHP();
            }
        }
    }

    public ShipMainController ShipMainController {
        set { ShipController = value; }
    }

    private void Awake() {
        initialHP = HP;
    }

    private void OnEnable() {
        isDamagable = true;
        SmokeDamage.SetActive(false);
        ResetHP();
    }

    public void MakeShipInvincible() {
        isDamagable = false;
    }

    public void MakeShipDamagable() {
        isDamagable = true;
    }

    public bool ApplyDamage(float Damage) {
        if (!isDamagable || ShipController.IsShipDying()) {
            return false;
        }
        HP -= Damage;
        // The clamp keeps HP between 0 and the maximum, so negative damage cannot heal past full.
        HP = Mathf.Clamp(HP, 0f, initialHP);

        if(HP == 0) {
            if (!ShipController.IsShipDying()) {
                ShipController.DestroyShip();
                ChangeUI();
                return true;
            }
        } else if(HP <= (int) (initialHP * 0.5f)) {
            SmokeDamage.SetActive(true);
        } else {
            SmokeDamage.SetActive(false);
        }

        ChangeUI();
        return false;
    }

    public void ResetHP() {
        SmokeDamage.SetActive(false);
        HP = initialHP;
        ChangeUI();
    }

    private void ChangeUI() {
        if(UiElement != null) {
            UiElement.SetUIMeter(HP / initialHP);
        }
    }
}
