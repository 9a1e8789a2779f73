/*
 * Spawns floating leaves from this point at a fixed interval. Each spawn picks one of two prefabs
 * at random and parents it under the "main" object. It also gives the leaf a speed from
 * WaterCon.speed and a stereo offset from BVController.changeDisPix, which LotusInfo uses to move
 * and draw it.
 */
using UnityEngine;
using JALLERO.Stero;

namespace lts_006
{
    public class CreateLotusLeafs : MonoBehaviour
    {
        public float lotusTime;
        /// <summary>
        /// 下方
        /// </summary>
        public float speedVec;
        private float lotusSpeed;
        public GameObject lotusLeafs, lotesLeafs2;

        private int index;

        float timer;

        void Awake()
        {
            // With WaterCon speed 2.2, a spawner right of x = 0 gives 0.55 and any other gives
            // −0.55. Because LotusInfo moves leaves along −x times speed, each side's leaves drift
            // toward the other side.
            if (transform.position.x > 0)
            {
                speedVec = 0.25f;
            }
            else
            {
                speedVec = -0.25f;
            }
            // Starting 0.1 seconds short of lotusTime makes the first leaf appear about 0.1
            // seconds after start.
            timer = lotusTime - 0.1f;
        }
        // Update is called once per frame
        void Update()
        {
            timer += Time.deltaTime;
            if (timer >= lotusTime)
            {
                timer = 0;
                // Range(0, 2) returns 0 or 1: 0 uses lotusLeafs with the full negative
                // changeDisPix offset, and 1 uses lotesLeafs2 with half of it.
                index = UnityEngine.Random.Range(0, 2);
                if (index % 2 == 0)
                {
                    GameObject lotus = Instantiate(lotusLeafs,
                        transform.position, Quaternion.identity);
                    lotus.transform.SetParent(GameObject.Find("main").transform);
                    LotusInfo li = lotus.GetComponent<LotusInfo>();

                    lotusSpeed = WaterCon.instance.speed * speedVec;
                        

                    li.SetSeedAndOffset(lotusSpeed, -BVController.changeDisPix);
                }
                else
                {
                    GameObject lotus = Instantiate(lotesLeafs2,
                        transform.position, Quaternion.identity);
                    lotus.transform.SetParent(GameObject.Find("main").transform);
                    LotusInfo li = lotus.GetComponent<LotusInfo>();

                   lotusSpeed = WaterCon.instance.speed * speedVec;
                        
                    li.SetSeedAndOffset(lotusSpeed, -BVController.changeDisPix / 2);
                }
            }
        }
    }
}
