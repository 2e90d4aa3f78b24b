/*
 * Drives a radial Image fill toward a target. m_Value holds the target from 0 to 1 and is set in
 * percent through Value, IncrementValue or DecrementValue. Each frame, Update moves
 * TransitoryValue toward that target at ProgressSpeed per second and draws it on the fill and the
 * optional label. When the drawn value reaches a target of 1 and TriggerOnComplete is set, the
 * inspector-assigned completion event fires.
 */
using UnityEngine;
using ProgressBar.Utils;
using UnityEngine.UI;

namespace ProgressBar
{
    [RequireComponent(typeof(Image))]
    public class ProgressRadialBehaviour : MonoBehaviour, IIncrementable, IDecrementable
    {

        private Image m_Fill;
        private float m_Value;

        [SerializeField]
        private Text m_AttachedText;

        public float ProgressSpeed;
        public bool TriggerOnComplete;

        [SerializeField]
        private OnCompleteEvent OnCompleteMethods;

        private void Start()
        {
            // Start zeroes the target, so a Value set before Start runs is lost and the fill
            // begins empty.
            m_Fill = GetComponent<Image>();
            m_Value = 0;
            SetFillerSize(m_Value);
        }

#region Propreties

        public float Value
        {
            get
            {
                // Reports the target as a whole percent: an m_Value of 0.456 gives 46.
                return (Mathf.Round(m_Value * 100f));
            }

            set
            {
                // Takes a percent and clamps it: 150 becomes a target of 1, and -20 becomes 0.
                SetFillerSizeAsPercentage(value);
            }
        }

        /// <summary>
        /// The value that is actually drawn; only Update moves it toward m_Value.
        /// </summary>
        public float TransitoryValue { get; private set; }

        public bool isDone
        {
            get
            {
                return m_Value == 1;
            }
        }

        public bool isPaused
        {
            get
            {
                return (TransitoryValue == m_Value);
            }
        }

#endregion

        // Update is called once per frame
        private void Update()
        {
            if (TransitoryValue != m_Value)
            {
                float difference = m_Value - TransitoryValue;

                if (difference > 0)
                {
                    // Moves ProgressSpeed per second: at speed 0.5 and 0.02 s frames, going from 0
                    // to 0.3 takes 30 frames. Any overshoot snaps to the target.
                    TransitoryValue += ProgressSpeed * Time.deltaTime;

                    if (TransitoryValue >= m_Value)
                    {
                        TransitoryValue = m_Value;
                    }
                }
                else if (difference < 0)
                {
                    TransitoryValue -= ProgressSpeed * Time.deltaTime;

                    if (TransitoryValue <= m_Value)
                    {
                        TransitoryValue = m_Value;
                    }
                }

                if (TransitoryValue >= 1)
                {
                    TransitoryValue = 1;
                }
                else if (TransitoryValue < 0)
                {
                    TransitoryValue = 0;
                }

                SetFillerSize(TransitoryValue);

                // True only in the frame where TransitoryValue lands on a target of 1. After that
                // the two values match and Update skips this block, so the event fires once for
                // each arrival.
                if (TriggerOnComplete && isPaused && isDone)
                {
                    OnComplete();
                }
            }
        }

        public void SetFillerSize(float fill)
        {
            if (m_AttachedText)
            {
                // Shows the drawn value as a rounded percent, so 0.456 appears as "46 %".
                m_AttachedText.text = Mathf.RoundToInt(fill * 100).ToString() + " %";
            }

            m_Fill.fillAmount = fill;
        }

        public void SetFillerSizeAsPercentage(float Percent)
        {
            m_Value = Percent / 100;

            if (m_Value < 0)
            {
                m_Value = 0f;
            }
            else if (m_Value > 1)
            {
                m_Value = 1;
            }
        }

        public void OnComplete()
        {
            OnCompleteMethods.Invoke();
        }

        //Implementing Methods from Interfaces

        public void IncrementValue(float inc)
        {
            // inc is in percent: 25 adds 0.25, and the result is capped at 1.
            m_Value += (inc / 100);

            if (m_Value > 1)
            {
                m_Value = 1;
            }
        }

        public void DecrementValue(float dec)
        {
            // dec is in percent as well, and the result is floored at 0.
            m_Value -= (dec / 100);

            if (m_Value < 0)
            {
                m_Value = 0;
            }
        }
    }

}
