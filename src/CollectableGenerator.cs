/*
 * Spawns pooled collectables at random points in a circle around the world origin through a chain
 * of coroutines. An overlapped point retries at once. A successful spawn schedules the next one
 * after a delay that shrinks as more ships are in the map.
 */
using System.Collections;
using UnityEngine;

public class CollectableGenerator : MonoBehaviour {

	[SerializeField]
	private string  CallCode;
	[SerializeField]
    private Vector2 OffsetsMargins;
	[SerializeField]
	private float CenterDensity;
	[SerializeField]
	private float RadiusOfCircle;

	void Start () {
		StartCoroutine(SpawnCollectable(Random.Range(OffsetsMargins.x,OffsetsMargins.y)));
	}
		
	IEnumerator SpawnCollectable(float Time) {
		yield return new WaitForSeconds(Time);
		float randomAngle = Random.Range(0f,360f);
		Vector2 rotateVector = new Vector2(Mathf.Cos(randomAngle),Mathf.Sin(randomAngle));
		float percentage = Random.Range(0.0f,1.0f);
		// CenterDensity shapes the spread: with 1, p=0.25 gives 0.75 of the radius; with 2, the
		// result is 1-sqrt(0.25), which gives 0.5, pulling points toward the center.
		float vectorMagnitude = (1- Mathf.Pow(percentage,1/CenterDensity)) * RadiusOfCircle;
		rotateVector *= vectorMagnitude;

		if (!Physics2D.OverlapCircle (rotateVector, 0.1f)) {
			GameObject collectable = ObjectFactory.Instance.RequestObjectFromPoolCode (CallCode);
			if (collectable != null) {
				collectable.transform.position = rotateVector;
			}
			// For example, 10 ships in the map give a 3 second wait before the next spawn.
			StartCoroutine (SpawnCollectable (30f / ShipCounter.ShipInMap));
		} else
			StartCoroutine(SpawnCollectable(0f));

	}
}
