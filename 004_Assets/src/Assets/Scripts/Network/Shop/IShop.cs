namespace Assets.Scripts.Network.Shop
{
    /// <summary>
    /// Interface for native in-app-purchase (iAP) plugins.
    /// Currently used by Android and iOS plugin.
    /// </summary>
    public interface IShop
    {
        /// <summary>
        /// Sets the name of the game object that the plugin sends its result messages to. It needs
        /// to be set before any request is made, because all results arrive asynchronously through
        /// that object.
        /// </summary>
        void SetNativeGameObjectName(string _gameObjectName);
        /// <summary>
        /// Passes the application username to the native plugin.
        /// </summary>
        void SetApplicationUsername(string _applicationUsername);

        /// <summary>
        /// Executes a query request which gets price information for the input list of products ids from the native (platform dependent) store service.
        /// </summary>
        /// <param name="_requestToken">The unique token of the current request.</param>
        /// <param name="productIDs">The list of product ids.</param>
        /// <param name="productCount">The count of product ids in this list.</param>
        /// <remarks>The results of this operation will be sent back asynchronously to the game object</remarks>
        void RequestProductFromStore(int _requestToken, string[] productIDs, int productCount);

        /// <summary>
        /// Starts the native purchase of one product. The request token identifies this request
        /// when the result message comes back.
        /// </summary>
        void BuyProduct(int _requestToken, string _productIDToBuy);
        /// <summary>
        /// Asks the store to restore transactions that were completed earlier.
        /// </summary>
        void RestoreCompletedTransactions();
        /// <summary>
        /// Removes a finished transaction from the store's queue so it is not delivered again.
        /// </summary>
        void RemoveTransactionFromQueue(string _transactionId);
        /// <summary>
        /// Asks the plugin to redeliver purchases that are still pending.
        /// </summary>
        void RecoverPurchases();
    }
}
