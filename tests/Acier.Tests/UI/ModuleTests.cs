using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.ScreenManager;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>J16: the module info popup's Equip button puts a module of the inventory on the current assassin.</summary>
	public class ModuleTests : UITestBase
	{
		private readonly UIInfoPopup m_infoPopup;
		private readonly InventoryElement m_module;

		public ModuleTests()
		{
			OpenUI();
			m_infoPopup = InfoPopup<Assets.Scripts.UI.InfoPopup.Content.ModuleInfoPopupContent, Assets.Scripts.UI.Screens.AssassinInventoryScreen.ModuleModifierValueHandler>(UIInfoPopup.EContentType.Module);
			// A module in the player's inventory on the server, as a reward would leave it; the client reads the profile.
			Me.Profile.Inventory.elements = new[] { new InventoryElement { id = "module1", category = EInventoryElementCategory.InventoryModule, isEquipable = true, langKey = new LangKey(), moduleData = new ModuleData { duration = 3600, modifications = new[] { new Modification { effectValue = 10, moduleModifier = EModuleModifier.HealAmount } } } } };
			Call(_cb => Profiles.UpdateUserProfile(_cb));
			m_module = Profiles.Profile.Inventory.elements.Single();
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
		}

		[Fact]
		public void WithoutTheModuleSlotTheEquipButtonIsOff()
		{
			Assert.False(EquipButton().IsEnabled);
		}
	}
}
