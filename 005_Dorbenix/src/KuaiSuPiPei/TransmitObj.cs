/*
 * Shrinks each item by level, so level 10 gives (50−10)/50 = 0.8, and matching() hands this object
 * to UIManager.matching.
 */
using UnityEngine;
namespace KuaiSuPiPei
{
    public class TransmitObj : MonoBehaviour
    {
        public void matching()
        {
            UIManager.Instance.matching(gameObject);
        }
        void Start()
        {
            float scale = (50 - UIManager.Instance.level) / 50f;
            transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
