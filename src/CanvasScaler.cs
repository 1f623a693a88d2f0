/*
 * Copies one Canvas's scale factor into a static at Start so any code can read it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScaler : MonoBehaviour
{
    [SerializeField]
    private Canvas Scaler;

    private static float scaleFactor = 1f;

    private void Start(){
        scaleFactor = Scaler.scaleFactor;
    }

    /// <summary>
    /// Returns 1 until Start has run.
    /// </summary>
    public static float GetCanvasScale(){
        return scaleFactor;
    }
}
