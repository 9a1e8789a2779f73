/*
 * Holds the sprites that make up one target and checks the player's picks among its child images
 * against them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dorbenix.TuXingFenJie
{
    public class IconTarget : MonoBehaviour
    {
        public List<Sprite> m_Icons;

        private void Start()
        {

        }

        private void Update()
        {

        }

        /// <summary>
        /// 检查选中的图片里面是否有相同的图片
        /// </summary>
        public bool ChechSelectTrue()
        {
            // Every child's toggle is cleared while picks are collected, even when the check then
            // fails. The picks pass if there are at least as many as m_Icons and each one is in
            // m_Icons: for a target {A, B}, picks A, B, C fail, while picks A, A pass because
            // duplicates are not rejected.
            TuXingFenJieImage[] images = GetComponentsInChildren<TuXingFenJieImage>();
            List<Sprite> temp = new List<Sprite>();

            for (int i = 0; i < images.Length; i++)
            {
                if (images[i].IsSelect)
                {
                    temp.Add(images[i].sprite);
                }
                images[i].ResetToggleIsOnToFalse();
            }
            if (temp.Count < m_Icons.Count)
            {
                return false;
            }
            for (int i = 0; i < temp.Count; i++)
            {
                if (!m_Icons.Contains(temp[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
