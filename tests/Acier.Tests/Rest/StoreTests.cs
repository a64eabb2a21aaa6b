using System;
using AcierProtocol;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using Xunit;

namespace Acier.Tests.Rest
{
	/// <summary>Premium currency bought with real money (the statics' real-money table) through the store plug-in.</summary>
	public class StoreTests : GameLogin
	{
		private const string Pack = "acier.hcpack.01"; // hc_pack_01's store product: 100 premium currency

		private static long Premium { get { return StateManager.Instance.ProfileManager.Profile.GetResourceAmountByType(EResourceType.HardCurrency); } }

		/// <summary>Starts a ProfileManager call and pumps until its callback ran; returns the result.</summary>
		private IAsyncResult Call(Action<AsyncCallback> _start)
		{
			IAsyncResult result = null;
			_start(_r => result = _r);
			Assert.True(Pump(() => result != null));
			return result;
		}

		private IAsyncResult Buy(string _productId)
		{
			return Call(_cb => StateManager.Instance.ProfileManager.PurchaseProductFromShop(_productId, _cb));
		}

		[Fact]
		public void APurchaseStaysUnpaidUnlessTheTestPaysIt()
		{
			Login();
			IAsyncResult unpaid = Buy("com.test.unpaid");
			Assert.True(unpaid.IsError());
			// The game asks the store again until its retry limit; each time the store is unavailable.
			Assert.Equal(ErrorCode.RetryLimitReached, unpaid.GetException().Error.ErrorCode);
			Assert.Equal(ErrorCode.ERROR_CODE_SHOP_STORE_UNAVAILABLE, Assert.IsType<AcierErrorException>(unpaid.GetException().InnerException).Error.ErrorCode);
			Assert.Equal(0, Premium);

			// A receipt for the pack that the store did not sign is refused, and pays nothing.
			IAsyncResult forged = Call(_cb => StateManager.Instance.ProfileManager.VerifyGoogleReceipt(Pack, "c2lnbmVk", "{\"productId\":\"" + Pack + "\",\"purchaseToken\":\"forged\"}", "", "0", "", _cb));
			Assert.Equal(ErrorCode.HC_SHOP_RECEIPT_ERROR, Assert.IsType<AcierErrorException>(forged.GetException().InnerException).Error.ErrorCode);
			Assert.Equal(0, Premium);

			// The pack asked for as an in-game purchase (it has no in-game price) is not sold so, and pays nothing.
			Assert.True(Call(_cb => StateManager.Instance.ProfileManager.PurchaseInGameShopItem(null, "hc_pack_01", _cb)).IsError());
			Assert.Equal(0, Premium);
		}

		[Fact]
		public void APaidPurchaseIsVerifiedAndPaysItsPremiumCurrency()
		{
			Login();
			string verified = null;
			StateManager.Instance.ProfileManager.onDirectPurchasedVerifyed += _id => verified = _id;
			com.acid.plugins.shop.Shop.SetPaid(Pack);

			Assert.False(Buy(Pack).IsError());
			Assert.True(Pump(() => verified != null));

			Assert.Equal(Pack, verified);
			Assert.Equal(100, Premium);
		}
	}
}
