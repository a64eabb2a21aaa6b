// Part of the game-server stand-in: makes the binary data files the client downloads from their readable sources in the data folder.
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using AcierProtocol;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>Missions/&lt;name&gt;.json (a MissionFile written as JSON) becomes Missions/&lt;name&gt;.bin, written by the protocol's serializer, when the .bin is missing or older.</summary>
		private void BuildData()
		{
			string missions = Path.Combine(DataDir, "Missions");
			if (!Directory.Exists(missions))
				return;
			var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			options.Converters.Add(new JsonStringEnumConverter());
			foreach (string source in Directory.GetFiles(missions, "*.json"))
			{
				string target = Path.ChangeExtension(source, ".bin");
				if (File.Exists(target) && File.GetLastWriteTimeUtc(target) >= File.GetLastWriteTimeUtc(source))
					continue;
				MissionFile file = JsonSerializer.Deserialize<MissionFile>(File.ReadAllText(source), options);
				string temp = target + "." + Path.GetRandomFileName();
				using (FileStream stream = File.Create(temp))
					Wire.Write(stream, file);
				File.Move(temp, target, true);
			}
		}
	}
}
