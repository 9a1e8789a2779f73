/*
 * Moves a ball by physics: it launches along the world position of one of the first four children
 * of the scene object forcesPoint, then keeps adding its own velocity as force while slower than
 * 30. Collisions with borad or wall(1) add an upward or downward push under the same speed limit,
 * and every collision plays the hit clip.
 */
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_001
{
    public class BollController_sjjx_001 : MonoBehaviour
    {
        private float lastPosY;
        private float nextPosY;
        private float lastPosX;
        private float nextPosX;
        public float dissx;
        public float dissy;
        private float timer;
        public List<Transform> forcesPosList;
        private Rigidbody rb;

        public AudioClip hitClip;
        public GameObject broad;
        void Awake()
        {        
            dissx = 0;
            dissy = 0;
            forcesPosList.Clear();
            rb = GetComponent<Rigidbody>();
            foreach (Transform t in GameObject.Find("forcesPoint").transform)
            {
                forcesPosList.Add(t);
            }
            lastPosX = this.transform.position.x;
            lastPosY = this.transform.position.y;
        }
        void Start()
        {
            // Range(0, 4) excludes 4, so forcesPoint needs at least four children; a child at (10,
            // 20, 0) gives a start velocity of (3, 6, 0).
            rb.velocity = forcesPosList[Random.Range(0, 4)].position * 0.3f;

        }

        // Update is called once per frame
        void Update()
        {


        }
        float timer1;
        private void FixedUpdate()
        {
            if (rb.velocity.magnitude < 30)
            {
                // Speed grows each physics step only while its magnitude is below 30.
                rb.AddForce(rb.velocity);
            }
        }
        float ny;
        float ly;
        private void OnCollisionEnter(Collision collision)
        {

            if (rb.velocity.magnitude < 30)
            {
                if (collision.transform.name == "borad")
                {
                    rb.AddForce(new Vector3(0, 40, 0));
                }
                else if (collision.transform.name == "wall(1)")
                {
                    rb.AddForce(new Vector3(0, -40, 0));
                }
            }
            AudioSource.PlayClipAtPoint(hitClip, this.transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
        }
    }
}
