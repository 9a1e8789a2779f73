/*
 * Makes this object follow the mouse as a sprite cursor once start is true, showing DownMouse
 * while the left button is held and UpMouse otherwise. In the top 200 pixels of the screen the
 * system pointer is shown instead, and the sprite is neither moved nor swapped there.
 */
using UnityEngine;

namespace Dorbenix.BuYu
{
    public class Cursur : MonoBehaviour
    {
        public SpriteRenderer ViewUICursur;
        public Sprite DownMouse;
        public Sprite UpMouse;

        public bool start;

        void Start()
        {
            ViewUICursur.sprite = UpMouse;
        }
        void Update()
        {
            if (!start) return;

            // The band is measured from the top edge, because Input.mousePosition has y = 0 at the
            // bottom of the screen.
            if (Input.mousePosition.y>Screen.height-200)
            {
                if (!Cursor.visible)
                {
                    Cursor.visible = true;
                }
                return;
            }
            else
            {
                if (Cursor.visible)
                {
                    Cursor.visible = false;
                }
            }
            // Only the x and y of the world point are used; z is fixed at -1 so the cursor keeps a
            // constant depth whatever the camera's distance.
            Vector3 v = BVController.CurrentCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(v.x, v.y, -1);
            if (Input.GetMouseButtonDown(0))
            {
                ViewUICursur.sprite = DownMouse;
            }
            if (Input.GetMouseButtonUp(0))
            {
                ViewUICursur.sprite = UpMouse;
            }
        }
    }   
}
