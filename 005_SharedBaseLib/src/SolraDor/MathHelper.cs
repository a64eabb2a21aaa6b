using System;

namespace SolraDor
{
    public static class MathHelper
    {
        public const float Epsilon = 1e-5f;

        public static bool Approximately(float _a, float _b)
        {
            return Math.Abs(_a - _b) < Epsilon;
        }

        public static float Clamp(float _value, float _min, float _max)
        {
            return UnityEngine.Mathf.Clamp(_value, _min, _max);
        }

        public static int Clamp(int _value, int _min, int _max)
        {
            return UnityEngine.Mathf.Clamp(_value, _min, _max);
        }
    }
}
