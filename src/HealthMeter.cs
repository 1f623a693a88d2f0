/*
 * Sets a health bar at once and eases a damage bar after it over TimeToDamage seconds; it also
 * swaps the life display for an indicator.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthMeter : MonoBehaviour {

	#region Inspector values

	[SerializeField]
	private RectTransform HealthBar;

	[SerializeField]
	private RectTransform DamageBar;

	[SerializeField]
	private float TimeToDamage;

	[SerializeField]
	private GameObject LifeUI;

	[SerializeField]
	private GameObject Gizmos;

	[SerializeField]
	private RectTransform gizmosRect;

	#endregion

	private float counter;

	private Vector3 currentScale;

	private void LateUpdate () {

		// The counter reaches 1 after TimeToDamage seconds; letting it run to 1.1 ensures one
		// frame at or past 1, where Lerp clamps and the damage bar lands exactly on the health
		// bar.
		if (counter <= 1.1f) {

			DamageBar.localScale = Vector3.Lerp(currentScale, HealthBar.localScale, counter);
			counter += Time.deltaTime / TimeToDamage;

		}

	}

	public void SetPercentageOfHealth (float percentage) {

		HealthBar.localScale = new Vector3(percentage, 1f, 1f);
		currentScale = DamageBar.localScale;
		counter = 0;

	}

	void OnDisable () {
		SetPercentageOfHealth (1f);
	}

	public void SetStatusOfLifeUI (bool stat) {

		if (LifeUI == null)
			return;
 		
		LifeUI.SetActive (stat);

		Gizmos.SetActive (!stat);
	}

	public void SetRotationOfGizmos (Quaternion rot) {

		if (gizmosRect != null)
			gizmosRect.rotation = rot;
	}

}
