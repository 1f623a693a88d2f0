/*
 * Shows the latest booster message in upper case and clears it once MaxTime seconds pass without a
 * new one. It stays subscribed to Booster.OnMessageSent from Awake until OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBoosterText : MonoBehaviour {
    [SerializeField] private Text UIBoostText;
    [SerializeField] private float MaxTime;
    private float timeCounter;

    private void Awake() {
        Booster.OnMessageSent += BoosterListerner;
    }

    private void OnDestroy() {
        Booster.OnMessageSent -= BoosterListerner;
    }

    private void Update() {
        if (timeCounter < MaxTime) {
            timeCounter += Time.deltaTime;
        } else {
            UIBoostText.text = string.Empty;
        }
    }

    private void BoosterListerner(string code) {
        // Resetting the timer makes each new message stay visible for a full MaxTime.
        timeCounter = 0f;
        UIBoostText.text = code.ToUpper();
    }
}
