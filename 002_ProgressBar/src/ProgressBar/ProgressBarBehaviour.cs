using UnityEngine;
using ProgressBar.Utils;
using UnityEngine.UI;

namespace ProgressBar
{
    /// <summary>
    /// The linear sibling of ProgressRadialBehaviour: animates the width of m_FillRect toward a
    /// target at ProgressSpeed per second, from its width at Start (empty) up to MaxWidth (full).
    /// Targets are given in percent (0 to 100).
    /// </summary>
    public class ProgressBarBehaviour : MonoBehaviour
    {

        [SerializeField]
        private RectTransform m_FillRect;

        [SerializeField]
        private Text m_AttachedText;

        public float ProgressSpeed;
        public bool TriggerOnComplete;
        public float MaxWidth = 100;

        [SerializeField]
        private OnCompleteEvent OnCompleteMethods;

        private FillerProperty m_FillerInfo;
        private ProgressValue m_Value = new ProgressValue(0, 100);

        private void Start()
        {
            m_FillerInfo = new FillerProperty(m_FillRect.sizeDelta.x, MaxWidth);
            SetFillerSize(0);
        }

#region Propreties

        public float Value
        {
            get
            {
                return Mathf.Round(m_Value.AsFloat);
            }

            set
            {
                // For example, 250 clamps to 100 and -5 clamps to 0.
                m_Value.Set(Mathf.Clamp(value, 0, 100));
            }
        }

        /// <summary>
        /// The fraction currently drawn, which Update moves toward the target.
        /// </summary>
        public float TransitoryValue { get; private set; }

        public bool isDone
        {
            get
            {
                return m_Value.Normalized == 1;
            }
        }

        public bool isPaused
        {
            get
            {
                return TransitoryValue == m_Value.Normalized;
            }
        }

#endregion

        private void Update()
        {
            if (TransitoryValue != m_Value.Normalized)
            {
                float step = ProgressSpeed * Time.deltaTime;
                float target = m_Value.Normalized;
                TransitoryValue = TransitoryValue < target ? Mathf.Min(TransitoryValue + step, target) : Mathf.Max(TransitoryValue - step, target);

                SetFillerSize(TransitoryValue);

                if (TriggerOnComplete && isPaused && isDone)
                {
                    OnCompleteMethods.Invoke();
                }
            }
        }

        public void SetFillerSize(float fill)
        {
            if (m_AttachedText)
            {
                m_AttachedText.text = Mathf.RoundToInt(fill * 100).ToString() + " %";
            }

            m_FillRect.sizeDelta = new Vector2(Mathf.Lerp(m_FillerInfo.MinWidth, m_FillerInfo.MaxWidth, fill), m_FillRect.sizeDelta.y);
        }
    }

}
