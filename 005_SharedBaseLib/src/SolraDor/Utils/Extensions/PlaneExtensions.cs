using UnityEngine;

namespace SolraDor.Utils.Extensions
{
    public static class PlaneExtensions
    {
        /// <summary>
        /// The point where the ray meets the plane; false (and the zero vector) when the ray is parallel to it or points away.
        /// </summary>
        public static bool RayCast(this Plane _plane, Ray _ray, out Vector3 _point)
        {
            float enter;
            if (_plane.Raycast(_ray, out enter))
            {
                _point = _ray.origin + _ray.direction * enter;
                return true;
            }
            _point = Vector3.zero;
            return false;
        }
    }
}
