/*
 * Exposes three inspector-assigned audio clips through a static instance that Awake points at the
 * latest loaded component.
 */
using UnityEngine;

namespace DaYuChiXiaoYu
{
    public class GameRes : MonoBehaviour
    {
        public static GameRes instance;

        public AudioClip eatClip;
        public AudioClip overClip;
        public AudioClip upClip;

        private void Awake()
        {
            instance = this;
        }
    }
}
