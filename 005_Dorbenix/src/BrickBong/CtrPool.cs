using UnityEngine;

namespace BrickBong
{
    /// <summary>
    /// The prefabs that the pool spawns.
    /// </summary>
    public class CtrPool : MonoBehaviour
    {
        public static CtrPool instance;

        public GameObject pFxBallGet;

        private void Awake()
        {
            instance = this;
        }
    }
}
