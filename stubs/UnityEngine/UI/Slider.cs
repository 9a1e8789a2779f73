// Stand-in for UnityEngine.UI.Slider and Scrollbar (Unity's UI package). A slider's value is kept
// inside [minValue, maxValue] (rounded with wholeNumbers); a new value raises onValueChanged and moves
// the fill and handle anchors. Pressing or dragging over the slider's area sets the value from the
// pointer. A scrollbar's value is kept inside [0, 1].
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's Slider, this one takes no keyboard or gamepad move input and has no
    /// SetValueWithoutNotify.
    /// </summary>
    public class Slider : Selectable, IDragHandler
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private RectTransform m_FillRect;

        [SerializeField]
        private RectTransform m_HandleRect;

        [SerializeField]
        private Direction m_Direction = Direction.LeftToRight;

        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private bool m_WholeNumbers;

        [SerializeField]
        protected float m_Value;

        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set { m_HandleRect = value; UpdateVisuals(); }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                {
                    return;
                }
                m_MinValue = value;
                Set(m_Value, true);
                UpdateVisuals();
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                {
                    return;
                }
                m_MaxValue = value;
                Set(m_Value, true);
                UpdateVisuals();
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                if (m_WholeNumbers == value)
                {
                    return;
                }
                m_WholeNumbers = value;
                Set(m_Value, true);
                UpdateVisuals();
            }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        public float normalizedValue
        {
            get
            {
                if (Mathf.Approximately(minValue, maxValue))
                {
                    return 0f;
                }
                return Mathf.InverseLerp(minValue, maxValue, value);
            }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private float ClampValue(float input)
        {
            float v = Mathf.Clamp(input, minValue, maxValue);
            if (m_WholeNumbers)
            {
                v = Mathf.Round(v);
            }
            return v;
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            UpdateVisuals();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(newValue);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        private int Axis
        {
            get { return (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? 0 : 1; }
        }

        private bool ReverseValue
        {
            get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
        }

        /// <summary>Puts the fill's and the handle's anchors at the value, as the slider draws them.</summary>
        private void UpdateVisuals()
        {
            float n = normalizedValue;
            int axis = Axis;
            if (m_FillRect != null)
            {
                Image fillImage = m_FillRect.GetComponent<Image>();
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                if (fillImage != null && fillImage.type == Image.Type.Filled)
                {
                    fillImage.fillAmount = n;
                }
                else if (ReverseValue)
                {
                    anchorMin[axis] = 1f - n;
                }
                else
                {
                    anchorMax[axis] = n;
                }
                m_FillRect.anchorMin = anchorMin;
                m_FillRect.anchorMax = anchorMax;
            }
            if (m_HandleRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                anchorMin[axis] = anchorMax[axis] = ReverseValue ? 1f - n : n;
                m_HandleRect.anchorMin = anchorMin;
                m_HandleRect.anchorMax = anchorMax;
            }
        }

        /// <summary>Sets the value from a pointer over the area that holds the handle (or else the fill).</summary>
        private void UpdateDrag(PointerEventData eventData, Camera cam)
        {
            RectTransform clickRect = null;
            if (m_HandleRect != null)
            {
                clickRect = m_HandleRect.parent as RectTransform;
            }
            if (clickRect == null && m_FillRect != null)
            {
                clickRect = m_FillRect.parent as RectTransform;
            }
            if (clickRect == null)
            {
                return;
            }
            Rect area = clickRect.rect;
            int axis = Axis;
            if (area.size[axis] <= 0f)
            {
                return;
            }
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, cam, out local))
            {
                return;
            }
            local -= area.position;
            // With no grab offset, a drag that starts off the handle's centre makes the value jump
            // so the centre lies under the pointer; Unity subtracts the offset recorded at the
            // press.
            float v = Mathf.Clamp01(local[axis] / area.size[axis]);
            normalizedValue = ReverseValue ? 1f - v : v;
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData))
            {
                return;
            }
            base.OnPointerDown(eventData);
            // The value is always set from the pointer here; in Unity a press on the handle itself
            // leaves the value as it is and only records where on the handle it was grabbed.
            UpdateDrag(eventData, eventData.pressEventCamera);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData))
            {
                return;
            }
            UpdateDrag(eventData, eventData.pressEventCamera);
        }
    }

    /// <summary>
    /// Only the value and its event exist here; Unity's Scrollbar also has a handle, size,
    /// numberOfSteps and pointer dragging.
    /// </summary>
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;

        [SerializeField]
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        /// <summary>The position from 0 to 1; a new value raises onValueChanged.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v)
                {
                    return;
                }
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }
}
