/*
 * Deactivates its object TimeToDisable seconds after each enable, with stopping first so each
 * enable starts one fresh timer.
 */
using UnityEngine;
using System.Collections;

public class DisableTime : MonoBehaviour {

	[SerializeField]
	private float TimeToDisable;

	void OnEnable () {
		StopAllCoroutines ();
		StartCoroutine (DisableObject ());
	}

	IEnumerator DisableObject() {
		yield return new WaitForSeconds (TimeToDisable);
		gameObject.SetActive (false);
	}
}
