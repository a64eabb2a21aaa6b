namespace Assets.Scripts.Network.Missions.Math
{
    /// <summary>
    /// A point in mission space. Cast to Point2D it keeps x and y.
    /// </summary>
    [System.Serializable]
    public struct Point3D : IPoint
    {
        public float x;
        public float y;
        public float z;

        public Point3D(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public int Length
        {
            get { return 3; }
        }

        /// <summary>
        /// Index 0 is x and 1 is y. Any other index reads and writes z; nothing is range checked.
        /// </summary>
        public float this[int _i]
        {
            get { return _i == 0 ? x : _i == 1 ? y : z; }
            set
            {
                if (_i == 0)
                    x = value;
                else if (_i == 1)
                    y = value;
                else
                    z = value;
            }
        }

        /// <summary>
        /// Drops z, which is why the cast is explicit rather than implicit.
        /// </summary>
        public static explicit operator Point2D(Point3D _point)
        {
            return new Point2D(_point.x, _point.y);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", x, y, z);
        }
    }
}
