/*
 * Shows a given name on the assigned text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserName : MonoBehaviour {

	#region Inspector values

	[SerializeField]
	private Text PlayerNameText;

	#endregion

	public void SetPlayerName (string name) {

		PlayerNameText.text = name;

	}

}
