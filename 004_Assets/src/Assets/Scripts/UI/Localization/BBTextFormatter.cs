using System;
using System.Globalization;

namespace Assets.Scripts.UI.Localization
{
    /// <summary>
    /// Format provider of the localised texts: numbers and dates are written the same way on every
    /// device, whatever its own culture.
    /// </summary>
    public class BBTextFormatter : IFormatProvider
    {
        public object GetFormat(Type _formatType)
        {
            return CultureInfo.InvariantCulture.GetFormat(_formatType);
        }
    }
}
