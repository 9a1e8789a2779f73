// Stand-in for UnityEngine.UI.Toggle and ToggleGroup (Unity's UI package). Setting isOn to a new
// value raises onValueChanged; a click flips it. In an active group, a toggle turned on turns the
// group's others off (each raising its own onValueChanged), and without allowSwitchOff the last one
// on stays on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// This stub flips only on a left click; Unity's Toggle also implements ISubmitHandler and
    /// flips on a submit event from keyboard or gamepad navigation.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool m_IsOn;

        [SerializeField]
        private ToggleGroup m_Group;

        /// <summary>The check mark (kept only: its fade is not drawn).</summary>
        public Graphic graphic;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetToggleGroup(value, true); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
            if (setMemberValue)
            {
                m_Group = newGroup;
            }
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (m_IsOn)
                {
                    newGroup.NotifyToggleOn(this);
                }
            }
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;

        private List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        /// <summary>The toggles registered with this group (a copy kept by Instantiate may hold others: they are left out).</summary>
        private List<Toggle> Members()
        {
            m_Toggles.RemoveAll(t => t == null || t.group != this);
            return m_Toggles;
        }

        protected override void Start()
        {
            EnsureValidState();
            base.Start();
        }

        protected override void OnEnable()
        {
            EnsureValidState();
            base.OnEnable();
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // No check that the toggle belongs to this group: Unity's ToggleGroup throws
            // ArgumentException for a null or unregistered toggle, while this stub turns all other
            // members off.
            foreach (Toggle other in Members().ToArray())
            {
                if (other == toggle)
                {
                    continue;
                }
                if (sendCallback)
                {
                    other.isOn = false;
                }
                else
                {
                    other.SetIsOnWithoutNotify(false);
                }
            }
        }

        public bool AnyTogglesOn()
        {
            return Members().Any(t => t.isOn);
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return Members().Where(t => t.isOn).ToArray();
        }

        /// <summary>Without allowSwitchOff one toggle must be on; never more than one.</summary>
        public void EnsureValidState()
        {
            List<Toggle> members = Members();
            if (!m_AllowSwitchOff && !AnyTogglesOn() && members.Count != 0)
            {
                members[0].isOn = true;
                NotifyToggleOn(members[0]);
            }
            Toggle[] on = ActiveToggles().ToArray();
            for (int i = 1; i < on.Length; i++)
            {
                on[i].isOn = false;
            }
        }
    }
}
