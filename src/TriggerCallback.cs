using UnityEngine;

/// <summary>
/// Base hook that CollectableInScene calls with the collecting transform; subclasses override
/// Callback, and this default only logs.
/// </summary>
public class TriggerCallback : MonoBehaviour {

	public virtual void Callback(Transform tr) {
		Debug.Log ("Just a dumb Callback");
	}
}
