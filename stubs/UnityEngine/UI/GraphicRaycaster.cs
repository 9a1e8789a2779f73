// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity's UI package): finds the graphics of its canvas
// under a screen point: active, raycast targets, not blocked by a CanvasGroup, and whose
// RectTransform contains the point (seen through the canvas's camera, or directly for an overlay
// canvas). The result is topmost first: later in the drawing order means on top.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        private Canvas canvas
        {
            get { return GetComponent<Canvas>(); }
        }

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                if (c == null)
                {
                    return null;
                }
                RenderMode mode = c.rootCanvas.renderMode;
                if (mode == RenderMode.ScreenSpaceOverlay || (mode == RenderMode.ScreenSpaceCamera && c.rootCanvas.worldCamera == null))
                {
                    return null;
                }
                return c.rootCanvas.worldCamera != null ? c.rootCanvas.worldCamera : Camera.main;
            }
        }

        /// <summary>Overlay canvases sort above everything by their sorting order.</summary>
        public override int sortOrderPriority
        {
            get
            {
                Canvas c = canvas;
                if (c != null && c.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    return c.EffectiveSortingOrder;
                }
                return base.sortOrderPriority;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c == null || !c.enabled)
            {
                return;
            }
            Camera cam = eventCamera;
            List<Graphic> drawOrder = new List<Graphic>();
            CollectGraphics(c.transform, c, drawOrder);
            List<RaycastResult> hits = new List<RaycastResult>();
            for (int i = 0; i < drawOrder.Count; i++)
            {
                Graphic g = drawOrder[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled)
                {
                    continue;
                }
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam))
                {
                    continue;
                }
                if (!g.Raycast(eventData.position, cam))
                {
                    continue;
                }
                // Unlike Unity's GraphicRaycaster, this stub does not drop graphics that face away
                // from the camera, and it does not test for blocking 2D or 3D objects. A hit's
                // distance here is the graphic pivot's offset along the camera's forward axis, and
                // a negative distance drops the graphic.
                float distance = 0f;
                if (cam != null)
                {
                    distance = Vector3.Dot(g.transform.position - cam.transform.position, cam.transform.forward);
                    if (distance < 0f)
                    {
                        continue;
                    }
                }
                RaycastResult result = new RaycastResult();
                result.gameObject = g.gameObject;
                result.module = this;
                result.distance = distance;
                result.depth = i;
                result.sortingOrder = c.EffectiveSortingOrder;
                result.screenPosition = eventData.position;
                Vector3 world;
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(g.rectTransform, eventData.position, cam, out world))
                {
                    result.worldPosition = world;
                }
                hits.Add(result);
            }
            // Topmost (drawn last) first.
            hits.Reverse();
            for (int i = 0; i < hits.Count; i++)
            {
                RaycastResult r = hits[i];
                r.index = resultAppendList.Count;
                resultAppendList.Add(r);
            }
        }

        /// <summary>The graphics that the canvas draws, in drawing order (a nested canvas draws its own).</summary>
        private static void CollectGraphics(Transform t, Canvas owner, List<Graphic> result)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            Canvas own = t.GetComponent<Canvas>();
            if (own != null && own != owner && own.enabled)
            {
                return;
            }
            Graphic g = t.GetComponent<Graphic>();
            if (g != null)
            {
                result.Add(g);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                CollectGraphics(t.GetChild(i), owner, result);
            }
        }
    }
}
