/*
 * Maps a world position to screen pixels through the main camera and rescales it to a 1080 by 1000
 * reference space with z set to 0; for example, x=1080 on a 2160-wide screen becomes 540.
 */
using UnityEngine;

public static class PositioningUtil {
    public static Vector3 GetWorldToUIPoint(Vector3 position) {
        Vector3 newPos = Camera.main.WorldToScreenPoint(position);
        newPos = new Vector3(newPos.x * 1080f / Screen.width, newPos.y * 1000f / Screen.height,0);

        return newPos;
    }

	public static Vector3 GetUIToUIPoint(Vector3 position) {
		Debug.Log (position);
		Vector3 newPos = Camera.main.WorldToScreenPoint(position);
		Debug.Log (newPos);
		newPos = new Vector3(newPos.x * 1080f / Screen.width, newPos.y * 1000f / Screen.height,0);
		Debug.Log (newPos);

		return newPos;
	}
}
