/*
 * Tracks the car through its checkpoints. OnEnable collects the Collider2D dots under Dots in
 * hierarchy order and disables the last one. Each trigger with the first remaining dot removes
 * that dot and plays clip[0], and the last dot is enabled once it alone remains. Clearing it ends
 * the game at level 11, or otherwise hides the UIManger and loads the next level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace ShuBiaoSaiChe
{
    public class Target : MonoBehaviour
    {
        /// <summary>
        /// 音源
        /// </summary>
        public AudioSource audioSource;
        /// <summary>
        /// 音效
        /// </summary>
        public AudioClip[] clip;
        public Transform Dots;
        /// <summary>
        /// 节点
        /// </summary>
        public List<Collider2D> dots;
        /// <summary>
        /// 关卡数
        /// </summary>
        public int level;
        private UIManger uIManger;
        private int index = 0;
        void Awake()
        {
            // The UIManger must be on this object or a parent.
            uIManger = GetComponentInParent<UIManger>();
        }

        private void Start()
        {
            audioSource.volume = BVController.UI.sound_sound;
        }

        private void OnEnable()
        {
            dots.Clear();
            foreach (var item in Dots.GetComponentsInChildren<Collider2D>())
            {
                dots.Add(item);
            }
            // Dots needs at least one Collider2D, or this index fails.
            dots[dots.Count - 1].enabled = false;

        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Only the first remaining dot counts, so touching a later one does nothing and
            // checkpoints must be passed in order.
            if (dots.Count > 0 && dots[0].gameObject == collision.gameObject)
            {
                dots.Remove(collision);
                audioSource.clip = clip[0];
                audioSource.Play();
                if (dots.Count == 1)
                {
                    dots[dots.Count - 1].enabled = true;
                }
                if (dots.Count == 0)
                {
                    if (level == 11)
                    {
                        uIManger.GameOver();
                        return;
                    }
                    uIManger.gameObject.SetActive(false);

                    // level is this level's number from 1, which is the next level's index.
                    exist.Instance.LoadLevel(level);
                }
            }
        }
    }
}
