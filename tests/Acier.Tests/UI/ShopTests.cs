using AcierProtocol;
using Assets.Scripts.UI.Helpers.Shop;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>A shop bundle bought through the shop's purchase helper.</summary>
	public class ShopTests : UITestBase
	{
		[Fact]
		public void BuyingABundlePaysItsPriceAndPutsItsItemInTheInventory()
		{
			OpenUI();
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles[0];
			long coins = Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency);
			var helper = new UIBuyShopItemHelper();
			helper.Init();
			bool ended = false;
			helper.OnBuyProcessEnded = () => ended = true;

			helper.BuyItem(bundle, bundle.costs.resources[0]);
			Pump(() => ended);

			// Bundle 0 costs 200 coins.
			Assert.Equal(coins - 200, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
			Assert.Contains(Profiles.Profile.Inventory.elements, _e => _e.guid == bundle.itemDefGuid);
		}

		[Fact]
		public void APriceAboveTheWalletSendsNoPurchase()
		{
			OpenUI();
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles[0];
			var helper = new UIBuyShopItemHelper();
			helper.Init();

			// 5000 coins is above the 1000-coin wallet.
			helper.BuyItem(bundle, new Resource { type = EResourceType.SoftCurrency, amount = 5000 });
			// No callback comes when nothing is sent, so a fixed number of frames is run.
			EngineHost.RunFrames(10);

			Assert.False(helper.IsBuyingItem);
			// The starting 1000 coins are untouched.
			Assert.Equal(1000, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
			Assert.Empty(Profiles.Profile.Inventory.elements);
		}

		[Fact]
		public void TheWalletShowsTheCoinsInFullWhereTheyFit()
		{
			var wallet = OpenUI().UIMenuBars.WalletHandler;
			EngineHost.RunFrames(2); // its Start fills the labels from the profile

			// The wallet shows 1000 in full, formatted by the localization manager.
			Assert.Equal(Assets.Scripts.UI.Localization.LocalizationManager.Instance.GetInteger(1000), Get<UIExtendedLabel>(wallet, "m_softCurrencyLabel").text);
		}
	}
}
