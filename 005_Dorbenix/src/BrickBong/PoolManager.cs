/*
 * Hands out reusable copies of prefabs and hides them again after a delay. Spawn keeps one static
 * list per prefab and reactivates an inactive copy before making a new one. Despawn queues a timed
 * entry on a PoolManager that it creates on first use. That object's Update counts each entry down
 * and deactivates its copy, which returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrickBong
{
    /// <summary>
    /// Reuses inactive copies of a prefab; a despawned copy is hidden after its delay.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        private static PoolManager instance;
        /// <summary>
        /// Static, so the lists outlive any one PoolManager object; the prefab asset itself is the
        /// key.
        /// </summary>
        private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
        private readonly List<PoolTimeObject> despawns = new List<PoolTimeObject>();

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            List<GameObject> pool;
            if (!pools.TryGetValue(prefab, out pool))
            {
                pool = new List<GameObject>();
                pools[prefab] = pool;
            }
            // In Unity a destroyed copy, for example one lost with its scene, compares equal to
            // null, so such copies are dropped before the search.
            pool.RemoveAll(go => go == null);
            GameObject item = pool.Find(go => !go.activeSelf);
            if (item == null)
            {
                item = Instantiate(prefab, position, rotation);
                pool.Add(item);
            }
            item.transform.SetPositionAndRotation(position, rotation);
            item.SetActive(true);
            return item;
        }

        public static void Despawn(GameObject item, float time)
        {
            if (instance == null)
            {
                instance = new GameObject("PoolManager").AddComponent<PoolManager>();
            }
            instance.despawns.Add(new PoolTimeObject { instance = item, time = time });
        }

        private void Update()
        {
            // Walks backwards so RemoveAt does not shift entries that have not been visited yet in
            // this frame.
            for (int i = this.despawns.Count - 1; i >= 0; i--)
            {
                this.despawns[i].time -= Time.deltaTime;
                if (this.despawns[i].time <= 0)
                {
                    if (this.despawns[i].instance != null)
                    {
                        this.despawns[i].instance.SetActive(false);
                    }
                    this.despawns.RemoveAt(i);
                }
            }
        }
    }
}
