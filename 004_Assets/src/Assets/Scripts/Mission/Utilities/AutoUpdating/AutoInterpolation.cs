/*
 * Drives a parameter from 0 to 1 in game time once started, waiting StartDelay first, and exposes
 * it as Value, either unchanged or eased by a cosine curve. Each manager frame,
 * UpdateFrameInternal hands the current Value to Worker, advances the parameter by delta times
 * Speed, and reports finished when it reaches 1. Subclasses call this base step and then map Value
 * to their own output.
 */
using System;
using SolraDor;

namespace Assets.Scripts.Mission.Utilities.AutoUpdating
{
    public class AutoInterpolation : AutoUpdateableBase
    {
        #region Enumarations

        public enum EType
        {
            Linear,
            Sinusoidal
        }

        #endregion

        #region Variables

        private float m_Parameter;
        private float m_Timer;

        #endregion

        #region Constructors

        public AutoInterpolation()
        {
            // The parameter moves Speed per second, so the default runs for one second after the
            // delay, and Speed 2 runs for half a second.
            Speed = 1f;
        }

        #endregion

        #region Properties

        public EType Type { get; set; }

        public float Speed { get; set; }

        public float StartDelay { get; set; }

        public float EndDelay { get; set; }

        public Action<float> Worker { get; set; }

        public float Value { get; private set; }

        #endregion

        #region Public member functions

        public override void Start()
        {
            Reset();

            base.Start();
        }

        #endregion

        #region Protected member functions

        protected void Reset()
        {
            m_Parameter = 0f;
            m_Timer = 0f;
            Value = 0f;
        }

        protected override bool UpdateFrameInternal(float _gameTimeDelta)
        {
            if (Worker != null)
            {
                // Worker receives the Value from before this frame's advance, so the final value
                // of 1 is not passed on the finishing frame.
                Worker.Invoke(Value);
            }

            // Start delay
            if (m_Parameter <= 0f)
            {
                // Example: with StartDelay 0.5 and frames of 0.3, the first frame waits. The
                // second reaches 0.6 and advances the parameter by only the 0.1 left over.
                m_Timer += _gameTimeDelta;

                if (m_Timer >= StartDelay)
                {
                    // Use the elapsed time over the start delay
                    _gameTimeDelta = m_Timer - StartDelay;
                    m_Timer = 0f;
                }
                else
                {
                    return false;
                }
            }
            // End delay
            else if (m_Parameter >= 1f)
            {
                // This branch is reached only if updating continues after the parameter hit 1.
                m_Timer += _gameTimeDelta;

                if (m_Timer >= EndDelay)
                {
                    // Discount the elapsed time over the end delay
                    _gameTimeDelta -= (m_Timer - EndDelay);
                    m_Timer = 0f;
                }
                else
                {
                    return false;
                }
            }

            m_Parameter += _gameTimeDelta * Speed;
            m_Parameter = MathHelper.Clamp(m_Parameter, 0f, 1f);

            UpdateValue();

            return m_Parameter >= 1f;
        }

        
        #endregion

        #region Private member functions

        private void UpdateValue()
        {
            switch (Type)
            {
                case EType.Linear:
                    Value = m_Parameter;
                    break;
                case EType.Sinusoidal:
                    Value = Interpolation.InterpolateSinusoidal(m_Parameter);
                    break;
            }
        }

        #endregion
    }
}
