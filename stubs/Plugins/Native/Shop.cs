// Stands in for the Java in-app purchase plug-in com.acid.plugins.shop.Shop (reached through ShopAndroid): no store here, so every query and purchase answers 'store unavailable', unless a test has called SetPaid.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;

namespace com.acid.plugins.shop
{
	public class Shop
	{
		private const string StatePurchase = "4";
		private const string StateRestoreResponse = "6";
		private const string StatusSuccessful = "1";
		private const string StatusFailed = "0";
		private const string StoreUnavailable = "501";

		private static string s_gameObjectName;
		private static readonly HashSet<string> s_paid = new HashSet<string>();
		/// <summary>The store's signing key, made at its first use in this process; a paid purchase's data is signed with it.</summary>
		private static readonly RSA s_key = RSA.Create(2048);

		/// <summary>The public half of the store's key (base64 SubjectPublicKeyInfo), which checks a purchase's dataSignature.</summary>
		public static string PublicKey { get { return Convert.ToBase64String(s_key.ExportSubjectPublicKeyInfo()); } }

		/// <summary>
		/// For tests only: from now on, purchases of this product are answered as paid.
		/// </summary>
		public static void SetPaid(string productId)
		{
			s_paid.Add(productId);
		}

		public static void _SetGameObjectName(string gameObjectName)
		{
			s_gameObjectName = gameObjectName;
		}

		public static void _SetApplicationUsername(string applicationUsername)
		{
		}

		public static void _RequestProductFromStore(int requestToken, string[] productIds, int productCount)
		{
			Send(requestToken.ToString(), "0", StatusFailed, StoreUnavailable);
		}

		public static void _BuyProduct(int requestToken, string productId)
		{
			if (!s_paid.Contains(productId))
			{
				Send(requestToken.ToString(), StatePurchase, StatusFailed, StoreUnavailable);
				return;
			}
			Send(requestToken.ToString(), StatePurchase, StatusSuccessful, string.Empty);
			string purchaseData = Json.Serialize(new Dictionary<string, object> { { "productId", productId }, { "purchaseToken", "test-" + requestToken } });
			Send("-1", StatePurchase, StatusSuccessful, Json.Serialize(new Dictionary<string, object>
			{
				{ "productId", productId },
				{ "purchaseData", purchaseData },
				{ "dataSignature", Convert.ToBase64String(s_key.SignData(Encoding.UTF8.GetBytes(purchaseData), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)) },
				{ "rawPrice", "0" },
				{ "currencyCode", string.Empty },
				{ "formattedPrice", string.Empty }
			}));
		}

		public static void _RestoreCompletedTransactions()
		{
			Send("-1", StateRestoreResponse, StatusFailed, StoreUnavailable);
		}

		public static void _RemoveTransactionFromQueue(string transactionId)
		{
		}

		public static void _RecoverPurchases()
		{
		}

		private static void Send(string requestToken, string currentState, string status, string message)
		{
			if (s_gameObjectName == null)
				return;
			com.unity3d.player.UnityPlayer.UnitySendMessage(s_gameObjectName, "OnNativeShopMessage", Json.Serialize(new Dictionary<string, object>
			{
				{ "request-token", requestToken },
				{ "current-state", currentState },
				{ "status", status },
				{ "message", message }
			}));
		}
	}
}
