/*
 * Fills in one item-info row. A filled slot shows the item's title, value and unit and turns its
 * collider on. An empty slot shows a grey localized placeholder, hides the level and value widgets
 * and turns its collider off. Subclasses pass their data through the protected Init overload; the
 * parameterless Init that Awake calls is their hook for doing so. Clicks are forwarded through the
 * Click event.
 */
using System.Globalization;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Generic
{
	public class ItemInfoHandler : MonoBehaviour
	{
		[SerializeField]
		private UIExtendedLabel		m_titleLabel	= null;

		[SerializeField]
		private UIExtendedLabel		m_valueLabel	= null;

		[SerializeField]
		private UIExtendedLabel		m_unitLabel		= null;

		[SerializeField]
		private UIWidget			m_levelWidget	= null;

		[SerializeField]
		private UIWidget			m_valueWidget	= null;

		[SerializeField]
		private BoxCollider			m_collider		= null;

		/// <summary>
		/// This flag is static, so changing it affects every row at its next Init: titles then show
		/// the rolling code instead of the localized name.
		/// </summary>
		public static bool s_ShowRollingCode = false;

		public delegate void SenderDelegate(ItemInfoHandler _sender);
		public event SenderDelegate Click;

		private void InvokeClick()
		{
			var handler = Click;
			if (handler != null)
				handler(this);
		}

		private void Awake()
		{
			Init();
		}

		protected virtual void Init()
		{
		}

		private void OnClick()
		{
			InvokeClick();
		}

		protected void Init(bool _isSlotFilled, int _itemName, string _rollingCode,
							string _unit, int _baseValue)
		{
			if (_isSlotFilled)
			{
				m_levelWidget.gameObject.SetActive(true);
				m_valueWidget.gameObject.SetActive(true);
				m_collider.enabled = true;

				m_titleLabel.color = Color.white;
				// _itemName is cast directly to a StringId, so it must hold a valid string id.
				m_titleLabel.text = s_ShowRollingCode ? _rollingCode : Localization.LocalizationManager.Instance.Get((Localization.StringId)_itemName);

				m_unitLabel.text = _unit;
				m_valueLabel.text = _baseValue.ToString(CultureInfo.InvariantCulture);
				// Invariant culture makes the digits the same in every locale. A base value of 0
				// hides the value widget, while 12 shows "12" next to its unit.
				m_valueWidget.gameObject.SetActive(_baseValue != 0);
			}
			else
			{
				m_titleLabel.text = Localization.LocalizationManager.Instance.Get(Localization.StringId.uiEquipment_empty_agent_slot);
				m_titleLabel.color = Color.grey;
				m_levelWidget.gameObject.SetActive(false);
				m_valueWidget.gameObject.SetActive(false);
				m_collider.enabled = false;
			}
		}
	}
}
