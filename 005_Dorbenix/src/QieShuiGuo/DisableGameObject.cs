/*
 * Deactivates its own GameObject a set delay after each enable, cancelling the pending call if it
 * is disabled sooner.
 */
using UnityEngine;

namespace QieShuiGuo
{
    public class DisableGameObject : MonoBehaviour
    {
        public float delay;

        private void OnEnable()
        {
            Invoke("DisableObj", delay);
        }

        private void DisableObj()
        {
            gameObject.SetActive(false);
        }

        public void OnDisable()
        {
            CancelInvoke();
        }
    }

}
