/*
 * Controls one fish. Active places it, picks left or right at random and tweens it along a Bézier
 * arc 4 units wide; a splash spawns when the delayed tween starts and again when it ends, after
 * which the fish destroys itself. OnMouseDown stops the swim and plays the ZhengZha clip, and
 * OnMouseDrag makes the fish follow the cursor. OnMouseUp passes the fish's position and sprite to
 * LevelManager.OnmouseUpFish and then destroys it. Update stops the swim once LevelManager reports
 * game over.
 */
using UnityEngine;
using DG.Tweening;

namespace Dorbenix.BuYu
{
    /// <summary>
    /// 鱼的拖拽和贝塞尔路线游动
    /// </summary>
    public class YuTarget : MonoBehaviour
    {
        /// <summary>
        /// 是否在运行
        /// </summary>
        public bool IsRun = false;
        /// <summary>
        /// 鱼的图片
        /// </summary>
        public SpriteRenderer spriteRenderer;
        private Tweener tweener;
        private Animator m_animPlayer;

        /// <summary>
        /// 正在炸的动画
        /// </summary>
        public AnimationClip ZhengZha;
        /// <summary>
        /// 鱼死亡之后的花
        /// </summary>
        public GameObject shuihuaTem;


        /// <summary>
        /// 开始激活游动
        /// </summary>
        /// <param name="start"></param>
        /// <param name="delay"></param>
        /// <param name="height"></param>
        /// <param name="resolution"></param>
        public void Active(Vector2 start, float delay, float height = 5, int resolution = 6)
        {
            // IsRun marks the fish as in use; it is cleared when the path ends, on release, or
            // when the fish leaves every camera's view.
            IsRun = true;
            this.gameObject.SetActive(true);
            if (m_animPlayer == null)
            {
                // The Animator is fetched on the first activation and reused afterwards.
                m_animPlayer = GetComponent<Animator>();
            }
            transform.position = start;
            transform.rotation = Quaternion.identity;//转过头
            // Zero scale hides the fish during the tween's delay, and OnTweenStart restores it to
            // one.
            transform.localScale = Vector3.zero;
            Vector2 end = Vector2.zero;
            //随机游动范围x,y
            if (Random.Range(0, 100) >= 50)
            {
                // Random.Range(0, 100) gives 0–99, so each direction has an even chance.
                spriteRenderer.flipX = false;
                //X轴加4的距离 y轴和初始点坐标一致 这样鱼就会左南阿向右边游动
                end = new Vector2(start.x + 4, start.y);
            }
            else
            {
                spriteRenderer.flipX = true;
                //X轴减4的距离 y轴和初始点坐标一致 这样鱼就会右边往左边游动
                end = new Vector2(start.x - 4, start.y);
            }
            //贝塞尔曲线的点
            Vector3[] vector3Paths = GetBezier(start, end, height, resolution);
            //方法参考DOTween以前的笔记
            tweener = transform.DOLocalPath(
                vector3Paths, 2, PathType.Linear, PathMode.Full3D)
                .SetDelay(delay).SetEase(Ease.Linear)
                //游动开始
                .OnStart(OnTweenStart)
                //游动结束
                .OnComplete(OnTweenComplete);
        }
        /// <summary>
        /// 判断鱼还在游动时游戏结束将这条鱼杀死
        /// </summary>
        private void Update()
        {
            if (LevelManager.Instance.IsGameOver)
            {
                if (tweener != null)
                {
                    // Killing without completing skips OnTweenComplete, so the fish stays where it
                    // stopped.
                    tweener.Kill();
                    tweener = null;
                }
            }
        }
        private void OnTweenStart()
        {
            transform.localScale = Vector3.one;
            // The first splash appears at the start point when the fish becomes visible.
            Instantiate(shuihuaTem, transform.position, Quaternion.identity);
        }
        private void OnTweenComplete()
        {
            IsRun = false;
            this.gameObject.SetActive(false);
            Instantiate(shuihuaTem, transform.position, Quaternion.identity);
            // Destroyed at the end of its path, so each fish swims only once.
            Destroy(this.gameObject);
        }
        private void OnMouseDown()
        {
            if (tweener != null)
            {
                // Stopping the tween keeps it from fighting the drag, and OnTweenComplete will not
                // fire afterwards.
                tweener.Kill();
                tweener = null;
            }
            // The Animator is enabled here and disabled again on release.
            m_animPlayer.enabled = true;
            m_animPlayer.Play(ZhengZha.name);
        }
        private void OnMouseDrag()
        {
            Vector2 mp = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
            // Keeps the fish's own z so only x and y follow the cursor.
            transform.position = new Vector3(mp.x, mp.y, transform.position.z);
        }
        private void OnMouseUp()
        {
            IsRun = false;
            this.gameObject.SetActive(false);
            m_animPlayer.enabled = false;
            // LevelManager receives the release position and the current sprite before the fish is
            // destroyed.
            LevelManager.Instance.OnmouseUpFish(transform.position, spriteRenderer.sprite);

            Destroy(this.gameObject);
        }
        private void OnBecameInvisible()
        {
            IsRun = false;
            // Leaving the view deactivates the fish without destroying it.
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 计算贝塞尔曲线的点
        /// </summary>
        /// <param name="start">起始点</param>
        /// <param name="end">结束点</param>
        /// <param name="height">高度</param>
        /// <param name="resolution">分辨率</param>
        /// <returns> 贝塞尔曲线的点 </returns>
        public Vector3[] GetBezier(Vector2 start, Vector2 end, float height, int resolution)
        {
            var startPos = start;
            var endPos = end;
            // The control point sits midway between the ends, raised by height: start (0,0), end
            // (4,0) and height 5 give (2,5).
            var controlPos = (startPos + endPos) * 0.5f + Vector2.up * height;
            var points = new Vector3[resolution];
            for (var i = 0; i < resolution; i++)
            {
                // t runs from 1/resolution up to 1, so the start point itself is not sampled:
                // resolution 6 gives t = 1/6, 2/6, …, 1.
                var t = (i + 1) / (float)resolution;
                points[i] = Bezier.GetBezierPoint(t, startPos, controlPos, endPos);
            }
            return points;
        }

    }
}
