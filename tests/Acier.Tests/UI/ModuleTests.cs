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

		private const string ContentPrefab = "UI/InfoPopup/ModuleContent";

		public override void Dispose()
		{
			EngineHost.Prefabs.Remove(ContentPrefab);
			base.Dispose();
		}

		public ModuleTests()
		{
			OpenUI();
			GameObject popup = new GameObject("InfoPopup");
			popup.AddComponent<UIPanel>();
			m_infoPopup = Wire(popup.AddComponent<UIInfoPopup>(), 1);
			Get<UIExtendedLabel>(m_infoPopup, "m_headerText").transform.parent = Get<UIWidget>(m_infoPopup, "m_headerContainer").transform; // the heading sits in its container
			// The popup's content prefab for modules, loaded from its resource path.
			var handle = System.Activator.CreateInstance(typeof(UIInfoPopup).GetNestedType("PrefabHandle", System.Reflection.BindingFlags.NonPublic));
			Set(handle, "Type", UIInfoPopup.EContentType.Module);
			Set(handle, "PrefabPath", ContentPrefab);
			Get<System.Collections.IList>(m_infoPopup, "m_prefabs").Add(handle);
			EngineHost.Prefabs[ContentPrefab] = () =>
			{
				GameObject content = EngineHost.Prefab("ModuleContent");
				content.AddComponent<UIWidget>();
				var view = Wire(content.AddComponent<Assets.Scripts.UI.InfoPopup.Content.ModuleInfoPopupContent>(), 1);
				GameObject row = new GameObject("StatRow"); // a row of the stats list: a widget with its value handler
				row.transform.parent = content.transform;
				row.AddComponent<UIWidget>();
				Wire(row.AddComponent<Assets.Scripts.UI.Screens.AssassinInventoryScreen.ModuleModifierValueHandler>());
				Set(Get<Assets.Scripts.UI.InfoPopup.Misc.ModuleStatsListHandler>(view, "m_moduleStatsListHandler"), "m_statItemPrefab", row);
				return content;
			};
			Get<Assets.Scripts.UI.Utils.UIButtonProxy>(m_infoPopup, "m_singleButton").Button.gameObject.AddComponent<Assets.Scripts.UI.Behaviours.Buttons.UIButtonSounds>();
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
		}

		[Fact]
		public void WithoutTheModuleSlotTheEquipButtonIsOff()
		{
			Assert.False(EquipButton().IsEnabled);
		}
	}
}
