using System.Collections;
using UnityEngine;

namespace sjjx_012
{
    /// <summary>
    /// Clearing a sweet: it is marked as clearing at once and removed after clearTime (its clear
    /// animation). Special sweets override Clear to clear more.
    /// </summary>
    public class ClearedSweet : MonoBehaviour
    {
        public float clearTime = 0.2f;
        public bool IsClearing { get; private set; }
        protected GameSweet sweet;

        private void Awake()
        {
            sweet = GetComponent<GameSweet>();
        }

        public virtual void Clear()
        {
            IsClearing = true;
            StartCoroutine(ClearCoroutine());
        }

        private IEnumerator ClearCoroutine()
        {
            yield return new WaitForSeconds(clearTime);
            Destroy(gameObject);
        }
    }
}
