using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.InfoPopup.Content;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.AssassinInventoryScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>An item of the inventory in the item info popup, its details and its buttons.</summary>
	public class InfoPopupTests : UITestBase
	{
		private readonly UIInfoPopup m_infoPopup;
		private readonly InventoryElement m_sword;

		/// <summary>
		/// Each test opens a fresh UI and buys bundle 0; Single requires that purchase to leave
		/// exactly one item in the inventory.
		/// </summary>
		public InfoPopupTests()
		{
			OpenUI();
			m_infoPopup = InfoPopup<ItemInfoPopupContent, ModifierValueHandler>(UIInfoPopup.EContentType.InventoryItem);
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles[0];
			Assert.False(Call(_cb => Profiles.PurchaseInGameShopItem(bundle.costs, bundle.id, _cb)).IsError());
			m_sword = Profiles.Profile.Inventory.elements.Single();
		}

		private void Show(InventoryElement _item, ItemInfoPopupHelper.EMode _modes)
		{
			ItemInfoPopupHelper.ShowInfoPopup(m_infoPopup, Profiles.CurrentAssassin, _modes, _item);
		}

		[Fact]
		public void TheItemsDetailsShowItsPowerWithEquipAndSellButtons()
		{
			Show(m_sword, ItemInfoPopupHelper.EMode.Equip | ItemInfoPopupHelper.EMode.Sell);

			Assert.True(m_infoPopup.IsEnabled);
			// Equip and Sell give two enabled buttons.
			Assert.Equal(2, Get<InfoPopUpConfiguration>(m_infoPopup, "m_configuration").Buttons.Count(_b => _b.IsEnabled));
			int power = m_sword.itemData.CalculateItemPower();
			// The value label shows the power formatted by the localization manager.
			Assert.Equal(10, power); // the sword's base damage 10, weighted by the statics' globals (weight, exponent, factor 1)
			Assert.Equal(Assets.Scripts.UI.Localization.LocalizationManager.Instance.GetInteger(power), Get<UIExtendedLabel>(m_infoPopup.GetComponentInChildren<ItemInfoPopupContent>(), "m_valueLabel").text);
		}

		[Fact]
		public void AnItemAboveTheAssassinsLevelCannotBeEquipped()
		{
			// Raised on the server's copy, then pulled into the client profile.
			Me.Profile.Inventory.elements.Single().itemData.level = Profiles.CurrentAssassin.level + 10;
			Call(_cb => Profiles.UpdateUserProfile(_cb));
			Show(Profiles.Profile.Inventory.elements.Single(), ItemInfoPopupHelper.EMode.Equip);

			// Equip mode makes a single button, here disabled.
			Assert.False(Get<InfoPopUpConfiguration>(m_infoPopup, "m_configuration").Buttons.Single().IsEnabled);
		}
	}
}
