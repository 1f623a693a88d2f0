/*
 * Drifts its object each frame by the wind vector per second, scaled by EffectedPercentage from 0
 * (no drift) to 1 (full drift), in local space.
 */
using UnityEngine;

public class WindPositionEffected : MonoBehaviour {

    [SerializeField]
    [Range (0,1)]
    private float EffectedPercentage = 1;

    void LateUpdate () {
        transform.Translate(WindForce.Instance.WindDirection * Time.deltaTime * EffectedPercentage);
	}
}
