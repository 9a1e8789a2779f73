/*
 * Rebuilds its child at startup: Start destroys a lone existing child, waits 0.3 seconds, then
 * instantiates prefab m under itself. Awake publishes the latest instance in a static field.
 */
using EyeYogaV2.Engine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace lts_001
{
    public class NewReplayerGame : MonoBehaviour
    {
        public static NewReplayerGame instance;
        public GameObject m;
        void Awake()
        {
            instance = this;
        }
        // Use this for initialization
        IEnumerator Start()
        {
            // Only exactly one child is removed; with zero or several children nothing is
            // destroyed.
            if (transform.childCount == 1)
            {
                Destroy(transform.GetChild(0).gameObject);
            }
            yield return new WaitForSeconds(0.3f);
            GameObject go = Instantiate(m);
            go.transform.SetParent(transform);
        }
    }
}
