/*
 * Sets up the shared BVController UI when the scene wakes, then handles difficulty choice,
 * restarts and the on-screen direction buttons, forwarding each action to MazeGameManager.
 * Choosing a difficulty sets DiffNum, sizes the orthographic camera to the screen shape, requests
 * a maze of fixed dimensions, and rescales the background panel to match. The screen aspect is
 * read once in Start and reused by every later camera and scale calculation. Each difficulty sets
 * baseScale before calling UpdateBackgroundScale, so the background grows with the maze size.
 */
using EyeYogaV2.Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;
using UnityEngine.Networking;
using Maze;

namespace Maze
{
    /// <summary>
    /// 迷宫UI管理
    /// </summary>
    public class MazeUIManager : MonoBehaviour
    {
        //生成迷宫的相机
        private Camera mazeCamera;

        /// <summary>
        /// Width divided by height. It is set once in Start and shared by the difficulty buttons
        /// and every scale calculation.
        /// </summary>
        private float currentAspect; // 当前屏幕宽高比

        public Canvas gameCanvas;

        public Transform mazeBgPanel;

        //基准缩放系数（参考 16:9 设计）
        [Header("基准设置")]
        [SerializeField] private float baseScale = 3.5f;

        //基准分辨率比例（宽/高）
        [SerializeField] private float baseAspect = 16f / 9f;

        //缩放模式（可在 Inspector 中调整）
        [Header("适配模式")]
        [SerializeField]
        private ScaleMode scaleMode = ScaleMode.FitHeight;

        //安全边距（防止背景被裁剪）
        [Header("安全边距")] private float horizontalPadding = 0.2f;

        // 预留 20% 边距
        private float verticalPadding = 0.2f;
        
        // 难度选择面板
        public GameObject selectPanel;
        public Button simpleBtn;
        public Button ordinaryBtn;
        public Button difficultBtn;
        
        // 重置位置
        public Button reSelectBtn;
        public Button reStartGameBtn;
        
        // 方向盘
        public GameObject buttonPanel;
        public Button upBtn;
        public Button downBtn;
        public Button rightBtn;
        public Button leftBtn;

        // 音效
        public AudioClip UIClip;

        /// <summary>
        /// Chooses which screen dimension the background scale follows. Auto follows width when the
        /// screen is at least as wide as baseAspect, and height otherwise.
        /// </summary>
        public enum ScaleMode
        {
            FitWidth, // 强制匹配宽度
            FitHeight, // 强制匹配高度
            Auto // 自动选择最佳模式
        }

        /// <summary>
        /// Runs before Start, so the shared UI is configured before any button is wired. Every
        /// enable flag is set before BVController.InitUI is called.
        /// </summary>
        private void Awake()
        {
            mazeCamera = BVController.CurrentCamera;
            BVController.StartTime();
            BVController.GameCanvas = gameCanvas;

            BVController.UI.SetAllEnables(true);
            BVController.UI.EnableTipsPanel = true;
            BVController.UI.EnableTimeText = true;
            BVController.UI.EnableRankPanel = true;
            BVController.UI.EnableScoreText = true;
            BVController.UI.EnableGuanKaText = true;
            BVController.UI.EnableCloseBtn = true;

            BVController.InitUI();
            
            BVController.ChangeTreatToCurrent();
        }

        private void Start()
        {
            // 绑定按钮事件
            simpleBtn.onClick.AddListener(OnClickSimpleBtn);
            ordinaryBtn.onClick.AddListener(OnOrdinaryBtn);
            difficultBtn.onClick.AddListener(OnClickDifficultBtn);
            
            // Re-select shows the difficulty panel again, which also hides the shared UI and the
            // direction buttons.
            reSelectBtn.onClick.AddListener((() =>
            {
                ShowSelectPanel(true);
            }) );
            reStartGameBtn.onClick.AddListener(PlayerResPos);
            
            // The on-screen arrows pass the same grid directions the keyboard uses on to
            // MazeGameManager.
            upBtn.onClick.AddListener((() => { OnClickAwardBtn(Vector2Int.up); }));
            downBtn.onClick.AddListener((() => { OnClickAwardBtn(Vector2Int.down); }));
            rightBtn.onClick.AddListener((() => { OnClickAwardBtn(Vector2Int.right); }));
            leftBtn.onClick.AddListener((() => { OnClickAwardBtn(Vector2Int.left); }));
            
            
            // 初始化当前比例
            currentAspect = (float)Screen.width / Screen.height;

            //初始化背景缩放
            UpdateBackgroundScale();
        }

        /// <summary>
        /// The shared UI and the direction buttons are shown exactly when the selection panel is
        /// hidden, and hidden when it is shown.
        /// </summary>
        void ShowSelectPanel(bool isShow)
        {
            BVController.UI.gameObject.SetActive(!isShow);
            PlayClickAudio();
            selectPanel.SetActive(isShow);
            buttonPanel.SetActive(!isShow);
            
            
        }
        
        // 难度设置相关的方法

        void OnClickSimpleBtn()
        {
            MazeGameManager.Instance.DiffNum = 1;
            PlayClickAudio();
            // Screens with an aspect above 1.6 (for example 16:9, about 1.78) get a smaller
            // orthographic size, 15 instead of 20, which shows less world height.
            mazeCamera.orthographicSize = currentAspect > 1.6f ? 15 : 20;
            // Passes odd sizes, which OnGenerateButtonClick leaves unchanged. baseScale is set
            // after the maze is built but before the background is rescaled.
            OnGenerateButtonClick(35, 21);
            baseScale = 3.5f;
            UpdateBackgroundScale();
        }

