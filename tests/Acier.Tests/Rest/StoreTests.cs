using System;
using AcierProtocol;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Error;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using Xunit;

namespace Acier.Tests.Rest
{
	public class StoreTests : GameLogin
	{
		private IAsyncResult Buy(string _productId)
		{
			IAsyncResult result = null;
			StateManager.Instance.ProfileManager.PurchaseProductFromShop(_productId, _r => result = _r);
			Assert.True(Pump(() => result != null));
			return result;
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

			com.acid.plugins.shop.Shop.SetPaid("com.test.paid");
			Assert.False(Buy("com.test.paid").IsError());
		}
	}
}
