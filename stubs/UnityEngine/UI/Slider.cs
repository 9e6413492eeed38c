// Stand-in for UnityEngine.UI.Slider: a value clamped to its range, onValueChanged on change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float m_MinValue;
        float m_MaxValue = 1f;
        bool m_WholeNumbers;
        float m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public Direction direction { get; set; }

        public float minValue { get { return m_MinValue; } set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value, true); } }

        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }

        public float normalizedValue
        {
            get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (m_WholeNumbers) newValue = Mathf.Round(newValue);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) onValueChanged.Invoke(newValue);
        }
    }
}
