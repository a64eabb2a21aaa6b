using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.InventoryScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>The item info popup's Equip and Sell buttons on an item of the inventory, and the grid's tile that buys inventory space.</summary>
	public class InventoryTests : UITestBase
	{
		private readonly UIInfoPopup m_infoPopup;
		private readonly InventoryElement m_sword;

		public InventoryTests()
		{
			OpenUI(Screen<UIScreen>(new GameObject("Scenes"), EScreenID.ShopScreen)); // where a short wallet is sent
			m_infoPopup = Wire(new GameObject("InfoPopup").AddComponent<UIInfoPopup>());
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles[0];
			Assert.False(Call(_cb => Profiles.PurchaseInGameShopItem(bundle.costs, bundle.id, _cb)).IsError());
			m_sword = Profiles.Profile.Inventory.elements.Single();
			Assert.NotNull(m_sword.itemData);
		}

		/// <summary>Taps the info popup's button for one mode, as UIButton does while a click runs.</summary>
		private void Tap(ItemInfoPopupHelper.EMode _mode)
		{
			Tap(_mode, m_sword);
		}

		private void Tap(ItemInfoPopupHelper.EMode _mode, InventoryElement _item)
		{
			PopUpButtonConfiguration button = ItemInfoPopupHelper.CreateButtons(m_infoPopup, _mode, _item).Single();
			Assert.True(button.IsEnabled);
			// As during a real click, UIButton.current holds an enabled button while the handler
			// runs; it is cleared afterwards.
			UIButton.current = new GameObject("Button").AddComponent<UIButton>();
			UIButton.current.isEnabled = button.IsEnabled;
			button.OnButtonPressed(button.Data);
			UIButton.current = null;
		}

		[Fact]
		public void EquipMovesTheItemOntoTheCurrentAssassinAndUnequipBack()
		{
			bool equipped = false;
			// The callback's fourth argument is read as a bool, and the test waits until it is
			// true.
			global::SharedBaseLib.Core.SimpleDelegate.CallbackFunction onEquipped = _args => equipped = (bool)_args[3];
			ItemInfoPopupHelper.OnEquipedItemCallback.Add(onEquipped);

			Tap(ItemInfoPopupHelper.EMode.Equip);
			Pump(() => equipped);
			// The callback list is static, so it is removed before other tests run.
			ItemInfoPopupHelper.OnEquipedItemCallback.Remove(onEquipped);

			Assert.Contains(Profiles.CurrentAssassin.equippedElements, _e => _e.element.id == m_sword.id);
			// Equipping took the sword out of the inventory.
			Assert.Empty(Profiles.Profile.Inventory.elements);

			// Unequip is given the equipped element, not the inventory element.
			Tap(ItemInfoPopupHelper.EMode.Unequip, Profiles.CurrentAssassin.equippedElements.Single(_e => _e.element.id == m_sword.id).element);
			Pump(() => Profiles.Profile.Inventory.elements.Length == 1);
			Assert.DoesNotContain(Profiles.CurrentAssassin.equippedElements, _e => _e.element.id == m_sword.id);
		}

		[Fact]
		public void SellAsksForConfirmationThenPaysTheSellValue()
		{
			long coins = Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency);
			Tap(ItemInfoPopupHelper.EMode.Sell);
			// The Sell tap only opens a confirmation, so the item is still there.
			Assert.Single(Profiles.Profile.Inventory.elements);

			// The confirmation's button.
			TapPopupButton(0);
			Pump(() => Profiles.Profile.Inventory.elements.Length == 0);

			Assert.Equal(coins + m_sword.SellValue().amount, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
		}

		[Fact]
		public void TheBuySpaceTileExpandsTheInventoryForItsPrice()
		{
			int size = Profiles.Profile.Inventory.maxSize;
			long coins = Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency);

			new BuyInventorySlot(new UIInventoryScreenData()).Clicked(null);
			TapPopupButton(0);
			Pump(() => Profiles.Profile.Inventory.maxSize != size);

			// One expansion: 5 more slots for 500 coins.
			Assert.Equal(size + 5, Profiles.Profile.Inventory.maxSize);
			Assert.Equal(coins - 500, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
		}

		[Fact]
		public void AnExpansionAboveTheWalletSendsNothingAndOpensTheShop()
		{
			new BuyInventorySlot(new UIInventoryScreenData()).Clicked(null);
			TapPopupButton(0);
			// Starting from 1000 coins, the sword cost 200 and this first expansion 500, leaving
			// 300.
			Pump(() => Profiles.Profile.Inventory.maxSize > 20);
			int size = Profiles.Profile.Inventory.maxSize;

			// The next expansion costs 1000 coins; 300 are left.
			new BuyInventorySlot(new UIInventoryScreenData()).Clicked(null);
			TapPopupButton(0);
			Pump(() => UIScreenManager.Instance.CurrentScreenId == EScreenID.ShopScreen);
			// Extra frames give any request time to arrive, so the unchanged size means nothing
			// was sent.
			PumpFrames(60);

			Assert.Equal(size, Profiles.Profile.Inventory.maxSize);
		}
	}
}
