using System.IO;
using System.Net.Http;
using AcierProtocol;
using AssetBundleData;
using Assets.Scripts.Database;
using Database;
using SharedBaseLib.Core;
using Xunit;

namespace Acier.Tests.Data
{
	public class GameDBTests
	{
		[Fact]
		public void ServedGameDBLoadsAndADefinitionIsFoundByItsGuid()
		{
			var server = new GameServer.GameServer();
			server.Start(0, MissionFileTests.ServerData());
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(file, new HttpClient().GetByteArrayAsync(server.BaseUrl + "GameDB_Win.bin").Result);
				var bundles = new BBDictionary<int, AssetBundleInfo>();
				var entries = new BBDictionary<GameID, DBEntry>();
				GameDBSerializer.ReadGameDBFromFile(file, bundles, EQualityAssetBundle.High, entries);

				var sword = (ItemDef)entries[new GameID("b2f1a6c0-0001-4e3a-9c11-5d7e00000001", null)];
				Assert.Equal("Item_Sword_Basic", sword.Name);
				Assert.Equal(ItemDef.EItemType.Weapon, sword.ItemType);
				var entitlement = (EntitlementDefinition)entries[new GameID("c4d2e8a1-0002-4f6b-9a3c-1e5d00000002", null)];
				Assert.Equal(new GameID("c4d2e8a1-0001-4f6b-9a3c-1e5d00000001", null), entitlement.RequiredEntitlements[0]);
			}
			finally
			{
				server.Stop();
				File.Delete(file);
			}
		}
	}
}
