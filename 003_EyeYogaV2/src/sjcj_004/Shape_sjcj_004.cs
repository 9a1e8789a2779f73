using UnityEngine;

namespace sjcj_004
{
    /// <summary>
    /// A falling shape. Its children are the blocks and a "Pivot" it turns about. It falls one cell
    /// every stepTime (multiple times faster while Down is held), moves with Left/Right, turns
    /// with Up; the on-screen buttons raise the same moves through the game manager's flags. When
    /// it cannot fall further its blocks go into the model and the game manager is told.
    /// </summary>
    public class Shape_sjcj_004 : MonoBehaviour
    {
        /// <summary>
        /// Set when the shape leaves the preview; the preview neither falls nor takes input.
        /// </summary>
        public bool IsMove = false;
        private bool isPause = false;
        private Ctrl_sjcj_004 ctrl;
        private GameManager_sjcj_004 gameManager;
        private Transform pivot;
        private float timer = 0;
        public float stepTime = 0.8f;
        public int multiple = 15;

        private void Awake()
        {
            pivot = transform.Find("Pivot");
        }

        public void Init(Color color, Ctrl_sjcj_004 ctrl, GameManager_sjcj_004 gameManager)
        {
            foreach (Transform child in transform)
            {
                SpriteRenderer sr = child.GetComponent<SpriteRenderer>();
                if (sr != null)
                {
                    sr.color = color;
                }
            }
            this.ctrl = ctrl;
            this.gameManager = gameManager;
        }

        private void Update()
        {
            if (!IsMove || isPause) return;
            timer += Time.deltaTime;
            float step = Input.GetKey(KeyCode.DownArrow) ? stepTime / multiple : stepTime;
            if (timer > step)
            {
                timer = 0;
                Fall();
            }
            if (IsMove)
            {
                InputControl();
            }
        }

        private void InputControl()
        {
            int h = 0;
            if (Input.GetKeyDown(KeyCode.LeftArrow) || gameManager.IsButtonLeftClick) h = -1;
            else if (Input.GetKeyDown(KeyCode.RightArrow) || gameManager.IsButtonRightClick) h = 1;
            if (h != 0)
            {
                transform.position += new Vector3(h, 0, 0);
                if (!ctrl.model.IsValidMapPosition(transform))
                {
                    transform.position -= new Vector3(h, 0, 0);
                }
            }
            if (Input.GetKeyDown(KeyCode.UpArrow) || gameManager.IsButtonUpClick)
            {
                transform.RotateAround(pivot.position, Vector3.forward, -90);
                if (!ctrl.model.IsValidMapPosition(transform))
                {
                    transform.RotateAround(pivot.position, Vector3.forward, 90);
                }
            }
            bool down = gameManager.IsButtonDownClick;
            gameManager.IsButtonUpClick = false;
            gameManager.IsButtonDownClick = false;
            gameManager.IsButtonLeftClick = false;
            gameManager.IsButtonRightClick = false;
            if (down && IsMove)
            {
                Fall();
            }
        }

        private void Fall()
        {
            transform.position += Vector3.down;
            if (!ctrl.model.IsValidMapPosition(transform))
            {
                transform.position += Vector3.up;
                IsMove = false;
                if (ctrl.model.PlaceShape(transform))
                {
                    ctrl.audioManager.PlayLineClear();
                }
                gameManager.FallDown();
            }
        }

        public void Pause()
        {
            isPause = true;
        }

        public void Resume()
        {
            isPause = false;
        }
    }
}
