/*
 * Menu-scene tests that drive the UI through GameTest's Find and Click helpers and check the
 * store, the saved progress, the store tutorial, the connection banner, the event bus and the text
 * formatters. Most tests build a StoreScoreCoinManager with a chosen balance and put it in Globals
 * before loading scene 0, so the menu starts from that state. Progress is read back from the JSON
 * under SAVE_DATA in PlayerPrefs, and Restart reloads the menu so that a test can check what
 * survives a new run.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Framework.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest {

	/// <summary>
	/// Sets Globals.sscManager and returns it. Tests call it before Load, so the menu they load
	/// uses this balance and tutorial flag. Passing true skips the intro panels that ConfirmButton
	/// shows otherwise.
	/// </summary>
	static StoreScoreCoinManager Manager (int coins, bool tutorialShown = false) {
		Globals.sscManager = new StoreScoreCoinManager ();
		Globals.sscManager.AddCoin (coins);
		Globals.sscManager.tutorialShown = tutorialShown;
		return Globals.sscManager;
	}

	static GameData Saved () {
		// The "{}" default makes a missing save read as an empty GameData, not a failure.
		return Json.Deserialize<GameData> (PlayerPrefs.GetString ("SAVE_DATA", "{}"));
	}

	static void Back () {
		Click ("LeftButton");
	}

	[Fact]
	public void J1_CarouselShowsEachShipAndItsPrice () {
		Load (0);
		Assert.Equal ("CARRACK", TextOf ("ShipTitle"));
		Assert.Equal ("BATTLE!", TextOf ("ConfirmButtonText"));
		Assert.False (Shown ("PriceContainer"));
		Click ("RightButton");
		Wait (0.5f);
		Assert.Equal ("GALLEON", TextOf ("ShipTitle"));
		Assert.Equal ("<color=#00c5e2>CANONS:</color><color=#ffffff>3</color>", TextOf ("Spec0"));
		Assert.Equal ("<color=#00c5e2>SPEED:</color><color=#ffffff>2.5</color>", TextOf ("Spec5"));
		// The galleon costs 150. J2 and J6 start with 200 coins, so they expect 50 left after
		// buying it.
		Assert.Equal ("150", TextOf ("PriceText"));
		Assert.Equal ("BUY!", TextOf ("ConfirmButtonText"));
		Assert.False (Find<Button> ("ConfirmButton").interactable);
		// Moving one ship to the right in the carousel puts the camera container at x = 10,
		// checked to two decimal places.
		Assert.Equal (10f, Find<Transform> ("CameraContainer").position.x, 2);
		Back ();
		Assert.Equal ("CARRACK", TextOf ("ShipTitle"));
	}

	[Fact]
	public void J2_BuyingAShipPaysItsPriceAndOwnsIt () {
		StoreScoreCoinManager manager = Manager (200, true);
		Load (0);
		Click ("RightButton");
		Click ("ConfirmButton");
		Assert.Equal (50, manager.GetBalance ());
		Assert.True (manager.IsShipAvailable (1));
		Assert.Equal ("50", TextOf ("CoinText"));
		Assert.Equal ("BATTLE!", TextOf ("ConfirmButtonText"));
		Assert.Equal ("1", Tracked ("ship").Single () ["ship_type"]);
	}

	[Fact]
	public void J3_NameIsUpperCaseSavedAndShownOverThePlayersShip () {
		Load (0);
		// Lower-case input is read back in upper case, and the name is kept in that form.
		Find<InputField> ("NameField").text = "captain";
		Assert.Equal ("CAPTAIN", Find<InputField> ("NameField").text);
		Click ("ConfirmButton");
		// A fresh manager has tutorialShown false, so confirm opens two intro panels before the
		// battle is joined.
		Click ("TutorialButton");
		Click ("TutorialButton");
		Wait (10);
		Assert.Equal ("CAPTAIN", Saved ().userName);
		Restart ();
		// Restart checks that the saved name is shown in a new run. This time confirm goes
		// straight to the banner, because tutorialShown was saved.
		Assert.Equal ("CAPTAIN", Find<InputField> ("NameField").text);
		Find<InputField> ("NameField").text = "mate";
		Click ("ConfirmButton");
		Assert.Equal ("MATE", Globals.sscManager.GetUserName ());
		Wait (10);
		Assert.Equal ("Battle", SceneManager.GetActiveScene ().name);
		Assert.Equal ("MATE", Commands.ShipName (Player ()));
	}

	[Fact]
	public void J4_ConfirmShowsTheIntroThenTheBannerJoinsTheBattle () {
		Load (0);
		Click ("ConfirmButton");
		Assert.True (Shown ("TutorialPanel0"));
		Click ("TutorialButton");
		Assert.True (Shown ("TutorialPanel1"));
		Assert.Equal ("OK", TextOf ("TutorialButtonText"));
		Click ("TutorialButton");
		Assert.True (Globals.sscManager.tutorialShown);
		// The proxy server answers 200 while Online is true, so after 1.5 s the check has passed
		// and the banner moves on to looking for a room.
		Assert.Equal ("CHECKING FOR ACTIVE NETWORK CONNECTION...", TextOf ("StatusText"));
		Wait (1.5f);
		Assert.False (Shown ("Tutorial"));
		Assert.True (Find<CircleLoader> ("Loader").animating);
		Assert.NotEqual (0f, Find<Transform> ("LoaderWheel").eulerAngles.z);
		Assert.Equal ("LOOKING FOR A ROOM...", TextOf ("StatusText"));
		Wait (8);
		Assert.Equal ("Battle", SceneManager.GetActiveScene ().name);
		Assert.Single (Tracked ("start"));
	}

	[Fact]
	public void J5_StoreTutorialLeadsToTheFirstPurchase () {
		Manager (150, true);
		Load (0);
		// A balance of exactly 150, the galleon's price, is enough to open the store tutorial
		// popup.
		Assert.Equal ("YOU HAVE ENOUGH GOLD TO BUY A NEW SHIP! LET'S BUY IT!", TextOf ("PopupMessage"));
		Click ("PopupClose");
		Assert.False (Shown ("Popup"));
		Assert.True (Shown ("Finger"));
		// The finger sits 30 units to the right of RightButton, then 20 units above ConfirmButton.
		// Both offsets are compared exactly.
		Assert.Equal (Find<Transform> ("RightButton").position + Vector3.right * 30, Find<Transform> ("Finger").position);
		Click ("RightButton");
		Assert.Equal (Find<Transform> ("ConfirmButton").position + Vector3.up * 20, Find<Transform> ("Finger").position);
		Click ("ConfirmButton");
		Assert.False (Shown ("Finger"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TUTORIAL_END"));
		// Steps 0 to 4 must each be tracked once, in order, by the time the purchase ends the
		// tutorial.
		Assert.Equal (new[] { "0", "1", "2", "3", "4" }, Tracked ("tutorial").Select (e => e ["tutorial_step"]));
	}

	[Fact]
	public void J6_ProgressIsSavedOnPauseAndQuitAndLoadedAtStart () {
		StoreScoreCoinManager manager = Manager (200, true);
		Load (0);
		manager.SetHighScore (42);
		Click ("RightButton");
		Click ("ConfirmButton");
		// Pausing saves the progress, so the balance of 200 - 150 = 50 is already stored before
		// any quit.
		Engine.SendPause (true);
		Assert.Equal (50, Saved ().balance);
		Restart ();
		Assert.Equal ("50", TextOf ("CoinText"));
		Assert.Equal ("42", TextOf ("ScoreText"));
		Click ("RightButton");
		Assert.Equal ("BATTLE!", TextOf ("ConfirmButtonText"));
		Assert.True (Globals.sscManager.tutorialShown);
		Find<InputField> ("NameField").text = "ann";
		Click ("ConfirmButton");
		// The scene change alone saves the new name and the two owned ships (the first two of
		// four); the test doesn't call Engine.Step.
		SceneManager.LoadScene (1);
		Assert.Equal (new[] { true, true, false, false }, Saved ().availableShips);
		Assert.Equal ("ANN", Saved ().userName);
	}

	[Fact]
	public void J7_UserIdIsMadeOnceAndConfiguresAnalytics () {
		Load (0);
		string id = PlayerPrefs.GetString ("userService_UserId");
		// The id is 32 lower-case hex characters. It is made once and, after Restart, read back
		// from PlayerPrefs rather than made again.
		Assert.Matches ("^[0-9a-f]{32}$", id);
		Assert.Equal (id, GA.Config.UserId);
		Assert.Equal ("", GA.Config.IDFA);
		Restart ();
		Assert.Equal (id, GA.Config.UserId);
	}

	[Fact]
	public void J8_SoundsPlayThroughThePoolAndTheSwitchIsKept () {
		Load (0);
		Click ("SoundButton");
		Assert.False (SoundManager.Instance.GetComponent<AudioSource> ().enabled);
		Restart ();
		Assert.False (SoundManager.Instance.IsAudioActive ());
		Click ("SoundButton");
		Assert.True (SoundManager.Instance.GetComponent<AudioSource> ().enabled);
		SceneManager.LoadScene (1);
		SoundManager.Instance.CallSound (SoundsEnum.ShipHit, new Vector3 (3, 4, 0));
		// Only one AudioSource should be playing, the pooled one that CallSound used. Its pitch is
		// random, so only its range is checked.
		AudioSource source = Engine.Objects.Select (g => g.GetComponent<AudioSource> ()).Single (s => s != null && s.isPlaying);
		Assert.Equal ("ShipHit", source.clip.name);
		Assert.Equal (0.8f, source.volume);
		Assert.InRange (source.pitch, 0.8f, 1.2f);
		Assert.Equal (new Vector3 (3, 4, 0), source.transform.position);
	}

	[Fact]
	public void J21_HelpersFormatTimesRanksAndUIPoints () {
		Load (0);
		// With the camera at z = -10, the world origin maps to the UI point (540, 500).
		Camera.main.transform.position = new Vector3 (0, 0, -10);
		Assert.Equal (new Vector3 (540, 500, 0), PositioningUtil.GetWorldToUIPoint (Vector3.zero));
		Assert.Equal (new Vector3 (540, 500, 0), PositioningUtil.GetUIToUIPoint (Vector3.zero));
		// 75.25 s in the "#0:00.0" format gives one minute, 15 seconds and one tenth.
		Assert.Equal ("1:15.2", Globals.FloatToTime (75.25f, "#0:00.0"));
		Assert.Equal ("21st", Globals.RankToReadable (21));
	}

	[Fact]
	public void J22_PauseClosesTheBannerAndSaves () {
		Manager (7, true);
		Load (0);
		Click ("ConfirmButton");
		Wait (1);
		// Pausing while the banner is open closes it and saves the balance. The Wait below checks
		// that no battle is loaded afterwards.
		Engine.SendPause (true);
		Assert.False (Shown ("LoadingBanner"));
		Assert.Equal (7, Saved ().balance);
		Wait (10);
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void StoreManagerPaysOnlyWithBalanceAndLoadsWhatItSaved () {
		StoreScoreCoinManager manager = Manager (100);
		List<string> calls = new List<string> ();
		// 100 coins can't buy the 150-coin ship, so only the fail callback runs. After adding 50,
		// the balance is exactly enough and falls to 0.
		manager.PurchaseShip (1, () => calls.Add ("ok"), () => calls.Add ("fail"));
		Assert.False (manager.IsShipAvailable (1));
		manager.AddCoin (50);
		manager.PurchaseShip (1, () => calls.Add ("ok"), () => calls.Add ("fail"));
		Assert.Equal (new[] { "fail", "ok" }, calls);
		// An empty name is saved and counts as a name change, yet the loaded manager reports "USER
		// NAME".
		manager.SetUserName ("");
		manager.IncreaseGameIndex ();
		manager.OnApplicationQuitOrPauseOrSceneChange ();
		// A new manager loads what OnApplicationQuitOrPauseOrSceneChange saved to PlayerPrefs.
		StoreScoreCoinManager loaded = new StoreScoreCoinManager ();
		Assert.Equal (0, loaded.GetBalance ());
		Assert.True (loaded.IsShipAvailable (1));
		Assert.Equal (1, loaded.GetGameIndex ());
		Assert.Equal ("USER NAME", loaded.GetUserName ());
		Assert.Single (Tracked ("player_name_change"));
	}

	[Fact]
	public void TutorialStepsBackResumesAtStepTwoAndEndsForGood () {
		Manager (150, true);
		Load (0);
		Click ("PopupClose");
		Click ("RightButton");
		Click ("RightButton");
		// Going right twice and back twice returns the finger to RightButton.
		Back ();
		Back ();
		Assert.Equal (Find<Transform> ("RightButton").position + Vector3.right * 30, Find<Transform> ("Finger").position);
		// After Restart the popup isn't shown again, and the tutorial resumes at the finger on
		// RightButton.
		Restart ();
		Assert.False (Shown ("Popup"));
		Assert.Equal (Find<Transform> ("RightButton").position + Vector3.right * 30, Find<Transform> ("Finger").position);
		Click ("RightButton");
		Click ("ConfirmButton");
		// Once the purchase has ended the tutorial, having enough gold again and even a NEXT_STEP
		// event show neither the popup nor the finger.
		Globals.sscManager.AddCoin (150);
		Restart ();
		SimpleBus.PublishGameEvent (GameEvent.NEXT_STEP, null);
		Assert.False (Shown ("Popup"));
		Assert.False (Shown ("Finger"));
	}

	[Fact]
	public void BusTakesNullDataAndHandlersThatLeaveWhilePublishing () {
		List<string> calls = new List<string> ();
		System.Action<Dictionary<string, object>> first = null;
		// The first handler unsubscribes itself while the bus is publishing. The second handler
		// must still run in that publish, and only the second runs in the next one.
		first = data => {
			calls.Add ("first " + (data == null));
			SimpleBus.UnSubscribeGameEvent (GameEvent.NO_CONNECTIVITY, first);
		};
		SimpleBus.SubscribeGameEvent (GameEvent.NO_CONNECTIVITY, first);
		SimpleBus.SubscribeGameEvent (GameEvent.NO_CONNECTIVITY, data => calls.Add ("second"));
		SimpleBus.PublishGameEvent (GameEvent.NO_CONNECTIVITY, null);
		SimpleBus.PublishGameEvent (GameEvent.NO_CONNECTIVITY, null);
		Assert.Equal (new[] { "first True", "second", "second" }, calls);
	}

	[Fact]
	public void BannerShowsTheErrorOfflineAndRefusesToCloseMidDrop () {
		Manager (0, true);
		Load (0);
		Click ("ConfirmButton");
		// While the connection check is running, the close button leaves the banner open.
		Click ("CloseButton");
		Assert.True (Shown ("LoadingBanner"));
		// The local server now answers 503, so the check fails with the error text and the loader
		// stops.
		Online = false;
		Wait (1.5f);
		Assert.Equal ("ERROR: CANNOT CONNECT TO INTERNET!", TextOf ("StatusText"));
		Assert.False (Find<CircleLoader> ("Loader").animating);
		Click ("CloseButton");
		Assert.False (Shown ("LoadingBanner"));
		// With the reachability flag set to NotReachable, the banner shows the same error without
		// the server's answer.
		Application.internetReachability = NetworkReachability.NotReachable;
		Click ("ConfirmButton");
		Wait (1.5f);
		Assert.Equal ("ERROR: CANNOT CONNECT TO INTERNET!", TextOf ("StatusText"));
	}

	[Fact]
	public void FloatToTimeFormsAndRanksFromElevenToThirteen () {
		// Each assert pins the exact output for one format. A format the method doesn't handle,
		// such as "mm:ss", returns "error".
		Assert.Equal ("15:25", Globals.FloatToTime (75.25f, "00.00"));
		Assert.Equal ("15:2", Globals.FloatToTime (75.25f, "#0.0"));
		Assert.Equal ("01:15", Globals.FloatToTime (75.25f, "#00:00"));
		Assert.Equal ("1:15.250", Globals.FloatToTime (75.25f, "0:00.000"));
		Assert.Equal ("error", Globals.FloatToTime (75.25f, "mm:ss"));
		// 11 to 13 and 111 take "th", even though 22 and 23 take "nd" and "rd".
		Assert.Equal (new[] { "11th", "12th", "13th", "111th", "22nd", "23rd", "4th" },
			new[] { 11, 12, 13, 111, 22, 23, 4 }.Select (Globals.RankToReadable));
	}
}
