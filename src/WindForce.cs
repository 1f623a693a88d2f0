/*
 * Holds one inspector-set wind vector and exposes it read-only through the static Instance, which
 * is assigned in Awake.
 */
using UnityEngine;

public class WindForce : MonoBehaviour {
    public static WindForce Instance;

    [SerializeField]
    private Vector2 windDirection;
    public Vector2 WindDirection {
        get {
            return windDirection;
        }
    }
    void Awake() {
        Instance = this;
    }
}
