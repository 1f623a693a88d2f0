/*
 * Runs the ship-selection menu. Awake builds a user provider and hands its IDs to the analytics
 * config. Start creates or reuses the shared manager in Globals, places one instance per ship
 * prefab, wires the buttons and name field, and subscribes to score and coin events. Left and
 * right move the selection, pan the camera to that ship and refresh specs, price and the confirm
 * button. Confirm either starts a battle, with the tutorial first if it has not been shown, or
 * tries to buy the ship. OnDestroy, pause and quit all call the manager's quit/pause/scene-change
 * hook.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour {

	public GameObject cameraContainer;
	public UIElements uiElements;
	public GameObject[] shipPrefabs;
	public ShipDataContainer shipDataContainer;
	public FakeLoading fakeLoading;
	public Tutorial tutorial;
	public PopupPanel popupPanel;

	private StoreScoreCoinManager sscManager;
	private GameObject[] ships;
	/// <summary>
	/// Starts at 0, so Start shows the first ship.
	/// </summary>
	private int selectedShip;

	/// <summary>
	/// Created in Start only when the balance covers ship 1's price. Otherwise it stays null, which
	/// OnDestroy checks.
	/// </summary>
	private TutorialManager tutorialManager;

	private static string[] shipSpecString = new string[6] {
		"CANONS:", "RANGE:", "DAMAGE:", "TURN:", "HP:", "SPEED:"
	};

	void Awake () {
		Assets.Scripts.Framework.Services.UserService.UserProvider userProvider = new Assets.Scripts.Framework.Services.UserService.UserProvider ();
		userProvider.Awake ();
		userProvider.Start ();

		GAConfig config = new GAConfig ();
		config.SetApplicationId ("YOUR_APPLICATION_ID");
		config.SetUserId (userProvider.GetUserID ());
		config.SetIDFA (userProvider.GetIDFA ());
		config.SetApplicationVersion ("1.0.7");
		GA.Init (config);
	}

	void Start () {
		
		Application.targetFrameRate = 30;
		if (Globals.sscManager == null) {
			Globals.sscManager = new StoreScoreCoinManager ();
		}
		sscManager = Globals.sscManager;
		                               
		uiElements.leftButton.onClick.AddListener (OnClickLeft);
		uiElements.rightButton.onClick.AddListener (OnClickRight);
		uiElements.confirmButton.onClick.AddListener (OnClickConfirm);
		uiElements.inputField.onValueChanged.AddListener(OnNameChanged);

		// instantiate ships
		ships = new GameObject[shipPrefabs.Length];
		for (int i = 0; i < shipPrefabs.Length; i++) {
			ships [i] = Instantiate (shipPrefabs[i]);
			ships [i].transform.SetParent(transform);
			// Ship i sits at x = 10·i under this object, matching the camera pan to
			// selectedShip·10 in ChangeShip. For example, ship 2 is at x = 20.
			ships [i].transform.localPosition = new Vector3 (i * 10, 0, 0);
		}

		ChangeShip(selectedShip);

		SimpleBus.SubscribeGameEvent (GameEvent.UPDATE_SCORE, UpdateScore);
		SimpleBus.SubscribeGameEvent (GameEvent.UPDATE_COIN, UpdateCoin);
        
		uiElements.scoreText.text = sscManager.GetHighScore().ToString();
		uiElements.coinText.text = sscManager.GetBalance().ToString();
		uiElements.inputField.text = sscManager.GetUserName ();

		popupPanel.Initialize ();

		if (sscManager.HasBalance (sscManager.GetShipPrice (1))) {
			tutorialManager = new TutorialManager (uiElements);
		}
    }

	void UpdateScore (IDictionary<string, object> data) {
		uiElements.scoreText.text = data["score"].ToString();
	}

	void UpdateCoin (IDictionary<string, object> data) {
		uiElements.coinText.text = data ["coin"].ToString ();
	}

	void UpdateShipSpecs (int selectedShip) {
		// shipDataContainer.ships is indexed by the selection, so it needs an entry for every
		// prefab. Each spec line pairs a cyan label with a white, uppercased value.
		uiElements.shipTitle.text = shipDataContainer.ships[selectedShip].shipTitle.ToUpper();
		uiElements.specTexts[0].text = Utils.ColorTagString(shipSpecString[0], "00c5e2") + Utils.ColorTagString(shipDataContainer.ships[selectedShip].canonCount.ToUpper(), "ffffff");
		uiElements.specTexts[1].text = Utils.ColorTagString(shipSpecString[1], "00c5e2") + Utils.ColorTagString(shipDataContainer.ships[selectedShip].range.ToUpper(), "ffffff");
		uiElements.specTexts[2].text = Utils.ColorTagString(shipSpecString[2], "00c5e2") + Utils.ColorTagString(shipDataContainer.ships[selectedShip].damage.ToUpper(), "ffffff");
		uiElements.specTexts[3].text = Utils.ColorTagString(shipSpecString[3], "00c5e2") + Utils.ColorTagString(shipDataContainer.ships[selectedShip].rotationSpeed.ToUpper(), "ffffff");
		uiElements.specTexts[4].text = Utils.ColorTagString(shipSpecString[4], "00c5e2") + Utils.ColorTagString(shipDataContainer.ships[selectedShip].HP.ToUpper(), "ffffff");
		uiElements.specTexts[5].text = Utils.ColorTagString(shipSpecString[5], "00c5e2") + Utils.ColorTagString(shipDataContainer.ships[selectedShip].maxSpeed.ToUpper(), "ffffff");
	}

	void UpdatePriceText (IDictionary<string, object> data) {
		uiElements.priceContainer.SetActive(true);
		uiElements.priceText.text = "n/a";
	}

	void OnClickLeft(){
		if (selectedShip > 0) {
			selectedShip--;
			ChangeShip (selectedShip);
			// Landing on ship 0 or 1 by moving left steps the tutorial back. OnClickRight mirrors
			// this for ships 1 and 2.
			if (selectedShip == 0 || selectedShip == 1) {
				SimpleBus.PublishGameEvent(GameEvent.PREV_STEP, null);
			}
		}
	}

	void OnClickRight () {
		if (selectedShip < ships.Length - 1) {
			selectedShip ++;
			ChangeShip (selectedShip);
			if (selectedShip == 1 || selectedShip == 2) {
				SimpleBus.PublishGameEvent (GameEvent.NEXT_STEP, null);
			}
		}
	}

	void OnClickConfirm () {
		if (sscManager.IsShipAvailable(selectedShip)) {
			// Any index above 2 plays as type 2. Selecting ship 4 sets PlayerShipType to 2, while
			// the tracked ship_type keeps the real 4.
			Globals.PlayerShipType = selectedShip > 2 ? 2 : selectedShip;
			Globals.PlayerName = uiElements.inputField.text;
			Debug.Log ("BATTLE " + Globals.PlayerShipType);
			Dictionary<string, string> gaData = new Dictionary<string, string>();
			gaData.Add ("ship_type", selectedShip.ToString());
			gaData.Add ("game_index", sscManager.GetGameIndex().ToString());
			GA.TrackEvent ("battle_click", gaData);
			sscManager.SetUserName (uiElements.inputField.text);

			// tutorialShown is set only when the tutorial's completion callback runs, in the same
			// callback that opens the banner.
			if (!sscManager.tutorialShown) {
				tutorial.StartTutorial (() => {
					fakeLoading.BannerOpen();
					sscManager.tutorialShown = true;
				});
			} else {
				fakeLoading.BannerOpen();
			}
		} else {
			Debug.Log ("BUY");
			// On success the shop view and coin text refresh. On failure the purchase is only
			// logged.
			sscManager.PurchaseShip (selectedShip, () => PurchaseSuccess(), () => {
				Debug.Log ("Not enough coins");
			});

			// Two NEXT_STEP events go out for ship 1 right after the purchase call, whether or not
			// the purchase succeeded.
			if (selectedShip == 1) {
				SimpleBus.PublishGameEvent (GameEvent.NEXT_STEP, null);
				SimpleBus.PublishGameEvent (GameEvent.NEXT_STEP, null);
			}
		}
	}

	void OnNameChanged (string value) {
		// Writes the uppercased value back, so the name is uppercase on screen and when
		// OnClickConfirm reads it.
		uiElements.inputField.text = value.ToUpper ();
	}

	void PurchaseSuccess () {
		ChangeShip(selectedShip);
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("coin", sscManager.GetBalance());
		// Publishing this event reaches UpdateCoin, which reads the "coin" key.
		SimpleBus.PublishGameEvent(GameEvent.UPDATE_COIN, data);

		Dictionary<string, string> gaData = new Dictionary<string, string>();
		gaData.Add ("ship_type", selectedShip.ToString());
		gaData.Add ("game_index", sscManager.GetGameIndex().ToString());
		GA.TrackEvent ("ship", gaData);
	}

	void ChangeShip (int selectedShip) {
		// The pan to x = selectedShip·10 matches the layout from Start. For example, ship 3 pans
		// to x = 30 over 0.2 seconds.
		LeanTween.moveX(cameraContainer, selectedShip * 10, 0.2f).setEase(LeanTweenType.easeOutBack);
		UpdateShipSpecs (selectedShip);
		bool shipAvailable = sscManager.IsShipAvailable (selectedShip);	
		uiElements.priceContainer.SetActive(!shipAvailable);
		// The price text is filled in even when its container is hidden for an owned ship.
		uiElements.priceText.text = sscManager.GetShipPrice(selectedShip).ToString();
		// Confirm is enabled for an owned ship, or for an unowned one the balance can pay for. The
		// label reads BATTLE! or BUY! accordingly.
		uiElements.confirmButton.interactable = sscManager.HasBalance (sscManager.GetShipPrice (selectedShip)) || shipAvailable;
		uiElements.confirmButtonText.text = shipAvailable ? "BATTLE!" : "BUY!";
	}

	/// <summary>
	/// Removes the handlers added in Start and drops the bus subscriptions, so the bus keeps no
	/// delegates pointing at this destroyed object.
	/// </summary>
	void OnDestroy () {
		Debug.Log ("Destroy Popup Panel");
		uiElements.leftButton.onClick.RemoveAllListeners ();
		uiElements.rightButton.onClick.RemoveAllListeners ();
		uiElements.confirmButton.onClick.RemoveAllListeners ();
		uiElements.inputField.onValueChanged.RemoveAllListeners ();
		popupPanel.Destroy ();
		if (tutorialManager != null) {
			tutorialManager.Destroy ();
		}
		sscManager.OnApplicationQuitOrPauseOrSceneChange ();
		SimpleBus.UnSubscribeGameEvent (GameEvent.UPDATE_SCORE, UpdateScore);
		SimpleBus.UnSubscribeGameEvent (GameEvent.UPDATE_COIN, UpdateCoin);
	}

	void OnApplicationPause (bool isPaused) {
		if (isPaused) {
			sscManager.OnApplicationQuitOrPauseOrSceneChange ();
		}
	}

	void OnApplicationQuit () {
		sscManager.OnApplicationQuitOrPauseOrSceneChange ();
	}
}

[System.Serializable]
public class ShipDataContainer {
	/// <summary>
	/// Indexed by the selected ship in UpdateShipSpecs, in parallel with shipPrefabs.
	/// </summary>
	public ShipData[] ships;
}

[System.Serializable]
public class Seperator {}
