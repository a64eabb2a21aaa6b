/*
 * Reads and writes the game database in two layouts. The packed build layout is root, then header,
 * then the asset bundle list, then the runtime asset list, with each asset carrying its own bundle
 * id and its dependency ids; in binary format it is zlib-compressed. The simpler XML layout holds
 * an optional single asset bundle info and a Variations list of entries. The same
 * DataSerializerBase calls serve saving and loading, with the EMode given at construction deciding
 * the direction, so each write path and its read path must visit nodes and fields in the same
 * order. Entries are created by reflection from their serialized type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AcierProtocol;
using AssetBundleData;
using Ionic.Zlib;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using SharedBaseLib.System;
using UnityEngine;

namespace Database
{
	public class GameDBSerializer
	{
		/// <summary>
		/// Pairs an entry's own bundle id with the ids of the bundles it depends on. On read, an
		/// own id of -1 means the entry has no bundle.
		/// </summary>
		public class AssetBundleDep
		{
			public short   OwnAssetBundleID = 0;
			public short[] DepAssetBundleID = null;
		}

		const int kCurrentVersion = 1;

		const string kIdentifier = "Identifier";
		const string kIdentifierValue = "ACIDRAD";

		const string kRuntimeAssetList = "RuntimeAssetList";
		const string kRuntimeAsset = "RuntimeAsset";
		const string kRuntimeAssetData = "RuntimeAssetData";
		const string kRuntimeAssetDep = "RuntimeAssetDep";
		const string kAssetBundleList = "AssetBundleList";
		const string kRoot = "root";
		const string kHeader = "Header";


		const string kBuildTarget = "BuildTarget";
		const string kBundleID = "BundleId";
		const string kDepBundleIDs = "DepBundleIDs";
		const string kType = "Type";
		const string kVersion = "Version";

		const string kAssetBundleAvailable = "AssetBundleAvailable";
		const string kVariations = "Variations";

		public enum SerializationFormat
		{
			kFormat_Xml,
			kFormat_Binary
		}

		#region Serialization
		/// <summary>
		/// Shared by writing and reading: on save it writes the identifier, version and build
		/// target, and on load it reads the same three fields in the same order, passing null as
		/// the build target.
		/// </summary>
		static void SerializeHeader(DataSerializerBase _s, string _buildTarget = null)
		{
			
			_s.SerializeBeginNode(kHeader);
			string unused = _s.SerializeIdentifier(kIdentifier, kIdentifierValue);
			int version = _s.SerializeInt(kVersion, kCurrentVersion);
			string buildTarget = _s.SerializeString(kBuildTarget, _buildTarget);

			_s.SerializeEndNode();
		}

		/// <summary>
		/// This node order (header, bundle list, entry list) is the order that ReadGameDBFromStream
		/// reads, so the two methods must be changed together.
		/// </summary>
		static void WriteGameDBInternal(DataSerializerBase _s, string _buildTarget, MultiMap<short, AssetBundleInfo> _assetBundleInfos, Dictionary<DBEntry, AssetBundleDep> _gameDBEntries)
		{
			_s.SerializeBeginNode(kRoot);

			SerializeHeader(_s, _buildTarget);

			WriteAssetBundleInfos(_assetBundleInfos, _s);

			WriteGameDBEntries(_gameDBEntries, _s);

			_s.SerializeEndNode();
		}

		/// <summary>
		/// In binary format the whole database is first serialized into memory and then compressed
		/// at level 9 into the file. XML format is written straight to the file without
		/// compression. The binary reader expects exactly this compressed form.
		/// </summary>
		public static void WriteGameDB(string _filename, string _buildTarget,
										MultiMap<short, AssetBundleInfo>         _assetBundleInfos,
										Dictionary<DBEntry,AssetBundleDep> _gameDBEntries,
										SerializationFormat                  _format = SerializationFormat.kFormat_Binary)
		{
			try
			{
				if( _format == SerializationFormat.kFormat_Binary )
				{
					using( MemoryStream stream = new MemoryStream() )
					using( DataSerializerBase s = new DataBinarySerializer(stream, EMode.SAVE) )
					{
						WriteGameDBInternal(s, _buildTarget, _assetBundleInfos, _gameDBEntries);
						// Write it with compression
						if( File.Exists(_filename) )
						{
							// Resets attributes such as read-only so that FileMode.Create can
							// overwrite an existing file instead of throwing.
							File.SetAttributes(_filename, FileAttributes.Normal);
						}
						using( FileStream fileStream = new FileStream(_filename, FileMode.Create) )
						{
							// After serializing, the memory stream sits at its end, so it is
							// rewound before its bytes are copied into the compressor.
							stream.Position = 0;
							using( ZlibStream zlibStream = new ZlibStream(fileStream, CompressionMode.Compress, CompressionLevel.Level9) )
							{
								byte[] bytes = new byte[stream.Length];
								stream.Read(bytes, 0, bytes.Length);
								zlibStream.Write(bytes, 0, bytes.Length);
								zlibStream.Flush();
								fileStream.Flush();
							}
						}

					}
				}
				else
				{
					using( FileStream stream = new FileStream(_filename, FileMode.Create) )
					using( DataXmlSerializer s = new DataXmlSerializer(stream, EMode.SAVE, true) )
					{
						WriteGameDBInternal(s, _buildTarget, _assetBundleInfos, _gameDBEntries);
						stream.Flush();
					}
				}
			}
			catch( Exception )
			{
				throw;
			}
		}



		/// <summary>
		/// The count written is the number of infos across all keys, not the number of keys,
		/// because one id can hold several infos that the reader later sorts by quality. The count
		/// must match the number of Serialize calls, or the reader loops the wrong number of times.
		/// </summary>
		static void WriteAssetBundleInfos(MultiMap<short, AssetBundleInfo> _assetBundleInfos, DataSerializerBase _s)
		{
			_s.SerializeBeginNode(kAssetBundleList);
			_s.SerializeItemCount(_assetBundleInfos.GetValueItemCount());
			foreach( short id in _assetBundleInfos.Keys )
			{
				foreach( AssetBundleInfo assetBundleInfo in _assetBundleInfos[id] )
				{
					assetBundleInfo.Serialize(_s);
				}
			}

			_s.SerializeEndNode();
		}

		/// <summary>
		/// Inside each RuntimeAsset, the dependency node comes before the data node, and the Type
		/// comes before the entry's own fields; ReadGameDBEntries reads in this exact order.
		/// </summary>
		static void WriteGameDBEntries(Dictionary<DBEntry, AssetBundleDep> _gameDBEntries, DataSerializerBase _s)
		{
			_s.SerializeBeginNode(kRuntimeAssetList);
			_s.SerializeItemCount(_gameDBEntries.Count);
			foreach( KeyValuePair<DBEntry, AssetBundleDep> pair in _gameDBEntries )
			{
				_s.SerializeBeginNode(kRuntimeAsset);

				_s.SerializeBeginNode(kRuntimeAssetDep);
				_s.SerializeInt16(kBundleID, pair.Value.OwnAssetBundleID);
				_s.SerializeArrayInt16(kDepBundleIDs, pair.Value.DepAssetBundleID);
				_s.SerializeEndNode();

				_s.SerializeBeginNode(kRuntimeAssetData);
				_s.SerializeType(kType, pair.Key.SerializedType);
				pair.Key.Serialize(_s);
				_s.SerializeEndNode();

				_s.SerializeEndNode();
			}
			_s.SerializeEndNode();
		}
		#endregion

		#region Deserialization
		/// <summary>
		/// Main entry point for loading the packed layout. If _allAssetBundleInfos is given, it
		/// collects every bundle info read, before any quality filtering.
		/// </summary>
		public static void ReadGameDBFromFile(string _filename, 
										BBDictionary<int,AssetBundleInfo> _assetBundleInfos, 
										EQualityAssetBundle _quality,
										BBDictionary<GameID, DBEntry>     _dbEntries, 
										SerializationFormat               _format = SerializationFormat.kFormat_Binary,
										MultiMap<int, AssetBundleInfo>    _allAssetBundleInfos = null )
		{
			try
			{
				using( Stream stream = new FileStream(_filename, FileMode.Open, FileAccess.Read) )
				{
					ReadGameDBFromStream(stream, _assetBundleInfos, _quality, _dbEntries, _format, _allAssetBundleInfos);
				}
			}
			catch( Exception )
			{
				throw;
			}
		}
		
		/// <summary>
		/// Any format other than binary falls back to the XML serializer with the same stream and
		/// mode.
		/// </summary>
		static DataSerializerBase GetDataSerializer(SerializationFormat _format, Stream _stream, EMode _mode)
		{
			if( _format == SerializationFormat.kFormat_Binary )
			{
				return new DataBinarySerializer(_stream, _mode);
			}

			return new DataXmlSerializer(_stream, _mode, true);
		}
		
		/// <summary>
		/// Both branches copy the source into a memory stream before parsing, decompressing it with
		/// zlib in the binary branch and copying the raw bytes in the XML branch. Bundle infos are
		/// read before entries because ReadGameDBEntries looks up each entry's bundle in
		/// _assetBundleInfos.
		/// </summary>
		static void ReadGameDBFromStream(Stream _stream, 
										BBDictionary<int, AssetBundleInfo> _assetBundleInfos, 
										EQualityAssetBundle _quality,
										BBDictionary<GameID, DBEntry> _dbEntries , 
										SerializationFormat _format,
			                            MultiMap<int, AssetBundleInfo> _allAssetBundleInfos)
		{
			try
			{
				if( _format == SerializationFormat.kFormat_Binary )
				{
					using( ZlibStream zlibStream = new ZlibStream(_stream, CompressionMode.Decompress) )
					using( MemoryStream stream = new MemoryStream() )
					{
						byte[] bytes = new byte[4096];
						int byteRead = 0;
						do
						{
							// Read can return fewer than 4096 bytes, so only byteRead bytes are
							// written. The final call returns 0, writes nothing and ends the loop.
							byteRead = zlibStream.Read(bytes, 0, bytes.Length);
							stream.Write(bytes, 0, byteRead);
						} while( byteRead > 0 );
						// Rewinds the filled buffer so the serializer parses it from the first
						// byte.
						stream.Position = 0;

						using( DataSerializerBase s = GetDataSerializer(_format, stream, EMode.LOAD) )
						{
							s.SerializeBeginNode(kRoot);

							SerializeHeader(s, null);

							ReadAssetBundleInfos(s, _assetBundleInfos, _quality, _allAssetBundleInfos);

							ReadGameDBEntries(s, _assetBundleInfos, _dbEntries);

							s.SerializeEndNode();
						}
					}
				}
				else
				{
					using( MemoryStream stream = new MemoryStream() )
					{
						byte[] bytes = new byte[4096];
						int byteRead = 0;
						do
						{
							byteRead = _stream.Read(bytes, 0, bytes.Length);
							stream.Write(bytes, 0, byteRead);
						} while( byteRead > 0 );

						stream.Position = 0;
						using( DataSerializerBase s = GetDataSerializer(_format, stream, EMode.LOAD) )
						{
							s.SerializeBeginNode(kRoot);

							SerializeHeader(s, null);

							ReadAssetBundleInfos(s, _assetBundleInfos, _quality, _allAssetBundleInfos);

							ReadGameDBEntries(s, _assetBundleInfos, _dbEntries);

							s.SerializeEndNode();
						}
					}

				}
			}
			catch( Exception )
			{
				throw;
			}
		}

		#region Game DB Entries
		/// <summary>
		/// For each runtime asset this reads the dependency ids, then resolves the entry's own
		/// bundle from _assetBundleInfos. That dictionary already has the quality override applied,
		/// so with Low quality an entry pointing at bundle 7 gets the Low info for id 7 if one was
		/// present. An own id of -1 gives a null bundle.
		/// </summary>
		static void ReadGameDBEntries(DataSerializerBase _s, 
									BBDictionary<int, AssetBundleInfo> _assetBundleInfos,
									BBDictionary<GameID, DBEntry>    _dbEntries )
		{
			try
			{
				_s.SerializeBeginNode(kRuntimeAssetList);
				int runtimeAssetCount = _s.SerializeItemCount(0);
				for( int index = 0; index < runtimeAssetCount; index++ )
				{
					_s.SerializeBeginNode(kRuntimeAsset);

					AssetBundleDep assetBundleDep = new AssetBundleDep();

					_s.SerializeBeginNode(kRuntimeAssetDep);
					assetBundleDep.OwnAssetBundleID = _s.SerializeInt16(kBundleID, 0);
					assetBundleDep.DepAssetBundleID = _s.SerializeArrayInt16(kDepBundleIDs, null);
					_s.SerializeEndNode();

					_s.SerializeBeginNode(kRuntimeAssetData);

					AssetBundleInfo assetBundleInfo = assetBundleDep.OwnAssetBundleID != -1 ? _assetBundleInfos[assetBundleDep.OwnAssetBundleID] : null;

					Type type = _s.SerializeType(kType, null);

					DBEntry dbEntry = CreateDBEntryFromStream(_s, type, assetBundleInfo, assetBundleDep.DepAssetBundleID);
					// The key is the entry's GameID, which is only known after Serialize has
					// filled the entry from the stream.
					_dbEntries[dbEntry.GameID] = dbEntry;

					_s.SerializeEndNode();
					_s.SerializeEndNode();
				}
				_s.SerializeEndNode();
			}
			catch( Exception )
			{
				throw;
			}
		}
		#endregion

		/// <summary>
		/// Infos whose Quality is neither High nor Low are left out of _assetBundleInfos, although
		/// they still reach _allAssetBundleInfos. For example, with ids 7 (High and Low) and 9 (Low
		/// only), High quality keeps only 7 High, while Low quality yields 7 Low and 9 Low.
		/// </summary>
		static void ReadAssetBundleInfos(DataSerializerBase _s, 
										BBDictionary<int, AssetBundleInfo> _assetBundleInfos, 
										EQualityAssetBundle _quality, 
										MultiMap<int, AssetBundleInfo> _allAssetBundleInfos)
		{
			// Low bundles are held apart so they can override High ones after the whole list
			// is read.
			BBDictionary<int, AssetBundleInfo> wwiseAssetBundles = new BBDictionary<int, AssetBundleInfo>();

			_s.SerializeBeginNode(kAssetBundleList);
			{
				int assetBundleInfoCount = _s.SerializeItemCount(0);
				for( int index = 0; index < assetBundleInfoCount; index++ )
				{
					AssetBundleInfo assetBundleInfo = new AssetBundleInfo();
					assetBundleInfo.Serialize(_s);
					// Filled before the quality switch so that callers get every variant of every
					// bundle.
					if( _allAssetBundleInfos != null )
						_allAssetBundleInfos.Add(assetBundleInfo.BundleId, assetBundleInfo);
					switch( assetBundleInfo.Quality )
					{
						case EQualityAssetBundle.High:
						{
							_assetBundleInfos.Add(assetBundleInfo.BundleId, assetBundleInfo);
						}
						break;
						case EQualityAssetBundle.Low:
						{
							wwiseAssetBundles.Add(assetBundleInfo.BundleId, assetBundleInfo);
						}
						break;
					}
				}
			}
			_s.SerializeEndNode();

			// With Low quality, a Low bundle replaces the High bundle with the same id, or
			// is added if there is none.
			if( _quality == EQualityAssetBundle.Low )
			{
				// Overwrite AssetBundle
				foreach( KeyValuePair<int, AssetBundleInfo> assetBundle in wwiseAssetBundles )
				{
					_assetBundleInfos[assetBundle.Key] = assetBundle.Value;
				}
			}
		}


		/// <summary>
		/// Reads only the optional bundle info from an XML-layout file, guarded by the
		/// AssetBundleAvailable flag, and leaves the Variations list unread.
		/// </summary>
		public static void ReadGameDBFromFile(string _filename, out AssetBundleInfo _assetBundleInfo)
		{
			_assetBundleInfo = null;
			try
			{
				using( Stream stream = new FileStream(_filename, FileMode.Open, FileAccess.Read) )
				using( DataSerializerBase s = new DataXmlSerializer(stream, EMode.LOAD, true) )
				{
					s.SerializeBeginNode(kRoot);
					bool assetBundleAvailable = s.SerializeBool(kAssetBundleAvailable, false);
					if( assetBundleAvailable )
					{
						// Read assetbundle info
						_assetBundleInfo = new AssetBundleInfo();
						_assetBundleInfo.Serialize(s);
					}
				}
			}
			catch( Exception )
			{
				throw;
			}
		}

		/// <summary>
		/// Reads the XML layout: the availability flag, the optional bundle info, then a counted
		/// Variations list whose RuntimeAsset nodes each hold a Type followed by the entry's data.
		/// Every entry shares the single bundle info and gets no dependency ids; both outputs are
		/// null if the flag is false and the list is empty, respectively, in the degenerate case.
		/// </summary>
		public static void ReadGameDBFromStream(Stream _stream, out List<DBEntry> _dbEntries, out AssetBundleInfo _assetBundleInfo)
		{
			_dbEntries = null;
			_assetBundleInfo = null;
			try
			{
				using( DataSerializerBase s = new DataXmlSerializer(_stream, EMode.LOAD, true) )
				{
					s.SerializeBeginNode(kRoot);
					bool assetBundleAvailable = s.SerializeBool(kAssetBundleAvailable, false);
					if( assetBundleAvailable )
					{
						// Read assetbundle info
						_assetBundleInfo = new AssetBundleInfo();
						_assetBundleInfo.Serialize(s);
					}


					s.SerializeBeginNode(kVariations);
					int variationCount = s.SerializeItemCount(0);
					_dbEntries = new List<DBEntry>(variationCount);
					for( int i = 0; i < variationCount; i++ )
					{
						s.SerializeBeginNode(kRuntimeAsset);

						Type type = s.SerializeType(kType, null);
						DBEntry dbEntry = CreateDBEntryFromStream(s, type, _assetBundleInfo, null);
						_dbEntries.Add(dbEntry);

						s.SerializeEndNode();
					}

					s.SerializeEndNode();

					s.SerializeEndNode();
				}
			}
			catch( Exception )
			{
				throw;
			}
		}

		/// <summary>
		/// The string is encoded by the StreamWriter into the memory stream. Flush is needed before
		/// rewinding, or the bytes may still sit in the writer's buffer when parsing starts.
		/// </summary>
		public static void ReadGameDBFromString(string _content, out List<DBEntry> _dbEntries, out AssetBundleInfo _assetBundleInfo)
		{
			try
			{
				using( MemoryStream memoryStream = new MemoryStream() )
				using( StreamWriter writer = new StreamWriter(memoryStream) )
				{
					writer.Write(_content);
					writer.Flush();
					memoryStream.Position = 0;
					ReadGameDBFromStream(memoryStream, out _dbEntries, out _assetBundleInfo);
				}
			}
			catch( Exception )
			{
				throw;
			}
		}

		public static void ReadGameDBFromFile(string _filename,
											  out List<DBEntry> _dbEntries,
											  out AssetBundleInfo _assetBundleInfo)
		{
			try
			{
				using( Stream stream = new FileStream(_filename, FileMode.Open, FileAccess.Read) )
				{
					ReadGameDBFromStream(stream, out _dbEntries, out _assetBundleInfo);
				}
			}
			catch( Exception )
			{
				throw;
			}
		}
		/// <summary>
		/// Opens Variations right after root without reading an AssetBundleAvailable flag or a
		/// bundle info, and builds entries with no bundle and no dependency ids.
		/// </summary>
		public static List<DBEntry> ReadGameDB(string _filename)
		{
			
			List<DBEntry> dbEntries = null;

			using( Stream stream = new FileStream(_filename, FileMode.Open, FileAccess.Read) )
			using( DataSerializerBase s = new DataXmlSerializer(stream, EMode.LOAD, true) )
			{
				s.SerializeBeginNode(kRoot);
				s.SerializeBeginNode(kVariations);
				int variationCount = s.SerializeItemCount(0);
				dbEntries = new List<DBEntry>(variationCount);
				for( int i = 0; i < variationCount; i++ )
				{
					s.SerializeBeginNode(kRuntimeAsset);

					Type type = s.SerializeType(kType, null);
					DBEntry dbEntry = CreateDBEntryFromStream(s, type, null, null);
					dbEntries.Add(dbEntry);

					s.SerializeEndNode();
				}

				s.SerializeEndNode();
				s.SerializeEndNode();
			}

			return dbEntries;
		}

		/// <summary>
		/// Entries are ordered by DBEntry.CompareTo, not by input order, before being written. The
		/// layout is the flag, the optional bundle info, then the counted Variations list, which is
		/// what ReadGameDBFromStream(Stream, out, out) reads.
		/// </summary>
		public static void WriteGameDB(string _filename, IEnumerable<DBEntry> _dbEntries, AssetBundleInfo _assetBundleInfo = null)
		{
			try
			{
				List<DBEntry> entries = _dbEntries.ToList();
				entries.Sort((l, r) => l.CompareTo(r));
				using( Stream stream = new FileStream(_filename, FileMode.Create) )
				using( DataSerializerBase s = new DataXmlSerializer(stream, EMode.SAVE, true) )
				{
					s.SerializeBeginNode(kRoot);
					s.SerializeBool(kAssetBundleAvailable, _assetBundleInfo != null);
					if( _assetBundleInfo != null )
					{
						_assetBundleInfo.Serialize(s);
					}

					s.SerializeBeginNode(kVariations);
					s.SerializeItemCount(entries.Count);
					foreach( DBEntry dbEntry in entries )
					{
						s.SerializeBeginNode(kRuntimeAsset);
						s.SerializeType(kType, dbEntry.SerializedType);
						dbEntry.Serialize(s);
						s.SerializeEndNode();
					}

					s.SerializeEndNode();

					s.SerializeEndNode();
				}
			}
			catch( Exception )
			{
				throw;
			}
		}
		#endregion

		#region Utils
		/// <summary>
		/// The type needs a constructor that accepts a single AssetBundleInfo, since
		/// Activator.CreateInstance matches constructors by the arguments given. The dependency ids
		/// are assigned before Serialize, and the stream must be positioned at the entry's fields,
		/// just after the Type field.
		/// </summary>
		static DBEntry CreateDBEntryFromStream(DataSerializerBase _s, Type _type, AssetBundleInfo _assetBundleInfo, short[] _depAssetBundleInfos)
		{
			DBEntry dbEntry = (DBEntry)Activator.CreateInstance(_type, new object[] { _assetBundleInfo });
			dbEntry.DepAssetBundlesInfos = _depAssetBundleInfos;
			dbEntry.Serialize(_s);
			return dbEntry;
		}
		#endregion
	}
}
