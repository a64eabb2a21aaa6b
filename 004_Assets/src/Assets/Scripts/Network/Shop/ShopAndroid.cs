using UnityEngine;

namespace Assets.Scripts.Network.Shop
{
	/// <summary>
	/// Android implementation backed by the com.acid.plugins.shop.Shop Java plugin. Results come
	/// back as JSON messages to the game object set with SetNativeGameObjectName.
	/// </summary>
	public class ShopAndroid : IShop
	{
		/// <summary>
		/// Created once, when the type is first used, and shared by every instance; only static
		/// Java methods are called on it.
		/// </summary>
		static private AndroidJavaObject m_shopObject = new AndroidJavaObject( "com.acid.plugins.shop.Shop" );

		public void SetNativeGameObjectName(string _gameObjectName)
		{
			m_shopObject.CallStatic( "_SetGameObjectName", _gameObjectName );
		}

		public void SetApplicationUsername(string _applicationUsername)
		{
			m_shopObject.CallStatic( "_SetApplicationUsername", _applicationUsername );
		}

		/// <summary>
		/// productCount is passed to the plugin as given and is not checked against
		/// productIDs.Length here.
		/// </summary>
		public void RequestProductFromStore(int _requestToken, string[] productIDs, int productCount)
		{
			m_shopObject.CallStatic( "_RequestProductFromStore", _requestToken, productIDs, productCount );
		}

		public void BuyProduct(int _requestToken, string _productIDToBuy)
		{
			m_shopObject.CallStatic( "_BuyProduct", _requestToken, _productIDToBuy );
		}

		public void RestoreCompletedTransactions()
		{
			m_shopObject.CallStatic( "_RestoreCompletedTransactions" );
		}

		public void RemoveTransactionFromQueue(string _transactionId)
		{
			m_shopObject.CallStatic( "_RemoveTransactionFromQueue", _transactionId );
		}

		public void RecoverPurchases()
		{
			m_shopObject.CallStatic( "_RecoverPurchases" );
		}
	}
}