        void OnOrdinaryBtn()
        {
            MazeGameManager.Instance.DiffNum = 2;
            PlayClickAudio();
            mazeCamera.orthographicSize = currentAspect > 1.6f ? 17 : 24;
            OnGenerateButtonClick(39, 27);
            baseScale = 4f;
            UpdateBackgroundScale();
        }

        void OnClickDifficultBtn()
        {
            MazeGameManager.Instance.DiffNum = 3;
            PlayClickAudio();
            mazeCamera.orthographicSize = currentAspect > 1.6f ? 22 : 28;
            OnGenerateButtonClick(49, 35);
            baseScale = 5f;
            UpdateBackgroundScale();
        }

        void OnGenerateButtonClick(int newWidth, int newHeight)
        {
            ShowSelectPanel(false);
            // Even sizes are raised to the next odd number before clamping to 5..101. Both bounds
            // are odd, so the result stays odd: 36 becomes 37, and 120 becomes 121 and then 101.
            if (newWidth % 2 == 0) newWidth++;
            if (newHeight % 2 == 0) newHeight++;

            newWidth = Mathf.Clamp(newWidth, 5, 101);
            newHeight = Mathf.Clamp(newHeight, 5, 101);

            // 完全重新初始化迷宫，这会销毁并重新创建整个迷宫结构
            MazeGameManager.Instance.GameStart(newWidth, newHeight);

            Debug.Log($"生成新迷宫: {newWidth}x{newHeight}, 中心位于世界坐标(0,0,0)");
        }
        
        void PlayerResPos()
        {
            PlayClickAudio();
            MazeGameManager.Instance.PlayerResPos();
        }

        void OnClickAwardBtn(Vector2Int pos)
        {
            MazeGameManager.Instance.OnClickAwardBtn(pos);
        }
        
        void PlayClickAudio()
        {
            MazeAudioManager.Ins.PlayAudioEffect(UIClip);
        }

        public void UpdateBackgroundScale()
        {
            // 根据模式选择缩放逻辑
            float targetScale;
            // The scale is applied equally to x and y. With the default FitHeight mode and
            // baseScale 3.5, it is 3.5 × 1.2 = 4.2 on any screen with an aspect of at least 0.5.
            switch (scaleMode)
            {
                case ScaleMode.FitWidth:
                    horizontalPadding = 0.2f; // 强制增加宽度边距
                    targetScale = CalculateScaleForWidth(currentAspect);
                    break;
                case ScaleMode.FitHeight:
                    verticalPadding = 0.2f; // 强制增加高度边距
                    targetScale = CalculateScaleForHeight(currentAspect);
                    break;
                case ScaleMode.Auto:
                default:
                    targetScale = (currentAspect >= baseAspect)
                        ? CalculateScaleForWidth(currentAspect)
                        : CalculateScaleForHeight(currentAspect);
                    break;
            }
            
            Debug.Log($"应用缩放:{scaleMode} , {targetScale}");

            //应用新缩放
            mazeBgPanel.localScale = new Vector3(targetScale, targetScale, 1f);
            CenterBackground();
        }

        //宽度优先模式下的缩放计算
        private float CalculateScaleForWidth(float currentAspect)
        {
            //水平方向：基础缩放 * 宽高比变化系数 + 边距
            float logicalScale = baseScale * (currentAspect / baseAspect) * (1 + horizontalPadding);

            // Width scale follows the screen aspect relative to baseAspect, adds 20% padding, and
            // never drops below 80% of baseScale. For example, baseScale 3.5 on a 4:3 screen gives
            // 3.5 × 0.75 × 1.2 = 3.15, above the 2.8 floor.
            Debug.Log($"确保最小缩放:{baseScale}");
            //垂直方向：确保最小缩放（防止上下留白）
            return Mathf.Max(logicalScale, baseScale * 0.8f);
        }

        //高度优先模式下的缩放计算
        private float CalculateScaleForHeight(float currentAspect)
        {
            // Height mode ignores the aspect unless the screen is narrower than 1:2. Between
            // aspect 0.5 and 0.4 the factor rises linearly from 1 to 1.2, and below 0.4 it stays
            // at 1.2. For example, aspect 0.45 gives a factor of 1.1, so baseScale 3.5 becomes
            // 3.85, and 4.62 after padding.
            float logicalScale = baseScale;

            // 如果屏幕过窄，自动增加缩放补偿
            if (currentAspect < 0.5f)
            {
                float extraRatio = baseAspect / currentAspect;
                logicalScale = baseScale * Mathf.Lerp(1f, 1.2f, Mathf.InverseLerp(0.5f, 0.4f, currentAspect));
            }

            float verticalScale = logicalScale * (1 + verticalPadding);

            Debug.Log($"考虑安全边距:{verticalScale}");
            //考虑安全边距
            return verticalScale;
        }

        //将背景居中
        private void CenterBackground()
        {
            //确保背景对象的中心对齐画布中心
            Vector3 pos = mazeBgPanel.position;
            // Only depth is reset to 0; x and y keep their current values.
            pos.z = 0; // 保持背景在最远层
            mazeBgPanel.position = pos;
        }
    }
}
