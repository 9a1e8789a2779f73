/*
 * Moves a leaf along its local −x at the speed set by CreateLotusLeafs, lets the ball ride on it,
 * and removes the leaf when it touches a "wall" object.
 */
using UnityEngine;
using JALLERO.Stero;

namespace lts_006
{
    public class LotusInfo : MonoBehaviour
    {
        public Stero2D lotus;
        public float speed;
        public void SetSeedAndOffset(float seed, float offset)
        {
            speed = seed;
            lotus.offset = offset;
        }
        // Update is called once per frame
        void Update()
        {
            transform.Translate(new Vector3(-1, 0, 0) * Time.deltaTime * speed);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "wall")
            {
                Destroy(this.gameObject);
            }
            if (other.gameObject.tag == "Player")
            {

                // Parenting the ball to the leaf carries it along and keeps it away from
                // WaterCon.OnTriggerStay, which only removes balls parented to "main".
                // OnTriggerExit puts it back under "main".
                other.transform.parent = transform;
                other.transform.position = transform.GetChild(0).position;//初始球位置

                other.transform.localPosition += new Vector3(0, 0, 2);//为了把球方法usercontent里

            }
        }
        private void OnTriggerExit(Collider col)
        {
            col.transform.parent = GameObject.Find("main").transform;
        }
    }
}
