// The start: registers the two scenes with the engine stand-in, loads the menu and runs it from
// typed commands, one a line. It does the engine's part (frames, touches, clicks) and no more.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static void Main () {
		Scenes.Register ();
		UnityEngine.SceneManagement.SceneManager.LoadScene (0);
		Engine.Step ();
		Console.WriteLine ("commands: click NAME | type NAME TEXT | touch left|right|both|none | wait SECONDS | pause | resume | show | quit");
		string line;
		// The loop ends at end of input or when Execute returns false for quit. QuitRequested is
		// checked after every command, so a quit raised inside the game also ends the program.
		while ((line = Console.ReadLine ()) != null && Commands.Execute (line)) {
			if (Engine.QuitRequested) {
				Console.WriteLine ("the application quit");
				return;
			}
		}
		// A null line means input ran out without a quit command, so the quit is sent here. After
		// a typed quit, Execute has already sent it.
		if (line == null) {
			Engine.SendQuit ();
		}
	}
}

public static class Commands {

	/// <summary>
	/// Runs one typed command and prints what it did. Returns false on quit.
	/// </summary>
	public static bool Execute (string line) {
		// At most three parts are kept, so the text of a type command may contain spaces: "type
		// NameField Red Jack" gives type, NameField and "Red Jack".
		string[] words = line.Trim ().Split (new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		switch (words[0]) {
		case "click":
			if (words.Length > 1) {
				Click (words[1]);
				return true;
			}
			break;
		case "type":
			if (words.Length > 1) {
				InputField field = Find<InputField> (words[1]);
				if (field == null) {
					Console.WriteLine ("no input field " + words[1]);
				} else {
					// A type command with no text clears the field.
					field.text = words.Length > 2 ? words[2] : "";
					Console.WriteLine (words[1] + " reads " + field.text);
				}
				return true;
			}
			break;
		case "touch":
			if (words.Length > 1 && Touch (words[1])) {
				return true;
			}
			break;
		case "wait":
			float seconds;
			// The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
			if (words.Length > 1 && float.TryParse (words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				Engine.Run (seconds);
				return true;
			}
			break;
		case "pause":
		case "resume":
			// Both words share one case, and the bool tells pause (true) from resume (false).
			Engine.SendPause (words[0] == "pause");
			return true;
		case "show":
			Show ();
			return true;
		case "quit":
			Engine.SendQuit ();
			return false;
		}
		// A known word with a missing or unusable argument also ends up here, because its case
		// breaks out of the switch. The loop still continues.
		Console.WriteLine ("unknown command: " + line);
		return true;
	}

	/// <summary>
	/// The first object of that name active in the scene with a T component.
	/// </summary>
	public static T Find<T> (string name) where T : Component {
		// The order of Engine.Objects decides which of several same-named objects wins. Inactive
		// objects are skipped, so a button on a hidden panel cannot be found or clicked.
		foreach (GameObject go in Engine.Objects) {
			if (go.name == name && go.activeInHierarchy && go.GetComponent<T> () != null) {
				return go.GetComponent<T> ();
			}
		}
		return null;
	}

	public static void Click (string name) {
		Button button = Find<Button> (name);
		if (button == null) {
			Console.WriteLine ("no active button " + name);
		} else if (!button.interactable) {
			Console.WriteLine (name + " is not interactable");
		} else {
			button.onClick.Invoke ();
		}
	}

	static bool Touch (string side) {
		// The touches sit at a quarter and three quarters of the width, at mid height. On a 1080
		// by 1920 screen that is (270, 960) and (810, 960).
		float y = Screen.height / 2f;
		Vector2 left = new Vector2 (Screen.width * 0.25f, y), right = new Vector2 (Screen.width * 0.75f, y);
		switch (side) {
		case "left":
			Input.SetTouches (left);
			return true;
		case "right":
			Input.SetTouches (right);
			return true;
		case "both":
			Input.SetTouches (left, right);
			return true;
		case "none":
			Input.SetTouches ();
			return true;
		}
		// False makes Execute print the line as an unknown command.
		return false;
	}

	static void Show () {
		Console.WriteLine ("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		foreach (GameObject go in Engine.Objects) {
			if (!go.activeInHierarchy) {
				continue;
			}
			Text text = go.GetComponent<Text> ();
			InputField field = go.GetComponent<InputField> ();
			// A non-empty Text wins. Otherwise an InputField's content is shown in brackets, even
			// when it is empty.
			if (text != null && !string.IsNullOrEmpty (text.text)) {
				Console.WriteLine ("  " + go.name + ": " + text.text);
			} else if (field != null) {
				Console.WriteLine ("  " + go.name + ": [" + field.text + "]");
			}
			ShipBuilder ship = go.GetComponent<ShipBuilder> ();
			if (ship != null) {
				Vector3 pos = go.transform.position;
				// Heading is the z Euler angle to whole degrees. Health is the bar's x scale to
				// two decimals, read through the ship's marker.
				Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "  ship {0} {1} at ({2:0.0}, {3:0.0}) heading {4:0} health {5:0.00}",
					go.tag, ShipName (ship), pos.x, pos.y, go.transform.eulerAngles.z, HealthFill (ship)));
			}
		}
	}

	/// <summary>
	/// The ship's health bar marker, which UIMap keeps to itself.
	/// </summary>
	public static Transform Marker (ShipBuilder ship) {
		// UIRectTr is not public, so it is read by reflection through Scenes.FieldOf. The field
		// must already hold the marker's transform.
		return (Transform) Scenes.FieldOf (ship.UIMap, "UIRectTr").GetValue (ship.UIMap);
	}

	public static string ShipName (ShipBuilder ship) {
		return Scenes.Child (Marker (ship), "PlayerName").GetComponent<Text> ().text;
	}

	/// <summary>
	/// The fill is read from the HealthBar child's x scale, not from the Health component.
	/// </summary>
	public static float HealthFill (ShipBuilder ship) {
		return Scenes.Child (Marker (ship), "HealthBar").localScale.x;
	}
}
