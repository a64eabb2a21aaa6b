using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>J18: three items of a quality forged into a new one.</summary>
	public class ForgeTests : UITestBase
	{
		private UIForgeHandler m_forge;
		private UIButton m_button;

		/// <summary>The inventory screen's forge, opened, with its data set as the screen does.</summary>
		private UIInventoryScreenData OpenForge()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.InventoryScreen);
			screen.gameObject.SetActive(false); // its objects wake when the screen is shown, once the UI is up
			m_forge = Child<UIForgeHandler>(screen.gameObject, "Forge", 3);
			m_button = Get<Assets.Scripts.UI.UIExtendedButton>(m_forge, "m_forgeButton");
			Wire(m_button.gameObject.AddComponent<Assets.Scripts.UI.Behaviours.Buttons.UIButtonLabelHandler>());
			EventDelegate.Add(screen.onInit, m_forge.ScreenInit);
			OpenUI(screen);
			UIScreenManager.Instance.ChangeScreen(EScreenID.InventoryScreen);
			Pump(() => screen.IsActivated);
			var data = new UIInventoryScreenData();
			m_forge.Initialize(data);
			return data;
		}

		[Fact]
		public void ForgingAFullForgePaysTheCostAndGivesTheRolledItem()
		{
			UIInventoryScreenData data = OpenForge();
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles[0];
			for (int i = 0; i < 3; i++)
				Assert.False(Call(_cb => Profiles.PurchaseInGameShopItem(bundle.costs, bundle.id, _cb)).IsError());
			InventoryElement[] items = Profiles.Profile.Inventory.elements.ToArray();
			foreach (InventoryElement item in items)
				data.AddToForge(item);
			long coins = Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency);

			EventDelegate.Execute(m_button.onClick);
			TapPopupButton(0);
			Pump(() => Profiles.Profile.Inventory.elements.Length == 1);

			Assert.DoesNotContain(items, _i => _i.id == Profiles.Profile.Inventory.elements[0].id);
			Assert.Equal(coins - 50, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
		}

		[Fact]
		public void AnEmptyForgeCannotBeForged()
		{
			OpenForge().State = UIInventoryScreenData.EScreenState.Forge; // the forge tab is shown

			Assert.False(m_button.isEnabled);
		}
	}
}
