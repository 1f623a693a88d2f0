/*
 * Clamps the camera each frame after other updates so that its whole view, not just its centre,
 * stays inside the rectangle between the two inspector corners.
 */
using UnityEngine;

public class CameraConstrains : MonoBehaviour {

	#region inspector values

	[SerializeField]
	private Vector2 CameraMovementBordersUpperLeft;

	[SerializeField]
	private Vector2 CameraMovementBordersLowerRight;

	[SerializeField]
	private Transform CameraTransform;

	[SerializeField]
	private Camera SceneCamera;

	#endregion

	void LateUpdate () {

		MoveCamera ();

		DebugMovableField();

	}

	private void DebugMovableField () {

	}

	private void MoveCamera () {

		Vector2 UpRight = SceneCamera.ViewportToWorldPoint (Vector2.zero);
		float dstToTop = Vector2.Distance(CameraTransform.position, new Vector2(CameraTransform.position.x, UpRight.y));
		float dstToRight = Vector2.Distance(CameraTransform.position, new Vector2(UpRight.x, CameraTransform.position.y));

		Vector3 clampedPos = CameraTransform.position;
		// Each range shrinks by the view's reach on that axis; borders x from -10 to 10 with a
		// reach of 4 allow x only from -6 to 6.
		clampedPos.x = Mathf.Clamp(clampedPos.x, CameraMovementBordersUpperLeft.x + dstToRight, CameraMovementBordersLowerRight.x - dstToRight);
		clampedPos.y = Mathf.Clamp(clampedPos.y, CameraMovementBordersLowerRight.y + dstToTop, CameraMovementBordersUpperLeft.y - dstToTop);

		CameraTransform.position = clampedPos;
	}
}
