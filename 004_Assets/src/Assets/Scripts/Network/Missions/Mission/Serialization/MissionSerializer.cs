/*
 * Reads and writes mission files in protobuf form through a single shared AcierProtocolSerializer.
 * On the read side, a file is deserialized into a protocol MissionFile, and from there it is
 * either wrapped as a tree of SerializedNode objects or packed together with the caller's metadata
 * into a MissionData record. On the write side, a SerializedNode tree is converted back to
 * protocol form, wrapped in a MissionFile, and written to disk. Every read goes through
 * ReadBinaryStream, and every write goes through WriteBinaryFileProto.
 */
using System;
using System.IO;
using AcierProtocol;
using ProtoBuf.Meta;

namespace Assets.Scripts.Network.Missions.Mission.Serialization
{
    public static class MissionSerializer
    {   
        /// <summary>
        /// Created once and used for every read and write in this class.
        /// </summary>
        private static readonly AcierProtocolSerializer s_Serializer = new AcierProtocolSerializer();

        /// <summary>
        /// Builds the whole local node tree recursively, starting from the file's root node.
        /// </summary>
        public static SerializedNode Convert(AcierProtocol.MissionFile _missionFile)
        {
            var rootNode = new SerializedNode(_missionFile.RootNode);
            return rootNode;
        }

        /// <summary>
        /// Combines a mission file and an optional goals file with the localization keys and
        /// catalogue values passed in. When _metaFilePath is null, an empty MissionGoals is used
        /// instead of reading a second file.
        /// </summary>
        public static AcierProtocol.MissionData ReadBinaryFileAsMissionData(string _filePath, string _metaFilePath, AcierProtocol.LangKey _objectiveKey, AcierProtocol.LangKey _missionFlavorTextLoca, AcierProtocol.LangKey _missionDescriptionLoca, AcierProtocol.LangKey _missionShortDescriptionLoca, string _campaignId, int _sortIndex, string[] _requiredEntitlements, string _regionAppearanceOption)
        {
            var file = ReadBinaryFileProto<AcierProtocol.MissionFile>(_filePath);
            var metaFile = _metaFilePath != null ? ReadBinaryFileProto<AcierProtocol.MissionGoals>(_metaFilePath) : new AcierProtocol.MissionGoals();

            // Era, mood, region, difficulty and base objective type come from the first component
            // on the root node whose type is MissionRootContent.
            var missionRootComponent = file.RootNode.Components.First(_x => _x.Type == AcierProtocol.SerializedNodeComponent.NodeType.MissionRootContent).MissionRootContent;
            // fullName and baseName both take the root node's name, and the parsed file itself is
            // kept in the mission field.
            var missionData = new AcierProtocol.MissionData
                              {
                                  mission = file,
                                  baseObjectiveType = missionRootComponent.ObjectiveType,
                                  objectiveLangKey = _objectiveKey,
                                  missionFlavorTextLoca = _missionFlavorTextLoca,
                                  missionDescription = _missionDescriptionLoca,
                                  missionShortDescription = _missionShortDescriptionLoca,
                                  era = missionRootComponent.Age,
                                  fullName = file.RootNode.Name,
                                  baseName = file.RootNode.Name,
                                  mood = missionRootComponent.Mood,
                                  region = missionRootComponent.Region,
                                  missionGoals = metaFile,
                                  campaignId = _campaignId,
                                  storyMissionSortIndex = _sortIndex,
                                  reqEntitlements = _requiredEntitlements,
                                  regionAppearanceOption = _regionAppearanceOption,
                                  difficulty = missionRootComponent.DifficultyLevel,
                              };

            return missionData;
        }

        public static T ReadBinaryFileProto<T>(string _filePath)
        {
            // The file stream is disposed when the read finishes or throws.
            using (var file = File.OpenRead(_filePath))
            {
                return ReadBinaryStream<T>(file);
            }
        }

        public static SerializedNode ReadBinaryFileWrapped(string _filePath)
        {
            var meta = ReadBinaryFileProto<AcierProtocol.MissionFile>(_filePath);
            var rootNode = Convert(meta);
            return rootNode;
        }

        /// <summary>
        /// Rewinds the stream to its start before reading, so the stream has to be seekable, and
        /// any earlier read position is ignored.
        /// </summary>
        public static T ReadBinaryStream<T>(Stream _stream)
        {
            _stream.Position = 0;
            // The null argument asks the serializer for a new instance of T instead of merging
            // into an existing one.
            return (T)s_Serializer.Deserialize(_stream, null, typeof(T));
        }

        /// <summary>
        /// Converts the tree before the file is created, so a duplicate-ID exception from
        /// SerializeProto leaves the old file contents in place.
        /// </summary>
        public static void WriteBinaryFile(string _filename, SerializedNode _rootNode)
        {
            // Resets attributes such as read-only, which would otherwise make File.Create fail on
            // an existing file.
            if (File.Exists(_filename))
                File.SetAttributes(_filename, FileAttributes.Normal);

            // Returns null when the root lacks a MissionRoot component, in which case the
            // MissionFile is written without a root node.
            var rootSerNode = _rootNode.SerializeProto();
            var metaFile = new AcierProtocol.MissionFile
                           {
                               RootNode = rootSerNode
                           };
            WriteBinaryFileProto(_filename, metaFile);
        }

        public static void WriteBinaryFileProto<T>(string _filename, T _content)
        {
            // File.Create truncates any existing file, so the old contents are gone once
            // serialization starts.
            var fileStream = File.Create(_filename);
            s_Serializer.Serialize(fileStream, _content);
            fileStream.Close();
        }
    }
}
