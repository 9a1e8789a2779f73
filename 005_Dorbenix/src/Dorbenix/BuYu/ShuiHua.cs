/*
 * Destroys its own GameObject one second after Start, through a delayed call to DestroySelf.
 */
using UnityEngine;

namespace Dorbenix.BuYu
{
    public class ShuiHua : MonoBehaviour
    {
        void Start()
        {
            Invoke("DestroySelf", 1);
        }

        void DestroySelf()
        {
            Destroy(gameObject);
        }
    }
}
