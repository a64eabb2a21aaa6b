using System;
using AcierProtocol;
using Assets.Scripts.Network.Shop;
using LORNEREX.Mobile.Net;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// Used by MetaGameShopManager to receive REAL MONEY shop info from ITunes/GooglePlay and perform buying
    /// </summary>
    public interface IShopDataStore : INativeShopMessageHandler
    {
        /// <summary>
        /// Called by MetaGameShopManager to update this object every frame.
        /// Used to process incoming data from the native iAP plugin.
        /// </summary>
        void Update();

        /// <summary>
        /// Sets the native game object name to which the iAP plugin sends messages to.
        /// </summary>
        /// <param name="_gameObjectName">Name of the game object.</param>
        void SetGameObjectName(string _gameObjectName);
        /// <summary>
        /// Asks the native store plugin to redeliver purchases that were not finished earlier.
        /// </summary>
        void RecoverPurchases();
        /// <summary>
        /// Passes the application username on to the native store plugin.
        /// </summary>
        void SetApplicationUsername(string _applicationUsername);
        /// <summary>
        /// Tells the store that the transaction with this id is done. It belongs after the receipt
        /// has been handled, because a finished transaction is no longer redelivered by
        /// RecoverPurchases.
        /// </summary>
        void FinishTransaction(string _transactionId);

        /// <summary>
        /// Gets a list of store products which match the input list of product ids by delegating the call to the specific platform implementation (iOS/Android).
        /// </summary>
        /// <param name="_productIds">A list of product ids to query price information for.</param>
        /// <param name="_callback">The callback to invoke when the query operation completes.</param>
        /// <param name="_scheduler">The callback scheduler to use.</param>
        /// <returns>
        /// Null reference if any of the following input parameters are not valid:
        /// _productionids is null or empty
        /// IAP is not ready
        /// The input list of product ids is not found in the native platform store;
        /// An asynchronous result which wraps the buisness response of the query operation otherwise.
        /// </returns>
        IAsyncDataResult<ProductPricings> GetProductPricings(string[] _productIds, AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Forwards an App Store receipt to the server. It takes the same arguments as
        /// IProfileManagerDataStore.VerifyReceipt.
        /// </summary>
        void SendReceipt(string _productId, string _transactionId, string _originalTransactionId, string _receiptData,
			string _currencyCode, string _cost, string _formattedPrice,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Forwards a Google Play receipt to the server. It takes the same arguments as
		/// IProfileManagerDataStore.VerifyGoogleReceipt.
		/// </summary>
		void SendGoogleReceipt(string _productId, string _receiptSignature, string _receiptData,
			string _currencyCode, string _cost, string _formattedPrice,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// Starts a store purchase of the product. The returned result wraps the server's receipt
        /// verification response rather than the raw store answer.
        /// </summary>
        IAsyncDataResult<VerifyReceiptResponse> BuyProduct(string _productId,
			AsyncCallback _callback = null, IAsyncCallbackScheduler _scheduler = null);

        /// <summary>
        /// App Store receipt check that returns an awaitable result. It has no product id, unlike
        /// SendReceipt.
        /// </summary>
        IAsyncDataResult<VerifyReceiptResponse> VerifyReceipt(
			string _transactionId, string _originalTransactionId, string _receiptData,
			string _currencyCode, string _cost, string _formattedPrice, AsyncCallback _callback = null,
			IAsyncCallbackScheduler _scheduler = null);

		/// <summary>
		/// Google Play receipt check that returns an awaitable result wrapping the Google
		/// verification response.
		/// </summary>
		IAsyncDataResult<VerifyGoogleReceiptResponse> VerifyGoogleReceipt(
			string _receiptSignature, string _receiptData,
			string _currencyCode, string _cost, string _formattedPrice, AsyncCallback _callback = null,
			IAsyncCallbackScheduler _scheduler = null);
    }
}
