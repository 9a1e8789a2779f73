/*
 * Each time the object is enabled, it points its Canvas at BVController's current camera, starts
 * BVController's timer and resets the last game score to 0.
 */
using UnityEngine;

namespace sjcj_003
{
    public class CanvasCon : MonoBehaviour
    {
        private Canvas can;//当前物体下的画布组件

        private void OnEnable()
        {
            can = gameObject.GetComponent<Canvas>();
            can.worldCamera = BVController.CurrentCamera;
            BVController.StartTime();
            EyeYogaV2.Engine.TreatManager.LastGameScore = 0;
        }
    }
}
