/*
 * Shakes the object's local position. Shake picks a strength that falls with distance to the
 * caller and builds six random offsets that shrink toward the end. Update then blends through
 * them, a tenth of a second each, and resets the position to zero.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	#region Inspector values

	[SerializeField]
	private float MaxShakeValue;

	#endregion

	#region Singleton Instance

	public static CameraShake Instance;

	#endregion

	Vector3 [] randomPos;
	bool shake;
	float counter;
	int currentIndex;

	#region monobehaviour callbacks

	private void Awake () {
		Instance = this;
		randomPos = new Vector3[6];
	}

	#endregion

	public void Shake (Transform callerPos) {

		//Logic to determine initial value of the shake
		float size = ChooseShakeSize(callerPos);
		CalculatePositions (size);
		InitializeValues ();

	}

	float ChooseShakeSize (Transform callerPos) {

		// Strength drops by one per 100 units of distance: MaxShakeValue 2 at distance 50 gives
		// 1.5, and 200 or more gives 0.
		float size = MaxShakeValue - Vector3.Distance (transform.position, callerPos.position) / 100;

		size = Mathf.Clamp(size, 0, MaxShakeValue);

		return size;
	}

	void CalculatePositions (float size) {

		for (int i = 0; i < randomPos.Length; i++) {

			randomPos [i] = Random.insideUnitCircle * size * (randomPos.Length - i) / randomPos.Length;

		}

	}

	void InitializeValues () {

		shake = true;
		counter = 0;
		currentIndex = 0;

	}

	private void Update () {

		if (shake) {

			transform.localPosition = Vector3.Lerp (randomPos [currentIndex], randomPos [currentIndex + 1], counter);

			counter += Time.deltaTime / .1f;

			CheckCounter ();

		}

	}

	void CheckCounter () {
		
		if (counter > 1) {

			// Stopping at Length - 2 keeps currentIndex + 1 in range, so there are five blends in
			// all.
			if (currentIndex < randomPos.Length - 2) {
				
				currentIndex++;

			} else {
				
				shake = false;

				transform.localPosition = Vector3.zero;
			}

			counter = 0;
		}


	}



}
