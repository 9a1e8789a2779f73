/*
 * Scores a goal when the ball enters this trigger by calling WaterCon.ScoreSum and replacing the
 * ball with a new one at point under "main". Any other object whose collider enters is destroyed
 * as well.
 */
using UnityEngine;

namespace lts_006
{
    public class WinPoints : MonoBehaviour
    {
        /// <summary>
        /// 出生地
        /// </summary>
        public Transform point;
        /// <summary>
        /// player
        /// </summary>
        public GameObject player;

        private void OnTriggerEnter(Collider col)
        {
            if (col.gameObject.tag == "Player")
            {
                WaterCon.instance.ScoreSum();
                Destroy(col.gameObject);
                GameObject p = Instantiate(player, point.position, Quaternion.identity);
                p.transform.SetParent(GameObject.Find("main").transform);
            }
            Destroy(col.gameObject);
        }
    }
}
