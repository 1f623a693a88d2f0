/*
 * Spins the object about its Z axis at RotSpeed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    [SerializeField]
    private float RotSpeed;

    private void LateUpdate()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * RotSpeed);
    }
}
