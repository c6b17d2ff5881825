/*
 * Stores a current value with a fixed maximum and derives the normalized and percent forms from
 * the two.
 */
using UnityEngine;

namespace ProgressBar.Utils
{
    public class ProgressValue
    {
        private float m_Value;

        private float m_MaxValue;

        public ProgressValue(float value,float MaxValue)
        {
            m_Value = value;
            m_MaxValue = MaxValue;
        }

        public void Set(float newValue)
        {
            m_Value = newValue;
        }

        public float AsFloat
        {
            get { return m_Value; }
        }

        public int AsInt
        {
            // The cast truncates toward zero; 7.9 becomes 7.
            get { return (int)m_Value; }
        }

        public float Normalized
        {
            // Value 30 with a maximum of 120 gives 0.25; a maximum of 0 yields infinity or NaN in
            // float division.
            get { return m_Value/m_MaxValue; }
        }

        public float PercentAsFloat
        {
            get { return Normalized*100f; }
        }

        public float PercentAsInt
        {
            // 33.3 percent becomes 33, but the result is still returned as a float.
            get { return (int) PercentAsFloat; }
        }
    }
}
