/*
 * ZoomIn uses DOTween to tween the orthographic size of BVController.CurrentCamera and every
 * camera beneath it to 14 over half a second, so the stereo views change together. ZoomOut does
 * nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace welroro
{
    public class CameraManager_ : MonoBehaviour
    {
        Camera mainCamera;
        private void Awake()
        {

        }
        void Start()
        {
            
        }

        public void ZoomIn()
        {
            float endSize = 14;
            BVController.CurrentCamera.GetComponent<Camera>().DOOrthoSize(endSize, 0.5f);
            Camera[] allCamera = BVController.CurrentCamera.gameObject.GetComponentsInChildren<Camera>();
            foreach (var item in allCamera)
            {
                item.DOOrthoSize(endSize, 0.5f);
            }
        }

        public void ZoomOut()
        {
        }
    }
}
