/*
 * Destroys this reward object once NewController_sjjx_001 reports brickNum 0, or when it falls to
 * y -40 or lower.
 */
using UnityEngine;

namespace sjjx_001
{
    public class RewardController_sjjx_001 : MonoBehaviour
    {
        void Update()
        {
            if (NewController_sjjx_001.instance.brickNum == 0)
            {
                Destroy(this.gameObject);
            }
            if (this.transform.position.y <= -40) { 
                Destroy(this.gameObject);
            }
        }
    }
}
