/*
 * Drives one clickable target in the catching game. While it is enabled, a coroutine steps its
 * material's texture offset through a nine-cell sheet, and FixedUpdate moves it toward random
 * on-screen points. LevelManager calls Init to place and show the target and attach a click
 * listener. A click hides it, plays KillSound and reports the catch to LevelManager.AddScore.
 * OnDisable strips the listener so the next Init does not stack a second one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Dorbenix.BuHuDie
{
    /// <summary>
    /// 这个是播放地鼠动画，引用Unity官方案例动画攻击动画地鼠
    /// </summary>
    public class HdTarget : MonoBehaviour
    {
        private Vector2 TargetPos;

        public AudioClip KillSound;

        public Image ImgIcon;

        private Button m_Button;

        /// <summary>
        /// Offsets into a 3x3 sheet, each cell a third of the texture: the bottom row right to
        /// left, the middle row left to right, then the top row right to left.
        /// </summary>
        Vector2[] vec = new Vector2[]
        {
            new Vector2(0.66f, 0f),
            new Vector2(0.33f, 0f),
            new Vector2(0f, 0f),
            new Vector2(0f, 0.33f),
            new Vector2(0.33f, 0.33f),
            new Vector2(0.66f, 0.33f),
            new Vector2(0.66f, 0.66f),
            new Vector2(0.33f, 0.66f),
            new Vector2(0f, 0.66f),
        };

        public IEnumerator HuDieAnim()
        {
            int index = 0;
            while (true)
            {
                // The index is incremented before use, so the first frame shown is vec[1]; after
                // vec[8] it wraps to 0, giving a nine-frame loop of 0.9 s at 0.1 s per frame.
                index++;
                if (index == 9)
                {
                    index = 0;
                }
                yield return new WaitForSeconds(0.1f);
                Debug.Log(index);
                gameObject.GetComponent<Image>().material.mainTextureOffset = vec[index];

            }
        }
        private void OnEnable()
        {
            // Unity stops coroutines when the GameObject deactivates, so the animation restarts
            // here each time Init reactivates a clicked target.
            StartCoroutine(HuDieAnim());
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // The start point and the first destination are drawn independently, so the target
            // begins moving straight away.
            transform.position = GetRandomPos();
            // Activation runs OnEnable, which starts the frame animation.
            gameObject.SetActive(true);
            TargetPos = GetRandomPos();
            m_Button = GetComponent<Button>();
            m_Button.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
                LevelManager.Instance.PlaySound(KillSound);
                LevelManager.Instance.AddScore(this);
            });
        }
        private void OnDisable()
        {
            m_Button = GetComponent<Button>();
            m_Button.onClick.RemoveAllListeners();
        }

        public float Speed = 1.0f;

        /// <summary>
        /// 运动控制
        /// </summary>
        void FixedUpdate()
        {
            //判断距离运动到，如果大于0，则向目标位置移动，给外边平滑曲线按年
            if (Vector2.Distance(transform.position, TargetPos) > 0.01f)
            {
                // Moves at a fixed 1 world unit per second; once within 0.01 units of the target,
                // the else branch picks a new point on the next step.
                transform.position = Vector2.MoveTowards(transform.position, TargetPos, 1.0f * Time.fixedDeltaTime);

                // Points the sprite's up axis along the remaining direction, measured from the
                // position just reached.
                transform.up = (TargetPos - new Vector2(transform.position.x, transform.position.y)).normalized;
            }
            else//否则表示运动到目的点，就创造新的传送点
            {
                TargetPos = GetRandomPos();
            }
        }


        /// <summary>
        /// 精灵随机出生坐标
        /// </summary>
        private Vector3 GetRandomPos()
        {
            // Integer Random.Range excludes its max, so x lies in [50, width - 50) pixels, keeping
            // a 50-pixel margin at each edge.
            int RanX = UnityEngine.Random.Range(50, Screen.width - 50);//限制你所触碰的边界超出不算
            int RanY = UnityEngine.Random.Range(50, Screen.height - 50);//限制你所触碰的边界超出不算
            Vector2 mPos = new Vector2(RanX, RanY);//创建二维坐标
            // The screen point has z 0; callers use x and y, and TargetPos, a Vector2, drops z.
            var pos = BVController.CurrentCamera.ScreenToWorldPoint(mPos);//二维坐标转换三维坐标
            return pos;
        }
    }
}
