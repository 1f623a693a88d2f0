using UnityEngine;

public static class InputHandler {

	/** Returns if the touch was made at the left size of the screen */
	public static bool TurnLeftInput() {
		return SingleTouchPos () == 1;
	}

	/** Returns if the touch was made at the right screen size*/
	public static bool TurnRightInput() {
		return SingleTouchPos () == 2;
	}

	public static bool FireInput() {
		// Two touches fire. Steering then reads 0 because it needs exactly one touch.
		return Input.touchCount == 2;
	}

    /** Returns 0 - No reliable touch was made , 1 - Turn left, 2 - Turn right*/
	private static int SingleTouchPos() {
		if (Input.touchCount == 1) {
			Touch aTouch = Input.touches [0];

			// A touch exactly on the centre column steers neither way.
			if (aTouch.position.x < Screen.width / 2)
				return 1;
			else if (aTouch.position.x > Screen.width / 2)
				return 2;
		}
		return 0;
	}
	
}
