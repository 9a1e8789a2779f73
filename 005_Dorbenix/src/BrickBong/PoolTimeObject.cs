/*
 * Inspector-editable pair of a GameObject and a float time.
 */
using UnityEngine;

namespace BrickBong
{
    [System.Serializable]
    public class PoolTimeObject
    {
        public GameObject instance;
        public float time;
    }
}
