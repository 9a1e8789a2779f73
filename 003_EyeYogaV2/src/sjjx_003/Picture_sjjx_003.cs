/*
 * Makes one puzzle piece draggable with the mouse. Hovering raises the piece and shows its frame,
 * and dragging moves it by the screen-space mouse delta. Releasing passes the piece's id and
 * transform to GameController_sjjx_003.Decide. A piece stops reacting once it is placed (isClick)
 * or once the session ends (NewLevelController_sjjx_003.isWin). oldVec is where Decide sends the
 * piece back after a miss.
 */
using UnityEngine;

namespace sjjx_003
{
    public class Picture_sjjx_003 : MonoBehaviour
    {
        public Vector3 oldVec;
        public GameObject pictureFrame;
        public bool isClick;
        public int id;
        /// <summary>
        /// Mouse position from the previous drag frame, in screen pixels.
        /// </summary>
        Vector3 last;
        // Start is called before the first frame update
        void Start()
        {
            oldVec = transform.position;
            isClick = false;
        }

        private void OnMouseDown()
        {
            if (NewLevelController_sjjx_003.instance.isWin)
            {
                return;
            }
            if (isClick)
            {
                return;
            }
            // Records the start position so that a failed drop returns the piece here.
            oldVec = transform.position;
            last = Input.mousePosition;
        }
        private void OnMouseDrag()
        {
            if (NewLevelController_sjjx_003.instance.isWin)
            {
                return;
            }
            if (isClick)
            {
                return;
            }
            // Moves the piece in screen space so its depth stays the same: the mouse delta has its
            // z zeroed, is added to the piece's screen point, and is converted back to world
            // space. For example, a 30-pixel mouse move shifts the piece by 30 pixels' worth of
            // world units.
            Vector3 posi = BVController.CurrentCamera.WorldToScreenPoint(transform.position);
            Vector3 last1 = Input.mousePosition;
            Vector3 offset = last1 - last;
            offset.z = 0.0f;
            posi = BVController.CurrentCamera.ScreenToWorldPoint(posi + offset);
            transform.position = posi;
            last = last1;
        }
        private void OnMouseEnter()
        {
            if (NewLevelController_sjjx_003.instance.isWin)
            {
                return;
            }
            if (isClick)
            {
                return;
            }
            // z = -2 draws the hovered piece in front of the others.
            transform.position = new Vector3(transform.position.x, transform.position.y, -2);
            pictureFrame.SetActive(true);
        }

        private void OnMouseExit()
        {
            if (NewLevelController_sjjx_003.instance.isWin)
            {
                return;
            }
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            pictureFrame.SetActive(false);
        }
        private void OnMouseUp()
        {
            if (NewLevelController_sjjx_003.instance.isWin)
            {
                return;
            }
            if (isClick)
            {
                return;
            }
            GameController_sjjx_003.instance.Decide(id, this.transform);
        }
    }
}
