/*
 * Free drawing with a selectable color and width. The toggle callbacks set the brush, and each
 * press starts a new child LineRenderer. That renderer gets a point every frame at the cursor
 * ray's hit on a 3D collider. The brush values are read only when a stroke begins, so a change
 * applies to the next stroke.
 */
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_014
{
    public class MiaoTuController : MonoBehaviour
    {
        private Color paintColor = Color.red;
        private float paintSize = 0.1f;
        private bool isPressed;
        private LineRenderer ren;
        private Vector3 lastPos;
        private List<Vector3> paintPos = new List<Vector3>();
        public Material material;
        // Start is called before the first frame update
        void Start()
        {
            Debug.Log(gameObject.name);
        }

        /// <summary>
        /// Only the turn-on call changes the color; turning a toggle off leaves the current color
        /// in place.
        /// </summary>
        public void OnRedChange(bool isOn)
        {
            if (isOn)
            {
                paintColor = Color.red;
            }
        }

        public void OnGreenChange(bool isOn)
        {
            if (isOn)
            {
                paintColor = Color.green;
            }
        }

        public void OnBlueChange(bool isOn)
        {
            if (isOn)
            {
                paintColor = Color.blue;
            }
        }

        public void OnPaint1(bool isOn)
        {
            if (isOn)
            {
                paintSize = 0.1f;
            }
        }

        public void OnPaint2(bool isOn)
        {
            if (isOn)
            {
                paintSize = 0.2f;
            }
        }

        public void OnPaint4(bool isOn)
        {
            if (isOn)
            {
                paintSize = 0.4f;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                GameObject obj = new GameObject();
                obj.transform.SetParent(transform);
                ren = obj.AddComponent<LineRenderer>();

                ren.material = material;
                ren.startColor = paintColor;
                ren.endColor = paintColor;
                ren.startWidth = paintSize;
                ren.endWidth = paintSize;
                ren.numCapVertices = 2;
                ren.numCornerVertices = 2;

                lastPos = GetMousePosition();
                paintPos.Add(lastPos);
                ren.positionCount = paintPos.Count;
                ren.SetPositions(paintPos.ToArray());

                isPressed = true;
            }

            if (isPressed)
            {
                // A point is appended every frame, even when the cursor has not moved, so a held
                // stroke grows by one point per frame.
                paintPos.Add(GetMousePosition());
                lastPos = Input.mousePosition;
                ren.positionCount = paintPos.Count;
                ren.SetPositions(paintPos.ToArray());
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Clearing the list does not erase the finished line, because SetPositions has
                // already handed the points to the renderer.
                isPressed = false;
                paintPos.Clear();
                ren = null;
            }
        }

        Vector3 GetMousePosition()
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                return hit.point -= new Vector3(0, 0, 0);
            }
            // When the ray misses, the last stroke point is repeated, or the origin is used if the
            // stroke is empty.
            return paintPos.Count > 0 ? paintPos[paintPos.Count - 1] : Vector3.zero;
        }
    }
}
