/*
 * Requests product pricings and shop purchases asynchronously, each with an optional callback and
 * scheduler; the call depth defaults to 5 for pricing and 0 for purchase.
 */
using System;

using LORNEREX.Mobile.Net;

namespace Assets.Scripts.Network
{
    public interface IInAppPurchaseManagerDataStore
    {
        void GetProductPricings(string[] _productIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 5);
        void PurchaseProductFromShop(string _productId, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null, int _callDepth = 0);
    }
}
