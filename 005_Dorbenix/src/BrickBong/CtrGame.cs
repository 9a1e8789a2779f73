using UnityEngine;

namespace BrickBong
{
    /// <summary>
    /// The game root; taken ball blocks move under it.
    /// </summary>
    public class CtrGame : MonoBehaviour
    {
        public static CtrGame instance;

        private void Awake()
        {
            instance = this;
        }
    }
}
