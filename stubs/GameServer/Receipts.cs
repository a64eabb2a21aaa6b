// Part of the game-server stand-in: the store receipts of real-money purchases, checked against the store stand-in's signature and paid from the statics' real-money table.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using AcierProtocol;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>
		/// A receipt is accepted when its purchase data carries the store's signature (checked with the public half of the
		/// store stand-in's key, com.acid.plugins.shop.Shop.PublicKey) and names a product of the statics' real-money table
		/// (hcShopTable, by houstonId): that bundle's payout goes into the profile. Any other receipt (unsigned, signed by
		/// another key, tampered with, or for another product) is refused and pays nothing.
		/// </summary>
		private VerifyGoogleReceiptResponse VerifyReceipt(UserProfile _profile, string _purchaseData, string _signature)
		{
			string productId = null, token = null;
			try
			{
				using (RSA key = RSA.Create())
				{
					key.ImportSubjectPublicKeyInfo(Convert.FromBase64String(com.acid.plugins.shop.Shop.PublicKey), out _);
					if (key.VerifyData(Encoding.UTF8.GetBytes(_purchaseData), Convert.FromBase64String(_signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
					{
						JsonElement data = JsonDocument.Parse(_purchaseData).RootElement;
						productId = data.GetProperty("productId").GetString();
						token = data.GetProperty("purchaseToken").GetString();
					}
				}
			}
			catch (Exception)
			{
				// A receipt that can't be read is refused below.
			}
			ShopBundle bundle = m_statics.hcShopTable == null || productId == null ? null : m_statics.hcShopTable.bundles.FirstOrDefault(b => b.houstonId == productId && b.enabled);
			if (bundle == null)
				throw new Fault(ErrorCategory.SERVER_HC_SHOP, ErrorCode.HC_SHOP_RECEIPT_ERROR);
			PayOut(_profile, bundle);
			return new VerifyGoogleReceiptResponse { purchaseToken = token, vallaraTransactionId = Guid.NewGuid().ToString("N") };
		}
	}
}
