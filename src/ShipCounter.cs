/*
 * Keeps one static count of the objects whose component is currently enabled.
 */
using UnityEngine;

public class ShipCounter : MonoBehaviour {
    private static int ShipCount = 0;
    public static int ShipInMap { get { return ShipCount; } }

    private void OnEnable() {
        ShipCount++;
    }

    private void OnDisable() {
        ShipCount--;
    }
}
