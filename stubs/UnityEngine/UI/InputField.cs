// Stand-in for UnityEngine.UI.InputField (Unity's UI package). Setting text to a new value raises
// onValueChanged and updates the label (stars for a password) and the placeholder; the field is
// focused by a click, Select or ActivateInputField, and losing focus (DeactivateInputField, or
// another object selected) raises onEndEdit. Host.TypeText does what a user's typing does.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        public enum InputType
        {
            Standard = 0,
            AutoCorrect = 1,
            Password = 2
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        protected Text m_TextComponent;

        [SerializeField]
        protected Graphic m_Placeholder;

        [SerializeField]
        private InputType m_InputType = InputType.Standard;

        [SerializeField]
        protected string m_Text = "";

        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        private bool m_Focused;

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; UpdateLabel(); }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; UpdateLabel(); }
        }

        public InputType inputType
        {
            get { return m_InputType; }
            set { m_InputType = value; UpdateLabel(); }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                // Unity's setter also strips null characters and applies line type, character
                // validation and characterLimit; this stub stores the string as given.
                string v = value ?? "";
                if (m_Text == v)
                {
                    return;
                }
                m_Text = v;
                UpdateLabel();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Whether the field takes typing now.</summary>
        public bool isFocused
        {
            get { return m_Focused; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            // Unity's OnDisable calls DeactivateInputField, which raises onEndEdit for a focused
            // field; this stub clears focus without raising it.
            m_Focused = false;
            base.OnDisable();
        }

        /// <summary>Shows the text (stars for a password) in the label, and the placeholder while it is empty.</summary>
        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_InputType == InputType.Password ? new string('*', m_Text.Length) : m_Text;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            }
        }

        public void ActivateInputField()
        {
            // Unity also returns when textComponent or its font is missing, and focuses only on
            // the next update; this stub sets isFocused at once.
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            m_Focused = true;
        }

        public void DeactivateInputField()
        {
            if (!m_Focused)
            {
                return;
            }
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            ActivateInputField();
        }
    }
}
