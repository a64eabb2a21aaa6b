using AcierProtocol;
using Assets.Scripts.UI.Helpers.Shop;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using Xunit;

namespace Acier.Tests.UI
{
	/// <summary>A screen's request that can't reach the server ends in the game's error popup, the loading overlay gone.</summary>
	public class NetworkErrorTests : UITestBase
	{
		[Fact]
		public void AnUnreachableServerEndsInTheErrorPopupAndChangesNothing()
		{
			OpenUI();
			ShopBundle bundle = StateManager.Instance.TemplateManager.ShopTable.bundles[0];
			var helper = new UIBuyShopItemHelper();
			helper.Init();
			Server.Stop(); // the connection is lost

			helper.BuyItem(bundle, bundle.costs.resources[0]);
			Pump(() => UIScreenManager.Instance.IsPopupOpen() && UIScreenManager.Instance.GetScreen(EScreenID.UIPopUp).IsActivated, 60000);

			Assert.Equal("Error", PopupHeader());
			Assert.False(UIScreenManager.Instance.GetScreen(EScreenID.LoadingOverlay).IsActivated);
			Assert.Equal(1000, Profiles.Profile.GetResourceAmountByType(EResourceType.SoftCurrency));
			Assert.Empty(Profiles.Profile.Inventory.elements);
		}
	}
}
