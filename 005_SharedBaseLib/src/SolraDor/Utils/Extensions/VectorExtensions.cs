/*
 * Extension methods on Unity's Vector2 and Vector3 for squared distances, lengths and distances on
 * the XZ plane (with y ignored), per-component masking and multiplication, and clamping each
 * component to [0,1]. Each method depends only on its arguments and shares no state.
 */
using UnityEngine;

namespace SolraDor.Utils.Extensions
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Skipping the square root makes this cheaper for comparisons against a squared threshold;
        /// for example, (0,0,0) to (3,4,0) gives 25, not 5.
        /// </summary>
        public static float DistanceSquared(this Vector3 _lhs, Vector3 _rhs)
        {
            var diff = _rhs - _lhs;
            return diff.sqrMagnitude;
        }

        public static float DistanceSquared(this Vector2 _lhs, Vector2 _rhs)
        {
            var diff = _rhs - _lhs;
            return diff.sqrMagnitude;
        }

        public static float LengthXZ(this Vector3 _v) {
            return new Vector2(_v.x, _v.z).magnitude;
        }

        public static float LengthXZSquared(this Vector3 _v) {
            return new Vector2(_v.x, _v.z).sqrMagnitude;
        }

        /// <summary>
        /// The y difference is dropped before measuring, so (0,5,0) to (3,-2,4) gives sqrt(9+16) =
        /// 5.
        /// </summary>
        public static float DistanceXZ(this Vector3 _lhs, Vector3 _rhs) {
            return new Vector2(_lhs.x - _rhs.x, _lhs.z - _rhs.z).magnitude;
        }

        public static float DistanceXZSquared(this Vector3 _lhs, Vector3 _rhs) {
            return new Vector2(_lhs.x - _rhs.x, _lhs.z - _rhs.z).sqrMagnitude;
        }

        /// <summary>
        /// Any nonzero mask component keeps the matching component, including negative ones; for
        /// example, mask (1,0,-2) on (4,5,6) gives (4,0,6).
        /// </summary>
        public static Vector3 Mask(this Vector3 _vec, Vector3 _mask) {
            return new Vector3(
                _mask.x != 0.0f ? _vec.x : 0.0f,
                _mask.y != 0.0f ? _vec.y : 0.0f,
                _mask.z != 0.0f ? _vec.z : 0.0f);
        }

        public static Vector3 Mask(this Vector2 _vec, Vector2 _mask) {
            return new Vector3(
                _mask.x != 0.0f ? _vec.x : 0.0f,
                _mask.y != 0.0f ? _vec.y : 0.0f);
        }

        public static Vector3 PairwiseMultiply(this Vector3 _vec, Vector3 _mult) {
            return new Vector3(
                _vec.x * _mult.x,
                _vec.y * _mult.y,
                _vec.z * _mult.z);
        }

        public static Vector2 PairwiseMultiply(this Vector2 _vec, Vector2 _mult) {
            return new Vector2(
                _vec.x * _mult.x,
                _vec.y * _mult.y);
        }

        /// <summary>
        /// Each component is clamped on its own, so (-0.5, 1.7) becomes (0, 1).
        /// </summary>
        public static Vector2 Clamped01(this Vector2 _v) {
            return new Vector2(Mathf.Clamp01(_v.x), Mathf.Clamp01(_v.y));
        }

        public static Vector3 Clamped01(this Vector3 _v) {
            return new Vector3(Mathf.Clamp01(_v.x), Mathf.Clamp01(_v.y), Mathf.Clamp01(_v.z));
        }
    }
}
