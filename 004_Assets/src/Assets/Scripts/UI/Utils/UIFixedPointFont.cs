/*
 * Rescales a UILabel's font size once in Start. The size is read as pixels at a reference of 264
 * DPI, turned into points, and turned back into pixels at DisplayHelpers.DPI. Text set up at the
 * reference density keeps the same physical size on other screens.
 */
using UnityEngine;
using SolraDor.Utils;
using SolraDor;
using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Utils
{
    [RequireComponent(typeof(UILabel))]
    public class UIFixedPointFont : MonoBehaviour
    {
        #region Fields

        private UILabel m_label = null;

        #endregion

        #region Static methods and fields

        /// <summary>
        /// The pixel density that the label's authored font size is taken to be in.
        /// </summary>
        private static int     IPAD_RETINA_DPI  = 264;

        #endregion

        #region Unity Callbacks

        private void Awake()
        {
            m_label = GetComponent<UILabel>();
        }

        private void Start()
        {
            float pointSize = DisplayHelpers.PixelToPoints(m_label.fontSize,IPAD_RETINA_DPI);
            float pixelSize = DisplayHelpers.PointToPixels(pointSize,DisplayHelpers.DPI);
            // The cast to int truncates any fractional pixel size instead of rounding it.
            m_label.fontSize = (int)pixelSize;

        }

        #endregion
    }
}
