/*
 * Holds the player's coins, high score, owned ships, game count and name. These are loaded from a
 * JSON string in PlayerPrefs when the manager is constructed and written back only when
 * OnApplicationQuitOrPauseOrSceneChange runs. Ship numbers index two four-entry arrays: ownership,
 * which is saved, and prices, which are fixed.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Framework.Util;
using UnityEngine;

public class StoreScoreCoinManager
{

	private const string SAVE_DATA_KEY = "SAVE_DATA";

	private int balance;
	private int highScore;
	private int gameIndex;
	public bool tutorialShown;

	private bool[] availableShips = new bool[4] { true, false, false, false };
	private int[] shipPrices = new int[4] { 0, 150, 2000, 10000 };

	private string userName = "USER NAME";

	public StoreScoreCoinManager()
	{
		LoadData();
	}

	public bool IsShipAvailable(int selectedShip)
	{
		return availableShips[selectedShip];
	}

	public int GetShipPrice(int selectedShip)
	{
		return shipPrices[selectedShip];
	}

	public int GetBalance()
	{
		return balance;
	}

	public int GetHighScore()
	{
		return highScore;
	}

	public void SetHighScore(int hgscore)
	{
		highScore = hgscore;
	}

	public void AddCoin(int amount)
	{
		balance += amount;
	}

	public bool HasBalance( int amount)
	{
		return balance >= amount;
	}

	public void IncreaseGameIndex () {
		gameIndex++;
	}

	public int GetGameIndex () {
		return gameIndex;
	}

	public string GetUserName () {
		return userName;
	}

	public void SetUserName (string value) {

		// Only an actual change is sent to analytics, tagged with the current game index.
		if (userName != value) {
			Dictionary<string, string> parameters = new Dictionary<string, string> ();
			parameters.Add ("game_index",  gameIndex.ToString());
			GA.TrackEvent ("player_name_change", parameters);
		}

		userName = value;
	}

	public void PurchaseShip(int selectedShip, Action successCallback, Action failCallback)
	{
		// Ships are numbered 0 to 3. With 200 coins, buying ship 1 at 150 marks it owned and
		// leaves 50, while ship 2 at 2000 calls failCallback and changes nothing.
		if (HasBalance(shipPrices[selectedShip]))
		{
			availableShips[selectedShip] = true;
			balance -= shipPrices[selectedShip];
			successCallback();

		}
		else
		{
			failCallback();
		}
	}

	private void SaveData()
	{
		GameData data = new GameData();
		data.availableShips = availableShips;
		data.balance = balance;
		data.highScore = highScore;
		data.tutorialShown = tutorialShown;
		data.gameIndex = gameIndex;
		data.userName = userName;

		string jsonSave = Json.Serialize(data);
		Debug.Log(jsonSave);

		PlayerPrefs.SetString(SAVE_DATA_KEY, jsonSave);
		PlayerPrefs.Save();
	}

	private void LoadData()
	{
		// The "-1" default marks a missing save, in which case a fresh GameData supplies the
		// starting values.
		string jsonSave = PlayerPrefs.GetString(SAVE_DATA_KEY, "-1");
		Debug.Log(jsonSave);
		GameData data = new GameData();

		if (jsonSave != "-1")
		{
			data = Json.Deserialize<GameData>(jsonSave);
		}

		// Ownership comes from the save, replacing the field's initial array.
		availableShips = data.availableShips;
		balance = data.balance;
		highScore = data.highScore;
		tutorialShown = data.tutorialShown;
		gameIndex = data.gameIndex;
		userName = string.IsNullOrEmpty(data.userName) ? "USER NAME" : data.userName;
	}

	public void OnApplicationQuitOrPauseOrSceneChange()
	{
		SaveData();
	}

}

/// <summary>
/// The saved shape; its initial values are what a first run starts with.
/// </summary>
[Serializable]
public class GameData
{
	public int balance;
	public int highScore;
	public bool tutorialShown;
	public int gameIndex;

	public bool[] availableShips = new bool[4] { true, false, false, false };
	public string userName = "USER NAME";
}
