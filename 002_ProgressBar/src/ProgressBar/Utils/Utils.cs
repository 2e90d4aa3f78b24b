/*
 * Support types for the progress bars. OnCompleteEvent is a serializable UnityEvent, so completion
 * handlers can be set in the inspector. FillerProperty pairs a minimum and maximum width.
 * ProgressValue keeps a raw value against a maximum and derives normalized and percent views from
 * them on every read.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ProgressBar.Utils;
using System;

namespace ProgressBar.Utils
{
    [Serializable]
    public class OnCompleteEvent : UnityEvent { }

    public class FillerProperty
    {
        public float MaxWidth;
        public float MinWidth;

        public FillerProperty(float Min, float Max)
        {
            MinWidth = Min;
            MaxWidth = Max;
        }
    }

    public class ProgressValue
    {

        private float m_Value;
        private float m_MaxValue;

        public ProgressValue(float value, float MaxValue)
        {
            m_Value = value;
            m_MaxValue = MaxValue;
        }

        public void Set(float newValue)
        {
            // No clamping is done here, so Normalized can go above 1 or below 0.
            m_Value = newValue;
        }

        public float AsFloat
        {
            get
            {
                return m_Value;
            }
        }

        public int AsInt
        {
            get
            {
                return (int)m_Value;
            }
        }

        public float Normalized
        {
            get
            {
                // For example, 30 of 120 gives 0.25. A maximum of 0 gives infinity or NaN through
                // float division and does not throw.
                return (m_Value / m_MaxValue);
            }
        }

        public float PercentAsFloat
        {
            get
            {
                return Normalized * 100f;
            }
        }

        public float PercentAsInt
        {
            get
            {
                // Truncates toward zero but returns a float: 33.9 becomes 33.
                return (int)PercentAsFloat;
            }
        }
    }

}
