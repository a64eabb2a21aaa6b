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
		[Fact]
		public void ForgingAFullForgePaysTheCostAndGivesTheRolledItem()
		{
			UIScreen screen = Screen<UIScreen>(new GameObject("Scenes"), EScreenID.InventoryScreen);
			screen.gameObject.SetActive(false); // its objects wake when the screen is shown, once the UI is up
			UIForgeHandler forge = Child<UIForgeHandler>(screen.gameObject, "Forge", 3);
			UIButton button = Get<Assets.Scripts.UI.UIExtendedButton>(forge, "m_forgeButton");
			Wire(button.gameObject.AddComponent<Assets.Scripts.UI.Behaviours.Buttons.UIButtonLabelHandler>());
			EventDelegate.Add(screen.onInit, forge.ScreenInit);
			OpenUI(screen);
			UIScreenManager.Instance.ChangeScreen(EScreenID.InventoryScreen);
			Pump(() => screen.IsActivated);
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles[0];
			for (int i = 0; i < 3; i++)
				Assert.False(Call(_cb => Profiles.PurchaseInGameShopItem(bundle.costs, bundle.id, _cb)).IsError());
			var data = new UIInventoryScreenData();
			forge.Initialize(data);
			InventoryElement[] items = Profiles.Profile.Inventory.elements.ToArray();
			foreach (InventoryElement item in items)
				data.AddToForge(item);
			long coins = Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency);

			EventDelegate.Execute(button.onClick);
			TapPopupButton(0);
			Pump(() => Profiles.Profile.Inventory.elements.Length == 1);

			Assert.DoesNotContain(items, _i => _i.id == Profiles.Profile.Inventory.elements[0].id);
			Assert.Equal(coins - 50, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
		}
	}
}
