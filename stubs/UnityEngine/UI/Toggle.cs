// Stand-in for UnityEngine.UI.Toggle and ToggleGroup: on/off state with change events and group exclusivity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        ToggleGroup m_Group;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (m_Group != null && m_IsOn && IsActive()) m_Group.NotifyToggleOn(this);
            }
        }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        protected override void OnEnable()
        {
            if (m_Group != null && m_IsOn) m_Group.NotifyToggleOn(this);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }

        IEnumerable<Toggle> Toggles()
        {
            // This stub finds members by scanning all loaded Toggles on every call, whereas Unity
            // keeps a list that toggles join when enabled.
            return FindObjectsOfType<Toggle>().Where(t => t.group == this && t.IsActive());
        }

        /// <summary>
        /// Any toggle is accepted here, whereas Unity's ToggleGroup throws an ArgumentException
        /// when the toggle is null or not in the group.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in Toggles().ToList())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() { return Toggles().Any(t => t.isOn); }

        public IEnumerable<Toggle> ActiveToggles() { return Toggles().Where(t => t.isOn); }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool oldAllowSwitchOff = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in Toggles().ToList())
            {
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
            allowSwitchOff = oldAllowSwitchOff;
        }

        protected override void Start()
        {
            var on = ActiveToggles().ToList();
            if (!allowSwitchOff && on.Count == 0)
            {
                var first = Toggles().FirstOrDefault();
                if (first != null) first.isOn = true;
            }
            foreach (var t in on.Skip(1)) t.isOn = false;
        }
    }
}
