// Part of the game-server stand-in: makes the binary data files the client downloads from their readable sources in the data folder, with the game's own serializers.
extern alias game;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using AcierProtocol;
using AssetBundleData;
using game::Database;
using SharedBaseLib.Serialization;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>
		/// Missions/&lt;name&gt;.json (a MissionFile written as JSON) becomes Missions/&lt;name&gt;.bin (the protocol's serializer);
		/// GameDB/*.xml (GameDBSerializer's Variations layout) become GameDB_Win.bin and GameDB_AndroidDXT.bin (GameDBSerializer, zlib);
		/// the client's Resources/Localization/&lt;language&gt;.json (id: text), in the Resources folder beside the data folder, becomes
		/// &lt;language&gt;.bytes there (the count, then id and text pairs, by DataBinarySerializer), which the game loads at start and
		/// GameDB's TranslationsDef names; charset.bytes there gets a bit for each character the texts use (one bit per glyph id).
		/// Each is made when it is missing or older than a source.
		/// </summary>
		private void BuildData()
		{
			var options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			options.Converters.Add(new JsonStringEnumConverter());
			foreach (string source in Sources("Missions", "*.json"))
				Make(new[] { source }, Path.ChangeExtension(source, ".bin"), stream => Wire.Write(stream, JsonSerializer.Deserialize<MissionFile>(File.ReadAllText(source), options)));
			string[] languages = Sources(Path.Combine("..", "Resources", "Localization"), "*.json");
			foreach (string source in languages)
				Make(new[] { source }, Path.ChangeExtension(source, ".bytes"), stream => WriteTranslations(stream, ReadTranslations(source)));
			if (languages.Length > 0)
				Make(languages, Path.Combine(Path.GetDirectoryName(languages[0]), "charset.bytes"), stream => WriteCharset(stream, languages));
			string[] gameDb = Sources("GameDB", "*.xml");
			foreach (string target in new[] { "Win", "AndroidDXT" })	// the Windows build's, and the game's own (Android; the stand-in device takes DXT textures)
				if (gameDb.Length > 0)
					Make(gameDb, Path.Combine(DataDir, "GameDB_" + target + ".bin"), null);
		}

		private string[] Sources(string _folder, string _pattern)
		{
			string folder = Path.Combine(DataDir, _folder);
			return Directory.Exists(folder) ? Directory.GetFiles(folder, _pattern).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];
		}

		/// <summary>Written beside the target, then moved over it, so servers starting together never read half a file. A null _write means the GameDB.</summary>
		private static void Make(string[] _sources, string _target, Action<Stream> _write)
		{
			if (File.Exists(_target) && _sources.All(s => File.GetLastWriteTimeUtc(_target) >= File.GetLastWriteTimeUtc(s)))
				return;
			string temp = _target + "." + Path.GetRandomFileName();
			if (_write == null)
				WriteGameDB(_sources, temp);
			else
				using (FileStream stream = File.Create(temp))
					_write(stream);
			File.Move(temp, _target, true);
		}

		private static void WriteTranslations(Stream _stream, Dictionary<long, string> _texts)
		{
			using (var s = new DataBinarySerializer(_stream, EMode.Write))
			{
				s.SerializeInt32("total", _texts.Count);
				foreach (KeyValuePair<long, string> text in _texts)
				{
					s.SerializeInt64("id", text.Key);
					s.SerializeString("c", text.Value);
				}
			}
		}

		private static Dictionary<long, string> ReadTranslations(string _source)
		{
			return JsonSerializer.Deserialize<Dictionary<long, string>>(File.ReadAllText(_source));
		}

		/// <summary>Bit n (byte n / 8, lowest bit first) is set when character n appears in a text of any language.</summary>
		private static void WriteCharset(Stream _stream, string[] _languages)
		{
			var bits = new System.Collections.BitArray(0x10000);
			foreach (string source in _languages)
				foreach (string text in ReadTranslations(source).Values)
					foreach (char c in text)
						bits[c] = true;
			var bytes = new byte[bits.Length / 8];
			bits.CopyTo(bytes, 0);
			_stream.Write(bytes, 0, bytes.Length);
		}

		private static readonly FieldInfo s_internal = typeof(UnityResource).GetField("m_internalResource", BindingFlags.Instance | BindingFlags.NonPublic);
		private static readonly FieldInfo s_path = typeof(UnityResource).GetField("m_resourcePath", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>
		/// UnityResource reads ".../Resources/Localization/en_GB.bytes" as "Localization/en_GB" and writes that short form, which
		/// the client would then take for a bundle asset: an entry's Resources assets get the long form back before it is written.
		/// </summary>
		private static void RestoreResourcePaths(DBEntry _entry)
		{
			for (Type type = _entry.GetType(); type != null; type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (field.GetValue(_entry) is UnityResource resource && (bool)s_internal.GetValue(resource))
						s_path.SetValue(resource, "Assets/Resources/" + s_path.GetValue(resource) + ".asset");
		}

		/// <summary>Every entry without a bundle of its own. A source whose entry types the client build does not hold yet is left out, with a message.</summary>
		private static void WriteGameDB(string[] _sources, string _target)
		{
			var entries = new Dictionary<DBEntry, GameDBSerializer.AssetBundleDep>();
			foreach (string source in _sources)
			{
				List<DBEntry> read;
				try { read = GameDBSerializer.ReadGameDB(source); }
				catch (Exception e)
				{
					Console.Error.WriteLine("GameServer: " + Path.GetFileName(source) + " left out of the GameDB (an entry type the client build does not hold yet?): " + (e.InnerException ?? e).Message);
					continue;
				}
				foreach (DBEntry entry in read)
				{
					RestoreResourcePaths(entry);
					entries[entry] = new GameDBSerializer.AssetBundleDep { OwnAssetBundleID = -1, DepAssetBundleID = new short[0] };
				}
			}
			GameDBSerializer.WriteGameDB(_target, "Win", new MultiMap<short, AssetBundleInfo>(), entries);
		}
	}
}
