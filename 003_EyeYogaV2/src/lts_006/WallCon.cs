using UnityEngine;

namespace lts_006
{
    /// <summary>
    /// A wall the ball reaches: the ball is removed, a new ball is made at the spawn point and a
    /// life is taken away; the last life ends the game.
    /// </summary>
    public class WallCon : MonoBehaviour
    {
        private WaterCon wc;
        public GameObject player;
        public Transform point;


        private void OnTriggerEnter(Collider other)
        {
            if (WaterCon.instance.isOver) {
                return;
            }
            if (other.gameObject.tag == "Player")
            {
                Destroy(other.gameObject);
                GameObject p = Instantiate(player, point.position, Quaternion.identity);
                p.transform.SetParent(GameObject.Find("main").transform);

               // wc is assigned here but not read.
               wc= GameObject.Find("GameController").GetComponent<WaterCon>();
                WaterCon.instance.TimesSub();
            }
        }

    }
}
