/*
 * Runs the falling-block loop. One preview shape waits under the "main" object. When no shape is
 * active and the game isn't paused, that preview moves into BlockHolder as the falling shape and a
 * new random preview is cloned. When a shape lands, FallDown clears it and refreshes the score UI.
 * It also removes BlockHolder children with at most one child and pauses on game over. StartGame
 * and PauseGame switch the loop on and off and pass the change to the current shape.
 */
using UnityEngine;
using UnityEngine.UI;

namespace yd3d_002
{
    public  class GameManageryd_002 : MonoBehaviour
    {
        /// <summary>
        /// These flags are only ever set to true in this class, by the OnBtn handlers.
        /// </summary>
        public bool IsButtonUpClick;
        public bool IsButtonDownClick;
        public bool IsButtonLeftClick;
        public bool IsButtonRightClick;
       
        /// <summary>
        /// The game starts paused, so Update does nothing until StartGame is called.
        /// </summary>
        bool isPause = true;
        Shapeyd_002 currentShape;
         Ctrlyd_002 ctrl;
        Transform blockHolder;
        public Shapeyd_002[] shapes;
        public Sprite[] colors;
        Transform main;
        public  bool IsLeftClick;
        public  bool IsRightClick;
        public  bool IsUpClick;
        public  bool IsDownClick;
        public Canvas canvas;
        /// <summary>
        /// Set in Awake; if several managers awaken, the last one wins.
        /// </summary>
        public static GameManageryd_002 instance;
        void Awake()
        {
            // Scene setup: sets SteroController.gameType to 1, starts the BVController timer,
            // gives BVController this canvas and applies the stored music volume to the current
            // camera's AudioSource.
            JALLERO.Stero.SteroController.gameType = 1;
            BVController.StartTime();

            BVController.GameCanvas = canvas;
            BVController.ChangeTreatToCurrent();
            BVController.CurrentCamera.GetComponent<AudioSource>().volume = Edata.VolBGM();
            ctrl = GetComponent<Ctrlyd_002>();
            // transform.Find returns null when there is no child named BlockHolder, and SpawnShape
            // and FallDown both rely on it.
            blockHolder = transform.Find("BlockHolder");
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            main = GameObject.Find("main").transform;
            // Creates the first preview, so SpawnShape has a shape to promote on the first
            // unpaused frame.
            CloneObj();
        }

        // Update is called once per frame
        void Update()
        {
            if (isPause)
            {
                return;
            }
            // A null current shape means the previous one landed or was cleared, so the next one
            // is spawned.
            if (currentShape == null)
            {
                SpawnShape();
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                currentShape.IsMove = true;
            }
        }
    
        /// <summary>
        /// Destroys the falling shape and clears the reference, so the next unpaused Update spawns
        /// another one; the preview under main is left alone.
        /// </summary>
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

        Shapeyd_002 obj;
        void CloneObj()
        {
            // If main has more than one child, every child carrying a Shapeyd_002 is destroyed,
            // walking from the last index down. SpawnShape has already moved the old preview to
            // BlockHolder, so it is not among them.
            if (main.childCount > 1)
            {
                Debug.LogError($"出现节点bug(数量大于1)了执行清除{main.childCount}");
                for (int i = main.childCount - 1; i >= 0; i--)
                {
                    Transform tr = main.GetChild(i);

                    if (tr.GetComponent<Shapeyd_002>() != null)
                    {
                        Destroy(tr.gameObject);
                    }
                }
            }
            // The shape and the colour are chosen independently; Random.Range with int arguments
            // excludes the upper bound, so each index lies in 0..Length-1.
            int index = UnityEngine.Random.Range(0, shapes.Length);
            int index1 = UnityEngine.Random.Range(0, colors.Length);
            obj = Instantiate(shapes[index]);
            obj.transform.SetParent(main);
            // The preview is parked at (8, 5, 0) and initialised with its colour, the controller
            // and this manager.
            obj.transform.position = new Vector3(8, 5, 0);
            obj.Init(colors[index1], ctrl, this);
        }


        /// <summary>
        /// Promotes the preview obj to be the current shape, places it at (0, 9, 0) and starts it
        /// moving, then creates a new preview.
        /// </summary>
        void SpawnShape()
        {
            int index = UnityEngine.Random.Range(0, shapes.Length);

            currentShape = obj;
            
            currentShape.IsMove = true;
            currentShape.transform.position = new Vector3(0f, 9, 0);
            // Reparenting must come before CloneObj: it takes this shape out of main, so the
            // cleanup in CloneObj can't destroy it.
            currentShape.transform.parent = blockHolder;
            CloneObj();
        }



        public void FallDown()
        {
            // Clearing currentShape first makes the next unpaused Update spawn the following
            // shape.
            currentShape = null;

            // The score UI is refreshed only when the model reports changed data.
            if (ctrl.model.isDataUpdate)
            {
                ctrl.view.UpdateGameUI(ctrl.model.Score, ctrl.model.HighScore);
            }
            // Unity defers Destroy to the end of the frame, so removing children here does not
            // disturb the loop over BlockHolder.
            foreach (Transform item in blockHolder)
            {
                if (item.childCount <= 1)
                {
                    Destroy(item.gameObject);
                }
            }

            // On game over the loop is paused before the game-over UI shows the final score, so no
            // further shape spawns.
            if (ctrl.model.IsGameOver())
            {
                PauseGame();
               
                ctrl.view.ShowGameOverUI(ctrl.model.Score);
            }
        }

        /// <summary>
        /// These handlers only raise flags and never move the shape themselves.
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
