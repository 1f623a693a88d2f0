/*
 * Moves a ship along its own up axis at a speed held between 0 and MaxSpeed, turning it by
 * steering that axis toward a sideways push; a second transform, RotationShip, is only eased
 * between tilted and level.
 */
using UnityEngine;

public class ShipMovementController : MonoBehaviour {

	#region Inspector Values

	public float MaxSpeed;
	public float Acceleration;
	public float RotationSpeed;
	public float RotationFriction;
	public float MinClampSpeed = .6f;

	#endregion

	#region Private Values

	[SerializeField]
	private Transform ShipTranslate;

	[SerializeField]
	private Transform RotationShip;

	private float currentSpeed;

	protected Vector2 moveVector;
	protected Vector2 rotationVector;

	#endregion

	public void FrameMoveCall () {

		SetInitialForces();

		MoveShip();

		LogShipMovements();

	}

	private void SetInitialForces () {

		moveVector = ShipTranslate.up * currentSpeed;
		rotationVector = Vector2.zero; 

	}

	public void RevertRotation () {

		RotationShip.localRotation = Quaternion.Lerp(RotationShip.localRotation, Quaternion.Euler(new Vector3(0, 0, RotationShip.localEulerAngles.z)), Time.deltaTime * 3);

	}

	public void RotateToSide (bool Left) {

		// Turning above MinClampSpeed of top speed costs RotationFriction per call, while below it
		// the ship speeds up: MaxSpeed 10 with 0.6 sets the line at 6.
		rotationVector = ((Left ? 1 : -1) * ShipTranslate.right) * RotationSpeed;

		if(currentSpeed >= MaxSpeed * MinClampSpeed) {
			currentSpeed-= RotationFriction;
		} else {
			AccelerateShip();
		}

		RotateShip();

		AddRotationToGameObject(Left);

	}

	private void AddRotationToGameObject (bool Left) {

		RotationShip.localRotation = Quaternion.Lerp(RotationShip.localRotation, Quaternion.Euler(new Vector3(RotationShip.localEulerAngles.x, Left ? 20 : -20f, RotationShip.localEulerAngles.z)), Time.deltaTime * 3);

	}

	public void AccelerateShip () {

		currentSpeed += Acceleration;
		currentSpeed = Mathf.Clamp(currentSpeed, 0, MaxSpeed);

	}

	private void RotateShip () {

		Vector2 direction = moveVector + rotationVector;

		// Negating both arguments and adding 90 turns the ship's up axis onto direction: (1,0)
		// gives 180 + 90 = 270 degrees, whose up axis points along +x.
		float angle = Mathf.Atan2(-direction.y, -direction.x) * Mathf.Rad2Deg;

		ShipTranslate.localEulerAngles = new Vector3(ShipTranslate.localEulerAngles.x, ShipTranslate.localEulerAngles.y, angle + 90);

	}

	private void MoveShip () {

		ShipTranslate.Translate(moveVector * Time.deltaTime, Space.World);

	}


	private void LogShipMovements () {

	}

}
