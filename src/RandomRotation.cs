using UnityEngine;

public class RandomRotation : MonoBehaviour {

	/// <summary>
	/// Adds a random whole-degree turn of 0 to 179 about z on each enable, so turns add up across
	/// repeated enables.
	/// </summary>
	void OnEnable () {
		transform.eulerAngles += new Vector3(0,0,Random.Range(0,180));
	}
}
