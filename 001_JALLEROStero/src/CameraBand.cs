/*
 * Applies a cycling screen-space effect to the camera image, using shared materials held by
 * SteroController. OnEnable starts at MatStartIndex and sets up that material. Update moves to the
 * next material every bandTime seconds, wrapping to 0, and sets it up the same way. OnRenderImage
 * blits each frame through the material that mat_index currently selects.
 */
using StereoSDK;
using UnityEngine;
using UnityEngine.UI;

namespace JALLERO.Stero
{
    internal class CameraBand : MonoBehaviour
    {
        private int  mat_index;

        private float time_curr;
        private void Awake()
        {
        }

        void Start()
        {
        }

        private void OnEnable()
        {
            time_curr = 0;
            mat_index = SteroController.MatStartIndex;
            // Random.Range with int arguments excludes the upper bound, so type and color are each
            // 0 or 1, and color picks one of the first two colorCamera entries.
            var type = Random.Range(0, 2);
            var color = Random.Range(0, 2);
            SteroController.materialsCamera[mat_index].SetColor("_Color1", SteroController.colorCamera[color]);
            SteroController.materialsCamera[mat_index].SetFloat("_Type", type);
            SteroController.materialsCamera[mat_index].SetFloat("_E", SteroController.bandWidth);
            SteroController.materialsCamera[mat_index].SetFloat("_BandAlpha", SteroController.bandAlpha);
        }

        void Update()
        {
            time_curr += Time.deltaTime;
            if (time_curr >= SteroController.bandTime)
            {
                // Resetting to zero drops any time past bandTime, so each period restarts from the
                // frame that switched.
                time_curr = 0;
                if (mat_index == SteroController.materialsCamera.Count - 1)
                {
                    mat_index = 0;
                }
                else
                {
                    mat_index++;
                }
                var type = Random.Range(0, 2);
                var color = Random.Range(0, 2);
                SteroController.materialsCamera[mat_index].SetColor("_Color1", SteroController.colorCamera[color]);
                SteroController.materialsCamera[mat_index].SetFloat("_Type", type);
                SteroController.materialsCamera[mat_index].SetFloat("_E", SteroController.bandWidth);
                SteroController.materialsCamera[mat_index].SetFloat("_BandAlpha", SteroController.bandAlpha);
            }
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, SteroController.materialsCamera[mat_index]);
        }

    }
}
