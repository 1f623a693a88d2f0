/*
 * A camera variant that aims at the average position plus a lead ahead of the player along the
 * player's up axis, and eases toward the fixed size used when the player is alone.
 */
using UnityEngine;

public class SimpleCameraController : CameraController {

	[SerializeField]
	private float ForwardLookingDistance;

	protected override void Update()  {
		// With no active player the camera freezes where it is.
		if (PlayerShip == null || !PlayerShip.gameObject.activeInHierarchy)
			return;
		Vector3 pos = ReturnMedianVector ();
		Vector3 nextPos = new Vector3(pos.x,pos.y,transform.position.z) + PlayerShip.up * ForwardLookingDistance;
		transform.position = Vector3.Lerp(transform.position,nextPos, Time.deltaTime * TimeToChangeCameraPos);
		watchCamera.orthographicSize = Mathf.Lerp(watchCamera.orthographicSize, minOrthoSizeAlone,Time.deltaTime * TimeToChangeCameraPos);
		}

    /// <summary>
    /// Only the alone size is stored, because this variant never clamps a size.
    /// </summary>
    public override void SetSizes(float OrthoAloneSize, Vector2 MinMaxSize) {
        minOrthoSizeAlone = OrthoAloneSize;
    }
}
