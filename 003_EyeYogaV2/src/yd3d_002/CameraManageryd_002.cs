/*
 * Animates the current camera and every camera beneath it to orthographic size 14 over half a
 * second using DOTween.
 */
using UnityEngine;
using DG.Tweening;

namespace yd3d_002
{
    public class CameraManageryd_002 : MonoBehaviour
    {

        public void ZoomIn()
        {
            float newSize = 14;
            BVController.CurrentCamera.GetComponent<Camera>().DOOrthoSize(newSize, 0.5f);
            // GetComponentsInChildren also returns the root's own Camera, so every camera ends at
            // the same size.
            foreach (var element in BVController.CurrentCamera.gameObject.GetComponentsInChildren<Camera>())
            {
                element.DOOrthoSize(newSize, 0.5f);
            }

        }

        public void ZoomOut()
        {

        }

    }
}
