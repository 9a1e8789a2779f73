/*
 * Exposes the eat, game-over and level-up clips through a static instance set in Awake, which the
 * Player scripts read when they play sounds.
 */
namespace DaQiuChiXiaoQIu
{
    using UnityEngine;

    public class GameRes : MonoBehaviour
    {
        public AudioClip eatClip;
        public AudioClip overClip;
        public AudioClip upClip;

        public static GameRes instance;

        private void Awake()
        {
            instance = this;
        }
    }
}
