/*
 * Fills one stat row: a name and a value, optionally followed by a colored difference in brackets,
 * using NGUI color tags. Init handles stats and module modifiers, InitLevel a level requirement,
 * and InitBaseValue a plain integer compared with another. Module modifiers color the name, border
 * and value in the legendary color; other rows use white.
 */
namespace Assets.Scripts.UI.Screens.AssassinInventoryScreen
{
    using StatTypes = Assets.Scripts.Mission.Logic.Stats.StatTypes;
    using UnityEngine;
    using Assets.Scripts.UI.Localization;
    using Utils;
    using Utils.Development;

    using Types;
    using SolraDor.Utils;

    public class ModifierValueHandler : MonoBehaviour
    {
        [SerializeField]
        [CheckAssigned]
        private UIExtendedLabel m_nameLabel = null;
        [SerializeField]
        [CheckAssigned]
        private UIExtendedLabel m_valueLabel = null;
        [SerializeField]
        [CheckAssigned]
        private UISprite m_bottomBorder = null;
        [SerializeField]
        [CheckAssigned]
        private Color m_positiveColor;
        [SerializeField]
        [CheckAssigned]
        private Color m_negativeColor;
        #region Monobehaviour

        private void Awake()
        {
        }
        #endregion

        public bool Enable
        {
            get { return this.gameObject.activeSelf; }
            set { this.gameObject.SetActive(value); }
        }

        /// <summary>
        /// Any modifier other than None counts as legendary and is shown as an integer. None means
        /// a plain stat, formatted through UIRule with its type and unit. The unit enum's integer
        /// value indexes the unit templates.
        /// </summary>
        public void Init(StringId _name, float _value, float _delta, StatTypes.EStatType _statType, StatTypes.EStatUnit _unit, AcierProtocol.EModuleModifier _moduleModifierType)
        {
            bool legendary = _moduleModifierType != AcierProtocol.EModuleModifier.None;
            Color statColor = legendary ? UIDataMapper.UITextColors.LegendaryColor : Color.white;
            this.m_nameLabel.text = LocalizationManager.Instance.Get(_name);
            this.m_nameLabel.color = statColor;
            this.m_bottomBorder.color = statColor;
            string translatedValue = string.Empty;
            string translatedDeltaValue = string.Empty;
            StringId valueStringId = UIDataMapper.Instance.UnitDescriptions[(int) _unit].NameId;
            bool isStat = _moduleModifierType == AcierProtocol.EModuleModifier.None;
            if (isStat)
            {
                UIRule rule = new UIRule(_value, _statType, _unit);
                // The fourth argument is true only when the base value is nonzero and the delta
                // differs from it.
                UIRule deltaRule = new UIRule(_delta, _statType, _unit, _value != 0 && _delta != _value);
                translatedValue = LocalizationManager.Instance.Get(valueStringId, new StringMapper { { "value", rule } });
                translatedDeltaValue = LocalizationManager.Instance.Get(valueStringId, new StringMapper { { "value", deltaRule } });
            }
            else
            {
                // Casts truncate toward zero, e.g. 2.7 becomes 2.
                string translatedIntegerValue = LocalizationManager.Instance.GetInteger((int) _value);
                string translatedIntegerDeltaValue = LocalizationManager.Instance.GetInteger((int) _delta);
                translatedValue = LocalizationManager.Instance.Get(valueStringId, new StringMapper { { "value", translatedIntegerValue } });
                translatedDeltaValue = LocalizationManager.Instance.Get(valueStringId, new StringMapper { { "value", translatedIntegerDeltaValue } });
            }

            // The delta is shown only when nonzero. Example: value 10 with delta -2 gives "10
            // (-2)", the bracket in the negative color; delta 3 gives "10 (+3)" in the positive
            // color. A "+" is added only for non-negative deltas, since negatives carry their own
            // minus, and [-] closes the color tag.
            if (System.Math.Abs(_delta) > 0)
            {
                // Encoding must be on for NGUI to parse the color tags.
                this.m_valueLabel.supportEncoding = true;

                Color color = _delta < 0 ? this.m_negativeColor : this.m_positiveColor;
                string sign = _delta < 0 ? string.Empty : "+";
                this.m_valueLabel.text = string.Format("{0}{1}{2} ({3}{4})[-]",
                    statColor.ToNGUIColorString(),
                    translatedValue,
                    color.ToNGUIColorString(),
                    sign, 
                    translatedDeltaValue);
            }
            else
            {
                this.m_valueLabel.text = string.Format("{0}{1}[-]",
                    statColor.ToNGUIColorString(),
                    translatedValue);
            }

            this.m_nameLabel.supportEncoding = true;
        }

        /// <summary>
        /// The value shown is _level in white. It turns to the negative color when the equip level
        /// is above the current level, e.g. equip level 10 with current level 8.
        /// </summary>
        public void InitLevel(int _level, string _name, int _equipableLevel, int _currentLevel)
        {
            bool legendary = false;
            this.m_nameLabel.text = _name;
            Color statColor = legendary ? UIDataMapper.UITextColors.LegendaryColor : Color.white;

            UIRule rule = new UIRule((float) _level, StatTypes.EStatType.Invalid, StatTypes.EStatUnit.Invalid);

            string value = LocalizationManager.Instance.Get(UIDataMapper.Instance.UnitDescriptions[(int)StatTypes.EStatUnit.Invalid].NameId,
                new StringMapper { { "value", rule } });

            Color color = _equipableLevel > _currentLevel ? this.m_negativeColor : statColor; 
            this.m_valueLabel.text = string.Format("{0}{1}[-]",
                                    color.ToNGUIColorString(),
                                    value);
            this.m_nameLabel.color = statColor;
            this.m_bottomBorder.color = statColor;
        }

        /// <summary>
        /// delta is _thisValue minus _otherValue, and the default -1 means there is nothing to
        /// compare. Example: 12 against 9 gives "12 (+3)" in the positive color, while 12 with no
        /// other value gives just "12". The delta is printed as a raw integer, not localized.
        /// </summary>
        public void InitBaseValue(int _thisValue, string _name, int _otherValue = -1)
        {
            bool legendary = false;
            this.m_nameLabel.text = _name;
            StatTypes.EStatUnit unit = StatTypes.EStatUnit.Invalid;
            UIRule rule = new UIRule((float) _thisValue, StatTypes.EStatType.Invalid, unit);
            string value = LocalizationManager.Instance.Get(UIDataMapper.Instance.UnitDescriptions[(int) unit].NameId,
                           new StringMapper { { "value", rule } });

            int delta = _thisValue - _otherValue;
            Color statColor = legendary ? UIDataMapper.UITextColors.LegendaryColor : Color.white;
            string sign = delta < 0 ? string.Empty : "+";
            Color color = delta < 0 ? this.m_negativeColor : this.m_positiveColor;

            if (System.Math.Abs(delta) > 0 && _otherValue >=0)
            {
                this.m_valueLabel.text = string.Format("{0}{1}{2} ({3}{4})[-]",
                    statColor.ToNGUIColorString(),
                    value,
                    color.ToNGUIColorString(),
                    sign,
                    delta);
            }
            else
            {
                this.m_valueLabel.text = string.Format("{0}{1}[-]",
                    statColor.ToNGUIColorString(),
                    value);
            }

            this.m_nameLabel.color = statColor;
            this.m_bottomBorder.color = statColor;
        }
    }
}
