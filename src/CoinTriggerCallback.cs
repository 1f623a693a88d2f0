/*
 * Reacts to something touching a coin. Any toucher gets a pooled coin animation at the coin, but
 * only a toucher tagged PlayerTag earns a coin, the pickup sound and the OnScoreCoinUpdated event.
 */
using UnityEngine;

public class CoinTriggerCallback : TriggerCallback {
    [SerializeField] private string PlayerTag;

    public delegate void UpdateScoreCoin();
    public static event UpdateScoreCoin OnScoreCoinUpdated;

    public override void Callback(Transform tr) {
        var go_coinAnim = ObjectFactory.Instance.RequestObjectFromPoolCode("CoinAnim");
        CoinAnimation anim = go_coinAnim.GetComponent<CoinAnimation>();
        anim.PositionCoin(transform.position); 

        if (tr.CompareTag(PlayerTag)) {
            if (Globals.sscManager != null) {
                Globals.sscManager.AddCoin(1);
            }

            SoundManager.Instance.CallSound(SoundsEnum.PickupCoin, new Vector3(transform.position.x, transform.position.y, -10));

            if(OnScoreCoinUpdated != null) {
                OnScoreCoinUpdated();
            }
        }
    }
}
