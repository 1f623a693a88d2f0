/*
 * Holds static state shared across scenes: ship type, player name, the manager that Main creates
 * or reuses, and a pause flag. It also provides two formatting helpers and string keys for event
 * tracking. FloatToTime turns seconds into a clock string chosen by an exact format key.
 * RankToReadable adds an English ordinal suffix.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Globals {

	public static int PlayerShipType = 0;
    public static StoreScoreCoinManager sscManager;
	public static int ffaPlayerCount;
	public static bool isGamePaused = false;
	public static string PlayerName = "USER NAME";

	private static Dictionary<string, int> stuff;

	/// <summary>
	/// Any format key not listed in the switch returns "error".
	/// </summary>
	public static string FloatToTime(float toConvert, string format)
	{
		switch (format)
		{
			// Seconds-only keys wrap at 60 and put the fraction after a colon, not a dot. For
			// example, 75.25 with "00.00" gives floor 75 % 60 = 15 and 7525 % 100 = 25, so the
			// result is "15:25".
			case "00.0":
				return string.Format("{0:00}:{1:0}",
					Mathf.Floor(toConvert) % 60,
					Mathf.Floor((toConvert * 10) % 10));
			case "#0.0":
				return string.Format("{0:#0}:{1:0}",
					Mathf.Floor(toConvert) % 60,
					Mathf.Floor((toConvert * 10) % 10));
			case "00.00":
				return string.Format("{0:00}:{1:00}",
					Mathf.Floor(toConvert) % 60,
					Mathf.Floor((toConvert * 100) % 100));
			case "00.000":
				return string.Format("{0:00}:{1:000}",
					Mathf.Floor(toConvert) % 60,
					Mathf.Floor((toConvert * 1000) % 1000));
			case "#00.000":
				return string.Format("{0:#00}:{1:000}",
					Mathf.Floor(toConvert) % 60,
					Mathf.Floor((toConvert * 1000) % 1000));
			case "#0:00":
				return string.Format("{0:#0}:{1:00}",
					Mathf.Floor((toConvert / 60)),
					Mathf.Floor((toConvert) % 60));
			case "#00:00":
				return string.Format("{0:#00}:{1:00}",
					Mathf.Floor((toConvert / 60)),
					Mathf.Floor((toConvert) % 60));
			// Minute keys divide by 60 for minutes, with no wrap, and take the remainder for
			// seconds. For example, 125.5 gives minutes 2, seconds floor(5.5) = 5 and tenths 1255
			// % 10 = 5, so the result is "2:05.5".
			case "0:00.0":
				return string.Format("{0:0}:{1:00}.{2:0}",
					Mathf.Floor((toConvert / 60)),
					Mathf.Floor((toConvert) % 60),
					Mathf.Floor((toConvert * 10) % 10));
			case "#0:00.0":
				return string.Format("{0:#0}:{1:00}.{2:0}",
					Mathf.Floor((toConvert / 60)),
					Mathf.Floor((toConvert) % 60),
					Mathf.Floor((toConvert * 10) % 10));
			case "0:00.00":
				return string.Format("{0:0}:{1:00}.{2:00}",
					Mathf.Floor((toConvert / 60)),
					Mathf.Floor((toConvert) % 60),
					Mathf.Floor((toConvert * 100) % 100));
			case "#0:00.00":
				return string.Format("{0:#0}:{1:00}.{2:00}",
					Mathf.Floor((toConvert / 60)),
					Mathf.Floor((toConvert) % 60),
					Mathf.Floor((toConvert * 100) % 100));
			case "0:00.000":
				return string.Format("{0:0}:{1:00}.{2:000}",
					Mathf.Floor((toConvert / 60)),
					Mathf.Floor((toConvert) % 60),
					Mathf.Floor((toConvert * 1000) % 1000));
			case "#0:00.000":
				return string.Format("{0:#0}:{1:00}.{2:000}",
					Mathf.Floor((toConvert / 60)),
					Mathf.Floor((toConvert) % 60),
					Mathf.Floor((toConvert * 1000) % 1000));
		}
		return "error";
	}

	/// <summary>
	/// The teens 11–13 of each hundred take "th" before the last-digit rule, so 112 gives "112th"
	/// and 122 gives "122nd". Negative ranks give negative remainders, so they all get "th", and 0
	/// gives "0th".
	/// </summary>
	public static string RankToReadable(int rank) {
		int mod100 = rank % 100;
		if (mod100 >= 11 && mod100 <= 13) {
			return rank + "th";
		}
		int mod10 = rank % 10;
		if (mod10 == 1) {
			return rank + "st";
		} else if (mod10 == 2) {
			return rank + "nd";
		} else if (mod10 == 3) {
			return rank + "rd";
		} else {
			return rank + "th";
		}
	}

	/// <summary>
	/// GA_ entries are parameter keys and GAE_ entries are event names. Main and FakeLoading pass
	/// the same strings as literals rather than through these constants.
	/// </summary>
	public const string GA_SCORE = "score";
	public const string GA_DURATION = "duration";
	public const string GA_SHIP_HIT = "ship_hit";
	public const string GA_SHIP_SUNK = "ship_sunk";
	public const string GA_COINS_GAINED = "coins_gained";
	public const string GA_GAME_INDEX = "game_index";
	public const string GA_SHIP_TYPE = "ship_type";
	public const string GA_TUTORIAL_STEP = "tutorial_step";
	public const string GAE_BATTLE = "battle_click";
	public const string GAE_START = "start";
	public const string GAE_TUTORIAL = "tutorial";
	public const string GAE_GAMEOVER = "gameover";
	public const string GAE_SHIP = "ship";
	public const string GAE_PLAYER_NAME_CHANGE = "player_name_change";
}
