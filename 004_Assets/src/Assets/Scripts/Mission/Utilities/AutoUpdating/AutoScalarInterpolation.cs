/*
 * Turns the eased Value into a float between From and To after each base step; Scalar holds the
 * latest result.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.Utilities.AutoUpdating
{
    public class AutoScalarInterpolation : AutoInterpolation
    {
        #region Variables

        private float m_Scalar;

        #endregion

        #region Common properties

        public float From { get; set; }
        public float To { get; set; }
        public float Scalar { get { return m_Scalar; } }

        #endregion

        #region Overrides

        protected override bool UpdateFrameInternal(float _gameTimeDelta)
        {
            bool finished = base.UpdateFrameInternal(_gameTimeDelta);
            // Example: From 2, To 10 and Value 0.25 give 4.
            m_Scalar = Mathf.Lerp(From, To, Value);

            return finished;
        }
        
        #endregion
    }
}
