/*
 * Publishes the latest awakened instance statically, then in Start moves itself under the object
 * named "119TianSeYouXiPrefab", which must exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TeldaVel.DrawingAndColoring.Logic.TianSeYouXi
{
    [DisallowMultipleComponent]
    public class AudioSources : MonoBehaviour
    {
        public static AudioSources audioSourcesInstance;

        void Awake()
        {
            audioSourcesInstance = this;
        }

        private void Start()
        {
            this.transform.parent = GameObject.Find("119TianSeYouXiPrefab").transform;
        }
    }

}
