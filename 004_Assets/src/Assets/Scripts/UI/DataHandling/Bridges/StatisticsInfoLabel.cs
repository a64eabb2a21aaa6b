namespace Assets.Scripts.UI.DataHandling.Bridges
{
    #region using

    using UnityEngine;

    #endregion

    /// <summary>
    /// binding class for the labels stored in the info box of the statistics page
    /// </summary>
    public class StatisticsInfoLabel : MonoBehaviour
    {
        public UIExtendedLabel NameLabel;
        public UIExtendedLabel ValueLabel;

        private void Awake()
        {
        }

        public void Set(string _name, string _value, Color _color, bool _isBonus = false)
        {
            // NGUI colour markup: the colour tag opens, [-] closes. A bonus gets a leading plus,
            // e.g. value "5" gives "[colour]+5[-]".
            string format = (_isBonus) ? "{0}+{1}[-]" : "{0}{1}[-]";

            NameLabel.text = _name;
            // Without encoding the colour tags would show as plain text.
            ValueLabel.supportEncoding = true;
            ValueLabel.text = string.Format(format, _color.ToNGUIColorString(), _value);
        }
    }
}
