/*
 * Maps 0..1 onto a cosine ease: 0 gives 0, 0.5 gives 0.5, 1 gives 1, changing slowest near both
 * ends.
 */
using System;

namespace Assets.Scripts.Mission.Utilities.AutoUpdating
{
    public static class Interpolation
    {
        #region Public member functions

        public static float InterpolateSinusoidal(float _parameter)
        {
            return (float)(-0.5 * (Math.Cos(Math.PI * _parameter) - 1.0));
        }

        #endregion
    }
}
