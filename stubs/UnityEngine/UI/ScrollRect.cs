// Stand-in for UnityEngine.UI.ScrollRect (Unity's UI package). Dragging moves the content with the
// pointer along the allowed axes (kept inside the view unless the movement is Unrestricted); after
// each frame's updates, if the content has moved (by a drag or by code), onValueChanged reports the
// normalized position (0 to 1 per axis: how far the view has scrolled through the content). The
// content does not spring back or glide by itself.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1,
            Clamped = 2
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private bool m_Horizontal = true;

        [SerializeField]
        private bool m_Vertical = true;

        [SerializeField]
        private MovementType m_MovementType = MovementType.Elastic;

        [SerializeField]
        private RectTransform m_Viewport;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private bool m_Dragging;
        private Vector2 m_PointerStartLocalCursor;
        private Vector2 m_ContentStartPosition;
        private bool m_HasPrevious;
        private Vector2 m_PrevPosition;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        /// <summary>The content's rect and the view's rect, both in the view's local space.</summary>
        private void GetBounds(out Rect contentBounds, out Rect viewBounds)
        {
            RectTransform view = viewRect;
            viewBounds = view.rect;
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
            Vector2 max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 corner in corners)
            {
                Vector3 p = view.InverseTransformPoint(corner);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            contentBounds = Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }

        private float NormalizedOnAxis(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            Rect contentBounds, viewBounds;
            GetBounds(out contentBounds, out viewBounds);
            float contentSize = contentBounds.size[axis];
            float viewSize = viewBounds.size[axis];
            if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize))
            {
                return viewBounds.min[axis] > contentBounds.min[axis] ? 1f : 0f;
            }
            return (viewBounds.min[axis] - contentBounds.min[axis]) / (contentSize - viewSize);
        }

        /// <summary>
        /// These positions are read-only here; in Unity they can also be set, which moves the
        /// content.
        /// </summary>
        public float horizontalNormalizedPosition
        {
            get { return NormalizedOnAxis(0); }
        }

        public float verticalNormalizedPosition
        {
            get { return NormalizedOnAxis(1); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
        }

        /// <summary>How far the content lies outside the view on each axis, to be added to bring it back.</summary>
        private Vector2 OutsideOffset()
        {
            Rect contentBounds, viewBounds;
            GetBounds(out contentBounds, out viewBounds);
            Vector2 offset = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float contentMin = contentBounds.min[axis], contentMax = contentBounds.max[axis];
                float viewMin = viewBounds.min[axis], viewMax = viewBounds.max[axis];
                if (contentBounds.size[axis] <= viewBounds.size[axis])
                {
                    // A content smaller than the view stays where its pivot puts it inside the view.
                    continue;
                }
                if (contentMin > viewMin)
                {
                    offset[axis] = viewMin - contentMin;
                }
                else if (contentMax < viewMax)
                {
                    offset[axis] = viewMax - contentMax;
                }
            }
            return offset;
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && m_Content != null && eventData.button == PointerEventData.InputButton.Left;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData))
            {
                return;
            }
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out local))
            {
                return;
            }
            m_PointerStartLocalCursor = local;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !MayDrag(eventData))
            {
                return;
            }
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out local))
            {
                return;
            }
            Vector2 delta = local - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + delta;
            Vector2 current = m_Content.anchoredPosition;
            if (!m_Horizontal)
            {
                position.x = current.x;
            }
            if (!m_Vertical)
            {
                position.y = current.y;
            }
            m_Content.anchoredPosition = position;
            // Elastic acts here as Clamped: the content is pushed back inside the view at once,
            // while in Unity an elastic content can be dragged past an edge against a rubber-band
            // resistance.
            if (m_MovementType != MovementType.Unrestricted)
            {
                m_Content.anchoredPosition = position + OutsideOffset();
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_Dragging = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_HasPrevious = false;
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            base.OnDisable();
        }

        /// <summary>Reports a move of the content made during the frame.</summary>
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            Vector2 position = m_Content.anchoredPosition;
            // Only a move of anchoredPosition is reported here; Unity also raises onValueChanged
            // when the size of the content or of the view changes.
            if (m_HasPrevious && position != m_PrevPosition)
            {
                m_PrevPosition = position;
                m_OnValueChanged.Invoke(normalizedPosition);
                return;
            }
            m_PrevPosition = position;
            m_HasPrevious = true;
        }
    }
}
