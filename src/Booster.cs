using UnityEngine;

/// <summary>
/// A pickup's callback that boosts the ship which took it. Only the player's pickups play the
/// power-up sound and show the booster's message.
/// </summary>
public abstract class Booster : TriggerCallback {
    public delegate void MessageSent(string message);
    public static event MessageSent OnMessageSent;

    [SerializeField] protected string PlayerTag;

    public override void Callback(Transform tr) {
        if (tr.CompareTag(PlayerTag)) {
            SoundManager.Instance.CallSound(SoundsEnum.PickupPowerUp, transform.position);
        }
        Boost(tr);
    }

    public abstract void Boost(Transform tr);

    protected void SetUIMessage(string message) {
        if (OnMessageSent != null) {
            OnMessageSent(message);
        }
    }

    protected void SendBoosterEvent(BoosterEffector effector, Transform tr) {
        if (tr.CompareTag(PlayerTag)) {
            SetUIMessage(effector.GetBoosterMessage());
        }
    }
}
