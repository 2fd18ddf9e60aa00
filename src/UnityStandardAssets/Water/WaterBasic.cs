/*
 * Every frame, in the editor too, moves the shared material's wave offset by elapsed time, wave
 * speed and wave scale, so every renderer using that material is affected.
 */
using UnityEngine;
namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour {
        
        private void Update() {
            Renderer renderer = GetComponent<Renderer>();
            if (!renderer) return;
            Material mat = renderer.sharedMaterial;
            if (!mat) return;

            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");

            float t = (Time.time/20.0f);
            Vector4 offsetClouds = waveSpeed*(t*waveScale);
            // Mathf.Repeat wraps each component into 0 to 1, so 2.3 becomes 0.3 and the offset
            // stays small as Time.time grows.
            Vector4 offsetClouds2 = new Vector4(Mathf.Repeat(offsetClouds.x, 1.0f), Mathf.Repeat(offsetClouds.y, 1.0f), Mathf.Repeat(offsetClouds.z, 1.0f), Mathf.Repeat(offsetClouds.w, 1.0f));
            
            mat.SetVector("_WaveOffset", offsetClouds2);
        }
    }
}
