// Part of the game-server stand-in: makes the binary data files the client downloads from their readable sources in the data folder, with the game's own serializers.
extern alias game;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using AcierProtocol;
using AssetBundleData;
using game::Database;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using UnityEngine;
using Graph = game::AnimatorStateMachineStatic;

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
			string bundles = Path.Combine(DataDir, "Bundles");
			foreach (string folder in Directory.Exists(bundles) ? Directory.GetDirectories(bundles) : new string[0])
				Make(Directory.GetFiles(folder), folder + ".unity3d", stream => WriteBundle(stream, folder));
			string[] gameDb = Sources("GameDB", "*.xml");
			foreach (string target in new[] { "Win", "AndroidDXT" })	// the Windows build's, and the game's own (Android; the stand-in device takes DXT textures)
				if (gameDb.Length > 0)
					Make(gameDb, Path.Combine(DataDir, "GameDB_" + target + ".bin"), null);
		}

		/// <summary>
		/// Bundles/&lt;name&gt;/ (its assets, readable) becomes Bundles/&lt;name&gt;.unity3d: the engine stand-in's bundle (a zip of the assets, and for
		/// each animator controller the game's state graph of it, named as AnimatorStateMachineStatic loads it), served zipped, as the
		/// cache keeps runtime-asset bundles.
		/// </summary>
		private static void WriteBundle(Stream _stream, string _folder)
		{
			var bundle = new MemoryStream();
			using (var zip = new ZipArchive(bundle, ZipArchiveMode.Create, true))
				foreach (string file in Directory.GetFiles(_folder).OrderBy(f => f, StringComparer.Ordinal))
				{
					using (Stream entry = zip.CreateEntry(Path.GetFileName(file)).Open())
					using (Stream source = File.OpenRead(file))
						source.CopyTo(entry);
					if (Path.GetExtension(file) != ".controller")
						continue;
					RuntimeAnimatorController controller;
					using (Stream source = File.OpenRead(file))
						controller = RuntimeAnimatorController.Read(source);
					using (Stream entry = zip.CreateEntry(Graph.CreateFileName(controller.name, true, false)).Open())
						WriteStateGraph(entry, controller);
				}
			using (var served = new ZipArchive(_stream, ZipArchiveMode.Create, true))
			using (Stream entry = served.CreateEntry(Path.GetFileName(_folder) + ".unity3d").Open())
				bundle.WriteTo(entry);
		}

		/// <summary>
		/// The controller's graph as the game holds it (its machines, states, transitions and parameters by name hash), written by the game's
		/// own Serialize without names, as its constructor reads it. The graph's parts are made as that constructor would leave them.
		/// </summary>
		private static void WriteStateGraph(Stream _stream, RuntimeAnimatorController _controller)
		{
			var graph = (Graph)RuntimeHelpers.GetUninitializedObject(typeof(Graph));
			foreach (FieldInfo f in typeof(Graph).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType.IsGenericType))
				f.SetValue(graph, Activator.CreateInstance(f.FieldType));
			foreach (RuntimeAnimatorController.Parameter p in _controller.Parameters)
			{
				var parameter = (Graph.Parameter)RuntimeHelpers.GetUninitializedObject(typeof(Graph.Parameter));
				parameter.Name = p.Name;
				parameter.NameHash = Animator.StringToHash(p.Name);
				parameter.Type = p.Type == "Int" ? Graph.Parameter.EType.Integer : (Graph.Parameter.EType)Enum.Parse(typeof(Graph.Parameter.EType), p.Type);
				parameter.ValueBool = p.Default != 0f;
				parameter.ValueFloat = p.Default;
				parameter.ValueInteger = (int)p.Default;
				graph.DefaultParameters.Add(parameter.NameHash, parameter);
			}
			var layers = (BBList<Graph.Layer>)typeof(Graph).GetField("m_Layer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(graph);
			foreach (RuntimeAnimatorController.Machine root in _controller.Layers)
			{
				var layer = (Graph.Layer)RuntimeHelpers.GetUninitializedObject(typeof(Graph.Layer));
				layer.StateMachine = Machine(graph, _controller, root, null);
				layers.Add(layer);
			}
			using (var s = new DataBinarySerializer(_stream, EMode.Write))
				graph.Serialize(s, false);
		}

		private static Graph.StateMachine Machine(Graph _graph, RuntimeAnimatorController _controller, RuntimeAnimatorController.Machine _m, Graph.StateMachine _parent)
		{
			var machine = new Graph.StateMachine(_graph, _m.Name, Animator.StringToHash(_m.Name), _parent, Animator.StringToHash(_controller.Find(_m.Name).Name));
			foreach (RuntimeAnimatorController.Machine child in _m.Machines)
				machine.StateMachines.Add(Machine(_graph, _controller, child, machine));
			foreach (RuntimeAnimatorController.State s in _m.States)
			{
				var state = new Graph.State(_graph, s.Name, Animator.StringToHash(s.Name), machine);
				RuntimeAnimatorController.Machine root = _m;
				while (root.Parent != null)
					root = root.Parent;
				// The layer's Any State transitions go with its default state (the graph keeps transitions by state; the game looks them up by name).
				foreach (RuntimeAnimatorController.Transition t in _controller.Find(root.Name) == s ? s.Transitions.Concat(root.AnyState) : s.Transitions)
					state.Transitions.Add(new Graph.Transition(state, t.Name, Animator.StringToHash(t.Name), t.Atomic, Animator.StringToHash(_controller.Find(t.Destination).Name)));
				machine.States.Add(state);
			}
			return machine;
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

		/// <summary>
		/// A source's entries live in the bundle its root names (AssetBundleAvailable with its AssetBundleInfo), else in none.
		/// A source whose entry types the client build does not hold yet is left out, with a message.
		/// </summary>
		private static void WriteGameDB(string[] _sources, string _target)
		{
			var entries = new Dictionary<DBEntry, GameDBSerializer.AssetBundleDep>();
			var bundles = new MultiMap<short, AssetBundleInfo>();
			foreach (string source in _sources)
			{
				List<DBEntry> read;
				AssetBundleInfo bundle;
				try { GameDBSerializer.ReadGameDBFromFile(source, out read, out bundle); }
				catch (Exception e)
				{
					Console.Error.WriteLine("GameServer: " + Path.GetFileName(source) + " left out of the GameDB (an entry type the client build does not hold yet?): " + (e.InnerException ?? e).Message);
					continue;
				}
				if (bundle != null)
					bundles.Add((short)bundle.BundleId, bundle);
				foreach (DBEntry entry in read)
					entries[entry] = new GameDBSerializer.AssetBundleDep { OwnAssetBundleID = (short)(bundle == null ? -1 : bundle.BundleId), DepAssetBundleID = new short[0] };
			}
			GameDBSerializer.WriteGameDB(_target, "Win", bundles, entries);
		}
	}
}
