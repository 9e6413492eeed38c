// Stand-in for UnityEngine.UI.Dropdown: option list and selected index with change events (no pop-up list).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }

            public string text { get; set; }
            public Sprite image { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        int m_Value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public Text captionText { get; set; }

        public int value { get { return m_Value; } set { Set(value, true); } }

        void Set(int input, bool sendCallback)
        {
            if (options.Count == 0) return;
            input = Mathf.Clamp(input, 0, options.Count - 1);
            if (input == m_Value) return;
            m_Value = input;
            RefreshShownValue();
            if (sendCallback) onValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            if (captionText == null) return;
            captionText.text = options.Count > 0 && m_Value < options.Count ? options[m_Value].text ?? "" : "";
        }

        public void AddOptions(List<OptionData> options) { this.options.AddRange(options); RefreshShownValue(); }

        public void AddOptions(List<string> options)
        {
            foreach (var o in options) this.options.Add(new OptionData(o));
            RefreshShownValue();
        }

        public void AddOptions(List<Sprite> options)
        {
            foreach (var o in options) this.options.Add(new OptionData(o));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
