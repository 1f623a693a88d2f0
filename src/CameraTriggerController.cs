/*
 * Registers objects with the matching tag with CameraController while they are inside this 2D
 * trigger, and removes them when they leave.
 */
using UnityEngine;

public class CameraTriggerController : MonoBehaviour {

	#region inspector values

	[SerializeField]
	private string TagToCompare;
		
	#endregion

	private void OnTriggerEnter2D (Collider2D other) {

		if (other.CompareTag(TagToCompare)) {
			CameraController.Instance.AddTransform(other.transform);
		}

	}

	private void OnTriggerExit2D (Collider2D other) {

		if (other.CompareTag(TagToCompare)) {
			CameraController.Instance.RemoveTransform(other.transform);
		}

	}

}
