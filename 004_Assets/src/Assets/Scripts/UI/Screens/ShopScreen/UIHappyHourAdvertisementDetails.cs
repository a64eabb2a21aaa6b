/*
 * Shows a shop category's happy-hour value and countdown on an advertisement banner. UpdateDetails
 * stores the event data, applies the template colours, sets the subtitle and writes the value
 * text. UpdateDynamicData needs that stored event data, so it must come after; it re-reads the
 * happy-hour data on each call and rewrites the timer from server time. The layout type is used
 * only to pick the subtitle key.
 */
using System;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.ShopScreen.Advertisement;
using JetBrains.Annotations;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
	/// <summary>
	/// Handles happy hour details
	/// </summary>
	public class UIHappyHourAdvertisementDetails : MonoBehaviour, IShopAdBaseDetails
	{

		#region Public
		#region Public const

		#endregion
		#region Public member

		/// <summary>
		/// Is active 
		/// </summary>
		public bool IsActive { get { return m_isActive; } set { m_isActive = value; gameObject.SetActive(m_isActive); } }

		#endregion
		#region Public methods

		/// <summary>
		/// Update current happy hour detail with a new value
		/// </summary>
		/// <param name="_shopEventData">Shop event data</param>
		/// <param name="_layoutType">Layout type used for shop banner</param>
		public void UpdateDetails(EventShopAdvertisement _shopEventData, EBannerType _layoutType)
		{
			m_shopEventData = _shopEventData;
			UIItemUtil.UpdateWidgetColor(m_shopEventData.Template.DiscountColorGameId, m_valueLabel);
			UIItemUtil.UpdateWidgetColor(m_shopEventData.Template.RemainingTimeLabelColorGameId, m_timerLabel);
			UIItemUtil.UpdateWidgetColor(m_shopEventData.Template.SubTitleColorGameId, m_descriptionText);	
				
			StringId subtTitleId = m_shopEventData.Template.GetSubTitleLocaKey(_layoutType);
			// A template without a valid subtitle key for this layout falls back to a fixed string
			// id.
			if(!subtTitleId.Valid)
			{
				subtTitleId = StringId.Shop_Shop0118_desc;
			}				
			m_descriptionText.SetLocalizationKey(subtTitleId);
				
			// When the category has no happy-hour data, the value label keeps its previous text.
			if (ShopBundleExtension.GetShopCategoryHappyHourData(
				m_shopEventData.Template.ShopCategory, out m_happyHourEndTime, out m_happyHourValue))
			{
				// The float value is truncated for display, so 1.9 shows as 1.
				int value = (int)m_happyHourValue;
				m_valueLabel.LocalizedText = LocalizationManager.Instance.Get(StringId.Shop_HappyHour_ValueText, new StringMapper
				{
					{"value", LocalizationManager.Instance.GetInteger(value)}
				});
			}				
		}

		/// <summary>
		/// Used to update dynamic UI items
		/// </summary>
		public void UpdateDynamicData()
		{	
			DateTime currentUtcDate = StateManager.Instance.ServerTimeManager.UtcNow;

			// The timer is rewritten only while happy-hour data exists, and otherwise it keeps its
			// last text.
			if (ShopBundleExtension.GetShopCategoryHappyHourData(m_shopEventData.Template.ShopCategory, out m_happyHourEndTime, out m_happyHourValue))
			{
				m_happyHourEndTimeInDateTime = ServerTimeManager.ToUtcTime(m_happyHourEndTime);
				// For example, an end time one hour ahead gives 3600 seconds, and that count goes
				// to UIDuration.FromSeconds.
				double totalSeconds = (m_happyHourEndTimeInDateTime - currentUtcDate).TotalSeconds;
				m_timerLabel.SetLocalizationKey(StringId.Shop_Discount_Time_Left, new StringMapper
				{
					{"Shop_Discount_Time_Left", UIDuration.FromSeconds((long)totalSeconds)}
				});
			}
		}

		#endregion
		#region Public event

		#endregion
		#endregion

		#region Protected
		#region Protected member

		#endregion
		#region Protected methods

		#endregion
		#region Protected event

		#endregion
		#endregion

		#region Private
		#region Private const

		#endregion
		#region Private member

		[SerializeField] private UIExtendedLabel m_timerLabel;
		[SerializeField] private UIExtendedLabel m_valueLabel;
		[SerializeField] private UIExtendedLabel m_descriptionText;

		private bool m_isActive;

		private float m_happyHourValue;
		private long m_happyHourEndTime;
		private DateTime m_happyHourEndTimeInDateTime;
		
		private EventShopAdvertisement m_shopEventData;
		#endregion
		#region Private methods

		#endregion
		#region Private event

		#endregion
		#endregion
	}
}
