using UnityEngine;

namespace SolraDor.Utils.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The first descendant of that name, depth first; the transform itself is not matched. Null when none.
        /// </summary>
        public static Transform FindChildRecursive(this Transform _transform, string _name)
        {
            for (int i = 0; i < _transform.childCount; ++i)
            {
                Transform child = _transform.GetChild(i);
                if (child.name == _name)
                    return child;
                Transform found = child.FindChildRecursive(_name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Turns towards the target on the given axes only; the angles about the other axes are kept.
        /// </summary>
        public static void ConstrainedLookAt(this Transform _transform, Transform _target, RotationAxis _axis)
        {
            Vector3 direction = _target.position - _transform.position;
            if (direction == Vector3.zero)
                return;
            Vector3 current = _transform.eulerAngles;
            Vector3 look = Quaternion.LookRotation(direction).eulerAngles;
            _transform.eulerAngles = new Vector3(
                (_axis & RotationAxis.XAxis) != 0 ? look.x : current.x,
                (_axis & RotationAxis.YAxis) != 0 ? look.y : current.y,
                (_axis & RotationAxis.ZAxis) != 0 ? look.z : current.z);
        }
    }
}
