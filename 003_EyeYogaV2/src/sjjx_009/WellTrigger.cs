/*
 * Destroys any object tagged "gofishing_fish" that enters this trigger, and logs every entry.
 */
using UnityEngine;

namespace sjjx_009
{
    public class WellTrigger : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            Debug.Log(" ----------- WellTrigger ----------- ");
            if (other.gameObject.CompareTag("gofishing_fish"))
            {
                Destroy(other.gameObject);
            }
        }
    }
}
