/*
 * Each clickable piece handles its own left clicks. It maps the screen position through
 * SteroController.CurrentCamera and tests it against its own BoxCollider2D. On a hit it sends
 * itself to Controller_tss_006.ClickMessage unless a match is pending or the level is over, and in
 * every case moves the highlight frame to itself.
 */
using EyeYogaV2.Engine;
using JALLERO.Stero;
using UnityEngine;

namespace tss_006 {
    public class FruitController_tss_006 : MonoBehaviour
    {
        /// <summary>
        /// Parsed from the sprite name by the controller; matching pairs share it.
        /// </summary>
        public int Id;
        /// <summary>
        /// 1 for red pieces (left eye), 2 for blue (right eye), set by the controller.
        /// </summary>
        public int a;
        private SpriteRenderer render;

        /// <summary>
        /// Created from the controller's template as a child on the first ShowBox, then reused.
        /// </summary>
        public GameObject kuang;
        private void Awake()
        {
            render = GetComponent<SpriteRenderer>();
        }

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Every piece runs this check, so overlapping colliders would all respond to one
            // click.
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 mousePosition = SteroController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
                BoxCollider2D col = GetComponent<BoxCollider2D>();

                // 检查是否点击到物体
                if (col != null && col.OverlapPoint(mousePosition))
                {
                    OnSpriteClicked();
                }
            }
        }
        void OnSpriteClicked()
        {
            Debug.Log("Sprite被点击了！" + gameObject.name);
            if (!Controller_tss_006.Instance.isClick&&!LevelController_tss_006.instance.isOver)
            {
                Controller_tss_006.Instance.ClickMessage(gameObject);
            }
           
            // The highlight moves even when the click is ignored.
            Controller_tss_006.Instance.ShowAndHideBox(this);
        }



        public void ShowBox()
        {
            Debug.Log("ShowBox");
            if (kuang == null)
            {
                kuang = Instantiate(Controller_tss_006.Instance.kuang,this.transform);
            }
            // The frame is drawn for the same eye as its piece.
            if (a == 1)
            {
                kuang.GetComponent<SteroUI>().steroSide = SteroSide.Left;
            }
            else
            {
                kuang.GetComponent<SteroUI>().steroSide = SteroSide.Right;
            }

            kuang.SetActive(true);
        }

        public void HideBox()
        {
            Debug.Log("HideBox");
            if (kuang == null)
            {
                return;
            }
            kuang.SetActive(false);
        }

        public void DestroyThis()
        {
            Destroy(this.gameObject);
        }
    }

}
