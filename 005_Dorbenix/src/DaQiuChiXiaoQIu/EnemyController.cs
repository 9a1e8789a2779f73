/*
 * Spawns an Enemy every 0.3 seconds while the game runs, places it on one of four screen edges and
 * aims it at a different edge. Init must run first to cache the prefab from MainAction. Spawning
 * stops while MainAction.Instance.isOver is set.
 */
namespace DaQiuChiXiaoQIu
{
    using UnityEngine;

    public class EnemyController : MonoBehaviour
    {
        private float timer;
        private GameObject enemyObj;

        public void Init()
        {
            enemyObj = MainAction.Instance.enmyPre;
        }

        // Update is called once per frame
        private void Update()
        {
            if (MainAction.Instance.isOver) return;
            timer += Time.deltaTime;
            // Time accumulates across frames and resets on each spawn, so spawns keep a steady 0.3
            // second rhythm regardless of frame rate.
            if (timer >= 0.3f)
            {
                timer = 0;
                InstantiaEnemy();
            }
        }

        /// <summary>
        /// 生成一个预制
        /// </summary>
        public void InstantiaEnemy()
        {
            // Edge indices follow GetRandomPos: 0 right, 1 top, 2 left, 3 bottom.
            int index = UnityEngine.Random.Range(0, 4);
            Vector3 pos = GetRandomPos(index);
            var go = Instantiate(enemyObj, GameObject.Find("117DaQiuChiXiaoQiuPrefab").transform);
            var component = go.GetComponent<Enemy>();
            component.gameObject.transform.position = pos;

            int armindex = UnityEngine.Random.Range(0, 4);
            // A target on the start edge is swapped for the opposite edge, e.g. 1 becomes (1 + 2)
            // % 4 = 3, so every ball crosses the play area.
            if (armindex == index)
            {
                armindex += 2;
                armindex %= 4;
            }
            var arm = GetRandomPos(armindex);
            component.arm = arm;

            // Init runs after arm is set and reads the player's current size, so enemies spawned
            // later scale with the player.
            component.Init();
        }

        private Vector3 GetRandomPos(int i)
        {
            Vector3 pos = new Vector3();
            switch (i)
            {
                case 0:
                    // Integer Random.Range excludes its upper bound, so y here is a whole number
                    // from -10 to 9.
                    pos = new Vector3(15, UnityEngine.Random.Range(-10, 10), 0);
                    break;

                case 1:
                    // x is a whole number from -15 to 14 along the top edge.
                    pos = new Vector3(UnityEngine.Random.Range(-15, 15), 10, 0);
                    break;

                case 2:
                    pos = new Vector3(-15, UnityEngine.Random.Range(-10, 0), 0);
                    break;

                case 3:
                    pos = new Vector3(UnityEngine.Random.Range(-15, 15), -10, 0);
                    break;
            }
            return pos;
        }
    }
}
