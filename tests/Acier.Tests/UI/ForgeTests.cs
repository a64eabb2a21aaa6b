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
	/// <summary>Three items of a quality forged into a new one, and the result rerolled.</summary>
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

		/// <summary>Three bought items put in the forge and forged through its button and cost popup.</summary>
		private InventoryElement[] Forge(UIInventoryScreenData _data)
		{
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles[0];
			for (int i = 0; i < 3; i++)
				Assert.False(Call(_cb => Profiles.PurchaseInGameShopItem(bundle.costs, bundle.id, _cb)).IsError());
			InventoryElement[] items = Profiles.Profile.Inventory.elements.ToArray();
			foreach (InventoryElement item in items)
				_data.AddToForge(item);
			EventDelegate.Execute(m_button.onClick);
			TapPopupButton(0);
			Pump(() => Profiles.Profile.Inventory.elements.Length == 1);
			return items;
		}

		[Fact]
		public void ForgingAFullForgePaysTheCostAndGivesTheRolledItem()
		{
			UIInventoryScreenData data = OpenForge();

			InventoryElement[] items = Forge(data);

			Assert.DoesNotContain(items, _i => _i.id == Profiles.Profile.Inventory.elements[0].id);
			Assert.Equal(1000 - 3 * 200 - 50, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency)); // the wallet, less three swords and the forge
		}

		[Fact]
		public void RerollingTheResultPaysTheRerollCostAndReplacesIt()
		{
			UIInventoryScreenData data = OpenForge();
			Forge(data);
			InventoryElement result = Profiles.Profile.Inventory.elements.Single();
			long coins = Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency);

			// The result's info popup offers Reroll; its popup's second button confirms.
			var info = Wire(new GameObject("InfoPopup").AddComponent<Assets.Scripts.UI.InfoPopup.UIInfoPopup>());
			var reroll = Assets.Scripts.UI.Helpers.InfoPopup.ItemInfoPopupHelper.CreateButtons(info, Assets.Scripts.UI.Helpers.InfoPopup.ItemInfoPopupHelper.EMode.ReRoll, result).Single();
			reroll.OnButtonPressed(reroll.Data);
			TapPopupButton(1);
			Pump(() => Profiles.Profile.Inventory.elements.Single().id != result.id);

			Assert.Equal(coins - 100, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
		}

		[Fact]
		public void AnEmptyForgeCannotBeForged()
		{
			OpenForge().State = UIInventoryScreenData.EScreenState.Forge; // the forge tab is shown

			Assert.False(m_button.isEnabled);
		}

		[Fact]
		public void AnItemOfferedToAFullForgeThatHoldsABlueprintIsNotAdded()
		{
			UIInventoryScreenData data = OpenForge();
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles[0];
			for (int i = 0; i < 3; i++)
				Assert.False(Call(_cb => Profiles.PurchaseInGameShopItem(bundle.costs, bundle.id, _cb)).IsError());
			InventoryElement[] items = Profiles.Profile.Inventory.elements.ToArray();
			data.AddToForge(items[0]);
			data.AddToForge(items[1]);
			data.AddToForge(new InventoryElement { id = "blueprint", category = EInventoryElementCategory.InventoryBlueprint, blueprintData = new BlueprintData() });

			// The forge's add handler: a full forge that holds a blueprint lets the item through.
			Assert.True(data.CanBeAddedToForge(items[2]));
			data.AddToForge(items[2]);

			Assert.Equal(-1, data.ElementIndex(items[2]));
			Assert.Equal(3, data.ForgeSize);
		}
	}
}
