/*
 * Runs one level of a mouse-steering race. Enabling the object resets the car and starts a
 * 3-second countdown. After that, gameStart lets FixedUpdate drive the target image toward the
 * pointer while countdownTimer ticks exist.Instance.timeCount down to the game-over panel. Each
 * move maps three probe transforms into the track texture and ends the game when any probe lands
 * where alpha is below alphaThreshold. timeCount lives on exist, so remaining time carries across
 * levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace ShuBiaoSaiChe
{
    public class UIManger : MonoBehaviour
    {
        /// <summary>
        /// 必选 关卡数 
        /// </summary>
        public int Level;
        /// <summary>
        /// UICanvas
        /// </summary>
        public Canvas canvas;
        /// <summary>
        /// 地图页面
        /// </summary>
        public GameObject mapUI;
        /// <summary>
        /// 跟随的图片
        /// </summary>
        public Image target;
        /// <summary>
        /// 赛道纹理
        /// </summary>
        public Texture2D textures;
        /// <summary>
        /// Pointer position in canvas-local space, rewritten on every move.
        /// </summary>
        private Vector2 _pos = Vector2.one;
        /// <summary>
        /// Multiplied by deltaTime*60 when moving, so with a 0.02 s fixed step the car moves at
        /// most 10 × 0.02 × 60 = 12 units per step.
        /// </summary>
        private float followSpeed = 10f;
        /// <summary>
        /// Slerp factor: with a 0.02 s step the car turns 0.2 of the remaining angle per step.
        /// </summary>
        private float orientationSpeed = 10f;
        private int levelCount = 1;
        public int countdownTimerCount = 3;
        // 判断鼠标是否在透明区域外的阈值
        private float alphaThreshold = 0.1f;
        //视窗位置 
        private Vector2 viewportPosition;
        //像素坐标 
        private Vector2Int texturePosition;

        //赛车 
        public Transform targetUp;
        /// <summary>
        /// targetUp, targetUpl and targetUpr are the probe points tested against the track texture.
        /// </summary>
        public Transform targetUpl;
        public Transform targetUpr;
        private AudioSource bgaudio;

        /// <summary>
        /// 当前关卡
        /// </summary>
        public Text levelText;
        /// <summary>
        /// 时间
        /// </summary>
        public Text timeText;
        /// <summary>
        /// 成功
        /// </summary>
        public GameObject succeed ;
        /// <summary>
        /// 游戏是否开始
        /// </summary>
        public bool gameStart = false;
        /// <summary>
        /// 倒计时
        /// </summary>
        public Text countdownTimerText;

        /// <summary>
        /// saiche is the Target child; Awake records its position and rotation before anything
        /// moves it, and every reset returns to them.
        /// </summary>
        Target saiche;
        Vector3 originSaiche;
        Vector3 originRotation;

        /// <summary>
        /// 替代canvas的内容区域
        /// </summary>
        public RectTransform targetParentRect;

        private void Awake()
        {
            saiche = GetComponentInChildren<Target>();
            originSaiche = saiche.transform.position;
            originRotation = saiche.transform.eulerAngles;
        }
        // Start is called before the first frame update
        void Start()
        {
            BVController.StartTime();
            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();
            
        }

        /// <summary>
        /// timeCount is only shown here, not reset, so a new level continues the remaining time;
        /// resetScene restores it to 60.
        /// </summary>
        private void OnEnable()
        {
            
            gameStart = false;
            succeed.SetActive(false);
            countdownTimerCount = 3;
            countdownTimerText.text = countdownTimerCount.ToString();
            saiche.transform.position = originSaiche;
            saiche.transform.eulerAngles = originRotation;
            StartCoroutine(countDownTimeStart());
            // Requires an active GameObject named bgSource with an AudioSource, since FixedUpdate
            // sets bgaudio's volume every step.
            bgaudio = GameObject.Find("bgSource").GetComponent<AudioSource>();
            BVController.UI.SetTimeText(exist.Instance.timeCount.ToString());
            
        }

        /// <summary>
        /// Deactivating the GameObject, as Target does between levels, also stops this object's
        /// coroutines, so the clock waits until OnEnable starts a fresh countdown.
        /// </summary>
        void OnDisable()
        {
            gameStart = false;
            succeed.SetActive(false);
            countdownTimerCount = 1;
            countdownTimerText.text = countdownTimerCount.ToString();
            saiche.transform.position = originSaiche;
            saiche.transform.eulerAngles = originRotation;
        }
        /// <summary>
        /// 游戏开始前倒计时
        /// </summary>
        /// <returns></returns>
        IEnumerator countDownTimeStart()
        {
            timeText.text = exist.Instance.timeCount.ToString()+"秒";
            countdownTimerText.transform.parent.gameObject.SetActive(true);
            // From 3 the label shows 2, 1, then 0 at one-second intervals, and only then does the
            // race start.
            while (countdownTimerCount > 0)
            {
                yield return new WaitForSeconds(1);
                gameStart = false;
                countdownTimerCount--;
                countdownTimerText.text = countdownTimerCount.ToString();
            }
            countdownTimerText.transform.parent.gameObject.SetActive(false);
            // Coroutines are stopped before StartCoroutine, so the new clock is not stopped along
            // with the countdown.
            StopAllCoroutines();
            gameStart = true;
            StartCoroutine(countdownTimer());
        }

        /// <summary>
        /// 游戏内容倒计时
        /// </summary>
        /// <returns></returns>
        IEnumerator countdownTimer()
        {
            // With timeCount at 60 the panel opens after about 60 seconds; the loop is skipped if
            // no time is left.
            while (exist.Instance.timeCount > 0)
            {
                yield return new WaitForSeconds(1);
                exist.Instance.timeCount -= 1;
                timeText.text = exist.Instance.timeCount.ToString() + "秒";
                BVController.UI.SetTimeText(exist.Instance.timeCount.ToString());
            }
            BVController.UI.OpenGameoverPanel("游戏结束");
            gameStart = false;
            StopAllCoroutines();
        }


        private void FixedUpdate()
        {
            bgaudio.volume = BVController.UI.sound_music;
            // The car moves only while the pointer is over an object the EventSystem raycasts hit,
            // so leaving the UI freezes it.
            if (gameStart && EventSystem.current.IsPointerOverGameObject())
            {
                MoveImageWithMouse();
            }
        }

        /// <summary>
        /// Called by Target after the last level; it returns the car to its start position but
        /// keeps its rotation.
        /// </summary>
        public void GameOver()
        {
            Debug.Log("游戏结束处理 GameOver");
            gameStart = false;
            StopAllCoroutines();            
            saiche.transform.position = originSaiche;
            BVController.UI.OpenGameoverPanel("游戏结束");
        }

        /// <summary>
        /// 检查鼠标是否在透明区域外
        /// </summary>
        /// <returns></returns>
        bool IsMouseOverTransparentArea()
        {
            // Uses rect-local units directly as pixel indices: the centre of an 800×600 rect maps
            // to pixel (400, 300), which is the texture's centre only if the texture is also
            // 800×600.
            Vector2 mousePosition = GetPositionInRect(Input.mousePosition);

            texturePosition = new Vector2Int(Mathf.FloorToInt(mousePosition.x), Mathf.FloorToInt(mousePosition.y));
            // 获取纹理中该点的 alpha 值
            float alpha = textures.GetPixel(texturePosition.x, texturePosition.y).a;
            // 如果 alpha 值小于阈值，则认为鼠标在透明区域外
            return alpha < alphaThreshold;
        }
        /// <summary>
        /// The converted point is relative to the rect's pivot; adding half the size moves the
        /// origin to the bottom-left corner when the pivot is centred. A null camera suits a Screen
        /// Space Overlay canvas.
        /// </summary>
        public Vector2 GetPositionInRect(Vector3 position)
        {
            Vector2 localPoint;
            // 将 mousePosition 从屏幕空间转换到 targetParentRect 的局部空间
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(targetParentRect, position, null, out localPoint))
            {
                // 将局部空间的坐标转换到 textures 的坐标系
                localPoint = new Vector2(localPoint.x + targetParentRect.sizeDelta.x / 2, localPoint.y + targetParentRect.sizeDelta.y / 2);


            }
            return localPoint;
        }
        /// <summary>
        /// 检查Img是否在透明区域外
        /// </summary>
        /// <returns></returns>
        bool IsImgOverTransparentArea(Transform target)
        {
            Vector3 targetWorldPos = BVController.CurrentCamera.WorldToScreenPoint(target.position);
            Vector2 targetLocalPos;
            // 将 targetWorldPos 从屏幕空间转换到 targetParentRect 的局部空间
            RectTransformUtility.ScreenPointToLocalPointInRectangle(targetParentRect, targetWorldPos, canvas.worldCamera, out targetLocalPos);
            
            // 将局部空间的坐标转换到 textures 的坐标系
            Vector2 normalizedPos = new Vector2(
                (targetLocalPos.x + targetParentRect.sizeDelta.x / 2) / targetParentRect.sizeDelta.x,
                (targetLocalPos.y + targetParentRect.sizeDelta.y / 2) / targetParentRect.sizeDelta.y
            );

            // In a 1000×500 rect with a 2000×1000 texture, local (−250, 0) gives (0.25, 0.5) and
            // then pixel (500, 500).
            normalizedPos.x = Mathf.Clamp01(normalizedPos.x);
            normalizedPos.y = Mathf.Clamp01(normalizedPos.y);
            // 将归一化的坐标转换为纹理的像素坐标
            texturePosition = new Vector2Int(
                Mathf.FloorToInt(normalizedPos.x * textures.width),
                Mathf.FloorToInt(normalizedPos.y * textures.height)
            );

            // After clamping, only a value of exactly 1, on or past the right or top edge, gets
            // here, because it maps to width or height; that counts as off the track.
            if (texturePosition.x < 0 || texturePosition.x >= textures.width ||
                texturePosition.y < 0 || texturePosition.y >= textures.height)
            {
                return true;
            }
            // 获取纹理中该点的 alpha 值
            float alpha = textures.GetPixel(texturePosition.x, texturePosition.y).a;
            // 如果 alpha 值小于阈值，则认为在透明区域外
            return alpha < alphaThreshold;
        }
        /// <summary>
        /// 跟新让图片跟随鼠标移动
        /// </summary>
        void MoveImageWithMouse()
        {
            // 获取鼠标位置并转换到画布本地坐标 
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out _pos);

            // MoveTowards caps each step, so a distant pointer is approached gradually rather than
            // jumped to.
            Vector3 destination = Vector3.MoveTowards(target.transform.localPosition, _pos, followSpeed * Time.deltaTime*60);

            destination.z = 0;
            {
                // 计算两点之间的距离，并检查是否大于阈值
                float distance = Vector3.Distance(target.transform.localPosition, _pos);
                // 设置旋转的阈值
                float distanceThreshold = 5f;

                // Within 5 units of the pointer the heading is left unchanged.
                if (distance > distanceThreshold)
                {
                    // 计算目标方向
                    Vector3 targetDir = new Vector3(_pos.x, _pos.y, target.transform.localPosition.z) - target.transform.localPosition;

                    // 计算目标旋转
                    float angle = Mathf.Atan2(targetDir.y, targetDir.x) * Mathf.Rad2Deg - 180;

                    // The −180 offset turns the sprite away from its drawn direction: a pointer
                    // straight to the right gives −180°, so art drawn facing left points at it.
                    Quaternion rotation = Quaternion.Euler(0, 0, angle);

                    // 仅在需要旋转时平滑旋转图片
                    target.transform.rotation = Quaternion.Slerp(target.transform.rotation, rotation, orientationSpeed * Time.deltaTime);
                }
                // 判断图片的哪个点在透明区域外
                if (IsImgOverTransparentArea(targetUp) || IsImgOverTransparentArea(targetUpl) || IsImgOverTransparentArea(targetUpr))
                {
                    // 游戏结束
                    Debug.Log("到达终点，游戏结束 GameOver");
                    // Probes are tested at the car's current position, before destination is
                    // applied, so the failing step is never taken.
                    gameStart = false;
                    StopAllCoroutines();
                    BVController.UI.OpenGameoverPanel("游戏结束");

                    return;
                }
            }
            // 平滑位置到鼠标位置
            target.transform.localPosition = destination;



        }
        /// <summary>
        /// 场景重置
        /// </summary>
        public void resetScene()
        {
            // Puts the shared clock back to 60 before exist restarts the level.
            exist.Instance.timeCount = 60;
            exist.Instance.RestartLevel(); 
        }
        //暂停直接退出游戏
        public void GameOverQuit()
        {
            // Goes straight back to the main game without opening the game-over panel.
            BVController.UI.BackMainGame();
        }
    }
}
