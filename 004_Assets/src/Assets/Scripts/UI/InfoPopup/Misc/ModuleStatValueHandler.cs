/*
 * Shows one module stat as a name label and a value label. The value is formatted through the
 * localized text of the Chance unit, with the value inserted under the key "value" and prefixed
 * with a white NGUI color code.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using Assets.Scripts.UI.Behaviours.Buttons;

namespace Assets.Scripts.UI.InfoPopup.Misc
{
	public class ModuleStatValueHandler : MonoBehaviour
	{
		[SerializeField]
		private UIExtendedLabel m_nameLabel;
		[SerializeField]
		private UIExtendedLabel m_valueLabel;

		public bool Enable
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

	    public void Init(string _name,  float _value)
		{
		    m_nameLabel.text = _name;

			// The unit text always comes from the Chance entry of UnitDescriptions, whatever the
			// stat is.
			string unitString = LocalizationManager.Instance.Get(UIDataMapper.Instance.UnitDescriptions[(int)Mission.Logic.Stats.StatTypes.EStatUnit.Chance].NameId, new StringMapper { { "value", _value } });
			Color color = Color.white;
			
			m_valueLabel.text = string.Format("{0}{1}", color.ToNGUIColorString(), unitString);
	    }

		void Awake()
		{
		}
	}
}
