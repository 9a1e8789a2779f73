/*
 * Spawns falling shapes for the block game and handles each landing. A preview shape is kept
 * parked at local (23, 17.5). When the game is unpaused and no shape is active, Update moves the
 * preview into BlockHolder at (4, 20), lets it move, and clones a new random preview. FallDown
 * clears the active shape, refreshes the score view and removes near-empty shape containers. It
 * also pauses and shows the game-over UI when the model reports game over.
 */
using UnityEngine;
using EyeYogaV2.Engine;
using System;
using static UnityEngine.GraphicsBuffer;

namespace sjcj_004
{
    public class GameManager_sjcj_004 : MonoBehaviour
    {
        /// <summary>
        /// Virtual button flags; this class only ever sets them to true.
        /// </summary>
        public bool IsButtonUpClick = false;
        public bool IsButtonDownClick = false;
        public bool IsButtonLeftClick = false;
        public bool IsButtonRightClick = false;
        /// <summary>
        /// Starts true, so no shape spawns until StartGame is called.
        /// </summary>
        private bool isPause = true;//暂停游戏开关
        public GameObject regulationText;//规则文本物体
        private bool isRegulation = true;//开关规则文本
        private Shape_sjcj_004 currentShape;
        private Ctrl_sjcj_004 ctrl;
        private Transform blockHolder;
        public static GameManager_sjcj_004 instance;
        private Shape_sjcj_004 obj;
        public Shape_sjcj_004[] shapes;
        public Color[] colors;

        void Awake()
        {
            ctrl = GetComponent<Ctrl_sjcj_004>();
            blockHolder = transform.Find("BlockHolder");
            instance = this;
        }
        /// <summary>
        /// 控制规则物体显示方法
        /// </summary>
        public void RegualtionCon()
        {
            if (isRegulation)
            {
                regulationText.SetActive(true);
                isRegulation = false;
            }
            else
            {
                regulationText.SetActive(false);
                isRegulation = true;
            }
        }

        private void Update()
        {
            if (isPause)
            {
                return;
            }
            if (currentShape == null)
            {
                // Runs once per landing: FallDown or ClearShape null the shape, and the next
                // unpaused frame spawns a new one.
                SpawnShape();
            }
        }
        public void ClearShape()
        {
            if (currentShape != null)
            {
                Destroy(currentShape.gameObject);
                currentShape = null;
            }
        }

        public void StartGame()
        {
            isPause = false;
            if (currentShape != null)
            {
                currentShape.Resume();
            }
        }
        public void PauseGame()
        {
            isPause = true;
            if (currentShape != null)
            {
                currentShape.Pause();
            }
        }

        void Start()
        {
            CloneObj();
        }
        //克隆对象等待
        void CloneObj()
        {
            int index = UnityEngine.Random.Range(0, shapes.Length);
            int color = UnityEngine.Random.Range(0, colors.Length);
            // Shape and color are picked independently; integer Range excludes the array length.
            obj = Instantiate(shapes[index]);
            obj.transform.SetParent(this.transform);
            obj.transform.localPosition = new Vector3(23, 17.5f, 0);
            obj.Init(colors[color], ctrl, this);
        }

        //生成形状
        void SpawnShape()
        {
            int index = UnityEngine.Random.Range(0, shapes.Length);
            // Reuses the preview made by CloneObj, so Start must have run first.
            currentShape = obj;
            currentShape.IsMove = true;
            currentShape.transform.position = new Vector3(4, 20f, 0);
            currentShape.transform.parent = blockHolder;
            CloneObj();
        }
        public void FallDown()
        {
            currentShape = null;
            if (ctrl.model.isDataUpdate == true)
            {
                ctrl.view.UpdateGameUI(ctrl.model.Score, ctrl.model.HighScore);
            }
            foreach (Transform item in blockHolder)
            {
                // Destroy is deferred to the end of the frame, so removing children does not
                // disturb this loop. Containers with one child or none are removed.
                if (item.childCount <= 1)
                {
                    Destroy(item.gameObject);
                }
            }
            if (ctrl.model.IsGameOver() == true)
            {
                // currentShape was already nulled above, so here PauseGame only sets isPause.
                PauseGame();
                ctrl.view.ShowGameOverUI(ctrl.model.Score);
            }
        }
        /// <summary>
        /// 监听虚拟按钮
        /// </summary>
        public void OnBtnUpClick()
        {
            IsButtonUpClick = true;
        }

        public void OnBtnDownClick()
        {
            IsButtonDownClick = true;
        }

        public void OnBtnLeftClick()
        {
            IsButtonLeftClick = true;
        }

        public void OnBtnRightClick()
        {
            IsButtonRightClick = true;
        }
    }
}
