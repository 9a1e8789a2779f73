/*
 * Spawns objects without end at random points inside the LimitBox volume, one each time a random
 * cooldown runs out. Each gets a random scale and a rightward impulse. Start works out the box
 * bounds before the first Update, and Update counts the cooldown down and spawns. Each object is
 * removed after 35 seconds.
 */
using UnityEngine;

namespace Games_tss_005
{
    public class CreatQipao : MonoBehaviour
    {
        [Tooltip("The prefabs that can be thrown")]
        public GameObject[] QiqiuPrefabs;
        [SerializeField]
        private float cooldown;
        [Tooltip("The minimum delay between throws in seconds")]
        public float DelayMin = 0.5f;
        [Tooltip("The maximum delay between throws in seconds")]
        public float DelayMax = 2;
        [Tooltip("定义最小缩放比例")]
        public float ScaleMin = 0.5f;
        [Tooltip("定义最大缩放比例")]
        public float ScaleMax = 1f;
        [Tooltip("定义最小速率比例")]
        public float SpeedMin = 0.5f;
        [Tooltip("定义最大速率比例")]
        public float SpeedMax = 1f;
        [Tooltip("定义气泡产生的范围")]
        public GameObject LimitBox;
        private float min_x;
        private float max_x;
        private float min_y;
        private float max_y;
        private float min_z;
        private float max_z;

        /// <summary>
        /// Centre ± half the local scale on each axis, with no vertical shift: a box at x = 2 with
        /// scale x = 6 gives x from -1 to 5.
        /// </summary>
        void Start()
        {
            min_x = LimitBox.transform.position.x - LimitBox.transform.localScale.x / 2;
            max_x = LimitBox.transform.position.x + LimitBox.transform.localScale.x / 2;
            min_y = LimitBox.transform.position.y - LimitBox.transform.localScale.y / 2;
            max_y = LimitBox.transform.position.y + LimitBox.transform.localScale.y / 2;
            min_z = LimitBox.transform.position.z - LimitBox.transform.localScale.z / 2;
            max_z = LimitBox.transform.position.z + LimitBox.transform.localScale.z / 2;
        }
        /// <summary>
        /// If cooldown begins at 0 or less, the first object spawns on the first frame.
        /// </summary>
        private void Update()
        {
            //当cooldown时间过去后
            cooldown -= Time.deltaTime;
            // The cooldown is reset rather than added to, so at most one object spawns per frame
            // even after a long frame.
            if (cooldown <= 0)
            {
                //重置冷却时间
                cooldown = Random.Range(DelayMin, DelayMax);
                //定义钢球资源不为空
                if (QiqiuPrefabs != null && QiqiuPrefabs.Length > 0)
                {
                    //如果有多个钢球，那么随机产生其中之一
                    int c = Random.Range(0, QiqiuPrefabs.Length);
                    GameObject gangqiu = Instantiate(QiqiuPrefabs[c]);
                    Rigidbody2D r2 = gangqiu.GetComponent<Rigidbody2D>();
                    //定义钢球大小
                    float qiuScale = Random.Range(ScaleMin, ScaleMax);
                    //定义钢球速度
                    float Speed = Random.Range(SpeedMin, SpeedMax);
                    //定义钢球最初出现的位置，
                    Vector3 p = new Vector3(Random.Range(min_x, max_x), Random.Range(min_y, max_y), Random.Range(min_z, max_z));
                    int dir = Random.Range(0, 2);
                    gangqiu.transform.position = p;
                    //随机最大最小定义气泡缩放
                    gangqiu.transform.localScale = gangqiu.transform.localScale * qiuScale;
                    //添加未物理模拟状态，并赋予速度
                    if (r2 != null)
                    {
                        // The impulse is along +x only, with strength Speed in [SpeedMin,
                        // SpeedMax], 0.5 to 1 by default; prefabs without a Rigidbody2D stay where
                        // they spawn.
                        r2.AddForce(Vector2.right * Speed, ForceMode2D.Impulse);
                    }
                    if (gangqiu != null)
                    {
                        // A fixed 35-second lifetime keeps the number of live objects bounded by
                        // the spawn rate.
                        Destroy(gangqiu, 35f);
                    }
                }
            }
        }
    }
}
