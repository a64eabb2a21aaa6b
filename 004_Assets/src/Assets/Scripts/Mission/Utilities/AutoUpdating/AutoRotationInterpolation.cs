/*
 * Turns the eased Value into a rotation between From and To, recomputed after each base step, so
 * Rotation follows the same timing and curve.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.Utilities.AutoUpdating
{
    public class AutoRotationInterpolation : AutoInterpolation
    {
        #region Variables

        private Quaternion m_Rotation;

        #endregion

        #region Common properties

        public Quaternion From { get; set; }
        public Quaternion To { get; set; }
        public Quaternion Rotation { get { return m_Rotation; } }

        #endregion

        #region Overrides

        protected override bool UpdateFrameInternal(float _gameTimeDelta)
        {
            bool finished = base.UpdateFrameInternal(_gameTimeDelta);
            // Recomputed even on delay frames, where Value is unchanged. Slerp clamps Value to
            // 0..1.
            m_Rotation = Quaternion.Slerp(From, To, Value);

            return finished;
        }

        #endregion
    }
}
