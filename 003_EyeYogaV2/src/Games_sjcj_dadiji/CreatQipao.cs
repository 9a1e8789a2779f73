/*
 * Spawns random bubble prefabs at random intervals at random points inside a box taken from
 * LimitBox's position and scale. Each bubble is scaled by a random factor, parented under the
 * object named "main", pushed right by a random impulse and destroyed after 15 seconds. The box
 * bounds are computed once in Start, so moving or resizing LimitBox afterwards does not change
 * where bubbles appear.
 */
using UnityEngine;

namespace Games_sjcj_dadiji
{
    public class CreatQipao : MonoBehaviour
    {
        [Tooltip("The prefabs that can be thrown")]
        public GameObject[] QiqiuPrefabs;

        /// <summary>
        /// Seconds until the next spawn; it starts from the inspector value and counts down in
        /// Update.
        /// </summary>
        [SerializeField]
        private float cooldown;
        [Tooltip("The minimum delay between throws in seconds")]
        public float DelayMin = 0.5f;
        [Tooltip("The maximum delay between throws in seconds")]
        public float DelayMax = 2f;

        [Tooltip("定义气泡产生的范围")]
        public GameObject LimitBox;

        [Tooltip("定义最小缩放比例")]
        public float ScaleMin = 0.5f;
        [Tooltip("定义最大缩放比例")]
        public float ScaleMax = 1f;

        [Tooltip("定义最小速率比例")]
        public float SpeedMin = 0.5f;
        [Tooltip("定义最大速率比例")]
        public float SpeedMax = 1f;

        private float min_x;
        private float max_x;
        private float min_y;
        private float max_y;
        private float min_z;
        private float max_z;
        private void Start()
        {
            // Treats localScale as the box's full size centred on its position; position x 0 with
            // scale x 4 gives -2 to 2. This matches the world extents only if LimitBox's parents
            // are unscaled.
            min_x = LimitBox.transform.position.x - LimitBox.transform.localScale.x / 2;
            max_x = LimitBox.transform.position.x + LimitBox.transform.localScale.x / 2;
            min_y = LimitBox.transform.position.y - LimitBox.transform.localScale.y / 2;
            max_y = LimitBox.transform.position.y + LimitBox.transform.localScale.y / 2;
            min_z = LimitBox.transform.position.z - LimitBox.transform.localScale.z / 2;
            max_z = LimitBox.transform.position.z + LimitBox.transform.localScale.z / 2;
        }
        private void Update()
        {
            cooldown -= Time.deltaTime;

            if (cooldown <= 0)
            {
                // The delay is reset before the prefab check, so with no prefabs the timer keeps
                // cycling without spawning.
                cooldown = Random.Range(DelayMin, DelayMax);

                if (QiqiuPrefabs == null || QiqiuPrefabs.Length == 0)
                    return;

                int idx = Random.Range(0, QiqiuPrefabs.Length);

                GameObject obj = Instantiate(QiqiuPrefabs[idx]);
                // Looked up on every spawn; with no object named "main" in the scene this throws.
                obj.transform.SetParent(GameObject.Find("main").transform);
                Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();

                float scale = Random.Range(ScaleMin, ScaleMax);
                float speed = Random.Range(SpeedMin, SpeedMax);
                Vector3 Pos = new Vector3(Random.Range(min_x, max_x),
                                          Random.Range(min_y, max_y),
                                          Random.Range(min_z, max_z));
                int randomNum = Random.Range(0, 2);

              
                obj.transform.position = Pos;
                // Multiplies the prefab's own scale, so a prefab scale of 2 with a factor of 0.5
                // gives 1.
                obj.transform.localScale *= scale;

                if (rb != null)
                    rb.AddForce(Vector2.right * speed, ForceMode2D.Impulse);

                if (obj != null)
                {
                    // Each bubble removes itself 15 seconds after it spawns.
                    Destroy(obj, 15);
                }
            }
        }
    }
}
