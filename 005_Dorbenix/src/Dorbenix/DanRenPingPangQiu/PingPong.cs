/*
 * Moves the ball and decides hits and misses. While play goes on, the ball drifts by m_Offset each
 * frame. OnPingpongHit compares the ball's position with the paddle's and either scores through
 * LevelManager or ends play, and OnBecameInvisible also ends play. Once play has ended, the ball
 * shrinks to nothing and then triggers LevelManager.GameOver a single time.
 */
using DG.Tweening;
using UnityEngine;

namespace Dorbenix.DanRenPingPangQiu
{
    public class PingPong : MonoBehaviour
    {
        /// <summary>
        /// 小球底板
        /// </summary>
        public PingPongController PingPongCtrl;
        /// <summary>
        /// RectTransform组件
        /// </summary>
        private RectTransform m_Pingpong;
        private RectTransform m_PingpongCtrl;
        /// <summary>
        /// DoTween动画组件
        /// </summary>
        private DOTweenAnimation m_DOTweenAnimation;
        /// <summary>
        /// m_Pingpong和m_PingpongCtrl的偏移量
        /// </summary>
        public Vector2 m_Offset;
        public Vector2 m_Rocker;
        public float Focre = 2f;
        /// <summary>
        /// 游戏是否结束
        /// </summary>
        private bool m_GameOver;

        void Start()
        {
            m_PingpongCtrl = PingPongCtrl.GetComponent<RectTransform>();
            m_Pingpong = transform.GetComponent<RectTransform>();
            m_DOTweenAnimation = transform.GetComponent<DOTweenAnimation>();
        }

        void Update()
        {
            if (!m_GameOver)
            {
                // Speed is m_Offset × Focre units per second, so an offset of (30, 40) moves the
                // ball by (60, 80) per second at the default Focre of 2.
                m_Pingpong.anchoredPosition += m_Offset * Time.deltaTime * Focre;
            }
            else
            {
                if (m_Pingpong.localScale.x > 0)
                {
                    m_Pingpong.localScale -= Vector3.one * Time.deltaTime * Focre;
                }
                else
                {
                    // This branch runs every frame after the scale reaches zero, so the IsGameOver
                    // check keeps GameOver from running more than once.
                    if (!LevelManager.Instance.IsGameOver)
                    {
                        Debug.Log("输");
                        LevelManager.Instance.GameOver();
                    }
                }
            }
        }

        /// <summary>
        /// 判断是否击中目标
        /// </summary>
        public void OnPingpongHit()
        {
            if (transform.localScale.x < 0.6f)
            {
                // The offset from the paddle to the ball becomes the new velocity, so a hit far
                // from the paddle's centre sends the ball faster and further away; an offset
                // longer than 120 units counts as a miss.
                m_Offset = m_Pingpong.anchoredPosition - m_PingpongCtrl.anchoredPosition;
                if (m_Offset.magnitude > 120f)
                {
                    m_DOTweenAnimation.DOKill();
                    m_GameOver = true;
                }
                else
                {
                    LevelManager.Instance.AddScore();
                    LevelManager.Instance.PlayPingPangSound();
                }
            }
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        public void OnBecameInvisible()
        {
            m_DOTweenAnimation.DOKill();
            m_GameOver = true;
        }
    }
}
