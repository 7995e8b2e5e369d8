// Stand-in for UnityEngine.UI.Slider (Unity UI): value clamped to minValue..maxValue; onValueChanged fires when the value changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float minValue
        {
            get { return m_MinValue; }
            set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); }
        }

        public float value { get { return m_Value; } set { Set(value); } }

        private void Set(float input)
        {
            float v = input;
            if (v < m_MinValue) v = m_MinValue;
            else if (v > m_MaxValue) v = m_MaxValue;
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
