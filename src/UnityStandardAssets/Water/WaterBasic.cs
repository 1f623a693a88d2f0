/*
 * Scrolls a water material's wave offset over time, in edit mode as well. It multiplies WaveSpeed
 * by _WaveScale and time/150, then wraps each component into the range 0 to 1. Because it writes
 * the shared material, every renderer using that material changes.
 */
using UnityEngine;


namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {


        private void LateUpdate()
        {
            Renderer renderer = GetComponent<Renderer>();
            // Without a renderer or material, the frame is skipped.
            if (!renderer)
            {
                return;
            }

            Material sharedMaterial = renderer.sharedMaterial;
            if (!sharedMaterial)
            {
                return;
            }

            Vector4 waveSpeed = sharedMaterial.GetVector("WaveSpeed");
            float waveScale = sharedMaterial.GetFloat("_WaveScale");

            float t = Time.time/150.0f;

            Vector4 offset4 = waveSpeed*(t*waveScale);
           
            // Repeat keeps each component from 0 up to but not including 1; for example, 2.3
            // becomes 0.3.
            Vector4 offsetClamped = new Vector4(Mathf.Repeat(offset4.x,1.0f), Mathf.Repeat(offset4.y,1.0f), 
                Mathf.Repeat(offset4.z,1.0f), Mathf.Repeat(offset4.w, 1.0f));

            sharedMaterial.SetVector("_WaveOffset", offsetClamped);
        }
    }
}
