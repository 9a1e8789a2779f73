/*
 * Draws a UI line segment between two Pointer nodes as a rotated rectangle. It stores both
 * endpoints and the Pointer whose list holds it, so it can take itself out of that list and export
 * its endpoints as a pair of ids.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dorbenix.DuiTuLianXian
{
    public class Line : MonoBehaviour, IPointerClickHandler
    {
        public Pointer startPointer;
        public Pointer endPointer;
        private Pointer ownr;

        public void OnPointerClick(PointerEventData eventData)
        {
            //左键是0 右键是 1
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                Destroy(this);
            }
        }

        /// <summary>
        /// Takes itself out of the owner's list before destroying its GameObject, so that list
        /// never keeps a destroyed line. SetOwner must have run first.
        /// </summary>
        public void UndoLine()
        {
            this.ownr.UnDoLine(this);
            Destroy(this.gameObject);

        }


        public void SetLineStartAndEnd(Pointer start, Pointer end)
        {
            this.startPointer = start;
            this.endPointer = end;
        }

        public void SetLinePosition(Pointer start, Pointer end)
        {
            RectTransform rect = GetComponent<RectTransform>();
            Vector3 dir = end.transform.position - start.transform.position;
            // The length is the distance between the pointers and the height is the start
            // pointer's lineWidth. With the left-edge pivot that the creators set, the rect grows
            // out from the start point. For example, dir (3,4) gives width 5 and an angle of about
            // 53.13 degrees.
            rect.sizeDelta = new Vector2(dir.magnitude, start.lineWidth);
            var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            rect.localRotation = Quaternion.Euler(0, 0, angle);
            SetLineStartAndEnd(start, end);
        }

        public LineData GetData()
        {
            LineData lineData = new LineData();
            // Puts the smaller id first, so A–B and B–A export the same pair: pointers 5 and 2
            // give start 2, end 5.
            if (startPointer.Id > endPointer.Id)
            {
                lineData.startPointerId = endPointer.Id;
                lineData.endPointerId = startPointer.Id;
            }
            else
            {
                lineData.startPointerId = startPointer.Id;
                lineData.endPointerId = endPointer.Id;
            }

            return lineData;
        }

        internal void SetOwner(Pointer pointer)
        {
            this.ownr = pointer;
        }
    }
}
