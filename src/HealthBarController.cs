/*
 * A scene-wide instance, set in Awake, parents UI objects under its own transform, keeping their
 * local rather than world placement.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarController : MonoBehaviour {

	#region inspector values
		
	[SerializeField]
	private GameObject AllyHealth;

	[SerializeField]
	private GameObject EnemyHealht;

	#endregion

	#region singleton

	public static HealthBarController Instance;

	#endregion

	private void Awake () {

		Instance = this;

	}

	public void SaveObjectToUIHierarchy (Transform UIObject) {

		UIObject.SetParent(transform, false);

	}

}
