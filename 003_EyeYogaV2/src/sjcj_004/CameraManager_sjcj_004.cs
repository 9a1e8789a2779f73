/*
 * Tweens the main camera's orthographic size with DOTween over half a second: to 14 to zoom in and
 * to 18.48 to zoom out.
 */
using UnityEngine;
using DG.Tweening;

namespace sjcj_004
{
    public class CameraManager_sjcj_004 : MonoBehaviour
    {
        private Camera mainCamera;

        private void Awake()
        {
            mainCamera = Camera.main;
        }

        /// <summary>
        /// 相机拉近
        /// </summary>
        public void ZoomIn()
        {
            mainCamera.DOOrthoSize(14, 0.5f);
        }
        /// <summary>
        /// 相机拉远
        /// </summary>
        public void ZoomOut()
        {
            mainCamera.DOOrthoSize(18.48f, 0.5f);
        }
    }
}
