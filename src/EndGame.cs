using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game-over screen, switched on when the player sinks. Shows the session's score and the coins
/// gained since StartCoinTracker, keeps a beaten high score and sends the "gameover" event.
/// </summary>
public class EndGame : MonoBehaviour {

	[SerializeField]
	private Text scoreText;
	[SerializeField]
	private Text coinsText;

	private int startBalance;
	private float startTime;

	/// <summary>
	/// CreateShips calls this at the battle's start while this object is still inactive, so it
	/// must not wait for Awake or Start.
	/// </summary>
	public void StartCoinTracker () {
		if (Globals.sscManager != null) {
			startBalance = Globals.sscManager.GetBalance ();
		}
		startTime = Time.time;
	}

	void OnEnable () {
		StoreScoreCoinManager sscManager = Globals.sscManager;
		int score = SessionScoreCoin.sessionInst.GetScore ();
		int coins = sscManager != null ? sscManager.GetBalance () - startBalance : 0;
		scoreText.text = score.ToString ();
		coinsText.text = coins.ToString ();

		if (sscManager != null && score > sscManager.GetHighScore ()) {
			sscManager.SetHighScore (score);
		}

		Dictionary<string, string> parameters = new Dictionary<string, string> ();
		parameters.Add (Globals.GA_SCORE, score.ToString ());
		parameters.Add (Globals.GA_DURATION, ((int) (Time.time - startTime)).ToString ());
		parameters.Add (Globals.GA_SHIP_HIT, SessionScoreCoin.sessionInst.GetHits ().ToString ());
		parameters.Add (Globals.GA_SHIP_SUNK, SessionScoreCoin.sessionInst.GetSkunk ().ToString ());
		parameters.Add (Globals.GA_COINS_GAINED, coins.ToString ());
		parameters.Add (Globals.GA_GAME_INDEX, (sscManager != null ? sscManager.GetGameIndex () : 0).ToString ());
		parameters.Add (Globals.GA_SHIP_TYPE, Globals.PlayerShipType.ToString ());
		GA.TrackEvent (Globals.GAE_GAMEOVER, parameters);
	}
}
