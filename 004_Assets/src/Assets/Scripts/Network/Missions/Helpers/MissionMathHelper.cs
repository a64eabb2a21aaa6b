using System.Collections.Generic;

using Assets.Scripts.Network.Missions.Math;

using UnityEngine;

namespace Assets.Scripts.Network.Missions.Helpers
{
    /// <summary>
    /// Polygon tests on the mission map and the fixed-point numbers of the rules (three decimals).
    /// </summary>
    public static class MissionMathHelper
    {
        /// <summary>
        /// 1000 stands for 1.0, so 1.5 is stored as 1500.
        /// </summary>
        private const int c_fixedOne = 1000;

        public static int FloatToFixed(float _value)
        {
            // Rounds half to even (the Math.Round default), unlike the two helpers below. Inputs
            // beyond about ±2,147,483 do not fit in int.
            return (int)System.Math.Round(_value * c_fixedOne);
        }

        public static int FixedToIntRounded(int _value)
        {
            // Halves round away from zero: 2500 gives 3, -2500 gives -3, 1499 gives 1.
            return (int)System.Math.Round((double)_value / c_fixedOne, System.MidpointRounding.AwayFromZero);
        }

        public static int RoundToInt(float _value)
        {
            return (int)System.Math.Round(_value, System.MidpointRounding.AwayFromZero);
        }

        public static float Repeat(float _value, float _length)
        {
            // Negative inputs wrap too: Repeat(370, 360) is 10 and Repeat(-1, 360) is 359. A
            // _length of 0 gives NaN.
            return _value - (float)System.Math.Floor(_value / _length) * _length;
        }

        /// <summary>
        /// Crossing test: each edge the ray to +x crosses flips the answer, which starts at _startsInside.
        /// </summary>
        public static bool Contains2D(Point2D _point, List<Point2D> _polygon, bool _startsInside = false)
        {
            bool inside = _startsInside;
            // j trails i, so the edge from the last corner back to the first is tested too. An
            // empty polygon returns _startsInside unchanged.
            for (int i = 0, j = _polygon.Count - 1; i < _polygon.Count; j = i++)
            {
                Point2D a = _polygon[i];
                Point2D b = _polygon[j];
                // Edges with both ends on one side of the point's y fail the first test,
                // horizontal ones included, so the division never runs with b.y equal to a.y.
                // Points exactly on the border may count either way.
                if ((a.y > _point.y) != (b.y > _point.y)
                    && _point.x < (b.x - a.x) * (_point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        /// <summary>
        /// Length of the part of the line from _start to _end that lies inside the polygon.
        /// </summary>
        public static float IntersectionLength2D(Point2D _start, Point2D _end, List<Point2D> _polygon)
        {
            var cuts = new List<float> { 0f, 1f };
            float dx = _end.x - _start.x;
            float dy = _end.y - _start.y;
            for (int i = 0, j = _polygon.Count - 1; i < _polygon.Count; j = i++)
            {
                Point2D a = _polygon[j];
                float ex = _polygon[i].x - a.x;
                float ey = _polygon[i].y - a.y;
                float denominator = dx * ey - dy * ex;
                // A parallel edge has no single crossing and would divide by zero. A zero-length
                // segment skips every edge and returns 0.
                if (System.Math.Abs(denominator) < float.Epsilon)
                    continue;
                float t = ((a.x - _start.x) * ey - (a.y - _start.y) * ex) / denominator;
                float u = ((a.x - _start.x) * dy - (a.y - _start.y) * dx) / denominator;
                if (t > 0f && t < 1f && u >= 0f && u <= 1f)
                    cuts.Add(t);
            }

            cuts.Sort();
            float inside = 0f;
            for (int i = 1; i < cuts.Count; i++)
            {
                // Each piece between cuts lies wholly inside or wholly outside, so its midpoint
                // decides. Example: a segment from (0,0) to (10,0) through the square (2,-1),
                // (4,-1), (4,1), (2,1) gives cuts 0.2 and 0.4 and a length of 2.
                float middle = (cuts[i - 1] + cuts[i]) * 0.5f;
                if (Contains2D(new Point2D(_start.x + dx * middle, _start.y + dy * middle), _polygon))
                    inside += cuts[i] - cuts[i - 1];
            }

            return inside * (float)System.Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Whether the position, seen from above (x, z), lies inside the corners.
        /// </summary>
        public static bool IsInside(Vector2[] _corners, Vector3 _position)
        {
            if (_corners == null)
                return false;
            var polygon = new List<Point2D>(_corners.Length);
            foreach (Vector2 corner in _corners)
                polygon.Add(new Point2D(corner.x, corner.y));
            return Contains2D(new Point2D(_position.x, _position.z), polygon);
        }

        /// <summary>
        /// The point of the polygon's border nearest to the position, seen from above (x, z).
        /// </summary>
        public static Vector2 ClosestPointOnPolygon(Vector2[] _corners, Vector3 _position)
        {
            var point = new Vector2(_position.x, _position.z);
            Vector2 closest = point;
            // An empty corner array returns the position itself as (x, z). A null array throws.
            float best = float.MaxValue;
            for (int i = 0, j = _corners.Length - 1; i < _corners.Length; j = i++)
            {
                Vector2 edge = _corners[i] - _corners[j];
                // A zero-length edge yields its corner. Otherwise the projection is clamped to the
                // edge's ends, and squared distances are compared to avoid the square root.
                float t = edge.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(point - _corners[j], edge) / edge.sqrMagnitude) : 0f;
                Vector2 candidate = _corners[j] + edge * t;
                float distance = (candidate - point).sqrMagnitude;
                if (distance < best)
                {
                    best = distance;
                    closest = candidate;
                }
            }

            return closest;
        }
    }
}
