/*
 * Spawns a single object a short time after the spawner is enabled, at a random point inside the
 * LimitBox volume, with a random scale. The object is re-parented next to the spawner and removed
 * after a set lifetime. Start works out the box bounds. OnEnable starts the CreatObj coroutine
 * once, and its first wait lets Start finish before the bounds are read.
 */
using System.Collections;
using JALLERO.Stero;
using UnityEngine;

namespace Games_tss_005
{
    public class CreatModel_A : MonoBehaviour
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
        /// Uses LimitBox's local scale as its full size. The y range is lowered by one unit: a box
        /// at y = 0 with scale y = 4 gives min_y = -3 and max_y = 1.
        /// </summary>
        void Start()
        {
            min_x = LimitBox.transform.position.x - LimitBox.transform.localScale.x / 2;
            max_x = LimitBox.transform.position.x + LimitBox.transform.localScale.x / 2;
            min_y = LimitBox.transform.position.y - LimitBox.transform.localScale.y / 2 - 1;
            max_y = LimitBox.transform.position.y + LimitBox.transform.localScale.y / 2 - 1;
            min_z = LimitBox.transform.position.z - LimitBox.transform.localScale.z / 2;
            max_z = LimitBox.transform.position.z + LimitBox.transform.localScale.z / 2;
        }
        void OnEnable()
        {
            //开启协程
            StartCoroutine(CreatObj(0.1f, 10f));
        }
        private void Update()
        {

        }

        #region
        /// <summary>
        /// delay_time is the wait before spawning and del_time is the lifetime of the spawned
        /// object; OnEnable passes 0.1 s and 10 s.
        /// </summary>
        public IEnumerator CreatObj(float delay_time, float del_time)
        {
            // OnEnable runs before Start, so this wait is what lets the min/max bounds be computed
            // before they are read below.
            yield return new WaitForSeconds(delay_time);

            if (QiqiuPrefabs != null && QiqiuPrefabs.Length > 0)
            {
                //如果有多个钢球，那么随机产生其中之一
                int c = Random.Range(0, QiqiuPrefabs.Length);
                GameObject gangqiu = Instantiate(QiqiuPrefabs[c]);
                Rigidbody2D r2 = gangqiu.GetComponent<Rigidbody2D>();
                //定义钢球大小
                float qiuScale = Random.Range(ScaleMin, ScaleMax);
                //定义钢球速度
                UnityEngine.Random.Range(SpeedMin, SpeedMax);
                //定义钢球最初出现的位置，
                Vector3 p = new Vector3(Random.Range(min_x, max_x), Random.Range(min_y, max_y), Random.Range(min_z, max_z));
                int dir = Random.Range(0, 2);
                gangqiu.transform.position = p;
                //随机最大最小定义气泡缩放
                gangqiu.transform.localScale = gangqiu.transform.localScale * qiuScale;
                // Placing it under the spawner's parent rather than under the spawner keeps it in
                // the same hierarchy branch as this object.
                gangqiu.transform.SetParent(transform.parent);
                // The prefab must carry a Stero2D component, or this line throws a
                // NullReferenceException.
                gangqiu.GetComponent<Stero2D>().steroSide = JALLERO.Stero.SteroSide.Right;
                if (gangqiu != null)
                {
                    // Schedules removal del_time seconds later; a caller passing 10 keeps each
                    // object alive for 10 s.
                    Destroy(gangqiu, del_time);
                }

            }



        }
        #endregion


    }
}
