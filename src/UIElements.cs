using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's UI references, read by Main and TutorialManager.
/// </summary>
[System.Serializable]
public class UIElements {
	public Button leftButton;
	public Button rightButton;
	public Button confirmButton;
	public InputField inputField;
	public Text scoreText;
	public Text coinText;
	public Text shipTitle;
	/// <summary>
	/// The six spec lines, in the order of Main's shipSpecString.
	/// </summary>
	public Text[] specTexts;
	public GameObject priceContainer;
	public Text priceText;
	public Text confirmButtonText;
	public Image fingerImage;
}

/// <summary>
/// One ship's spec strings as the carousel shows them.
/// </summary>
[System.Serializable]
public class ShipData {
	public string shipTitle;
	public string canonCount;
	public string range;
	public string damage;
	public string rotationSpeed;
	public string HP;
	public string maxSpeed;
}
