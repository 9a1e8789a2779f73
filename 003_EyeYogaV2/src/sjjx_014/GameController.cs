/*
 * Judges a mouse trace along a path made by the children of the scene object named "point". While
 * the left button is held, each frame adds the cursor's screen movement to a total. It also adds
 * that movement to an off-path total when the cursor was at least 60 units from every point. On
 * release the stroke wins if it is long enough and mostly on the path, and a win or lose image is
 * shown and a clip played. Separately, MakeLine draws the stroke as a red LineRenderer on whatever
 * 3D collider the cursor ray hits. Start must fill pointList before Update calls GetMin, which
 * reads the list's first entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace sjjx_014
{
    public class GameController : MonoBehaviour
    {
        public GameObject tipsImg;
        public List<GameObject> pointList;
        /// <summary>
        /// Required stroke length. Start overwrites it with GetMinDistance, so any Inspector value
        /// is replaced.
        /// </summary>
        public float distance;
        private float minDistance;
        public AudioClip winClip;
        public AudioClip resetClip;
        public GameObject winImg;
        public GameObject loseImg;
        private Color paintColor = Color.red;
        private float paintSize = 0.1f;
        private bool isPressed;
        private LineRenderer ren;
        private Vector3 lastPos;
        /// <summary>
        /// World points of the current stroke. The list is cleared on release, but each finished
        /// LineRenderer keeps the positions it was given.
        /// </summary>
        private List<Vector3> paintPos = new List<Vector3>();
        public Material material;
        public float outMouseDistance;
        public float mouseDistance;
        private bool isStart;
        private Vector3 lastMousePosition;
        /// <summary>
        /// This is computed near the end of Update, so the off-path total for a frame uses where
        /// the cursor was on the previous frame.
        /// </summary>
        private bool isOut;
        // Start is called before the first frame update
        void Start()
        {
            // GameObject.Find returns null when no active object has this name, and reading
            // transform from it would then throw.
            foreach (Transform item in GameObject.Find("point").transform)
            {
                pointList.Add(item.gameObject);
            }
            distance = GetMinDistance(pointList);
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastMousePosition = Input.mousePosition;
                mouseDistance = 0;
                outMouseDistance = 0;
                isStart = true;
            }

            if (isStart)
            {
                Vector3 curMousePos = Input.mousePosition;

                float curDistance = Vector3.Distance(lastMousePosition, curMousePos);

                // Both totals are in screen pixels and are set back to zero when a new stroke
                // starts.
                mouseDistance += curDistance;

                if (isOut)
                {
                    outMouseDistance += curDistance;
                }

                lastMousePosition = curMousePos;
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Example: with distance 18 and a 400-pixel stroke, up to 100 pixels may be off
                // the path and the stroke wins; 120 pixels off loses.
                if (mouseDistance >= distance && outMouseDistance <= mouseDistance * 0.25f)
                {   
                    
                    winImg.SetActive(true);
                    // The volume is a stored setting parsed as a float, and a non-numeric value
                    // makes float.Parse throw.
                    AudioSource.PlayClipAtPoint(winClip, transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                    
                }
                else
                {
                    loseImg.SetActive(true);
                    AudioSource.PlayClipAtPoint(resetClip, transform.position, float.Parse(Edata.GetData("Sound_Sound", "0")));
                }

                isStart = false;
            }

            // Point positions are compared directly with the screen-space cursor, so the 60
            // threshold is in the same units as those positions.
            if (GetMin(GetDistanceList(pointList, Input.mousePosition)) >= 60)
            {
                isOut = true;
            }
            else
            {
                isOut = false;
            }

            MakeLine();
        }

        float GetMin(List<float> numList)
        {
            // Seeding with the first element means an empty list throws here.
            float min = numList[0];

            for (int i = 0; i < numList.Count; i++)
            {
                if (min > numList[i])
                {
                    min = numList[i];
                }
            }

        return min;
        }

        List<float> GetDistanceList(List<GameObject> gameList, Vector3 mousePos)
        {
            List<float> disList = new List<float>();

            for (int i = 0; i < gameList.Count; i++)
            {
                float dis = Vector3.Distance(gameList[i].transform.position, mousePos);
                disList.Add(dis);
            }

            return disList;
        }

        Vector3 GetMousePosition()
        {
            // Needs a 3D collider under the cursor. When the ray hits nothing, the stroke's last
            // point is returned, so no point is added.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out RaycastHit hit))
            {
                // The hit point is shifted 0.01 along negative z, so the line sits just off the
                // surface on that side.
                return hit.point - new Vector3(0, 0, 0.01f);
            }
            return paintPos.Count > 0 ? paintPos[paintPos.Count - 1] : Vector3.zero;
        }

        void MakeLine()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Each press creates a new child object, and released strokes stay in the scene as
                // separate lines.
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
                // Only moves of more than 0.1 world units add a point, so a still cursor adds
                // nothing.
                if (Vector3.Distance(lastPos, GetMousePosition()) > 0.1f)
                {
                    paintPos.Add(GetMousePosition());
                    lastPos = GetMousePosition();
                }
                
                ren.positionCount = paintPos.Count;
                ren.SetPositions(paintPos.ToArray());
            }

            // Release drops the renderer reference and the point list, so ren is only valid
            // between a press and its release.
            if (Input.GetMouseButtonUp(0))
            {
                isPressed = false;
                paintPos.Clear();
                ren = null;
            }
        }

        /// <summary>
        /// Returns 0.09 of the path length through the points in list order. Example: three points
        /// 100 apart in a row give (10 + 10) × 0.9 = 18. With fewer than two points the result is
        /// 0, and any stroke then passes the length test.
        /// </summary>
        float GetMinDistance(List<GameObject> gameList)
        {
            float dis = 0;
            for (int i = 1; i < gameList.Count; i++)
            {
                float curDis = Vector3.Distance(gameList[i - 1].transform.position, gameList[i].transform.position);
                dis += curDis*0.1f;
            }

            return dis*0.9f;
        }
    }
}
