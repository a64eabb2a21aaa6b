namespace Assets.Scripts.Network.Missions.Math
{
    /// <summary>
    /// A point in the plane of the mission map.
    /// </summary>
    [System.Serializable]
    public struct Point2D : IPoint
    {
        public float x;
        public float y;

        public Point2D(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public int Length
        {
            get { return 2; }
        }

        /// <summary>
        /// Index 0 is x. Any other index, negative or above 1 included, reads and writes y; nothing
        /// is range checked.
        /// </summary>
        public float this[int _i]
        {
            get { return _i == 0 ? x : y; }
            set
            {
                if (_i == 0)
                    x = value;
                else
                    y = value;
            }
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", x, y);
        }
    }
}
