using UnityEngine;

namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Converts between pixels and typographic points (1/72 inch) at a given screen density.
    /// </summary>
    public static class DisplayHelpers
    {
        private const float c_pointsPerInch = 72f;

        public static float DPI
        {
            get { return Screen.dpi; }
        }

        public static float PixelToPoints(float _pixels, float _dpi)
        {
            return _pixels * c_pointsPerInch / _dpi;
        }

        public static float PointToPixels(float _points, float _dpi)
        {
            return _points * _dpi / c_pointsPerInch;
        }
    }
}
