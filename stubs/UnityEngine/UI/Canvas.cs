// Stand-in for UnityEngine.Canvas, UnityEngine.RenderMode and UnityEngine.CanvasGroup (Unity's UI
// module). A root canvas in screen space lays out its own RectTransform as Unity does: the size of
// the screen divided by the scale factor, so that (for an overlay canvas, or a camera canvas with
// no camera) the world position of a UI element is its screen position in pixels; a camera canvas
// with a camera stands planeDistance in front of that camera and fills its view.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public sealed class Canvas : Behaviour
    {
        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private Camera m_WorldCamera;
        private float m_PlaneDistance = 100f;
        private float m_ScaleFactor = 1f;

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; UpdateRootRect(); }
        }

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; UpdateRootRect(); }
        }

        public float planeDistance
        {
            get { return m_PlaneDistance; }
            set { m_PlaneDistance = value; UpdateRootRect(); }
        }

        /// <summary>The scale of a screen-space canvas (set by its CanvasScaler).</summary>
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value > 0f ? value : 1f; UpdateRootRect(); }
        }

        /// <summary>Whether no enabled canvas sits above this one.</summary>
        public bool isRootCanvas
        {
            get { return ParentCanvas() == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas c = ParentCanvas(); c != null; c = c.ParentCanvas())
                {
                    root = c;
                }
                return root;
            }
        }

        private Canvas ParentCanvas()
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.enabled)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The sorting order that counts for raycasts: a nested canvas sorts with its root unless it overrides.</summary>
        internal int EffectiveSortingOrder
        {
            get { return isRootCanvas || overrideSorting ? sortingOrder : rootCanvas.sortingOrder; }
        }

        /// <summary>Lays out the RectTransform of a root screen-space canvas from the screen, the scale and the camera.</summary>
        internal void UpdateRootRect()
        {
            if (gameObject == null || !isRootCanvas || m_RenderMode == RenderMode.WorldSpace)
            {
                return;
            }
            RectTransform rt = transform as RectTransform;
            if (rt == null)
            {
                return;
            }
            float scale = m_ScaleFactor;
            Vector2 size = new Vector2(Screen.width / scale, Screen.height / scale);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = size;
            Camera cam = m_WorldCamera;
            if (m_RenderMode == RenderMode.ScreenSpaceCamera && cam != null)
            {
                float worldHeight = cam.orthographic
                    ? 2f * cam.orthographicSize
                    : 2f * m_PlaneDistance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
                float s = size.y > 0f ? worldHeight / size.y : 1f;
                rt.rotation = cam.transform.rotation;
                rt.position = cam.transform.position + cam.transform.forward * m_PlaneDistance;
                SetWorldScale(rt, new Vector3(s, s, s));
            }
            else
            {
                rt.rotation = Quaternion.identity;
                rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
                SetWorldScale(rt, new Vector3(scale, scale, scale));
            }
        }

        private static void SetWorldScale(Transform t, Vector3 scale)
        {
            Vector3 parentScale = t.parent == null ? Vector3.one : t.parent.lossyScale;
            t.localScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        /// <summary>Lays out every active root canvas (each frame, and before a raycast).</summary>
        internal static void UpdateAll()
        {
            foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
            {
                if (c.enabled)
                {
                    c.UpdateRootRect();
                }
            }
        }
    }

    /// <summary>Fades and blocks a UI subtree: its flags count for the raycasts and the interactable UI under it.</summary>
    [DisallowMultipleComponent]
    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        /// <summary>Whether the groups on and above the object allow raycasts, or (interaction) interaction.</summary>
        internal static bool Allows(GameObject go, bool interaction)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                List<CanvasGroup> groups = new List<CanvasGroup>();
                t.GetComponents(groups);
                bool stop = false;
                foreach (CanvasGroup g in groups)
                {
                    if (!g.enabled)
                    {
                        continue;
                    }
                    if (interaction ? !g.interactable : !g.blocksRaycasts)
                    {
                        return false;
                    }
                    stop |= g.ignoreParentGroups;
                }
                if (stop)
                {
                    return true;
                }
            }
            return true;
        }
    }
}
