using UnityEngine;

/// <summary>
/// Makes count inactive copies of the prefab on Awake and hands out the free ones. A pooled object
/// goes back to the pool by deactivating itself.
/// </summary>
public class ObjectPool : MonoBehaviour {

	public GameObject prefab;
	public int count;

	private GameObject[] pool;

	void Awake () {
		pool = new GameObject[count];
		for (int i = 0; i < count; i++) {
			pool [i] = Instantiate (prefab);
			pool [i].SetActive (false);
		}
	}

	/// <summary>
	/// Activates and returns the first inactive object, or null when all are in use.
	/// </summary>
	public GameObject GetObjectInPool () {
		for (int i = 0; i < pool.Length; i++) {
			if (!pool [i].activeSelf) {
				pool [i].SetActive (true);
				return pool [i];
			}
		}
		return null;
	}
}
