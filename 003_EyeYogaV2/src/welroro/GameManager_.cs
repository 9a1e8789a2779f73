/*
 * Drives the falling-shape loop. CloneObj prepares a random shape as a preview at (20.2, 18),
 * tints it for one eye and stores that side in state. When Update finds no current shape and the
 * game is not paused, SpawnShape moves the preview to (4, 20) under BlockHolder and prepares the
 * next one. FallDown clears currentShape so the next frame spawns again, then updates the score UI
 * or counts misses, removes emptied holder children and checks for game over. Nothing spawns until
 * StartGame clears isPause.
 */
using EyeYogaV2.Engine;
using JALLERO.Stero;
using UnityEngine;

namespace welroro {
    public class GameManager_ : MonoBehaviour
    {
        public bool IsButtonUpClick = false;
        public bool IsButtonDownClick = false;
        public bool IsButtonLeftClick = false;
        public bool IsButtonRightClick = false;
        private Shape_ currentShape;
        private Ctrl_ ctrl;
        private Transform blockHolder;
        public Shape_[] shapes;
        public Color[] colors;
        public GameObject Obj_par;
        public TreatManager.AdjuectData checkData;
        public static GameManager_ instance;

        public Canvas canvas;
        Shape_ obj;
        int downCount = 0;
        int upCount = 0;
        private void Awake()
        {
            instance = this;
            ctrl = GetComponent<Ctrl_>();
            blockHolder = transform.Find("BlockHolder");
            BVController.SetOffsetString0();

            downCount = 0;
            upCount = 0;
            AlphaManager._Instance.upCountMax = 3;
        }

        // Start is called before the first frame update
        void Start()
        {
            SteroController.gameType = 1;

            BVController.StartTime();
            //获取治疗数据
            BVController.ChangeTreatToCurrent();
            BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
            BVController.CurrentCamera.transform.position = new Vector3(8f, 13f,-10f);
            SteroColor.Change(2, SteroController.modelType);

            BVController.UI.CloseTTSParamRect();


            AlphaManager.Init();

            CloneObj();
        }

        // Update is called once per frame
        void Update()
        {
            // While paused, neither spawning nor the offset update runs.
            if (isPause)
            {
                return;
            }
            if (currentShape == null)
            {
                SpawnShape();
            }
            BVController.SetOffsetString0();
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
        /// <summary>
        /// Starts true, so the first shape waits for StartGame.
        /// </summary>
        bool isPause = true;



        void CloneObj()
        {
            int randIndex = Random.Range(0, shapes.Length);
            obj = Instantiate(shapes[randIndex]);
            obj.transform.SetParent(GameObject.Find("main").transform);
            obj.transform.position = new Vector3(20.2f, 18f, 0);

            // Integer Random.Range excludes its maximum, so the result is 1 or 2 and one of the
            // two branches always applies.
            int giveStero = Random.Range(1, 3);
            if (giveStero == 1)
            {
                foreach (Stero2D item in obj.transform.GetComponentsInChildren<Stero2D>())
                {
                    item.steroSide = SteroSide.Left;
                }
            }
            else if (giveStero == 2)
            {
                foreach (Stero2D item in obj.transform.GetComponentsInChildren<Stero2D>())
                {
                    item.steroSide = SteroSide.Right;
                }
            }
            obj.state = giveStero;
            obj.ctrl = this.ctrl;
            obj.gameManager = this;
        }

        private void SpawnShape()
        {
            int randIndex = Random.Range(0, shapes.Length);
            // Uses the preview made by the previous CloneObj, which Start creates before any
            // spawn.
            currentShape = obj;
            currentShape.IsMove = true;
            currentShape.transform.position = new Vector3(4f, 20f, 0);
            currentShape.transform.parent = blockHolder;

            CloneObj();
        }

        public void FallDown()
        {
            currentShape = null;

            // Without a data update the fall is counted instead. Example: 15 such falls trigger
            // one AlphaManager.Down and reset the count.
            if (ctrl.model.isDataUpdate)
            {
                ctrl.view.UpdateGameUI(ctrl.model.Score, ctrl.model.HighScore);
            }
            else {

                downCount++;
                if (downCount == 15)
                {
                    AlphaManager.Down();
                    downCount = 0;
                }
            }
                

            // Holder children with at most one child left are removed. Unity's Destroy is deferred
            // to the end of the frame, so iterating here stays valid.
            foreach (Transform childBlockHolder in blockHolder)
            {
                if (childBlockHolder.childCount <= 1)
                {
                    Destroy(childBlockHolder.gameObject);
                }
            }
            if (ctrl.model.IsGameOver())
            {
                // currentShape is already null at this point, so PauseGame only sets isPause,
                // which stops further spawns.
                PauseGame();
                ctrl.view.ShowGameOverUI(ctrl.model.Score);
            }

        }

        public void OnBtnUpClick()
        {
            // These handlers only raise flags; nothing here reads or clears them.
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
