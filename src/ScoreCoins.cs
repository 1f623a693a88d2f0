/*
 * Keeps the score and coin labels current by redrawing them once at start and whenever coin, ship
 * or cannonball scripts raise their update event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCoins : MonoBehaviour
{
    [SerializeField]
    private Text score;
    [SerializeField]
    private Text coins;

    // Use this for initialization
    void Start ()
    {
        CoinTriggerCallback.OnScoreCoinUpdated += UpdateUI;
        CreateShips.OnScoreCoinUpdated += UpdateUI;
        CannonBallBehaviour.OnScoreCoinUpdated += UpdateUI;
        UpdateUI();
    }

    /// <summary>
    /// Unsubscribing stops the static events from calling into a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        CoinTriggerCallback.OnScoreCoinUpdated -= UpdateUI;
        CannonBallBehaviour.OnScoreCoinUpdated -= UpdateUI;
        CreateShips.OnScoreCoinUpdated -= UpdateUI;
    }

    private void UpdateUI()
    {
        score.text = SessionScoreCoin.sessionInst.GetScore().ToString();
        // Coins show only once Globals.sscManager exists; until then the label keeps its old text.
        if(Globals.sscManager != null)
        {
            coins.text = Globals.sscManager.GetBalance().ToString();
        }
    }
}
