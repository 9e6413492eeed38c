// Stand-in for UnityEngine.UI.Slider: a value clamped to its range, onValueChanged on change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float m_MinValue;
        float m_MaxValue = 1f;
        float m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value, true); } }

        public virtual float value { get { return m_Value; } set { Set(value, true); } }

        protected virtual void Set(float input, bool sendCallback)
        {
            // Unity's Slider also rounds to whole numbers when wholeNumbers is set, but this stub
            // has no such option and only clamps.
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) onValueChanged.Invoke(newValue);
        }
    }
}
