using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.Screens.ModuleScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The module info popup's Equip button puts a module of the inventory on the current assassin, its time running.</summary>
	public class ModuleTests : UITestBase
	{
		private readonly UIInfoPopup m_infoPopup;
		private readonly InventoryElement m_module;

		public ModuleTests()
		{
			OpenUI();
			m_infoPopup = InfoPopup<Assets.Scripts.UI.InfoPopup.Content.ModuleInfoPopupContent, Assets.Scripts.UI.Screens.AssassinInventoryScreen.ModuleModifierValueHandler>(UIInfoPopup.EContentType.Module);
			// The shop's module bundle bought: its payout's module in the inventory.
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles.Single(_b => _b.category == EShopCategory.Shopcat_Modules);
			Assert.False(Call(_cb => Profiles.PurchaseInGameShopItem(bundle.costs, bundle.id, _cb)).IsError());
			m_module = Profiles.Profile.Inventory.elements.Single();
			Assert.Equal(EModuleModifier.HealAmount, m_module.moduleData.modifications.Single().moduleModifier);
		}

		/// <summary>The popup for the module, as the inventory opens it, and its Equip button (enabled or not).</summary>
		private PopUpButtonConfiguration EquipButton()
		{
			ModuleInfoPopupHelper.ShowInfoPopup(m_infoPopup, ModuleInfoPopupHelper.EMode.Equip, m_module);
			return Get<InfoPopUpConfiguration>(m_infoPopup, "m_configuration").Buttons.Single();
		}

		[Fact]
		public void EquipPutsTheModuleOnTheCurrentAssassin()
		{
			// The module slot is an entitlement of the profile.
			Me.Profile.entitlementInventory.entries = new[] { new EntitlementInventory.Entry { gameIdGuid = StaticEntitlementIds.EquipSlotModuleEntitlementGUID } };
			Call(_cb => Profiles.UpdateUserProfile(_cb));
			PopUpButtonConfiguration button = EquipButton();
			Assert.True(button.IsEnabled);

			UIButton.current = new GameObject("Button").AddComponent<UIButton>();
			button.OnButtonPressed(button.Data);
			UIButton.current = null;
			Pump(() => Profiles.Profile.Inventory.elements.Length == 0);

			Assert.Contains(Profiles.CurrentAssassin.equippedElements, _e => _e.element.id == m_module.id);
			Pump(() => m_infoPopup.IsClosing || !m_infoPopup.IsEnabled); // the popup closes on the reply

			// Its time runs from now: it is the assassin's set module, and the inventory's module slot shows it with its time left.
			Assert.Equal(m_module.id, ModuleFormatHelper.RetrieveSetModule()?.id);
			UIEquipmentModule slot = Child<UIEquipmentModule>(new GameObject("Equipment"), "Module", 3);
			slot.Initialize(new UIInventoryScreenData(), null);
			Assert.Equal(m_module.id, slot.InventoryElement.id);
			UISprite used = Get<UISprite>(slot.IconItem, "m_countDownSprite"); // the part of its time used
			Assert.True(used.enabled && used.fillAmount < 0.01f);
		}

		[Fact]
		public void WithoutTheModuleSlotTheEquipButtonIsOff()
		{
			Assert.False(EquipButton().IsEnabled);
		}
	}
}
