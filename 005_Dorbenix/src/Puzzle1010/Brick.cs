/*
 * Shows one coloured cell of a piece or the board and plays its removal effect. Setting ColorIndex
 * swaps the sprite, so the index must lie within brickSprites; FiguresItem passes 0 to 5.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Puzzle1010
{
    public class Brick : MonoBehaviour
    {
        public Sprite[] brickSprites;
        public Image BrickImage;
        public ScoreTextAni TextAni;

        private int colorIndex = 0;
        /// <summary>
        /// ColorIndex: 原色颜色
        /// </summary>
        public int ColorIndex
        {
            set
            {
                colorIndex = value;
                UpdateColors(colorIndex);
            }
            get
            {
                return colorIndex;
            }
        }

        private void UpdateColors(int index)
        {
            BrickImage.sprite = brickSprites[index];
        }

        /// <summary>
        /// Destroy : 消除砖块
        /// </summary>
        public void Destroy(int score)
        {
            TextAni.gameObject.SetActive(true);
            TextAni.ShowAni(score);
            BrickImage.DOFade(0.2f, 0.3f);
            BrickImage.transform.DOScale(Vector3.one * 0.4f, 0.3f);
            // The 0.3 s delay matches both tweens, so the object is removed as the fade and shrink
            // end.
            Destroy(this.gameObject, 0.3f);
        }
    }
}
