using System.IO;
using System.Net.Http;
using System.Text;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic.Entities;
using Database;
using SharedBaseLib.Serialization;
using Xunit;

namespace Acier.Tests.Data
{
	[Collection("Engine")]
	public class GameDBTests
	{
		[Fact]
		public void ServedGameDBLoadsAndDefinitionsAreFoundByTheirGuids()
		{
			var server = new GameServer.GameServer();
			server.Start(0, MissionFileTests.ServerData());
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(file, new HttpClient().GetByteArrayAsync(server.BaseUrl + "GameDB_Win.bin").Result);
				var db = new GameDB(file, EQualityAssetBundle.High);

				ItemDef sword = db.GetItem<ItemDef>(db.FindGameIdFromGuid("b2f1a6c0-0001-4e3a-9c11-5d7e00000001"));
				Assert.Equal("Item_Sword_Basic", sword.Name);
				Assert.Equal(ItemDef.EItemType.Weapon, sword.ItemType);
				var entitlement = db.GetItem<EntitlementDefinition>(db.FindGameIdFromGuid("c4d2e8a1-0002-4f6b-9a3c-1e5d00000002"));
				Assert.Equal(db.FindGameIdFromGuid("c4d2e8a1-0001-4f6b-9a3c-1e5d00000001"), entitlement.RequiredEntitlements[0]);
				// MockData's hireling.
				var hireling = db.GetItem<AvatarData.AvatarDefinition>(db.FindGameIdFromGuid("7BC3176F-6562-31A0-9498-30F1EE2032DC"));
				Assert.Equal(EntityTypes.EType.HirelingCharacter, hireling.EntityType);
				Assert.Equal("Item_Sword_Starter", db.GetItem<ItemDef>(hireling.WeaponGameID).Name);
				// The Berserker class's outfit, down to the colours an assassin's look falls back to.
				var outfit = db.GetItem<HumanoidDef>(db.FindGameIdFromGuid("de4ea1c3-3976-48e9-aee4-1e48ad8cb249"));
				Assert.NotNull(db.GetItem<ColorDef>(db.GetItem<ColorTableDef>(outfit.ColorTable).Colors[0]));
				// The first tier's active skill of the Berserker class in the statics.
				var skill = db.GetItem<SkillData.SkillDefinition>(db.FindGameIdFromGuid("4529fe08-5f96-4ff6-a1e6-9341d9045697"));
				Assert.Equal(500, skill.NameLocaKey.Key);
				Assert.Null(db.GetItem<ItemDef>(db.FindGameIdFromGuid("00000000-0000-0000-0000-000000000000")));
			}
			finally
			{
				server.Stop();
				File.Delete(file);
			}
		}

		[Fact]
		public void AResourceReadAndWrittenAgainKeepsItsFullPath()
		{
			const string path = "Assets/Art/Resources/Ui/Icon.png";
			var resource = new UnityResource();
			using (var s = new DataXmlSerializer(new MemoryStream(Encoding.UTF8.GetBytes("<Icon ResourcePath=\"" + path + "\" Guid=\"g\" />"))))
				resource.Serialize("Icon", s);
			var output = new MemoryStream();
			using (var s = new DataXmlSerializer(output, EMode.EMode_Write))
				resource.Serialize("Icon", s);

			Assert.Equal("Ui/Icon", resource.GetResourcePath());
			Assert.Contains("ResourcePath=\"" + path + "\"", Encoding.UTF8.GetString(output.ToArray()));
		}
	}
}
